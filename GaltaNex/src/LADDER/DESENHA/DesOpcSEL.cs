/*
 * Draws the selector block: its address, the box, the SEL title with NP=count, the selected
 * position pSel in the monitor font, and labels P0..Pn-1 at the Y values in instr.posYPontos. In
 * monitor mode a highlight marks the row of the selected position on the box's right side.
 */
using System;
using System.Drawing;

using GaltaNex.LADDERDEFS;

namespace GaltaNex.LADDER.DESENHA
{
	/// <summary>
	/// Desenho da instrução Seleção
	/// </summary>
	public class DesOpcSEL
	{
		/// <summary>
		/// Desenho da instrução de Seleção
		/// </summary>
		/// <param name="instr">Instrução de Seleção a ser desenhada</param>
		public static void DesInstr(Opc_SEL instr)
		{
			Point des	= instr.PosDes;
			// The box top sits 10 pixels above PosDes.
			Point p		= new Point(des.X, des.Y - 10);
			Point mes	= des;
			//----------------
			Defs.grpLadder.DrawString(InstrGeral.StrEndrSEL(instr.Endr), Defs.mFont_Endr, Defs.mBrush_Endr, (float)instr.PosDes.X + 12, (float)instr.PosDes.Y - 8);
			Defs.grpLadder.DrawRectangle(Defs.mPen_Des,p.X,p.Y,instr.Width,instr.Height);
			//----------------
			des.X += instr.Width;
			string str = "NP=" + instr.numPontos.ToString().Trim();

			Defs.grpLadder.DrawString("SEL ",Defs.mFont_Des,Defs.mBrush_Des,(float)mes.X + 17, (float)mes.Y + 5);
			Defs.grpLadder.DrawString(str,Defs.mFont_Des,Defs.mBrush_Des,(float)mes.X + 17, (float)mes.Y + 15);

			// The selected position is drawn whether or not monitoring is on.
			Defs.grpLadder.DrawString("Pos: " + instr.pSel,Defs.mFont_M, Defs.mBrush_M, (float)mes.X + 9, (float)mes.Y + 28);
			// The P labels sit 20 pixels in from the box's right edge.
			mes.X += instr.Width - 20;

			// Labels are 0-based, so P0 uses posYPontos[0], unlike the 1-based V labels of the
			// grouped boxes.
			for(int i=0;i<instr.numPontos;i++)
			{
				Defs.grpLadder.DrawString("P" + i.ToString().Trim(),Defs.mFont_Des,Defs.mBrush_Des,(float)mes.X, (float)instr.posYPontos[i] - 7);
			}

			if(Defs.fMonit)
			{
				// pSel indexes posYPontos directly, so it must lie in 0..numPontos-1.
				int y = instr.posYPontos[instr.pSel];

				// The highlight runs from 1 pixel inside the right edge to 15 pixels beyond it, at
				// the selected row's Y.
				Defs.grpLadder.DrawLine(Defs.mPen_M,mes.X + 19,y ,mes.X + 35,y);
			}
			//----------------
			instr.CursorRect = new Rectangle(instr.PosDes.X - 5,instr.PosDes.Y - 15, instr.Width + 10, instr.Height + 10);
		}
	}
}
