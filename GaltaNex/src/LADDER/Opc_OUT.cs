/*
 * OUT-opcode instruction that holds a kind and an address, saved and loaded as 16-bit tag/value
 * pairs ended by tag 999.
 */
using System.IO;

using GaltaNex.TALNELIA;
using GaltaNex.LADDERDEFS;



namespace GaltaNex.LADDER
{	
	public class Opc_OUT : InstrBitSimples
	{
		public int NumBytes;
		public TTipoOUT Tipo;
		public int Endr;
		public Opc_OUT()
		{
			// Defaults to OUTP with address -1, which StrEndrCTTOUT shows as "????".
			InitOpc(TTipoOUT.OUTP, -1);
		}
		public Opc_OUT(TTipoOUT tipoOUT, int endr)
		{
			InitOpc(tipoOUT, endr);
		}
		private void InitOpc(TTipoOUT tipoOUT, int endr)
		{
			OpCode = TOpCode.OUT;
			Tipo = tipoOUT;
			Endr = endr;
			NumBytes = 2;
		}

        public void SalvaPrj(BinaryWriter wr)
        {
            wr.Write((short)TCmdPrj.OPCODE);
            wr.Write((short)OpCode);
            wr.Write((short)TCmdPrj.TIPO);
            wr.Write((short)Tipo);
            wr.Write((short)TCmdPrj.ENDR);
            // Endr is cast to short, so only its low 16 bits are stored.
            wr.Write((short)Endr);
            wr.Write((short)TCmdPrj.ENDCMDPRJ);
        }

        /// <summary>
        /// Reads TIPO and ENDR in any order until tag 999, and fields missing from the stream keep
        /// their values. Any other tag shows a message and returns false.
        /// </summary>
        public bool LePrj(BinaryReader rd)
        {
            bool fFim = false;
            do
            {
                TCmdPrj cmdprj_rd = (TCmdPrj)rd.ReadInt16();
                switch (cmdprj_rd)
                {
                    case TCmdPrj.TIPO:
                        Tipo = (TTipoOUT)rd.ReadInt16();
                        break;

                    case TCmdPrj.ENDR:
                        Endr = rd.ReadInt16();
                        break;

                    case TCmdPrj.ENDCMDPRJ:
                        fFim = true;
                        break;

                    default:
                        GBL.Msg.MostraMsgOk("Comando ARQPRJ desconhecido em Opc_OUT.LePrj");
                        return false;
                }
            }
            while (!fFim);
            
            return true;
        }

        /// <summary>
        /// These numbers differ from Opc_CTT (ENDR is 3 here and 4 there), so each record must be
        /// read by the LePrj of the class that wrote it.
        /// </summary>
        private enum TCmdPrj : short
        {
            OPCODE = 1,
            TIPO = 2,
            ENDR = 3,
            ENDCMDPRJ = 999
        };
	}
}
