/*
 * Represents a jump or call instruction, with its kind held in its own TJmpCall Tipo field, a
 * label number and an address. SalvaPrj stores opcode, kind and label as tagged 16-bit values.
 * Endr is not part of the record, so after LePrj it keeps whatever the constructor set.
 */
namespace GaltaNex.LADDER
{
	public class Opc_JMPCALL : InstrJumpCall
	{
        public const int NumBytes = 4;
        public const int NumInstr = 2;
        public GaltaNex.LADDERDEFS.TJmpCall Tipo;
        public int Endr;
        public int nLabel;

        private enum TCmdPrj : short
        {
            OPCODE = 1,
            TIPO,
            LABEL,

            ENDCMDPRJ = 999
        }

		public Opc_JMPCALL()
		{
            // The default is a JMP with label and address both -1.
            InitOpc(-1, GaltaNex.LADDERDEFS.TJmpCall.JMP, -1);
		}
        public Opc_JMPCALL(int nlabel, GaltaNex.LADDERDEFS.TJmpCall tipo, int endr)
		{
			InitOpc (nlabel, tipo, endr);
		}

        private void InitOpc(int nlabel, GaltaNex.LADDERDEFS.TJmpCall tipo, int endr)
		{
			OpCode = GaltaNex.LADDERDEFS.TOpCode.JMPCALL;
			nLabel = nlabel;
			Tipo = tipo;
            Endr = endr;
		}

		public void SalvaPrj (System.IO.BinaryWriter wr)
		{
			wr.Write ((short)TCmdPrj.OPCODE); wr.Write ((short)OpCode);
			wr.Write ((short)TCmdPrj.TIPO); wr.Write ((short)Tipo);
			wr.Write ((short)TCmdPrj.LABEL); wr.Write ((short)nLabel);
			wr.Write ((short)TCmdPrj.ENDCMDPRJ);
		}

		public bool LePrj (System.IO.BinaryReader rd)
		{
			bool fsai = false;

			do
			{
				switch ((TCmdPrj)rd.ReadInt16 ())
				{
					case TCmdPrj.TIPO:
						// The 16-bit value is cast straight to TJmpCall, so a number with no named
						// member is kept as it is.
						Tipo = (GaltaNex.LADDERDEFS.TJmpCall) rd.ReadInt16 ();
						break;

					case TCmdPrj.LABEL:
						nLabel = (short)rd.ReadInt16 ();
						break;

					case TCmdPrj.ENDCMDPRJ:
						fsai = true;
						break;

					default:
						GaltaNex.TALNELIA.GBL.Msg.MostraMsgOk ("Comando ARQPRJ desconhecido em Opc_JMPCALL.LePrj");
						return false;
				}
			} while (!fsai);

			return true;
		}

	}
}
