/*
 * Holds one comment record that links an address to a tag, a description, a node number and a data
 * type, tracks whether it was edited, and writes or reads it as a tagged binary stream. The
 * property setters raise the changed flag only when the new value differs. The constructors and
 * LePrj assign the fields directly, so they do not raise the flag. SalvaPrj writes each field as a
 * short code followed by its value and ends with a closing code. LePrj reads codes until that
 * closing code, so the order of the fields on disk does not matter.
 */
using System.IO;
using GaltaNex.LADDER;

namespace GaltaNex.TALNELIA
{
    public class Coment
    {
        /// <summary>
        /// These numbers are stored in files: ENDR is 1 and the following codes count up to
        /// TIPO_DADO at 5, and 999 ends a record, so changing a value makes existing files
        /// unreadable.
        /// </summary>
        private enum TCmdPrj : short { ENDR = 1, TAG, DESCR, NUM_NO, TIPO_DADO, ENDCMDPRJ = 999 }

        private int _num_no = 0;
        private TTipoDado _tipo_dado = TTipoDado.HEX;
        private int _endr = 0;
        private string _tag = "";
        private string _descr = "";
        
        private bool _falterado = false;

        public Coment() { }

        public Coment(int num_no, TTipoDado tipo_dado, int endr, string tag, string descr) { Init(num_no, tipo_dado, endr, tag, descr); }
        public Coment(int endr, string tag, string descr) { Init(0, TTipoDado.HEX, endr, tag, descr); }

        private void Init(int num_no, TTipoDado tipo_dado, int endr, string tag, string descr)
        {
            _num_no = num_no;
            _tipo_dado = tipo_dado;
            _endr = endr;
            _tag = tag;
            _descr = descr;
            _falterado = false;
        }

        public bool fAlterado { get { return _falterado; } }
        public int NumNo { get { return _num_no; } set { if (value != _num_no) { _num_no = value; _falterado = true; } } }
        public TTipoDado TipoDado { get { return _tipo_dado; } set { if (value != _tipo_dado) { _tipo_dado = value; _falterado = true; } } }
        public int Endr { get { return _endr; } set { if (value != _endr) { _endr = value; _falterado = true; } } }
        public string Tag { get { return _tag; } set { if (value != _tag) { _tag = value; _falterado = true; } } }
        public string Descr { get { return _descr; } set { if (value != _descr) { _descr = value; _falterado = true; } } }
        
        public void SalvaPrj(BinaryWriter wr)
        {
            // Integers are narrowed to 16 bits, so an address of 40000 is stored as a short and
            // reads back as -25536.
            wr.Write((short)TCmdPrj.NUM_NO);
            wr.Write((short)_num_no);

            wr.Write((short)TCmdPrj.TIPO_DADO);
            wr.Write((short)_tipo_dado);

            wr.Write((short)TCmdPrj.ENDR);
            wr.Write((short)_endr);

            wr.Write((short)TCmdPrj.TAG);
            // BinaryWriter writes a length prefix before each string, and ReadString uses that
            // prefix when loading.
            wr.Write((string)_tag);

            wr.Write((short)TCmdPrj.DESCR);
            wr.Write((string)_descr);

            wr.Write((short)TCmdPrj.ENDCMDPRJ);
        }

        public bool LePrj(BinaryReader rd)
        {
            bool fSai = false;
            TCmdPrj b;

            do {
                // Each loop pass reads one code and then exactly the value that belongs to that
                // code.
                b = (TCmdPrj)rd.ReadInt16();
                switch (b) {
                    case TCmdPrj.NUM_NO:     _num_no = rd.ReadInt16();      break;
                    case TCmdPrj.TIPO_DADO:     _tipo_dado = (TTipoDado)rd.ReadInt16(); break;

                    case TCmdPrj.ENDR:     _endr = rd.ReadInt16();      break;
                    case TCmdPrj.TAG:      _tag = rd.ReadString();      break;
                    case TCmdPrj.DESCR:    _descr = rd.ReadString();      break;

                    case TCmdPrj.ENDCMDPRJ: fSai = true; break;
                    // An unknown code shows a message and returns false; fields read before it
                    // keep their new values, and the stream stays just past the bad code.
                    default: GBL.Msg.MostraMsgOk("Comando ARQPRJ desconhecido em Comentarios.LePrj"); return false;
                }
            } while (!fSai);

            return true;
        }
    }
}
