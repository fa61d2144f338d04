/*
 * Instruction shape sized 100 by 60, with constant NumCEndr 4 and NumLetra 1.
 */
using GaltaNex.LADDERDEFS;



namespace GaltaNex.LADDER
{	
	public class Instr2Reg : ObjInstr
	{
		public const int NumCEndr = 4;
		public const int NumLetra = 1;
		public Instr2Reg()
		{
			Width = 100;
			Height = 60;
		}
	}
}
