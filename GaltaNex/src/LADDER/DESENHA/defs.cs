/*
 * Keeps one shared static set of pens, fonts, brushes and a background color for ladder drawing,
 * with two initializers that overwrite the same fields: one for the screen (light colors on navy)
 * and one for printing (black on white, smaller fonts). Whichever initializer ran last decides
 * what every reader of these fields sees, so the matching one must run before drawing to a device.
 * Neither initializer assigns mPen_Endr, mPen_Tag, grpLadder or fMonit.
 */
using System.Drawing;

namespace GaltaNex.LADDER.DESENHA
{
    public class Defs
    {
        public enum TDvcDes : short { VIDEO, PRT }

        public static Pen mPen_Des;
        public static Font mFont_Des;
        public static Brush mBrush_Des;

        public static Pen mPen_Endr;
        public static Font mFont_Endr;
        public static Brush mBrush_Endr;

        public static Pen mPen_Tag;
        public static Font mFont_Tag;
        public static Brush mBrush_Tag;

        public static Pen mPen_M;
        public static Font mFont_M;
        public static Brush mBrush_M;

        public static Color BackCor;

        public static Graphics grpLadder;

        public static bool fMonit = false;

        /// <summary>
        /// Screen values use 8-point fonts and a 2-pixel yellow line pen; mBrush_Endr is assigned
        /// twice here, and the later white brush is the one that remains.
        /// </summary>
        public static void InitParamDesVideo()
        {
            mFont_Endr = new Font("Verdana", 8, FontStyle.Regular);
            mFont_Des = new Font("Arial", 8, FontStyle.Bold);
            mFont_Tag = new Font("Verdana", 8, FontStyle.Regular);
            mBrush_Endr = new SolidBrush(Color.FromName("Blue"));
            mPen_M = new Pen(Color.FromName("Lime"), 8);
            mFont_M = new Font("Arial", 8, FontStyle.Bold);
            mBrush_Endr = new SolidBrush(Color.FromName("White"));
            mBrush_Des = new SolidBrush(Color.FromName("Yellow"));
            mPen_Des = new Pen(Color.FromName("Yellow"), 2);
            mBrush_Tag = new SolidBrush(Color.FromName("Yellow"));
            mBrush_M = new SolidBrush(Color.FromName("Lime"));
            BackCor = Color.FromName("Navy");
        }

        /// <summary>
        /// Printer values use 6-point fonts, a 1-pixel line pen and black for every pen and brush,
        /// with a white background.
        /// </summary>
        public static void InitParamDesPRT()
        {
            mFont_Endr = new Font("Courier new", 6, FontStyle.Bold);
            mBrush_Endr = new SolidBrush(Color.FromName("Black"));
            mFont_Des = new Font("Arial", 6, FontStyle.Bold);
            mBrush_Des = new SolidBrush(Color.FromName("Black"));
            mPen_Des = new Pen(Color.FromName("Black"), 1);
            mFont_Tag = new Font("Courier new", 6, FontStyle.Bold);
            mBrush_Tag = new SolidBrush(Color.FromName("Black"));
            mPen_M = new Pen(Color.FromName("Black"), 6);
            mFont_M = new Font("Arial", 6, FontStyle.Bold);
            mBrush_M = new SolidBrush(Color.FromName("Black"));
            BackCor = Color.FromName("White");
        }
    }
}
