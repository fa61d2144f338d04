/*
 * Draws the register multiply block: the two operand registers and the destination register
 * stacked inside the box, the MUL title, the H label and a padded CursorRect.
 */
using System.Drawing;

using GaltaNex.LADDERDEFS;

namespace GaltaNex.LADDER.DESENHA
{
    /// <summary>
    /// Desenho da instrução de multiplicação de registradores
    /// </summary>
    public class DesOpcMUL
    {
        /// <summary>
        /// Desenha instrução de multiplicação de registradores
        /// </summary>
		/// <param name="instr">Instrução de multiplicação de registradores a ser desenhada</param>
		public static void DesInstr(Opc_MUL instr)
        {
			// des, p and mes are value copies of PosDes; only p is moved before it is used.
			Point des	= instr.PosDes;
            Point p		= des;
            Point mes	= des;
            //----------------
			Defs.grpLadder.DrawString(InstrGeral.StrEndrREG(instr.EndrOrig1), Defs.mFont_Endr, Defs.mBrush_Endr,  (float)des.X + 18, (float)des.Y + 8);
			// Rows are 12 pixels apart at Y+8, Y+20 and Y+32, operands first and the destination
			// last.
			Defs.grpLadder.DrawString(InstrGeral.StrEndrREG(instr.EndrOrig2), Defs.mFont_Endr, Defs.mBrush_Endr,  (float)des.X + 18, (float)des.Y + 20);
			Defs.grpLadder.DrawString(InstrGeral.StrEndrREG(instr.EndrDest),  Defs.mFont_Endr, Defs.mBrush_Endr,  (float)des.X + 18, (float)des.Y + 32);

			// The box top is 10 pixels above the rung line at PosDes.Y.
			p.Y -=10;
            Defs.grpLadder.DrawRectangle(Defs.mPen_Des, p.X, p.Y, instr.Width, instr.Height);
			//----------------
			des.X += instr.Width;
			// The title sits at Y-6, 2 pixels higher than the opcode text in the two-register
			// drawing.
			Defs.grpLadder.DrawString("MUL", Defs.mFont_Des, Defs.mBrush_Des, (float)mes.X + 22, (float)mes.Y - 6);

			// CursorRect pads the box by 5 pixels on each side: a 60x50 box at PosDes (100, 50)
			// gives the rectangle (95, 35, 70, 60).
			Defs.grpLadder.DrawString("H" ,Defs.mFont_Des,Defs.mBrush_Des, (float)mes.X + 1, (float)mes.Y - 7);
			//----------------
			instr.CursorRect = new Rectangle(instr.PosDes.X - 5,instr.PosDes.Y - 15,instr.Width + 10,instr.Height + 10);
		}
	}
}
