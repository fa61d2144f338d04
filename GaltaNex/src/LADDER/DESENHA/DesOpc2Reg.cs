/*
 * Draws a two-register instruction on the shared surface Defs.grpLadder, placing the source and
 * destination register addresses, the box, the opcode name and the H label at fixed offsets from
 * PosDes, then stores the hit-test rectangle in CursorRect.
 */
using System.Drawing;

using GaltaNex.LADDERDEFS;

namespace GaltaNex.LADDER.DESENHA
{
    /// <summary>
    /// Desenho das instruções com dois registradores.
    /// </summary>
    public class DesOpc2Reg
    {
        /// <summary>
        /// Desenha instrução de movimentação de registradores
        /// </summary>
		/// <param name="instr">Instrução de movimentação de registradores a ser desenhado</param>
		public static void DesInstr(Opc_2Reg instr)
        {
			// Point is a value type, so des, p and mes are separate copies of PosDes, and moving
			// one never shifts instr.PosDes.
			Point des	= instr.PosDes;
            Point p		= des;
            Point mes	= des;
            //----------------
			Defs.grpLadder.DrawString(InstrGeral.StrEndrREG(instr.EndrOrig), Defs.mFont_Endr, Defs.mBrush_Endr,  (float)des.X + 18, (float)des.Y + 8);
			Defs.grpLadder.DrawString(InstrGeral.StrEndrREG(instr.EndrDest), Defs.mFont_Endr, Defs.mBrush_Endr,  (float)des.X + 18, (float)des.Y + 18);

			// Raising the top by 10 puts the rung line at PosDes.Y inside the box; for PosDes
			// (100, 50) the box corner is (100, 40).
			p.Y -=10;
            Defs.grpLadder.DrawRectangle(Defs.mPen_Des, p.X, p.Y, instr.Width, instr.Height);
			//----------------
			des.X += instr.Width;
			Defs.grpLadder.DrawString(instr.OpCode.ToString(), Defs.mFont_Des, Defs.mBrush_Des, (float)mes.X + 22, (float)mes.Y - 4);

			// H sits at the box's left edge, left of the opcode text at X + 22.
			Defs.grpLadder.DrawString("H" ,Defs.mFont_Des,Defs.mBrush_Des, (float)mes.X + 1, (float)mes.Y - 7);
			//----------------
			instr.CursorRect = new Rectangle(instr.PosDes.X - 5,instr.PosDes.Y - 15,instr.Width + 10,instr.Height + 10);
		}
	}
}
