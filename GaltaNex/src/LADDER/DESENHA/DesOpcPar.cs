using System.Drawing;
using System.Windows.Forms;

using GaltaNex.LADDERDEFS;


namespace GaltaNex.LADDER.DESENHA
{
    /// <summary>
    /// Desenha objetos base e paralelo
    /// </summary>
    public class DesOpcPar
    {
		/// <summary>
		/// Desenha objeto
		/// </summary>
		/// <param name="instr">Objeto</param>
		/// <param name="fdesl">True = desloca metade</param>
		public static void DesInstr(ObjInstr instr, bool fdesl)
		{
			Point des	= instr.PosDes;
			Point p		= instr.PosDes;

			// When fdesl is set, the line starts at mid-width. The right end is always at X+Width.
			if(fdesl)
			{
				des.X += instr.Width / 2;
			}
			else
			{
				des = instr.PosDes;
			}

			p.X += instr.Width;

			Defs.grpLadder.DrawLine(Defs.mPen_Des, des, p);

			// The cursor rect covers the full width even when only half is drawn.
			instr.CursorRect = new Rectangle(instr.PosDes.X,instr.PosDes.Y - 10, instr.Width, instr.Height);
		}

        /// <summary>
        /// Desenha instrução Paralelo
        /// </summary>
		/// <param name="instr">Instrução Paralelo</param>
		public static void DesParalelo(InstrParalelo instr)
        {
			Point des = instr.PosDes;

			// The vertical branch is drawn at the horizontal middle, going ParHeight px down from
			// the rung.
			des.X += instr.Width / 2;

            Defs.grpLadder.DrawLine(Defs.mPen_Des, des.X, des.Y, des.X, des.Y + instr.ParHeight);
        }
    }
}
