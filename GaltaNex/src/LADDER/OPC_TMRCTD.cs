/*
 * Represents the TMRCTD instruction with its own TTmrCtd Tipo, an address, and the inherited
 * Preset and Efetivo values. PosBaixoY derives Height when changed, and the posY_ fields hold Y
 * positions that are neither saved nor loaded. SalvaPrj and LePrj store type, address, preset and
 * efetivo as tagged 16-bit records ending with 999.
 */
namespace GaltaNex.LADDER
{
	public class Opc_TMRCTD : InstrTempCont
	{
        public const int NumBytes = 2;
        public const int NumInstr = 2;
        public GaltaNex.LADDERDEFS.TTmrCtd Tipo;

		private int posbaixoy = 0;

		/// <summary>
		/// Height = (PosBaixoY - PosDes.Y) + 20 on a changed value: PosDes.Y 30 and PosBaixoY 90
		/// give 80.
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

        public int posY_CD;
        public int posY_H;
        public int posY_D;
        public int posY_A;
        public int Endr;

        private enum TCmdPrj : short
        {
            OpCode = 1,
            TIPO,
            ENDR,
            PRESET,
            EFETIVO,
            ENDCMDPRJ = 999
        }

        public Opc_TMRCTD()
        {
            // The default uses address 0, not -1 as the other instructions do, with type TMRUP100
            // and zero preset and efetivo.
            InitOpc(0, GaltaNex.LADDERDEFS.TTmrCtd.TMRUP100, 0, 0);
        }

        public Opc_TMRCTD(int endr, GaltaNex.LADDERDEFS.TTmrCtd tipo, int preset, int efetivo)
        {
            InitOpc(endr, tipo, preset, efetivo);

        }

        private void InitOpc(int endr, GaltaNex.LADDERDEFS.TTmrCtd tipo, int preset, int efetivo)
        {
            OpCode = GaltaNex.LADDERDEFS.TOpCode.TMRCTD;
            Endr = endr;
            Tipo = tipo;
            Preset = preset;
            Efetivo = efetivo;
        }

        public void SalvaPrj(System.IO.BinaryWriter wr)
        {
            wr.Write((short)TCmdPrj.OpCode); wr.Write((short)OpCode);
            wr.Write((short)TCmdPrj.TIPO); wr.Write((short)Tipo);
            wr.Write((short)TCmdPrj.ENDR); wr.Write((short)Endr);
            // Preset and Efetivo are narrowed to short, so values above 32767 wrap: 40000 is
            // stored as -25536.
            wr.Write((short)TCmdPrj.PRESET); wr.Write((short)Preset);
            wr.Write((short)TCmdPrj.EFETIVO); wr.Write((short)Efetivo);
            wr.Write((short)TCmdPrj.ENDCMDPRJ);
        }

        public bool LePrj(System.IO.BinaryReader rd)
        {
            bool fsai = false;

            do
            {
                switch ((TCmdPrj)rd.ReadInt16())
                {
                    case TCmdPrj.TIPO:
                        // The 16-bit value is cast straight to TTmrCtd without a range check, so
                        // an unnamed number is kept as it is.
                        Tipo = (GaltaNex.LADDERDEFS.TTmrCtd)rd.ReadInt16();
                        break;

                    case TCmdPrj.ENDR:
                        Endr = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.PRESET:
                        Preset = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.EFETIVO:
                        Efetivo = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.ENDCMDPRJ:
                        fsai = true;
                        break;

                    default:
                        GaltaNex.TALNELIA.GBL.Msg.MostraMsgOk("Comando ARQPRJ desconhecido em Opc_TMRCTD.LePrj");
                        return false;
                }
            } while (!fsai);

            return true;
        }

    }
}
