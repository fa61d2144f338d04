/*
 * Static helpers that turn instruction data into display text and back. StrLetraEndr picks an
 * address formatter by opcode, and each formatter puts a prefix in front of text from Conv.CHex.
 * VerifNumCEndr and VerifNumLetra give per-opcode counts that match the constants on the
 * instruction classes. VerifStrTipoDado and VerifValTipoDado convert values with a DEC, HEX or BCD
 * suffix in both directions, and NomeInstr builds the mnemonic shown for an instruction. CTT and
 * OUT addresses are classified against the ranges in Ladder.Range, so those ranges must be set
 * before such calls.
 */
using System;
using System.Runtime.CompilerServices;
using GaltaNex.LADDERDEFS;
using GaltaNex.UTIL;



namespace GaltaNex.LADDER
{
	
	public class InstrGeral
	{
        private const string KLETRA_SEL = "KS";
        private const string KLETRA_EA = "EA";
        private const string KLETRA_SA = "SA";
        private const string KLETRA_NO = "NO";
		/// <summary>
		/// A negative address shows as "????". Otherwise the address is checked against each
		/// Ladder.Range pair in the order E, S, I, B, L. A pair counts only when Ini differs from
		/// Fim, so a range with equal bounds is skipped. The first match supplies the letter, and
		/// '?' is used if nothing matches.
		/// </summary>
		internal static string StrEndrCTTOUT(int endr_cttout)
		{
			string result;
			if (endr_cttout < 0)
			{
				result = "????";
			}
			else
			{
				string text;
				if (endr_cttout >= GaltaNex.LADDER.Ladder.Range.ED_Ini && endr_cttout <= GaltaNex.LADDER.Ladder.Range.ED_Fim && GaltaNex.LADDER.Ladder.Range.ED_Ini != GaltaNex.LADDER.Ladder.Range.ED_Fim)
				{
					text = "E";
				}
				else if (endr_cttout >= GaltaNex.LADDER.Ladder.Range.SD_Ini && endr_cttout <= GaltaNex.LADDER.Ladder.Range.SD_Fim && GaltaNex.LADDER.Ladder.Range.SD_Ini != GaltaNex.LADDER.Ladder.Range.SD_Fim)
				{
					text = "S";
				}
				else if ((endr_cttout >= GaltaNex.LADDER.Ladder.Range.INTERNO_Ini && endr_cttout <= GaltaNex.LADDER.Ladder.Range.INTERNO_Fim && GaltaNex.LADDER.Ladder.Range.INTERNO_Ini != GaltaNex.LADDER.Ladder.Range.INTERNO_Fim) || endr_cttout <= GaltaNex.LADDER.Ladder.Range.INTERNO_Ini)
				{
					text = "I";
				}
				else if (endr_cttout >= GaltaNex.LADDER.Ladder.Range.BT_Ini && endr_cttout <= GaltaNex.LADDER.Ladder.Range.BT_Fim && GaltaNex.LADDER.Ladder.Range.BT_Ini != GaltaNex.LADDER.Ladder.Range.BT_Fim)
				{
					text = "B";
				}
				else if (endr_cttout >= GaltaNex.LADDER.Ladder.Range.LED_Ini && endr_cttout <= GaltaNex.LADDER.Ladder.Range.LED_Fim && GaltaNex.LADDER.Ladder.Range.LED_Ini != GaltaNex.LADDER.Ladder.Range.LED_Fim)
				{
					text = "L";
				}
				else
				{
					text = "?";
				}
				// The letter replaces the first character of the Conv.CHex text, and the cast to
				// short keeps only the low 16 bits of the address.
				result = text + Conv.CHex((short)endr_cttout).Substring(1);
			}
			return result;
		}

		internal static string StrEndr(int endr)
		{
			return Conv.CHex((short)endr);
		}

		/// <summary>
		/// Dispatches to the formatter for the opcode's address kind; opcodes outside this list,
		/// JMPCALL included, throw.
		/// </summary>
		internal static string StrLetraEndr(int endr, TOpCode OpCode)
		{
			switch (OpCode)
			{
			case TOpCode.CTT:
			case TOpCode.OUT:
				return InstrGeral.StrEndrCTTOUT(endr);
			case TOpCode.SEL:
				return InstrGeral.StrEndrSEL(endr);
			case TOpCode.INA:
				return InstrGeral.StrEndrEA(endr);
			case TOpCode.OUTA:
				return InstrGeral.StrEndrSA(endr);
			case TOpCode.TMRCTD:
				return InstrGeral.StrEndrTMP(endr);
			case TOpCode.MOVKW:
			case TOpCode.MOVKB:
			case TOpCode.MOV:
			case TOpCode.MUL:
			case TOpCode.BCDHEX:
			case TOpCode.HEXBCD:
			case TOpCode.COMWW:
				return InstrGeral.StrEndrREG(endr);
			default:
				throw new Exception("OpCode " + OpCode.ToString() + " desconhecido em StrLetraEndr");
			}
		}

