/*
 * Represents an INA instruction with a target address and a point count held in the inherited
 * numPontos, two points by default. Setting PosBaixoY to a new value derives Height from it.
 * SalvaPrj and LePrj store Tipo, address and point count as tagged 16-bit records ending with 999.
 */
namespace GaltaNex.LADDER
{
	public class Opc_INA : InstrAvancMultiplas
	{
        public const int NumBytes = 4;
        public const int NumInstr = 2;
        public int Endr;

		private int posbaixoy = 0;

		/// <summary>
		/// Height is recomputed only when the value changes, as (value - PosDes.Y) + 20: with
		/// PosDes.Y 40 and PosBaixoY 100, Height becomes 80. Moving PosDes later does not update
		/// Height until PosBaixoY is set to a different value.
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

		public Opc_INA()
		{
            // The no-argument form gives two points and address -1.
            InitOpc(2, -1);
		}

        public Opc_INA(int Endr)
		{
			InitOpc (2, Endr);

		}

        public Opc_INA(int nPontos, int Endr)
		{
			InitOpc (nPontos, Endr);

		}

        private void InitOpc(int nPontos, int Endr)
		{
			OpCode = GaltaNex.LADDERDEFS.TOpCode.INA;
            this.Endr = Endr;
            numPontos = nPontos;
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
                // Unknown tags, including OpCode, end the read with a message and false.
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
                        GaltaNex.TALNELIA.GBL.Msg.MostraMsgOk("Comando ARQPRJ desconhecido em Opc_INA.LePrj");
                        return false;
                }
            } while (!fsai);

            return true;
        }

    }
	}
