/*
 * Keeps a fixed catalogue of eight HMI models, built when the collection is created, and finds a
 * model or its name by code. Each lookup scans the list in order and returns the first entry whose
 * code matches.
 */
using System.Collections.Generic;
using System.Collections;

namespace GaltaNex.TALNELIA
{
    public class clsModelosIHM : System.Collections.CollectionBase
    {
        public clsModelosIHM() { InitModIHM(); }

        /// <summary>
        /// The list is cleared first, so calling this again resets the catalogue instead of adding
        /// duplicate entries.
        /// </summary>
        public void InitModIHM()
        {
            List.Clear();
            List.Add(new clsModeloIHM(clsModeloIHM.TCodModeloIHM.FR005, 4, 20, "FR005", 1));
            List.Add(new clsModeloIHM(clsModeloIHM.TCodModeloIHM.FR003, 4, 20, "FR003", 1));
            List.Add(new clsModeloIHM(clsModeloIHM.TCodModeloIHM.FR007, 4, 20, "FR007", 1));
            List.Add(new clsModeloIHM(clsModeloIHM.TCodModeloIHM.FR006, 4, 20, "FR006", 1));
            // FR014 is the only entry whose second argument is 2; every other entry uses 4.
            List.Add(new clsModeloIHM(clsModeloIHM.TCodModeloIHM.FR014, 2, 20, "FR014", 1));
            List.Add(new clsModeloIHM(clsModeloIHM.TCodModeloIHM.FR018, 4, 20, "FR018", 1));
            List.Add(new clsModeloIHM(clsModeloIHM.TCodModeloIHM.FR022, 4, 20, "FR022", 1));
            List.Add(new clsModeloIHM(clsModeloIHM.TCodModeloIHM.FR050, 4, 20, "FR050", 1));
        }

        public string GetNome(clsModeloIHM.TCodModeloIHM codmodihm)
        {
            foreach (clsModeloIHM m in List)
                if (m.Codigo == codmodihm) return m.Nome;
            // If no model has the code, the text "??" is returned instead of a name.
            return "??";
        }

        public clsModeloIHM GetModelo(clsModeloIHM.TCodModeloIHM codmodihm)
        {
            foreach (clsModeloIHM m in List)
                if (m.Codigo == codmodihm) return m;
            // A miss returns null, so callers must check the result before using it.
            return null;
        }
    }
}