		/// <summary>
		/// Counts per opcode that match NumCEndr on the classes: 3 for InstrBitSimples, 2 for
		/// InstrJumpCall and InstrTempCont, and 4 for Instr2Reg, InstrMUL, InstrMovKB and
		/// InstrMovKW. Unknown opcodes throw.
		/// </summary>
		internal static int VerifNumCEndr(TOpCode OpCode)
		{
			switch (OpCode)
			{
			case TOpCode.CTT:
			case TOpCode.OUT:
				return 3;
			case TOpCode.SEL:
			case TOpCode.INA:
			case TOpCode.OUTA:
				return 2;
			case TOpCode.JMPCALL:
				return 3;
			case TOpCode.TMRCTD:
				return 2;
			case TOpCode.MOVKW:
			case TOpCode.MOVKB:
			case TOpCode.MOV:
			case TOpCode.MUL:
			case TOpCode.BCDHEX:
			case TOpCode.HEXBCD:
			case TOpCode.COMWW:
				return 4;
			default:
				throw new Exception("TOpCode: " + OpCode + " desconhecido em VerifNumCEndr !");
			}
		}

		/// <summary>
		/// Unlike VerifNumCEndr this never throws: opcodes not listed, including JMPCALL and COMWW,
		/// give 0.
		/// </summary>
		internal static int VerifNumLetra(TOpCode OpCode)
		{
			switch (OpCode)
			{
			case TOpCode.CTT:
			case TOpCode.OUT:
				return 1;
			case TOpCode.SEL:
			case TOpCode.INA:
			case TOpCode.OUTA:
				return 2;
			case TOpCode.TMRCTD:
				return 1;
			case TOpCode.MOVKW:
				return 1;
			case TOpCode.MOVKB:
				return 1;
			case TOpCode.MOV:
			case TOpCode.BCDHEX:
			case TOpCode.HEXBCD:
				return 1;
			case TOpCode.MUL:
				return 1;
			default:
				return 0;
			}
		}

		/// <summary>
		/// Inverse of VerifValTipoDado. DEC prints plain decimal, while HEX and BCD print Conv.CHex
		/// text with an "h" or "b" suffix; any other type gives "0".
		/// </summary>
		internal static string VerifStrTipoDado(int val, TTipoDado tipo_dado)
		{
			string result;
			switch (tipo_dado)
			{
			case TTipoDado.DEC:
				result = val.ToString();
				break;
			case TTipoDado.HEX:
				result = Conv.CHex((short)val) + "h";
				break;
			case TTipoDado.BCD:
				result = Conv.CHex((short)val) + "b";
				break;
			default:
				result = "0";
				break;
			}
			return result;
		}

		/// <summary>
		/// Reads the last character as a type suffix: 'H' or 'h' means HEX and 'B' or 'b' means
		/// BCD, and the rest is then parsed with Conv.CHexVal. With no suffix the whole string goes
		/// to Conv.CInt as DEC. An empty string leaves 0 and DEC. Example: "12b" gives BCD with
		/// CHexVal("12"). Every result is cast to short, keeping its low 16 bits.
		/// </summary>
		internal static void VerifValTipoDado(string strval, out short endr_val, out TTipoDado tipo_dado)
		{
			endr_val = 0;
			tipo_dado = TTipoDado.DEC;
			int length = strval.Length;
			if (length != 0)
			{
				char c = strval[length - 1];
				string strVal;
				char c2 = c;
				if (c2 != 'B')
				{
					if (c2 != 'H')
					{
						if (c2 != 'b')
						{
							if (c2 != 'h')
							{
								tipo_dado = TTipoDado.DEC;
								endr_val = (short)Conv.CInt(strval);
							}
							else
							{
								tipo_dado = TTipoDado.HEX;
								strVal = strval.Substring(0, length - 1);
								endr_val = (short)Conv.CHexVal(strVal);
							}
						}
						else
						{
							tipo_dado = TTipoDado.BCD;
							strVal = strval.Substring(0, length - 1);
							endr_val = (short)Conv.CHexVal(strVal);
						}
					}
					else
					{
						tipo_dado = TTipoDado.HEX;
						strVal = strval.Substring(0, length - 1);
						endr_val = (short)Conv.CHexVal(strVal);
					}
				}
				else
				{
					tipo_dado = TTipoDado.BCD;
					strVal = strval.Substring(0, length - 1);
					endr_val = (short)Conv.CHexVal(strVal);
				}
			}
		}

