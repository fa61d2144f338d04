/*
 * Shape 70 wide, with Preset and Efetivo at 0, plus helpers that format an Opc_TMRCTD's Preset and
 * Efetivo as display text according to its TMR or CTD kind.
 */
using GaltaNex.LADDERDEFS;



namespace GaltaNex.LADDER
{	
	public class InstrTempCont : ObjInstr
	{
		public const int NumCEndr = 2;
		public const int NumLetra = 1;
		private const string KLETRA_TMP = "T";
		private const string KLETRA_CTD = "C";
		public int Preset;
		public int Efetivo;
		public InstrTempCont()
		{
			Width = 70;
			Height = 0;
			Preset = 0;
			Efetivo = 0;
		}

		/// <summary>
		/// TMR 10 kinds scale by 1/100 and show two decimals (150 gives 1.50), and TMR 100 kinds
		/// scale by 1/10 with one decimal (150 gives 15.0). CTD kinds show the raw count, and any
		/// other kind gives an empty string. The decimal separator follows the current culture.
		/// </summary>
		internal static string StrPreset(Opc_TMRCTD instr)
		{
			string result = "";
			TTmrCtd tipo = instr.Tipo;
			switch (tipo)
			{
			    case TTmrCtd.TMRDN10:
			    case TTmrCtd.TMRUP10:			
			    	result = (instr.Preset / 100f).ToString("#0.#0");
			    	break;
				
			    case TTmrCtd.TMRDN100:
			    case TTmrCtd.TMRUP100:			
			    	result = (instr.Preset / 10f).ToString("##0.0");
			    	break;

			    case TTmrCtd.CTDDN:
			    case TTmrCtd.CTDUP:
			    	result = instr.Preset.ToString();
			    	break;
			}
			return result;
		}

		/// <summary>
		/// Same scaling and formats as StrPreset, applied to Efetivo.
		/// </summary>
		internal static string StrEfetivo(Opc_TMRCTD instr)
		{
			string result = "";
			TTmrCtd tipo = instr.Tipo;
			switch (tipo)
			{
			    case TTmrCtd.TMRDN10:
			    case TTmrCtd.TMRUP10:			
			    	result = (instr.Efetivo / 100f).ToString("#0.#0");
			    	break;
				
			    case TTmrCtd.TMRDN100:
			    case TTmrCtd.TMRUP100:			
			    	result = (instr.Efetivo / 10f).ToString("##0.0");
			    	break;

			    case TTmrCtd.CTDDN:
			    case TTmrCtd.CTDUP:
			    	result = instr.Efetivo.ToString();
			    	break;
			}
			return result;
		}
	}
	
}
