/*
 * Keeps a function code, a read or write mode, a function number, and a row and column for one
 * field. Each property setter marks the field as changed only when the new value differs. SalvaPrj
 * writes the data as tagged 16-bit records and clears that mark, while LePrj fills the backing
 * fields directly, so loading neither sets nor clears it.
 */
using System.Runtime;

namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Campo são as entradas e saída de parâmetros.
	/// São as informações que devem aparecer na tela(Display) também.
	/// </summary>

    public class Campo
    {

        private TModo _modo;
        private FuncaoCampo.TCodFuncCampo _funcao;

        private int _Linha;
        private int _Coluna;
        private int _NFunc;

        /// <summary>
        /// The change mark, read through fAlterado; only SalvaPrj clears it.
        /// </summary>
        private bool _falterado;

        public enum TModo : short
        {
            READ = 0,
            WRITE
        }

        public enum TCmdPrj : short
        {
            FUNCAO = 1,
            LINHA,
            COLUNA,
            MODO,
            NFUNC,

            ENDCAMPO = 999
        }

        /// <summary>
        /// Leaves every field at its default: READ mode, zeros and an unset change mark, with
        /// _funcao at the enum's zero value.
        /// </summary>
        public Campo()
        {
        }

        public Campo(FuncaoCampo.TCodFuncCampo func, TModo modo, int nfunc, int linha, int coluna)
        {
            _funcao = func;
            _modo = modo;
            _NFunc = nfunc;
            _Linha = linha;
            _Coluna = coluna;

            _falterado = false;
        }

        public TModo Modo
        {
            get
            {
                return _modo;
            }
            set
            {
                // Assigning the current value, such as Modo = READ on a READ field, leaves the
                // change mark as it was.
                if (value != _modo)
                {
                    _modo = value;
                    _falterado = true;
                }
            }
        }

        public FuncaoCampo.TCodFuncCampo Funcao
        {
            get
            {
                return _funcao;
            }
            set
            {
                if (value != _funcao)
                {
                    _funcao = value;
                    _falterado = true;
                }
            }
        }

        public int Linha
        {
            get
            {
                return _Linha;
            }
            set
            {
                if (value != _Linha)
                {
                    _Linha = value;
                    _falterado = true;
                }
            }
        }

        public int Coluna
        {
            get
            {
                return _Coluna;
            }
            set
            {
                if (value != _Coluna)
                {
                    _Coluna = value;
                    _falterado = true;
                }
            }
        }

        public int NFunc
        {
            get
            {
                return _NFunc;
            }
            set
            {
                if (value != _NFunc)
                {
                    _NFunc = value;
                    _falterado = true;
                }
            }
        }

        public bool fAlterado
        {
            get
            {
                return _falterado;
            }
        }


        public void SalvaPrj(System.IO.BinaryWriter wr)
        {
            // Fields go out as Linha, Coluna, Modo, Funcao, NFunc, which differs from the enum
            // order, and end with ENDCAMPO. There is no opcode tag, and LePrj accepts the tags in
            // any order.
            wr.Write((short)TCmdPrj.LINHA); wr.Write((short)_Linha);
            wr.Write((short)TCmdPrj.COLUNA); wr.Write((short)_Coluna);
            wr.Write((short)TCmdPrj.MODO); wr.Write((short)_modo);
            wr.Write((short)TCmdPrj.FUNCAO); wr.Write((short)_funcao);
            wr.Write((short)TCmdPrj.NFUNC); wr.Write((short)_NFunc);
            wr.Write((short)TCmdPrj.ENDCAMPO);

            // The mark is cleared only after all the values are written; if a Write throws, the
            // mark stays set.
            _falterado = false;
        }

        public bool LePrj(System.IO.BinaryReader rd)
        {
            bool fsai = false;

            do
            {
                // A tag without a case shows a message and returns false. A stream ending before
                // ENDCAMPO makes ReadInt16 throw EndOfStreamException.
                switch ((TCmdPrj)rd.ReadInt16())
                {
                    case TCmdPrj.LINHA:
                        _Linha = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.COLUNA:
                        _Coluna = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.MODO:
                        // Casting an int16 to TModo or TCodFuncCampo accepts numbers with no named
                        // member; for example, 5 becomes a TModo of 5.
                        _modo = (TModo)rd.ReadInt16();
                        break;

                    case TCmdPrj.FUNCAO:
                        _funcao = (FuncaoCampo.TCodFuncCampo)rd.ReadInt16();
                        break;

                    case TCmdPrj.NFUNC:
                        _NFunc = (short)rd.ReadInt16();
                        break;

                    case TCmdPrj.ENDCAMPO:
                        fsai = true;
                        break;

                    default:
                        GBL.Msg.MostraMsgOk("Comando Campo desconhecido em Campo.Lepgl");
                        return false;

                }
            } while (!fsai);

            return true;
        }


    }
}
