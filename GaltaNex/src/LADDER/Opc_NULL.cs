/*
 * NULL-opcode instruction, 5 by 20, whose Tipo is the only field written to the project stream.
 * SETParalelo sets a flag and a ParHeight, RESParalelo clears the flag, and the flag is read
 * through both fDesPar and IsParalelo.
 */
using System.IO;

using GaltaNex.TALNELIA;
using GaltaNex.COMMDRIVER;
using GaltaNex.LADDERDEFS;




namespace GaltaNex.LADDER
{	
    public class Opc_NULL : ObjInstr
    {
        public TTipoNull Tipo;
        public int NumBytes;
        public int ParHeight;									
        private bool fdespar;

        /// <summary>
        /// fDesPar and IsParalelo return the same private flag.
        /// </summary>
        public bool fDesPar
        {
            get
            {
                return this.fdespar;
            }
        }

        public bool IsParalelo
        {
            get
            {
                return fdespar;
            }
        }

        private enum TCmdPrj : short
        {
            OPCODE = 1,
            TIPO = 2,
            ENDCMDPRJ = 999
        }

        public Opc_NULL(TTipoNull tipo)
        {
            InitOpc(tipo);
        }

        public Opc_NULL()
        {
            InitOpc(TTipoNull.NINILIN);
        }

        private void InitOpc(TTipoNull tipo)
        {
            Width = 5;
            Height = 20;
            OpCode = TOpCode.NULL;
            fdespar = false;
            Tipo = tipo;
            NumBytes = 0;
        }

        //' PARALELO

        public void SETParalelo(TTipoNull h)
        {
            // The flag is set together with ParHeight, and neither is saved by SalvaPrj nor
            // restored by LePrj.
            fdespar = true;
            // Stores the numeric value of the TTipoNull member as the height.
            ParHeight = (int)h;
        }

        public void RESParalelo()
        {
            // ParHeight keeps its last value after the flag is cleared.
            fdespar = false;
        }

        public void SalvaPrj(BinaryWriter wr)
        {
            wr.Write((short)TCmdPrj.OPCODE);
            wr.Write((short)OpCode);
            wr.Write((short)TCmdPrj.TIPO);
            wr.Write((short)Tipo);
            wr.Write((short)TCmdPrj.ENDCMDPRJ);
        }

        /// <summary>
        /// Accepts only TIPO and the end tag; any other tag shows a message and returns false.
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
                        Tipo = (TTipoNull)rd.ReadInt16();
                        break;
	
                    case TCmdPrj.ENDCMDPRJ:
                        fFim = true;
                        break;
	
                    default:
                        GBL.Msg.MostraMsgOk("Comando ARQPRJ desconhecido em Opc_NULL.LePrj");
                        return false;
                }
            }
            while (!fFim);
            
            return true;
        }
    }
}
