/*
 * Represents the PPAR instruction of a parallel branch, keeping the line positions of its related
 * IPAR, FPAR, PPAI and PPAR points and an nPSP count. The nANDP and nORP counters it edits live in
 * the Opc_FPAR found at PosFPAR in the given LinhaLadder, so PosFPAR must point at an Opc_FPAR or
 * the cast throws InvalidCastException. A private flag, readable through both fDesPar and
 * IsParalelo, records whether the parallel is drawn; SETParalelo and RESParalelo change it, and
 * LePrj raises it from PosPPAR.
 */
namespace GaltaNex.LADDER
{
	/// <summary>
	/// PGL -> Paralelo pro lado de dentro.
	/// </summary>
	public class Opc_PPAR : InstrParalelo 
	{
        public int NumBytes;
        public int PosIPAR;
        public int PosFPAR;

        public int PosPPAR;
        public int PosPPAI;				// Indica onde comeca a parte de "inicializacao" da instrução PPAR...Acaba em PosPPAR - 1

        public int nPSP;

        private enum TCmdPrj : short
        {
            OpCode = 1,
            TIPO,
            POSIPAR,
            POSPPAR,
            POSPPAI,
            POSFPAR,
            NPSP,

            ENDCMDPRJ = 999
        }

        public bool fInsere;

		/// <summary>
		/// Not saved: after LePrj it is true when PosPPAR is positive, and otherwise keeps its
		/// previous value, which is false for a new object.
		/// </summary>
		private bool fdespar;
		public bool fDesPar
		{
			get
			{
				return fdespar;
			}
		}


        public Opc_PPAR() 
		{
            InitOpc(-1, -1, -1, -1, 0);
		}

        public Opc_PPAR(int pIPAR, int pFPAR, int pPPAI, int pPPAR, int npsp)
		{
            InitOpc(pIPAR, pFPAR, pPPAI, pPPAR, npsp);
		}

        private void InitOpc(int pIPAR, int pFPAR, int pPPAI, int pPPAR, int npsp)
		{
			OpCode = GaltaNex.LADDERDEFS.TOpCode.PPAR;
			PosIPAR = pIPAR;
            PosFPAR = pFPAR;
            PosPPAR = pPPAR;
            PosPPAI = pPPAI;
            nPSP = npsp;
			fInsere = false;
			fdespar = false;
            NumBytes = 0;
		}

		/// <summary>
		/// Sets the flag and uses the numeric value of the TTipoNull member as ParHeight.
		/// RESParalelo clears only the flag and leaves ParHeight as it was.
		/// </summary>
		public void SETParalelo (GaltaNex.LADDERDEFS.TTipoNull h)
		{
			fdespar = true;
			ParHeight = (int)h;
		}

		public void RESParalelo ()
		{
			fdespar = false;
		}

		public bool IsParalelo 
		{	
			get
			{
				return fdespar;
			}
		}

        public void IncrANDP(LinhaLadder linlad)
        {
            Opc_FPAR opc = (Opc_FPAR)linlad.GetInstr(PosFPAR);
            opc.nANDP++;
        }

        public void IncrORP(LinhaLadder linlad)
        {
            Opc_FPAR opc = (Opc_FPAR)linlad.GetInstr(PosFPAR);
            opc.nORP++;
        }

        /// <summary>
        /// Decrements on the Opc_FPAR stop at zero, matching Opc_FPAR.DecrANDP and DecrORP.
        /// Increments have no cap.
        /// </summary>
        public void DecrANDP(LinhaLadder linlad)
        {
            Opc_FPAR opc = (Opc_FPAR)linlad.GetInstr(PosFPAR);
            if (opc.nANDP > 0)
                opc.nANDP--;
        }

        public void DecrORP(LinhaLadder linlad)
        {
            Opc_FPAR opc = (Opc_FPAR)linlad.GetInstr(PosFPAR);
            if (opc.nORP > 0)
                opc.nORP--;
        }

        public void SalvaPrj(System.IO.BinaryWriter wr)
        {
            // The order is OpCode, Tipo, PosIPAR, PosPPAR, PosPPAI, PosFPAR, nPSP, then 999.
            // fInsere, NumBytes and the drawing flag are not stored.
            wr.Write((short)TCmdPrj.OpCode); wr.Write((short)OpCode);
            wr.Write((short)TCmdPrj.TIPO); wr.Write((short)Tipo);
            wr.Write((short)TCmdPrj.POSIPAR); wr.Write((short)PosIPAR);
            wr.Write((short)TCmdPrj.POSPPAR); wr.Write((short)PosPPAR);
            wr.Write((short)TCmdPrj.POSPPAI); wr.Write((short)PosPPAI);
            wr.Write((short)TCmdPrj.POSFPAR); wr.Write((short)PosFPAR);
            wr.Write((short)TCmdPrj.NPSP); wr.Write((short)nPSP);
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

                    case TCmdPrj.POSPPAI:
                        PosPPAI = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.POSFPAR:
                        PosFPAR = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.NPSP:
                        nPSP = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.ENDCMDPRJ:
                        fsai = true;
                        break;

                    default:
                        GaltaNex.TALNELIA.GBL.Msg.MostraMsgOk("Comando ARQPRJ desconhecido em Opc_PPAR.LePrj");
                        return false;
                }
            } while (!fsai);

            // A loaded PPAR with a PosPPAR of 1 or more is marked as drawn. A value of 0 or the
            // default -1 leaves the flag untouched.
            if (PosPPAR > 0)
                fdespar = true;

            return true;

        }
    }
}
