/*
 * Draws the grouped-inputs block: its address, the box, the INA title with NI=count beneath, and
 * one label V1..Vn per point, placed at the Y values stored in instr.posYPontos. CursorRect is
 * padded 5 pixels beyond the box.
 */
using System;
using System.Drawing;

using GaltaNex.LADDERDEFS;

namespace GaltaNex.LADDER.DESENHA
{
	/// <summary>
	/// Desenho da instrução Entradas Agrupadas
	/// </summary>
	public class DesOpcINA
	{
		/// <summary>
		/// Desenho da instrução de Entradas Agrupadas
		/// </summary>
		/// <param name="instr">Instrução de Entradas Agrupadas a ser desenhada</param>
		public static void DesInstr(Opc_INA instr)
		{
			Point des	= instr.PosDes;
			// The box top sits 10 pixels above PosDes, as in the other box instructions.
			Point p		= new Point(des.X, des.Y - 10);
			Point mes	= des;
			//----------------
			Defs.grpLadder.DrawString(InstrGeral.StrEndrEA(instr.Endr), Defs.mFont_Endr, Defs.mBrush_Endr, (float)instr.PosDes.X + 12, (float)instr.PosDes.Y - 8);
			Defs.grpLadder.DrawRectangle(Defs.mPen_Des,p.X,p.Y,instr.Width,instr.Height);
			//----------------
			des.X += instr.Width;
			// For numPontos 4 the second title line reads NI=4.
			string str = "NI=" + instr.numPontos.ToString().Trim();

			Defs.grpLadder.DrawString("INA ",Defs.mFont_Des,Defs.mBrush_Des,(float)mes.X + 17, (float)mes.Y + 5);
			Defs.grpLadder.DrawString(str,Defs.mFont_Des,Defs.mBrush_Des,(float)mes.X + 17, (float)mes.Y + 15);
			// The V labels sit 20 pixels in from the box's right edge.
			mes.X += instr.Width - 20;

			// Labels are 1-based while posYPontos is 0-based, so V1 uses posYPontos[0] and the
			// array needs at least numPontos entries; with numPontos 0 no label is drawn.
			for(int i=1;i<=instr.numPontos;i++)
			{
				Defs.grpLadder.DrawString("V" + i.ToString().Trim(),Defs.mFont_Des,Defs.mBrush_Des,(float)mes.X, (float)instr.posYPontos[i-1] - 7);
			}
			//----------------
			instr.CursorRect = new Rectangle(instr.PosDes.X - 5,instr.PosDes.Y - 15, instr.Width + 10, instr.Height + 10);
		}
	}
}
