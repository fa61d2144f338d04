/*
 * Draws the timer/counter block: its address, the box, a two-line title chosen from instr.Tipo,
 * the preset and elapsed values formatted by InstrTempCont, and the pin labels H and CD on the
 * left and D and A on the right, each at the Y held in its instr.posY_* field. CursorRect is
 * padded 5 pixels beyond the box.
 */
using System.Drawing;

using GaltaNex.LADDERDEFS;

namespace GaltaNex.LADDER.DESENHA
{
    /// <summary>
    /// Desenho da instrução de Temporizador e Contador
    /// </summary>
    public class DesOpcTMRCTD
    {
        /// <summary>
        /// Desenha instrução de Temporizador e Contador
        /// </summary>
		/// <param name="instr">Instrução de Temporizador e Contador a ser desenhada</param>
		public static void DesInstr(Opc_TMRCTD instr)
        {
			// des, p and mes are value copies of PosDes; p is raised to form the box corner.
			Point des	= instr.PosDes;
            Point p		= des;
            Point mes	= des;
            //----------------
			Defs.grpLadder.DrawString(InstrGeral.StrEndrTMPCTD(instr.Endr, instr.Tipo), Defs.mFont_Endr, Defs.mBrush_Endr, (float)des.X + 27, (float)des.Y - 8);
			// The box top is 10 pixels above the rung line at PosDes.Y.
			p.Y -=10;
            Defs.grpLadder.DrawRectangle(Defs.mPen_Des, p.X, p.Y, instr.Width, instr.Height);
			//----------------
			des.X += instr.Width;
			string str1 = "";
			string str2 = "";

			// Each Tipo gives a kind-and-direction line plus a time-base line; the counter kinds
			// leave the second line empty, and an unknown value shows ?? with an empty second
			// line.
			switch(instr.Tipo)
			{
				case TTmrCtd.TMRUP10:
					str1 = "TMP UP";
					str2 = "10 ms";
					break;
				case TTmrCtd.TMRUP100:
					str1 = "TMP UP";
					str2 = "100 ms";
					break;
				case TTmrCtd.TMRDN10:
					str1 = "TMP DN";
					str2 = "10 ms";
					break;
				case TTmrCtd.TMRDN100:
					str1 = "TMP DN";
					str2 = "100 ms";
					break;
				case TTmrCtd.CTDUP:
					str1 = "CTD UP";
					str2 = "";
					break;
				case TTmrCtd.CTDDN:
					str1 = "CTD DN";
					str2 = "";
					break;
				default:
					str1 = "??";
					break;
			}

			Defs.grpLadder.DrawString(str1,Defs.mFont_Des,Defs.mBrush_Des, (float)mes.X + 17, (float)mes.Y + 5);
			Defs.grpLadder.DrawString(str2,Defs.mFont_Des,Defs.mBrush_Des, (float)mes.X + 17, (float)mes.Y + 15);
			// PR and EF use the monitor font and brush, at Y+28 and Y+38 below the two title
			// lines.
			Defs.grpLadder.DrawString("PR: " + InstrTempCont.StrPreset(instr), Defs.mFont_M, Defs.mBrush_M, (float)mes.X + 14, (float)mes.Y + 28);
			Defs.grpLadder.DrawString("EF: " + InstrTempCont.StrEfetivo(instr), Defs.mFont_M, Defs.mBrush_M, (float)mes.X + 14, (float)mes.Y + 38);
			// Left labels sit at X+1 and are raised 7 pixels from the pin's Y.
			Defs.grpLadder.DrawString("H" ,Defs.mFont_Des,Defs.mBrush_Des,(float)mes.X + 1,(float)instr.posY_H - 7);
			Defs.grpLadder.DrawString("CD",Defs.mFont_Des,Defs.mBrush_Des,(float)mes.X + 1,(float)instr.posY_CD - 7);
			// Right labels sit 10 pixels inside the right edge; for Width 80 and PosDes.X 100, D
			// and A are drawn at X 170.
			Defs.grpLadder.DrawString("D" ,Defs.mFont_Des,Defs.mBrush_Des,(float)mes.X + instr.Width - 10,(float)instr.posY_D - 7);
			Defs.grpLadder.DrawString("A" ,Defs.mFont_Des,Defs.mBrush_Des,(float)mes.X + instr.Width - 10,(float)instr.posY_A - 7);
			//----------------
			instr.CursorRect = new Rectangle(instr.PosDes.X - 5,instr.PosDes.Y - 15,instr.Width + 10,instr.Height + 10);
		}
	}
}
