namespace GaltaNex.COMMDRIVER.SIMULA
{
	/// <summary>
	/// Summary description for SimInclinometro.
	/// </summary>
	public class SimInclinometro
	{
		/// <summary>
		/// Cycles 0..9 and wraps to 0, but is not otherwise used.
		/// </summary>
		private int cregread;

		public SimInclinometro()
		{
		} // new

		public void ReadMem(int addr, int numreg, out int[] regs_value)	// Lê qtas =80
		{
			// Always 40 values whatever numreg asks for.
			regs_value = new int[40];					// Protocolo retorna 80 bytes = 40 pontos flutuantes

			// Every value is 48 plus numreg, e.g. numreg 2 gives 50 in all 40 slots; addr is
			// ignored.
			int val = 48 + numreg;
			if(cregread>8) cregread = 0;else cregread++;
			for(int k=0;k<40;k++)regs_value[k] = val;				// Devo me certificar que posso devolver menos reg

		} // ReadMem

	}
}
