/*
 * Stands in for PLC memory and returns one int per byte, two per register, so reading numreg
 * registers yields numreg * 2 values.
 */
namespace GaltaNex.COMMDRIVER.SIMULA
{
    public class SimCPUPLC
    {
        public SimCPUPLC()
        {

        }
		public void ReadMem(int addr, int numreg, out int[] regs_value)
        {
            int nvalbytes = numreg * 2;
            regs_value = new int[nvalbytes];
            int i;
            switch(addr)
            {
                // Address 0x7FFE yields 3 and 0 in its first two slots, and every other address
                // yields zeros.
                case 0x7FFE:
                    regs_value[0] = 3;
                    regs_value[1] = 0;
                    break;
                default:
                    for (i = 0; i < nvalbytes; i++) 
                        regs_value[i] = 0;
                    break;
            }
        }
    }
}
