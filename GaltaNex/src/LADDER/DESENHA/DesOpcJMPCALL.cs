using System.Drawing;

using GaltaNex.LADDERDEFS;

namespace GaltaNex.LADDER.DESENHA
{
    /// <summary>
    /// Desenho das instruções de Desvios e Saltos
    /// </summary>
    public class DesOpcJMPCALL
    {
        /// <summary>
        /// Desenho das instruções de Desvios e Saltos: CALL, JMP, RET, CALLC, JMPC, RETC
        /// </summary>
		/// <param name="instr">Instrução de Desvios e Saltos a ser desenhada</param>
		public static void DesInstr(Opc_JMPCALL instr)
        {
			Point des	= instr.PosDes;
            Point p		= des;
            Point mes	= des;

			// h is a local copy so a RET can shrink the box without changing instr.Height.
			int	h = instr.Height;
            //----------------
			string str = "";
			bool fEndr = true;

			// Conditional and unconditional forms share a caption. RET has no label, so its box is
			// 10 px shorter: the label line at Y+8 is dropped.
			switch(instr.Tipo)
			{
				case TJmpCall.CALL:
				case TJmpCall.CALLC:
					str = "CALL";
					break;
				case TJmpCall.JMP:
				case TJmpCall.JMPC:
					str = "JMP";
					break;
				case TJmpCall.RET:
				case TJmpCall.RETC:
					str = "RET";
					fEndr = false;
					h -= 10;
					break;
				default:
					str = "??";
					break;
			}

			if(fEndr)
	            Defs.grpLadder.DrawString(InstrGeral.StrEndrJMPCALL(instr.nLabel, instr.Tipo), Defs.mFont_Endr, Defs.mBrush_Endr,  (float)des.X + 18, (float)des.Y + 8);

			p.Y -=10;
            Defs.grpLadder.DrawRectangle(Defs.mPen_Des, p.X, p.Y, instr.Width, h);
			//----------------
			des.X += instr.Width;
			Defs.grpLadder.DrawString(str, Defs.mFont_Des, Defs.mBrush_Des, (float)mes.X + 22, (float)mes.Y - 4);

			Defs.grpLadder.DrawString("H" ,Defs.mFont_Des,Defs.mBrush_Des, (float)mes.X + 1, (float)mes.Y - 7);
			//----------------
			instr.CursorRect = new Rectangle(instr.PosDes.X - 5,instr.PosDes.Y - 15,instr.Width + 10,h + 10);
		}
	}
}
