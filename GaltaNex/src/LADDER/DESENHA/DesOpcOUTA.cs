using System;
using System.Drawing;

using GaltaNex.LADDERDEFS;

namespace GaltaNex.LADDER.DESENHA
{
	/// <summary>
	/// Desenho da instrução de habilitação de saída por 0
	/// </summary>
	public class DesOpcOUTA
	{
		/// <summary>
		/// Desenho da instrução de habilitação de saída por 0
		/// </summary>
		/// <param name="instr">Instrução de Habilitação de Saída a ser desenhada</param>
		public static void DesInstr(Opc_OUTA instr)
		{
			Point des	= instr.PosDes;
			// The box top sits 10 px above the rung line, matching the other box instructions.
			Point p		= new Point(des.X, des.Y - 10);
			Point mes	= des;
			//----------------
            Defs.grpLadder.DrawString(InstrGeral.StrEndrSA(instr.Endr), Defs.mFont_Endr, Defs.mBrush_Endr, (float)instr.PosDes.X + 22, (float)instr.PosDes.Y - 8);
			Defs.grpLadder.DrawRectangle(Defs.mPen_Des,p.X,p.Y,instr.Width,instr.Height);
			//----------------
			des.X += instr.Width;
			string str = "NO=" + instr.numPontos.ToString().Trim();

			Defs.grpLadder.DrawString("OUTA ",Defs.mFont_Des,Defs.mBrush_Des,(float)mes.X + 17, (float)mes.Y + 5);
			Defs.grpLadder.DrawString(str,Defs.mFont_Des,Defs.mBrush_Des,(float)mes.X + 17, (float)mes.Y + 15);
			mes.X += 1;

			// Input labels V1..Vn sit at the left edge. The loop is 1-based and indexes
			// posYPontos[i-1], so the array needs numPontos entries.
			for(int i=1;i<=instr.numPontos;i++)
			{
				Defs.grpLadder.DrawString("V" + i.ToString().Trim(),Defs.mFont_Des,Defs.mBrush_Des,(float)mes.X, (float)instr.posYPontos[i-1] - 7);
			}
			//----------------
			instr.CursorRect = new Rectangle(instr.PosDes.X - 5,instr.PosDes.Y - 15, instr.Width + 10, instr.Height + 10);
		}
	}
}
