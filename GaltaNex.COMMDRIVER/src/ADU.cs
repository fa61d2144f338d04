namespace GaltaNex.COMMDRIVER
{
	/// <summary>
	/// Quadro ModBus RTU (ADU): endereço, função, registros, bytes do quadro e CRC-16.
	/// </summary>
	public class ADU
	{
		public int Address;
		public DrvCommModBus.TFunction FunctionCode;
		public int Reg_Addr;
		public int nRegs;
		public int[] Val_Regs = new int[256];
		public byte[] Buff = new byte[256];
		//tamanho do quadro, com os 2 bytes de CRC
		public int nBytesBuff;
		//índice de recepção
		public int cBytesBuff;
		//tamanho esperado da resposta
		public int nBytesResp;
		public int CRC;

		//CRC-16 ModBus sobre Buff[0..nBytesBuff-3]
		public int CalcCRC()
		{
			int crc = 0xFFFF;
			for (int i = 0; i < nBytesBuff - 2; i++)
			{
				crc ^= Buff[i];
				for (int b = 0; b < 8; b++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
			}
			return crc;
		}

		public bool CRCOk
		{
			get { return CRC == CalcCRC(); }
		}
	}
}
