/*
 * Draws a null element as a horizontal line of its Width from PosDes, and its parallel link as a
 * vertical line of ParHeight at its horizontal midpoint.
 */
using System.Drawing;


namespace GaltaNex.LADDER.DESENHA
{
	public class DesOpcNULL 
	{
		public static void DesInstr (Opc_NULL instr_null)
		{
			Point posfim = instr_null.PosDes;
			posfim.X += instr_null.Width;

			Defs.grpLadder.DrawLine  (Defs.mPen_Des,
				instr_null.PosDes, 
				posfim
				);

            // The cursor rectangle begins 10 pixels above the drawn line.
            instr_null.CursorRect = new Rectangle(instr_null.PosDes.X, instr_null.PosDes.Y - 10, instr_null.Width, instr_null.Height);

        }

		public static void DesParalelo (Opc_NULL instr_null)
		{
			Point posfim = instr_null.PosDes;
			posfim.X += instr_null.Width / 2;

			Defs.grpLadder.DrawLine (Defs.mPen_Des, 
				posfim.X, posfim.Y,
				posfim.X, posfim.Y + instr_null.ParHeight);
		}

    }
}
