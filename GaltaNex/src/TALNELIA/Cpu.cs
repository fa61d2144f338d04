/*
 * Holds a project's CPU settings (a model code, the model looked up for it, and a baud rate) and
 * tracks whether either has changed since the last initialization or load. SalvaPrj and LePrj
 * store them as 16-bit command tokens, each followed by its 16-bit value and closed by ENDCMDPRJ.
 */
using System.IO;

namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Descrição resumida de Cpu.
	/// </summary>
	public class Cpu
	{
        /// <summary>
        /// Comandos de Projeto da memória fixa
        /// </summary>
        public enum TCmdPrj : short
        {
            CODMODELO = 1,
            BAUDRATE = 2,
            ENDCMDPRJ = 999
        };

		private cModeloCPU.TCodModeloCPU codmodelo;
		private cModeloCPU modelo;
		private int baudrate;

		/// <summary>
		/// Set only when a setter receives a different value; cleared by Inicializa and by a
		/// successful LePrj, but not by SalvaPrj.
		/// </summary>
		private bool falterado;

		public Cpu()
		{
			falterado = false;
		}

		public cModeloCPU.TCodModeloCPU CodModelo
		{
			get { return codmodelo; }
			set
			{
				if (value != codmodelo)
				{
					codmodelo = value;
					modelo = Projeto.ModelosCPU.GetModelo(value);
					falterado = true;
				}
			}
		}

		public int BaudRate
		{
			get { return baudrate; }
			set
			{
				if (value != baudrate)
				{
					baudrate = value;
					falterado = true;
				}
			}
		}

		public cModeloCPU Modelo
		{
			get { return modelo; }
		}

		public bool fAlterado
		{
			get { return falterado; }
		}

		public void Inicializa()
		{
			CodModelo = cModeloCPU.TCodModeloCPU.GENERICO;
			// The setter skips the lookup when codmodelo already equals GENERICO, so the model is
			// fetched here in any case.
			modelo = Projeto.ModelosCPU.GetModelo(CodModelo);

			falterado = false;
		}

		public bool SalvaPrj(BinaryWriter wr)
		{
			wr.Write((short)TCmdPrj.CODMODELO);
			wr.Write((short)codmodelo);
			wr.Write((short)TCmdPrj.BAUDRATE);
			wr.Write((short)baudrate);
			wr.Write((short)TCmdPrj.ENDCMDPRJ);

			return true;
		}

		public bool LePrj(BinaryReader rd)
		{
			bool fs = false;
			TCmdPrj tk;
			do
			{
                tk = (TCmdPrj)rd.ReadInt16();
				switch(tk)
				{
					case TCmdPrj.CODMODELO:
						CodModelo = (cModeloCPU.TCodModeloCPU)rd.ReadInt16();
						break;
					case TCmdPrj.BAUDRATE:
						BaudRate = rd.ReadInt16();
						break;
					case TCmdPrj.ENDCMDPRJ:
						fs = true;
						break;
					// An unknown token stops reading and returns false, leaving the changed flag
					// set if a setter has already run.
					default:
						GBL.Msg.MostraMsgOk("Comando PRJ Desconhecido em CPU");
						return false;
				}
			}
			while(!fs);

			falterado = false;

			return true;
		}
	}
}