		internal static string NomeInstr(ObjInstr instr)
		{
			string result;
			// The object is cast to the class matching its OpCode, so an ObjInstr whose OpCode and
			// runtime type disagree throws InvalidCastException.
			TOpCode opCode = instr.OpCode;
			switch (opCode)
			{
			case TOpCode.NULL:
				result = "NULL";
				break;
			case TOpCode.CTT:
			{
				Opc_CTT opc_CTT = (Opc_CTT)instr;
				// NF puts an "N" in front of the kind name: NF with LDC gives "NLDC", and NA with
				// ANDC gives "ANDC".
				switch (opc_CTT.NANF)
				{
				case TCTTNANF.NA:
					result = "";
					break;
				case TCTTNANF.NF:
					result = "N";
					break;
				default:
					result = "(NANF?)";
					break;
				}
				switch (opc_CTT.Tipo)
				{
				case TTipoCTT.LDC:
					result += "LDC";
					break;
				case TTipoCTT.ANDC:
					result += "ANDC";
					break;
				case TTipoCTT.ORC:
					result += "ORC";
					break;
				default:
					result += "(CTT?)";
					break;
				}
				break;
			}
			case TOpCode.OUT:
			{
				Opc_OUT opc_OUT = (Opc_OUT)instr;
				switch (opc_OUT.Tipo)
				{
				case TTipoOUT.FLIP:
					result = "FLIP";
					break;
				case TTipoOUT.MOND:
					result = "MOND";
					break;
				case TTipoOUT.MONU:
					result = "MONU";
					break;
				case TTipoOUT.ORST:
					result = "ORST";
					break;
				case TTipoOUT.OSET:
					result = "OSET";
					break;
				case TTipoOUT.OUTP:
					result = "OUTP";
					break;
				default:
					result = "(OUT??)";
					break;
				}
				break;
			}
			case TOpCode.TMRCTD:
			{
				Opc_TMRCTD opc_TMRCTD = (Opc_TMRCTD)instr;
				switch (opc_TMRCTD.Tipo)
				{
				case TTmrCtd.CTDDN:
					result = "CTDDN";
					break;
				case TTmrCtd.CTDUP:
					result = "CTDUP";
					break;
				case TTmrCtd.TMRDN10:
					result = "TMRDN10";
					break;
				case TTmrCtd.TMRDN100:
					result = "TMRDN100";
					break;
				case TTmrCtd.TMRUP10:
					result = "TMRUP10";
					break;
				case TTmrCtd.TMRUP100:
					result = "TMRUP100";
					break;
				default:
					result = "(TMRCTD??)";
					break;
				}
				break;
			}
			case TOpCode.IPAR:
				result = "IPAR";
				break;
			case TOpCode.PPAR:
				result = "PPAR";
				break;
			case TOpCode.FPAR:
				result = "FPAR";
				break;
			case TOpCode.SEL:
				result = "SEL";
				break;
			case TOpCode.INA:
				result = "INA";
				break;
			case TOpCode.OUTA:
				result = "OUTA";
				break;
			case TOpCode.JMPCALL:
			{
				Opc_JMPCALL opc_JMPCALL = (Opc_JMPCALL)instr;
				switch (opc_JMPCALL.Tipo)
				{
				case TJmpCall.JMP:
					result = "JMP";
					break;
				case TJmpCall.JMPC:
					result = "JMPC";
					break;
				case TJmpCall.CALL:
					result = "CALL";
					break;
				case TJmpCall.CALLC:
					result = "CALLC";
					break;
				case TJmpCall.RET:
					result = "RET";
					break;
				case TJmpCall.RETC:
					result = "RETC";
					break;
				default:
					result = "(JMPCALL??)";
					break;
				}
				break;
			}
			case TOpCode.MOVKW:
				result = "MOVKW";
				break;
			case TOpCode.MOVKB:
				result = "MOVKB";
				break;
			case TOpCode.MOV:
			case TOpCode.BCDHEX:
			case TOpCode.HEXBCD:
				// These three use the enum member name as their mnemonic.
				result = instr.OpCode.ToString();
				break;
			case TOpCode.MUL:
				result = "MUL";
				break;
			default:
				result = "(INSTR??)";
				break;
			}
			return result;
		}

