/*
 * Draws a contact on the ladder surface. The tag and formatted address go above the rung, then a
 * left lead, two vertical bars and a right lead, with a diagonal slash added for NF contacts. When
 * Defs.fMonit is on and the contact reads as conducting, a highlight in Defs.mPen_M is drawn along
 * the rung first, so the symbol lines are drawn over it. CursorRect is refreshed last for hit
 * testing.
 */
using System.Drawing;
using System.Windows.Forms;


using GaltaNex.LADDERDEFS;

namespace GaltaNex.LADDER.DESENHA
{
    /// <summary>
    /// Desenho da instrução de contato
    /// </summary>
    public class DesOpcCTT
    {
        /// <summary>
        /// Desenha instrução de contato
        /// </summary>
        /// <param name="instrCTT">Instrução de Contato a ser desenhada</param>
        /// <param name="lstCmt">Lista de comentários de onde vem a tag do endereço</param>
        public static void DesInstr(Opc_CTT instrCTT, GaltaNex.TALNELIA.ListComentarios lstCmt)
        {
            //----------------
            bool fPintaOut = false;
            //----------------
            Point des	= instrCTT.PosDes;
            // des and mes are value copies of PosDes that serve as the moving endpoints of each
            // segment below.
            Point mes	= des;
            //----------------
            Defs.grpLadder.DrawString(lstCmt.GetTag(instrCTT.Endr), Defs.mFont_Endr, Defs.mBrush_Tag, (float)instrCTT.PosDes.X, (float)instrCTT.PosDes.Y - 33);
            Defs.grpLadder.DrawString(InstrGeral.StrEndrCTTOUT(instrCTT.Endr), Defs.mFont_Endr, Defs.mBrush_Endr, (float)instrCTT.PosDes.X + 5, (float)instrCTT.PosDes.Y - 22);

            // For NF the conducting state is the inverse of fMonitON; for any other NANF value it
            // equals fMonitON.
            if (instrCTT.NANF == GaltaNex.LADDERDEFS.TCTTNANF.NF)
            {
                fPintaOut	= !instrCTT.fMonitON;
            
                // The diagonal from (X+15, Y+10) to (X+25, Y-10) crosses the gap between the two
                // bars.
                Defs.grpLadder.DrawLine(Defs.mPen_Des,mes.X + 15, mes.Y + 10, mes.X + 25, mes.Y - 10);
            }
            else
                fPintaOut = instrCTT.fMonitON;

            // The highlight spans X+2 to X+38 at rung height, nearly the whole symbol.
            if (fPintaOut && Defs.fMonit)
            {
                Defs.grpLadder.DrawLine(Defs.mPen_M, mes.X + 2, mes.Y, mes.X + 38, mes.Y);
            }
            //----------------
            mes.X += 15;
            // Left lead from PosDes.X to X+15.
            Defs.grpLadder.DrawLine(Defs.mPen_Des, des, mes);
            //----------------
            des.X = mes.X;
            // Left bar at X+15, from Y-10 to Y+10.
            des.Y -=10;
            mes.Y +=10;
            Defs.grpLadder.DrawLine(Defs.mPen_Des, des, mes);
            //----------------
            des.X = mes.X + 10;
            // Right bar 10 pixels further right at X+25, with the same vertical span.
            mes.X = des.X;

            Defs.grpLadder.DrawLine(Defs.mPen_Des, des, mes);
            //----------------
            des.Y +=10;
            // Right lead back at rung height from X+25 to X+40; for PosDes.X 100 the segments are
            // 100–115, bars at 115 and 125, lead 125–140.
            mes.X +=15;
            mes.Y = des.Y;

            Defs.grpLadder.DrawLine(Defs.mPen_Des, des, mes);
            //----------------
            instrCTT.CursorRect = new Rectangle(instrCTT.PosDes.X,instrCTT.PosDes.Y - 10, instrCTT.Width, instrCTT.Height);
            //----------------
        }
    }
}
