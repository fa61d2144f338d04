/*
 * Declares the numeric codes used across the ladder code. TOpcodePLC holds byte-sized instruction
 * codes and TOpCode holds Int16 codes grouped in blocks of hundreds. The smaller Int16 enums name
 * variants of contacts, outputs, timers and counters, jumps, NA/NF and TTipoNull values. RangeEndr
 * is a plain struct of range bounds and single addresses with no behaviour of its own.
 */
#region Area de using
using System;
using System.Windows.Forms;
#endregion
namespace GaltaNex.LADDERDEFS
{
	///<summary>
	/// Lista com o código para as instruções do PLC
	///</summary>
	public enum TOpcodePLC : byte
	{
		/// <summary>
		/// Most codes fit in six bits (0 to 63); BCDHEX, HEXBCD and NULL go beyond that.
		/// </summary>
		PSP				= 0b000000	,
		ORP				= 0b000001	,
		ANDP			= 0b000010	,
		OUTP			= 0b000011	,
		NORC			= 0b001001	,
		LDC				= 0b001010	,
		ANDC			= 0b001011	,
		NANDC			= 0b001100	,
		ORC				= 0b001101	,
		NLDC			= 0b001110	,
		SEL				= 0b010000	,

		INA				= 0b110001	,
		OUTA			= 0b110010	,

		MONU			= 0b000110	,
		MOND			= 0b000111	,
		FLIP			= 0b001000	,
		OSET			= 0b001111	,
		ORST			= 0b010001	,

		TMRUP10			= 0b000100	,
		TMRDN10			= 0b000101	,
		TMRUP100		= 0b101001	,
		TMRDN100		= 0b101010	,
		CTDUP			= 0b110101	,
		CTDDN			= 0b110110	,

		/// <summary>
		/// JMP through RETC reuse the values 1 to 6, which ORP through TMRDN10 already use. A value
		/// alone cannot tell these names apart, and Enum.ToString on such a value may return either
		/// name.
		/// </summary>
		JMPCALRET		= 0b111111	,
		JMP				= 0b000001	,
		JMPC			= 0b000010	,
		CALL			= 0b000011	,
		CALLC			= 0b000100	,
		RET				= 0b000101	,
		RETC			= 0b000110	,
		/// <summary>
		/// MOVKW, MOVKB and MOV reuse 0 to 2, the same values as PSP, ORP and ANDP.
		/// </summary>
		INSTRREG		= 0b111110	,
		MOVKW			= 0b000000	,
		MOVKB			= 0b000001	,
		MOV				= 0b000010	,
		/// <summary>
		/// ADD through DIV step by 16 (0, 16, 32, 48), so they differ only in bits 4 and 5. SUB
		/// equals SEL (16).
		/// </summary>
		INSTRARIT		= 0b111101	,
		ADD				= 0b000000	,
		SUB				= 0b010000	,
		MUL				= 0b100000	,
		DIV				= 0b110000	,

		BCDHEX			= 0b01000000,
		HEXBCD			= 0b01000001,

		/// <summary>
		/// 255 is the top of the byte range and lies outside every other code.
		/// </summary>
		NULL				= 0b11111111
	}
	/// <summary>
	/// NTERM takes LDC's value (1), so the two cannot be told apart once stored.
	/// </summary>
	public enum			TTipoCTT : Int16 {
					LDC		= 1,
					ANDC	= 2,
					ORC		= 3,
					//contato que abre o ramo paralelo fechado (Paralelo.FimParalelo)
					NTERM	= LDC}
	/// <summary>
	/// TTipoOUT starts at 6, so its values (6 to 11) never collide with TTipoCTT's 1 to 3. NTERM
	/// equals OUTP (6).
	/// </summary>
	public enum			TTipoOUT : Int16 {OUTP		= 6,
					MONU 	= 7,
					MOND	= 8,
					FLIP	= 9,
					OSET	= 10,
					ORST	= 11,
					//bobina do ramo paralelo fechado (Paralelo.FimParalelo)
					NTERM	= OUTP}
	public enum			TTmrCtd : Int16 {
					TMRUP10		= 1,
					TMRDN10		= 2,
					TMRUP100	= 3,
					TMRDN100	= 4,
					CTDUP		= 5,
					CTDDN		= 6}
	public enum			TJmpCall : Int16 {
					JMP			= 1,
					JMPC		= 2,
					CALL		= 3,
					CALLC		= 4,
					RET			= 5,
					RETC		= 6
	}
	public enum			TCTTNANF : Int16 {
					NA			= 1,
					NF			= 2
	}
	public enum			TTipoNull : Int16 {
					NINILIN				= 0,
					INILIN				= 1,
					//altura (pixels) da linha vertical do paralelo: SETParalelo
					PAR2				= 56,
					PAR3				= 84,
					/// <summary>
					/// PARFIM is the same value as PAR2 (56).
					/// </summary>
					PARFIM				= 56
					}
	/// <summary>
	/// TOpCode values do not match TOpcodePLC; for example, ORP is 10 here but 1 there.
	/// </summary>
	public enum			TOpCode :  Int16 {
					NULL			= 1					,
					IPAR			= 2					,
					FPAR			= 3					,
					PPAR			= 4					,
					ORP				= 10				,
					ANDP			= 11				,
					PSP				= 12				,

					TMRCTD			= 20				,
					CTT				= 21				,
					OUT				= 22				,
					SEL				= 100				,

					INA				= 101				,
					OUTA			= 102				,

					JMPCALL			= 200				,

					MOVKW			= 1000				,
					MOVKB			= 1001				,
					MOV				= 1002				,

					ADD				= 1200				,
					SUB				= 1201				,
					MUL				= 1202				,
					BCDHEX			= 1203				,
					HEXBCD			= 1204				,

					COMWW			= 9999
	}
	///<summary>
	/// Guarda os endereços de comunicação com o equipamento
	///</summary>
	public struct RangeEndr
	{
		/// <summary>
		/// The Ini/Fim pairs are short, while the last four fields are int. A default instance has
		/// every field at zero.
		/// </summary>
		public short ED_Ini;
		public short ED_Fim;
		public short SD_Ini;
		public short SD_Fim;
		public short BT_Ini;
		public short BT_Fim;
		public short LED_Ini;
		public short LED_Fim;
		public short INTERNO_Ini;
		public short INTERNO_Fim;
		public int   EndrModCPU;
		public int	 EndrEEPROM;
		public int	 EndrBaudRate;
		public int	 EndrHabProg;
	}
}