		/// <summary>
		/// A negative value gives "????". Otherwise "KS" replaces the first two characters of the
		/// Conv.CHex text.
		/// </summary>
		internal static string StrEndrSEL(int endr)
		{
			string result;
			if (endr < 0)
			{
				result = "????";
			}
			else
			{
				result = GaltaNex.LADDER.InstrGeral.KLETRA_SEL + Conv.CHex((short)endr).Substring(2);
			}
			return result;
		}

		/// <summary>
		/// Same scheme as StrEndrSEL, with the "EA" prefix.
		/// </summary>
		internal static string StrEndrEA(int endr)
		{
			string result;
			if (endr < 0)
			{
				result = "????";
			}
			else
			{
				result = GaltaNex.LADDER.InstrGeral.KLETRA_EA + Conv.CHex((short)endr).Substring(2);
			}
			return result;
		}

		/// <summary>
		/// Same scheme as StrEndrSEL, with the "SA" prefix.
		/// </summary>
		internal static string StrEndrSA(int endr)
		{
			string result;
			if (endr < 0)
			{
				result = "????";
			}
			else
			{
				result = GaltaNex.LADDER.InstrGeral.KLETRA_SA + Conv.CHex((short)endr).Substring(2);
			}
			return result;
		}

		/// <summary>
		/// Puts "T" in front of the Conv.CHex text minus its first two characters; a negative value
		/// gives three question marks.
		/// </summary>
		internal static string StrEndrTMP(int endr)
		{
			string result;
			if (endr < 0)
			{
				result = "???";
			}
			else
			{
				result = "T" + Conv.CHex((short)endr).Substring(2);
			}
			return result;
		}

		/// <summary>
		/// Same as StrEndrTMP, but with "C".
		/// </summary>
		internal static string StrEndrCTD(int endr)
		{
			string result;
			if (endr < 0)
			{
				result = "???";
			}
			else
			{
				result = "C" + Conv.CHex((short)endr).Substring(2);
			}
			return result;
		}

		/// <summary>
		/// Picks "T" for the four timer kinds and "C" for the two counter kinds. There is no
		/// negative check here, and an unknown kind gives an empty string.
		/// </summary>
		internal static string StrEndrTMPCTD(int endr, TTmrCtd t_tmrctd)
		{
			string result;
			switch (t_tmrctd)
			{
			case TTmrCtd.TMRUP10:
			case TTmrCtd.TMRDN10:
			case TTmrCtd.TMRUP100:
			case TTmrCtd.TMRDN100:
				result = "T" + Conv.CHex((short)endr).Substring(2);
				break;
			case TTmrCtd.CTDUP:
			case TTmrCtd.CTDDN:
				result = "C" + Conv.CHex((short)endr).Substring(2);
				break;
			default:
				result = "";
				break;
			}
			return result;
		}

		/// <summary>
		/// Shows the label number, jumps as "LBL n" and calls as "LAD n"; for example, CALL with 3
		/// gives "LAD 3". RET, RETC and other kinds give an empty string.
		/// </summary>
		internal static string StrEndrJMPCALL(int nlabel, TJmpCall t_jmpcall)
		{
			string result;
			switch (t_jmpcall)
			{
			case TJmpCall.JMP:
			case TJmpCall.JMPC:
				result = "LBL " + nlabel;
				break;
			case TJmpCall.CALL:
			case TJmpCall.CALLC:
				result = "LAD " + nlabel;
				break;
			default:
				result = "";
				break;
			}
			return result;
		}

		/// <summary>
		/// Only values above 65535 give "R????". Otherwise the full Conv.CHex text follows "R",
		/// with no characters dropped. Values from 32768 to 65535 become negative when cast to
		/// short.
		/// </summary>
		internal static string StrEndrREG(int endr)
		{
			string result;
			if (endr > 65535)
			{
				result = "R????";
			}
			else
			{
				result = "R" + Conv.CHex((short)endr);
			}
			return result;
		}

		/// <summary>
		/// Writes "NO " with a space, then the Conv.CHex text minus its first two characters; a
		/// negative value gives "??".
		/// </summary>
		internal static string StrEndrNO(int endr)
		{
			string result;
			if (endr < 0)
			{
				result = "??";
			}
			else
			{
				result = "NO " + Conv.CHex((short)endr).Substring(2);
			}
			return result;
		}
	}
	
}
