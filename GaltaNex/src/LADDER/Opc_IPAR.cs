/*
 * IPAR instruction that refers to other instructions by their positions PosPPAR and PosFPAR in a
 * LinhaLadder. Its Incr and Decr methods look up the Opc_FPAR at PosFPAR and adjust its nANDP or
 * nORP counter, so PosFPAR must be current before any of them runs. SalvaPrj and LePrj store Tipo,
 * both positions and nPSP as 16-bit tag/value pairs ended by tag 999.
 */
using System.IO;

using GaltaNex.TALNELIA;
using GaltaNex.LADDERDEFS;



namespace GaltaNex.LADDER
{
    public class Opc_IPAR : InstrParalelo
    {
        public int NumBytes = 0;
        public int PosPPAR;
        public int PosFPAR;
        public int nPSP;
        public bool fInsere;

        private enum TCmdPrj : short
        {
            OPCODE = 1,
            TIPO = 2,
            POSPPAR = 3,
            POSFPAR = 4,
            NPSP = 5,
            ENDCMDPRJ = 999
        }

        public Opc_IPAR()
        {
            // Both positions start at -1 and nPSP at 0, so PosFPAR must be set before the Incr and
            // Decr methods are used.
            InitOpc(-1, -1, 0);
        }

        public Opc_IPAR(int pPPAR, int pFPAR, int npsp)
        {
            InitOpc(pPPAR, pFPAR, npsp);
        }

        private void InitOpc(int pPPAR, int pFPAR, int npsp)
        {
            OpCode = TOpCode.IPAR;
            // fInsere is reset here and is neither written by SalvaPrj nor read by LePrj.
            fInsere = false;
            PosPPAR = pPPAR;
            PosFPAR = pFPAR;
            nPSP = npsp;
        }

        public void IncrANDP(LinhaLadder linlad)
        {
            // The instruction at PosFPAR in linlad must be an Opc_FPAR, or the cast throws.
            Opc_FPAR opc = (Opc_FPAR)linlad.GetInstr(PosFPAR);
            opc.nANDP = opc.nANDP + 1;
        }

        public void IncrORP(LinhaLadder linlad)
        {
            Opc_FPAR opc = (Opc_FPAR)linlad.GetInstr(PosFPAR);
            opc.nORP = opc.nORP + 1;
        }

        public void DecrANDP(LinhaLadder linlad)
        {
            Opc_FPAR opc = (Opc_FPAR)linlad.GetInstr(PosFPAR);
            // Decrements stop at zero, so an extra DecrANDP leaves nANDP at 0 instead of going
            // negative.
            if (opc.nANDP > 0)
            {
                opc.nANDP = opc.nANDP - 1;
            }
        }

        public void DecrORP(LinhaLadder linlad)
        {
            Opc_FPAR opc = (Opc_FPAR)linlad.GetInstr(PosFPAR);
            // Same floor at zero as DecrANDP, applied to nORP.
            if (opc.nORP > 0)
            {
                opc.nORP = opc.nORP - 1;
            }
        }

        /// <summary>
        /// Tipo, both positions and nPSP are cast to short, and fInsere and NumBytes are not
        /// stored.
        /// </summary>
        public void SalvaPrj(BinaryWriter wr)
        {
            wr.Write((short)TCmdPrj.OPCODE);
            wr.Write((short)OpCode);
            wr.Write((short)TCmdPrj.TIPO);
            wr.Write((short)Tipo);
            wr.Write((short)TCmdPrj.POSPPAR);
            wr.Write((short)PosPPAR);
            wr.Write((short)TCmdPrj.POSFPAR);
            wr.Write((short)PosFPAR);
            wr.Write((short)TCmdPrj.NPSP);
            wr.Write((short)nPSP);
            wr.Write((short)TCmdPrj.ENDCMDPRJ);
        }

        /// <summary>
        /// Tags may arrive in any order until 999. An unknown tag shows a message and returns
        /// false, keeping the fields read up to that point.
        /// </summary>
        public bool LePrj(BinaryReader rd)
        {
            bool fFim = false;
            do
            {
                TCmdPrj cmdprj_rd = (TCmdPrj)rd.ReadInt16();
                switch (cmdprj_rd)
                {
                    case TCmdPrj.TIPO:
                        Tipo = rd.ReadInt16();
                        break;

                    case TCmdPrj.POSPPAR:
                        PosPPAR = rd.ReadInt16();
                        break;

                    case TCmdPrj.POSFPAR:
                        PosFPAR = rd.ReadInt16();
                        break;

                    case TCmdPrj.NPSP:
                        nPSP = rd.ReadInt16();
                        break;

                    case TCmdPrj.ENDCMDPRJ:
                        fFim = true;
                        break;

                    default:
                        GBL.Msg.MostraMsgOk("Comando ARQPRJ desconhecido em Opc_IPAR.LePrj");
                        return false;
                }
            }
            while (!fFim);
            
            return true;
        }
    }
}
