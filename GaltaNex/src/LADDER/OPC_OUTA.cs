/*
 * Represents an OUTA instruction with a target address and a point count in the inherited
 * numPontos, two by default. Setting PosBaixoY to a new value derives Height from it. SalvaPrj and
 * LePrj store Tipo, address and point count as tagged 16-bit records ending with 999.
 */
namespace GaltaNex.LADDER
{
	public class Opc_OUTA : InstrAvancMultiplas
	{

        public const int NumBytes = 4;
        public const int NumInstr = 2;
        public int Endr;

		private int posbaixoy = 0;

		/// <summary>
		/// Height = (PosBaixoY - PosDes.Y) + 20, recomputed only on change: PosDes.Y 60 and
		/// PosBaixoY 120 give Height 80. Setting 120 again does nothing, even if PosDes has moved.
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
            OpCode = 1,
            TIPO,
            ENDR,
            NUMPONTOS,
            ENDCMDPRJ = 999
        }

		public Opc_OUTA()
		{
            // Both the no-argument and the single-address constructors use two points. The
            // no-argument one also sets the address to -1.
            InitOpc(2, -1);

		}

        public Opc_OUTA(int Endr)
		{
			InitOpc (2, Endr);
        }

        public Opc_OUTA(int numPontos, int Endr)
		{
			InitOpc (numPontos, Endr);
		}

        private void InitOpc(int numPontos, int Endr)
		{
			OpCode = GaltaNex.LADDERDEFS.TOpCode.OUTA;
            this.Endr = Endr;
            this.numPontos = numPontos;
		}

        public void SalvaPrj(System.IO.BinaryWriter wr)
        {
            wr.Write((short)TCmdPrj.OpCode); wr.Write((short)OpCode);
            wr.Write((short)TCmdPrj.TIPO); wr.Write((short)Tipo);
            wr.Write((short)TCmdPrj.ENDR); wr.Write((short)Endr);
            wr.Write((short)TCmdPrj.NUMPONTOS); wr.Write((short)numPontos);
            wr.Write((short)TCmdPrj.ENDCMDPRJ);
        }

        public bool LePrj(System.IO.BinaryReader rd)
        {
            bool fsai = false;

            do
            {
                // Tags without a case, OpCode among them, show a message and return false.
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

                    case TCmdPrj.ENDCMDPRJ:
                        fsai = true;
                        break;

                    default:
                        GaltaNex.TALNELIA.GBL.Msg.MostraMsgOk("Comando ARQPRJ desconhecido em Opc_OUTA.LePrj");
                        return false;
                }
            } while (!fsai);

            return true;
        }

    }
}
