/*
 * Marks the end of a parallel branch and keeps the positions of its related IPAR and PPAR
 * instructions, plus two counters, nANDP and nORP. The counters change through the Incr/Decr
 * methods here, or through Opc_PPAR, which finds this object at its PosFPAR in the line and edits
 * the fields directly. SalvaPrj and LePrj store the same tagged 16-bit records the other
 * instructions use.
 */
namespace GaltaNex.LADDER
{
	/// <summary>
	/// PGL -> Fim de paralelo.
	/// </summary>
	public class Opc_FPAR : InstrParalelo
	{
        /// <summary>
        /// Not a constant here, unlike the fixed-size instructions. InitOpc sets it to 0, and it is
        /// neither saved nor loaded.
        /// </summary>
        public int NumBytes;
        public int PosPPAR;
        public int PosIPAR;
        public int nANDP;
        public int nORP;
        public bool fInsere;

        private enum TCmdPrj : short
        {
            OpCode = 1,
            TIPO,
            POSIPAR,
            POSPPAR,
            NANDP,
            NORP,

            ENDCMDPRJ = 999
        }

        public Opc_FPAR()
        {
            InitOpc(-1, -1, 0, 0);
        }

        public Opc_FPAR(int pIPAR, int pPPAR, int nANDP, int nORP)
        {
            InitOpc(pIPAR, pPPAR, nANDP, nORP);
        }

        private void InitOpc(int pIPAR, int pPPAR, int nANDP, int nORP)
        {
            OpCode = GaltaNex.LADDERDEFS.TOpCode.FPAR;
            fInsere = false;
            PosIPAR = pIPAR;
            PosPPAR = pPPAR;
            this.nANDP = nANDP;
            this.nORP = nORP;
            NumBytes = 0;
        }

        public void IncrANDP()
        {
            nANDP++;
        }

        public void IncrORP()
        {
            nORP++;
        }

        /// <summary>
        /// Decrements stop at zero, so calling DecrANDP with nANDP already 0 leaves it 0.
        /// Increments have no upper bound, but values over 32767 wrap when saved as short.
        /// </summary>
        public void DecrANDP()
        {
            if (nANDP > 0)
                nANDP--;
        }

        public void DecrORP()
        {
            if (nORP > 0)
                nORP--;
        }

        public void SalvaPrj(System.IO.BinaryWriter wr)
        {
            // Fields go out in the order OpCode, Tipo, PosIPAR, PosPPAR, nANDP, nORP. fInsere and
            // NumBytes are not stored, so a loaded object keeps the constructor values for them.
            wr.Write((short)TCmdPrj.OpCode); wr.Write((short)OpCode);
            wr.Write((short)TCmdPrj.TIPO); wr.Write((short)Tipo);
            wr.Write((short)TCmdPrj.POSIPAR); wr.Write((short)PosIPAR);
            wr.Write((short)TCmdPrj.POSPPAR); wr.Write((short)PosPPAR);
            wr.Write((short)TCmdPrj.NANDP); wr.Write((short)nANDP);
            wr.Write((short)TCmdPrj.NORP); wr.Write((short)nORP);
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
                        Tipo = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.POSIPAR:
                        PosIPAR = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.POSPPAR:
                        PosPPAR = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.NANDP:
                        nANDP = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.NORP:
                        nORP = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.ENDCMDPRJ:
                        fsai = true;
                        break;

                    default:
                        GaltaNex.TALNELIA.GBL.Msg.MostraMsgOk("Comando ARQPRJ desconhecido em Opc_FPAR.LePrj");
                        return false;
                }
            } while (!fsai);

            return true;
        }
    }
}
