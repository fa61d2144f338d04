/*
 * Base shape for Opc_CTT and Opc_OUT: 40 by 20, with NumCEndr 3 and NumLetra 1, and fMonitON
 * starting off.
 */
using GaltaNex.LADDERDEFS;



namespace GaltaNex.LADDER
{
    public class InstrBitSimples : ObjInstr
    {
        public int NumCEndr;
        public int NumLetra;
        public bool fMonitON;
        public InstrBitSimples()
        {
            Width = 40;
            Height = 20;
            NumCEndr = 3;
            NumLetra = 1;
            fMonitON = false;
        }
    }
}
