/*
 * CTT-opcode instruction that holds a kind, a NANF mode and an address. It is saved and loaded as
 * a stream of 16-bit tag/value pairs ended by tag 999.
 */
using System.IO;

using GaltaNex.TALNELIA;
using GaltaNex.LADDERDEFS;



namespace GaltaNex.LADDER
{	
    public class Opc_CTT : InstrBitSimples
    {
        public const int NumInstr = 2;
        public int NumBytes;
        public int Endr;
        public TTipoCTT Tipo;
        public TCTTNANF NANF;

        /// <summary>
        /// A tag is written before each field. These numbers belong to this class, and Opc_OUT uses
        /// different values for the same names.
        /// </summary>
        private enum TCmdPrj : short
        {
            OPCODE = 1,
            NANF = 2,
            TIPO = 3,
            ENDR = 4,
            ENDCMDPRJ = 999
        }

        public Opc_CTT()
        {
            // Endr -1 stands for no address, which StrEndrCTTOUT shows as "????".
            InitOpc(TTipoCTT.ANDC, TCTTNANF.NA, -1);
        }

        public Opc_CTT(TTipoCTT tipo, int endr)
        {
            InitOpc(tipo, TCTTNANF.NA, endr);
        }

        public Opc_CTT(TTipoCTT tipo, TCTTNANF tipoNANF, int endr)
        {
            InitOpc(tipo, tipoNANF, endr);
        }

        private void InitOpc(TTipoCTT tipo, TCTTNANF tipoNANF, int endr)
        {
            OpCode = TOpCode.CTT;
            NANF = tipoNANF;
            Tipo = tipo;
            Endr = endr;
            // NumBytes is 2 for every CTT built through these constructors.
            NumBytes = 2;
        }

        /// <summary>
        /// Writes the OPCODE, TIPO, ENDR and NANF pairs, then the end tag. Endr is cast to short,
        /// so only its low 16 bits are stored.
        /// </summary>
        public void SalvaPrj(BinaryWriter wr)
        {
            wr.Write((short)TCmdPrj.OPCODE);
            wr.Write((short)OpCode);
            wr.Write((short)TCmdPrj.TIPO);
            wr.Write((short)Tipo);
            wr.Write((short)TCmdPrj.ENDR);
            wr.Write((short)Endr);
            wr.Write((short)TCmdPrj.NANF);
            wr.Write((short)NANF);
            wr.Write((short)TCmdPrj.ENDCMDPRJ);
        }

        /// <summary>
        /// Reads pairs in any order until tag 999, so fields absent from the stream keep their
        /// current values. Any tag other than ENDR, TIPO, NANF or the end tag shows a message and
        /// returns false, leaving the reader partway through the record.
        /// </summary>
        public bool LePrj(BinaryReader rd)
        {
            bool fFim = false;
            do 
            {
                TCmdPrj cmdprj_rd = (TCmdPrj)rd.ReadInt16();
                switch (cmdprj_rd)
                {
                    case TCmdPrj.ENDR:
                        Endr = rd.ReadInt16();
                        break;
	
                    case TCmdPrj.TIPO:
                        Tipo = (TTipoCTT)rd.ReadInt16();
                        break;
	
                    case TCmdPrj.NANF:
                        NANF = (TCTTNANF)rd.ReadInt16();
                        break;
	
                    case TCmdPrj.ENDCMDPRJ:
                        fFim = true;
                        break;
	
                    default:
                        GBL.Msg.MostraMsgOk("Comando ARQPRJ desconhecido em Opc_CTT.LePrj");
                        return false;
                }
            }
            while (!fFim);
           
            return true;
        }

    }
}
