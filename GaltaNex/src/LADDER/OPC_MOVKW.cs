/*
 * Represents a MOVKW instruction holding a constant and a destination address, saved and loaded as
 * tagged 16-bit records.
 */
namespace GaltaNex.LADDER
{
	public class Opc_MOVKW : InstrMovKW
	{
        public const int NumBytes = 6;
        public const int NumInstr = 2;
        public int Vconst;
        public int Endr;

        private enum TCmdPrj : short
        {
            OPCODE = 1,
            VCONST,
            ENDR,
            ENDCMDPRJ = 999
        }

		public Opc_MOVKW()
		{
            InitOpc(0, -1);
		}

        public Opc_MOVKW(int vconst, int endr)
		{
			InitOpc (vconst, endr);

		}

        /// <summary>
        /// OpCode is fixed to MOVKW whichever constructor runs.
        /// </summary>
        private void InitOpc(int vconst, int endr)
		{
			OpCode = GaltaNex.LADDERDEFS.TOpCode.MOVKW;
			Vconst = vconst;
            Endr = endr;
		}

        public void SalvaPrj(System.IO.BinaryWriter wr)
        {
            wr.Write((short)TCmdPrj.OPCODE); wr.Write((short)OpCode);
            // The constant is written as a signed short, so only -32768..32767 round-trip: 40000
            // is stored as -25536 and read back as -25536.
            wr.Write((short)TCmdPrj.VCONST); wr.Write((short)Vconst);
            wr.Write((short)TCmdPrj.ENDR); wr.Write((short)Endr);
            wr.Write((short)TCmdPrj.ENDCMDPRJ);
        }

        public bool LePrj(System.IO.BinaryReader rd)
        {
            bool fsai = false;

            do
            {
                // Reading stops at the 999 end tag. Any tag without a case, OPCODE included, shows
                // a message and returns false, leaving fields already read assigned.
                switch ((TCmdPrj)rd.ReadInt16())
                {
                    case TCmdPrj.VCONST:
                        Vconst = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.ENDR:
                        Endr = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.ENDCMDPRJ:
                        fsai = true;
                        break;

                    default:
                        GaltaNex.TALNELIA.GBL.Msg.MostraMsgOk("Comando ARQPRJ desconhecido em Opc_MOVKW.LePrj");
                        return false;
                }
            } while (!fsai);

            return true;
        }

    }
}
