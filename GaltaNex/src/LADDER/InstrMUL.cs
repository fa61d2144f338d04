/*
 * Instruction shape sized 100 by 80, with constant NumCEndr 4 and NumLetra 1.
 */
using GaltaNex.LADDERDEFS;



namespace GaltaNex.LADDER
{	
	public class InstrMUL : ObjInstr
	{
		public const int NumCEndr = 4;
		public const int NumLetra = 1;
		public InstrMUL()
		{
			Width = 100;
			Height = 80;
		}
	}
}
