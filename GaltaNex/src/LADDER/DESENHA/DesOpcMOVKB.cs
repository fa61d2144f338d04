using System.Drawing;

using GaltaNex.LADDERDEFS;

namespace GaltaNex.LADDER.DESENHA
{
    /// <summary>
    /// Desenho da instrução de movimentação de registrador com constante de 8 bits 
    /// </summary>
    public class DesOpcMOVKB
    {
        /// <summary>
        /// Desenha instrução de movimentação de registrador com constante de 8 bits 
        /// </summary>
		/// <param name="instr">Instrução de movimentação de registrador com constante de 8 bits a ser desenhado</param>
		public static void DesInstr(Opc_MOVKB instr)
        {
			Point des	= instr.PosDes;
            Point p		= des;
            Point mes	= des;
            //----------------
			Defs.grpLadder.DrawString(GaltaNex.UTIL.Conv.CHex((byte)instr.Vconst), Defs.mFont_Endr, Defs.mBrush_Endr,  (float)des.X + 18, (float)des.Y + 8);
			Defs.grpLadder.DrawString(InstrGeral.StrEndrREG(instr.Endr), Defs.mFont_Endr, Defs.mBrush_Endr,  (float)des.X + 18, (float)des.Y + 18);

			// The box top is 10 px above the rung line.
			p.Y -=10;
            Defs.grpLadder.DrawRectangle(Defs.mPen_Des, p.X, p.Y, instr.Width, instr.Height);
			//----------------
			des.X += instr.Width;
			Defs.grpLadder.DrawString("MOVKB", Defs.mFont_Des, Defs.mBrush_Des, (float)mes.X + 22, (float)mes.Y - 4);

			// "H" marks the enable input on the rung line at the left edge.
			Defs.grpLadder.DrawString("H" ,Defs.mFont_Des,Defs.mBrush_Des, (float)mes.X + 1, (float)mes.Y - 7);
			//----------------
			instr.CursorRect = new Rectangle(instr.PosDes.X - 5,instr.PosDes.Y - 15,instr.Width + 10,instr.Height + 10);
		}
	}
}
