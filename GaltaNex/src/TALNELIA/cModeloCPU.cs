/*
 * Describes one CPU model as a read-only record: a code, a name, whether it has an HMI, three
 * addresses and a block of address ranges. All values are set once in the constructor and exposed
 * only through getters, so a model cannot be changed after it is built.
 */
using GaltaNex.LADDERDEFS;

namespace GaltaNex.TALNELIA
{
    public class cModeloCPU
    {
        /// <summary>
        /// Codes are given explicitly and are not contiguous: 1, 2, 5 and 6 are not defined, and
        /// NULO = 0 is the value an unassigned field of this type holds.
        /// </summary>
        public enum TCodModeloCPU : int { NULO = 0, GENERICO = 3, MD28DISP = 4, MD28LCD = 7, CORTESOLDA = 8, MD30 = 9, DALROLIO = 10, S3000 = 11 }

        private TCodModeloCPU _codigo;
        private string _nome;
        private bool _fihm;
        private int _endrprog;
        private int _endrihm;
        private int _endr_comm_rede;

        private RangeEndr _rng;

        /// <summary>
        /// The constructor copies the range block field by field into _rng, covering the start and
        /// end of each range and the four single addresses.
        /// </summary>
        public cModeloCPU(TCodModeloCPU Codigo, string nome, bool fihm, int endrprog, int endrihm, int endrcommrede, RangeEndr rng)
        {
            _codigo = Codigo; _nome = nome; _fihm = fihm; _endrprog = endrprog; _endrihm = endrihm; _endr_comm_rede = endrcommrede;
            _rng.ED_Ini = rng.ED_Ini;
            _rng.ED_Fim = rng.ED_Fim;
            _rng.SD_Ini = rng.SD_Ini;
            _rng.SD_Fim = rng.SD_Fim;
            _rng.BT_Ini = rng.BT_Ini;
            _rng.BT_Fim = rng.BT_Fim;
            _rng.LED_Ini = rng.LED_Ini;
            _rng.LED_Fim = rng.LED_Fim;
            _rng.INTERNO_Ini = rng.INTERNO_Ini;
            _rng.INTERNO_Fim = rng.INTERNO_Fim;
            _rng.EndrModCPU = rng.EndrModCPU;
            _rng.EndrBaudRate = rng.EndrBaudRate;
            _rng.EndrEEPROM = rng.EndrEEPROM;
            _rng.EndrHabProg = rng.EndrHabProg;
        }

        public TCodModeloCPU Codigo { get { return _codigo; } }
        public RangeEndr Rng { get { return _rng; } }
        public string Nome { get { return _nome; } }
        public bool fIHM { get { return _fihm; } }
        public int EndrProg { get { return _endrprog; } }
        public int EndrIHM { get { return _endrihm; } }
        public int EndrCommRede { get { return _endr_comm_rede; } }

    }
}
