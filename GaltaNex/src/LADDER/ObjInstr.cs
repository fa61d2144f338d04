/*
 * Base for the instruction classes: opcode, drawing position, size and cursor rectangle.
 */
using System.Drawing;

using GaltaNex.LADDERDEFS;



namespace GaltaNex.LADDER
{
    public class ObjInstr
    {
        public TOpCode OpCode;
        public Point PosDes;
        public int Width;
        public int Height;
        public Rectangle CursorRect;
    }
}
