/*
 * Base shape for Opc_IPAR: 6 by 20, with Tipo 0 and ParHeight left at 0.
 */
using GaltaNex.LADDERDEFS;



namespace GaltaNex.LADDER
{
	public class InstrParalelo : ObjInstr
	{
		public int ParHeight;
		public int Tipo;
		public InstrParalelo()
		{
			Tipo = 0;
			Width = 6;
			Height = 20;
		}
	}
}
