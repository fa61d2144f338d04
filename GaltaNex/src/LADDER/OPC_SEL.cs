/*
 * Represents a SEL instruction with an address, a point count in the inherited numPontos, and a
 * pSel value that InitOpc resets to 0. PosBaixoY derives Height when it changes. SalvaPrj and
 * LePrj store Tipo, address, point count and pSel as tagged 16-bit records closed by 999.
 */
namespace GaltaNex.LADDER
{
	public class Opc_SEL : InstrAvancMultiplas
	{
        public const int NumBytes = 4;
        public const int NumInstr = 2;
        public int Endr;
        public int pSel;

		private int posbaixoy = 0;

		/// <summary>
		/// Height becomes (PosBaixoY - PosDes.Y) + 20 only on a changed value: with PosDes.Y 10 and
		/// PosBaixoY 70 it is 80.
		/// </summary>
		public int PosBaixoY
		{
			get
			{
				return posbaixoy;
			}
			set
			{
				if (value != posbaixoy)
				{
					posbaixoy = value;
					Height = (posbaixoy - PosDes.Y) + 20;
				}
			}
		}

        private enum TCmdPrj : short
        {
            OPCODE = 1,
            TIPO,
            ENDR,
            NUMPONTOS,
            PSEL,
            ENDCMDPRJ = 999
        }

		/// <summary>
		/// The default has two points and address -1. Every constructor sets pSel to 0.
		/// </summary>
		public Opc_SEL()
		{
            InitOpc(2, -1);
		}

        public Opc_SEL(int Endr)
		{
			InitOpc (2, Endr);
		}

        public Opc_SEL(int numPontos, int Endr)
		{
			InitOpc (numPontos, Endr);
		}

        private void InitOpc(int numPontos, int Endr)
		{
            OpCode = GaltaNex.LADDERDEFS.TOpCode.SEL;
            this.Endr = Endr;
            this.numPontos = numPontos;
            pSel = 0;
		}

        public void SalvaPrj(System.IO.BinaryWriter wr)
        {
            wr.Write((short)TCmdPrj.OPCODE); wr.Write((short)OpCode);
            wr.Write((short)TCmdPrj.TIPO); wr.Write((short)Tipo);
            wr.Write((short)TCmdPrj.ENDR); wr.Write((short)Endr);
            wr.Write((short)TCmdPrj.NUMPONTOS); wr.Write((short)numPontos);
            // pSel is the field here that the INA and OUTA records lack. LePrj restores it from
            // the PSEL tag, and a record without that tag leaves pSel at 0.
            wr.Write((short)TCmdPrj.PSEL); wr.Write((short)pSel);
            wr.Write((short)TCmdPrj.ENDCMDPRJ);
        }

        public bool LePrj(System.IO.BinaryReader rd)
        {
            bool fsai = false;

            do
            {
                // Unknown tags, OPCODE included, stop the read with a message and false.
                switch ((TCmdPrj)rd.ReadInt16())
                {
                    case TCmdPrj.TIPO:
                        Tipo = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.ENDR:
                        Endr = (short)rd.ReadInt16();
                        break;


                    case TCmdPrj.NUMPONTOS:
                        numPontos = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.PSEL:
                        pSel = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.ENDCMDPRJ:
                        fsai = true;
                        break;

                    default:
                        GaltaNex.TALNELIA.GBL.Msg.MostraMsgOk("Comando ARQPRJ desconhecido em Opc_SEL.LePrj");
                        return false;
                }
            } while (!fsai);

            return true;
        }

    }
	}
