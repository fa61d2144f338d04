/*
 * Holds the project's list of cCommRede entries and tracks whether the list or any entry has
 * changed. It saves and loads the list as a stream of Int16 command codes. SalvaPrj writes
 * COMMREDE before each entry and ENDCMDPRJ at the end. LePrj replaces the contents by reading
 * until ENDCMDPRJ, and it resets the change flag only after a complete read.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using static GaltaNex.TALNELIA.GBL;

namespace GaltaNex.TALNELIA.PROJETO.CPU
{
    public class ListCommRede : List<cCommRede>
    {
        private bool _falterado = false;
        public ListCommRede()
        {
        }

        /// <summary>
        /// The list counts as changed if any entry reports fAlterado, or if Add or RemoveAt was
        /// called on this class since the last load.
        /// </summary>
        public bool fAlterado
        {
            get
            {
                foreach (cCommRede arq in this)
                    if (arq.fAlterado)
                        return true;
                return _falterado;
            }
        }

        public void Add(cCommRede commrede)
        {
            base.Add(commrede);
            _falterado = true;
        }

        /// <summary>
        /// Add and RemoveAt hide the List&lt;T&gt; methods rather than override them, so calls made
        /// through a List&lt;cCommRede&gt; reference do not set the flag.
        /// </summary>
        public void RemoveAt(int index)
        {
            base.RemoveAt(index);
            _falterado = true;
        }

        public enum TCmdPrj : short
        {
            COMMREDE = 1, ENDCMDPRJ = 999
        }

        public bool SalvaPrj(BinaryWriter wr)
        {
            foreach (cCommRede commrede in this)
            {
                wr.Write((Int16)TCmdPrj.COMMREDE);
                commrede.SalvaPrj(wr);
            }
            wr.Write((Int16)TCmdPrj.ENDCMDPRJ);
            return true;
        }

        public bool LePrj(BinaryReader rd)
        {
            // The list is emptied before reading. A read that fails part way leaves only the
            // entries read so far, with the flag not reset.
            Clear();

            bool fim = false;
            do
                switch ((TCmdPrj)rd.ReadInt16())
                {
                    case TCmdPrj.COMMREDE:
                        cCommRede commrede = new cCommRede();
                        if (commrede.LePrj(rd))
                            base.Add(commrede);
                        else
                            return false;
                        break;
                    case TCmdPrj.ENDCMDPRJ:
                        fim = true;
                        break;
                    default:
                        Msg.MostraMsgOk("Comando PRJ Desconhecido em COMMREDE");
                        return false;
                }
            while (!fim);
            _falterado = false;
            return true;
        }

    }
}
