/*
 * Represents a MOVKB instruction holding a constant and a destination address. It saves and loads
 * them as tagged records in which the constant takes a single byte.
 */
namespace GaltaNex.LADDER
{
	public class Opc_MOVKB : InstrMovKB
	{
       public const int NumBytes = 5;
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

		public Opc_MOVKB()
		{
            InitOpc(0, -1);

		}

        public Opc_MOVKB(int vconst, int endr)
		{
            InitOpc(vconst, endr);
		}

        private void InitOpc(int vconst, int endr)
		{
			OpCode = GaltaNex.LADDERDEFS.TOpCode.MOVKB;
			Vconst = vconst;
            Endr = endr;
		}

        public void SalvaPrj(System.IO.BinaryWriter wr)
        {
            wr.Write((short)TCmdPrj.OPCODE); wr.Write((short)OpCode);
            // The constant is truncated to its low byte: 300 is written as 44. LePrj reads it back
            // as an unsigned byte, so only 0..255 survive a save and load.
            wr.Write((short)TCmdPrj.VCONST); wr.Write((byte)Vconst);
            wr.Write((short)TCmdPrj.ENDR); wr.Write((short)Endr);
            wr.Write((short)TCmdPrj.ENDCMDPRJ);
        }

        public bool LePrj(System.IO.BinaryReader rd)
        {
            bool fsai = false;

            do
            {
                // Tags are 16-bit, but the VCONST value that follows is one byte. The reader's
                // position therefore depends on each case reading exactly the width SalvaPrj
                // wrote.
                switch ((TCmdPrj)rd.ReadInt16())
                {
                    case TCmdPrj.VCONST:
                        Vconst = (byte)rd.ReadByte();
                        break;

                    case TCmdPrj.ENDR:
                        Endr = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.ENDCMDPRJ:
                        fsai = true;
                        break;

                    default:
                        GaltaNex.TALNELIA.GBL.Msg.MostraMsgOk("Comando ARQPRJ desconhecido em Opc_MOVKB.LePrj");
                        return false;
                }
            } while (!fsai);

            return true;
        }

    }
}
