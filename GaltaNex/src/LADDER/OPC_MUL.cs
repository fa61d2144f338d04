/*
 * Holds the addresses of two operands and a result for the MUL opcode, which both constructors
 * fix. SalvaPrj writes the opcode and the three addresses as tag/value pairs of 16-bit integers,
 * ending with the 999 tag. LePrj accepts those tags in any order until the end tag.
 */
namespace GaltaNex.LADDER
{
	/// <summary>
	/// Opc_MUL é utilizado para efetuar operações de multiplicação. 
	/// </summary>
	public class Opc_MUL : Instr2Reg
	{
        public const int NumBytes = 8;
        public const int NumInstr = 2;
        public int EndrOrig1;
        public int EndrOrig2;
        public int EndrDest;

        private enum TCmdPrj : short
        {
            OPCODE = 1,
            ENDR_ORIG1,
            ENDR_ORIG2,
            ENDR_DEST,
            ENDCMDPRJ = 999
        }

		public Opc_MUL()
		{
            // The default instance leaves all three addresses at -1.
            InitOpc(-1, -1, -1);
		}

        public Opc_MUL(int endr_orig1, int endr_orig2, int endr_dest)
		{
			InitOpc (endr_orig1, endr_orig2, endr_dest);

		}

        private void InitOpc(int endr_orig1, int endr_orig2, int endr_dest)
		{
			OpCode = GaltaNex.LADDERDEFS.TOpCode.MUL;
            EndrOrig1 = endr_orig1;
            EndrOrig2 = endr_orig2;
            EndrDest = endr_dest;
		}

        public void SalvaPrj(System.IO.BinaryWriter wr)
        {
            wr.Write((short)TCmdPrj.OPCODE); wr.Write((short)OpCode);
            // Addresses are narrowed to short on write, so a value of 40000 comes back from LePrj
            // as -25536.
            wr.Write((short)TCmdPrj.ENDR_ORIG1); wr.Write((short)EndrOrig1);
            wr.Write((short)TCmdPrj.ENDR_ORIG2); wr.Write((short)EndrOrig2);
            wr.Write((short)TCmdPrj.ENDR_DEST); wr.Write((short)EndrDest);
            wr.Write((short)TCmdPrj.ENDCMDPRJ);
        }

        public bool LePrj(System.IO.BinaryReader rd)
        {
            bool fsai = false;

            do
            {
                // Any tag without a case here, OPCODE included, ends the read with a message and
                // false. A stream that ends before the 999 tag makes ReadInt16 throw
                // EndOfStreamException.
                switch ((TCmdPrj)rd.ReadInt16())
                {
                    case TCmdPrj.ENDR_ORIG1:
                        EndrOrig1 = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.ENDR_ORIG2:
                        EndrOrig2 = (short)rd.ReadInt16();
                        break;


                    case TCmdPrj.ENDR_DEST:
                        EndrDest = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.ENDCMDPRJ:
                        fsai = true;
                        break;

                    default:
                        GaltaNex.TALNELIA.GBL.Msg.MostraMsgOk("Comando ARQPRJ desconhecido em Opc_MUL.LePrj");
                        return false;
                }
            } while (!fsai);

            return true;
        }

    }
}
