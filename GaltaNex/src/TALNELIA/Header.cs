using System;
using System.Windows.Forms;
using System.IO;

namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Descreve o Cabec. de arquivos: *.PRJ, *.PLC
	/// </summary>
	public class Header
	{
		/// <summary>
		/// Each header field is tagged by one of these codes written as a 16-bit value, so the
		/// numeric values are part of the file format.
		/// </summary>
		public enum TCmdPrj : short
		{
			VERARQPRJ = 1,
			DESCRPRJ = 2,
			ENDHDR = 999
		}
		private int a_verarqprj = 0;
		public int VerArqPrj
		{
			get
			{
				return a_verarqprj;
			}
		}	// VerArqPrj

		/// <Metodo>
		/// Construtor
		/// </Metodo>
		public Header()
		{
			a_verarqprj = 0;
		}	// Construtor

		/// <summary>
		/// Writes version, description and the end marker in that order; LePrj accepts any order
		/// but stops only at ENDHDR.
		/// </summary>
		public void SalvaPrj(BinaryWriter wr)
		{
			try
			{
				//Escreve Cmd -> VERSAO ARQ. PRJ
				wr.Write((short)TCmdPrj.VERARQPRJ);
				// File format version written as a 16-bit value, read back into VerArqPrj.
				wr.Write((short)2);

				//Escreve Cmd -> DESCR. PRJ
				wr.Write((short)TCmdPrj.DESCRPRJ);
				wr.Write(GBL.Prj.Descr);

				//Escreve Cmd -> ENDHDR
				wr.Write((short)TCmdPrj.ENDHDR);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Erro SalvaPrj HEADER: " + ex.Message);
				throw;
			}
		} // SalvaPrj

		/// <summary>
		/// Reads tagged fields until ENDHDR; an unknown tag returns false and leaves the reader in
		/// the middle of the header.
		/// </summary>
		public bool LePrj(BinaryReader rd)
		{
			bool fSair = false;
			do
			{
				// A tag that is not a member of TCmdPrj still casts and falls through to the
				// default case.
				switch ((TCmdPrj)rd.ReadInt16())
				{
					case TCmdPrj.DESCRPRJ:
						GBL.Prj.Descr = rd.ReadString();
						break;//DESCRPRJ

					case TCmdPrj.VERARQPRJ:
						a_verarqprj = rd.ReadInt16();
						break;//VERARQPRJ

					case TCmdPrj.ENDHDR:
						fSair = true;
						break;	//ENDHDR

					default:
						GBL.Msg.MostraMsgOk("Comando PRJ Header desconhecido em Header PRJ");
						return false;
				}
			} while (!fSair);
			return true;
		} // LePrj

	}	//  Classe Header
}	// namespace
