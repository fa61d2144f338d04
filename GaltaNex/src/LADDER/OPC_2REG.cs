/*
 * Holds a two-register instruction whose opcode the caller chooses, with a source and a
 * destination address. SalvaPrj writes each field as a 16-bit tag followed by a 16-bit value and
 * closes the record with the 999 end tag. LePrj reads tag/value pairs in any order until that end
 * tag, and fails on any tag it has no case for.
 */
namespace GaltaNex.LADDER
{
	public class Opc_2Reg : Instr2Reg
	{
        public const int NumBytes = 6;
        public const int NumInstr = 2;
        public int EndrOrig;
        public int EndrDest;

        private enum TCmdPrj : short
        {
            OPCODE = 1,
            ENDR_ORIG,
            ENDR_DEST,
            ENDCMDPRJ = 999
        }

        public Opc_2Reg(GaltaNex.LADDERDEFS.TOpCode opcode)
		{
            InitOpc(-1, -1, opcode);

		}

        public Opc_2Reg(int endr_orig, int endr_dest, GaltaNex.LADDERDEFS.TOpCode opcode)
		{
			InitOpc (endr_orig, endr_dest, opcode);
		}

        private void InitOpc(int endr_orig, int endr_dest, GaltaNex.LADDERDEFS.TOpCode opcode)
		{
			OpCode = opcode;
            EndrOrig = endr_orig;
            EndrDest = endr_dest;
		}


        public void SalvaPrj(System.IO.BinaryWriter wr)
        {
            // Every value is cast to short, so an address above 32767 is stored wrapped: 40000 is
            // written as -25536.
            wr.Write((short)TCmdPrj.OPCODE); wr.Write((short)OpCode);
            wr.Write((short)TCmdPrj.ENDR_ORIG); wr.Write((short)EndrOrig);
            wr.Write((short)TCmdPrj.ENDR_DEST); wr.Write((short)EndrDest);
            wr.Write((short)TCmdPrj.ENDCMDPRJ);
        }

        public bool LePrj(System.IO.BinaryReader rd)
        {
            bool fsai = false;

            do
            {
                // A tag without a case below, including OPCODE, shows a message and returns false.
                // Fields already read keep their new values.
                switch ((TCmdPrj)rd.ReadInt16())
                {
                    case TCmdPrj.ENDR_ORIG:
                        EndrOrig = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.ENDR_DEST:
                        EndrDest = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.ENDCMDPRJ:
                        fsai = true;
                        break;

                    default:
                        GaltaNex.TALNELIA.GBL.Msg.MostraMsgOk("Comando ARQPRJ desconhecido em Opc_2Reg.LePrj");
                        return false;
                }
            } while (!fsai);

            return true;
        }

    }
}
