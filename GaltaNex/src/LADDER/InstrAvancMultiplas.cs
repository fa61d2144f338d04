/*
 * Instruction shape 70 wide whose Height starts at 0, with NumCEndr and NumLetra set per instance
 * rather than as constants.
 */
using GaltaNex.LADDERDEFS;



namespace GaltaNex.LADDER
{
	public class InstrAvancMultiplas : ObjInstr
	{
		public int NumCEndr;
		public int NumLetra;
		public int numPontos;
        public int Tipo = 0;
		public int[] posYPontos = new int[16];
		public InstrAvancMultiplas()
		{
			Height = 0;
			Width = 70;
			NumCEndr = 2;
			NumLetra = 2;
		}
	}
}
