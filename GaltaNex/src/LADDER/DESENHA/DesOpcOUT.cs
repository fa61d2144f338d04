/*
 * Draws output coils and grouped-output boxes. The coil overload puts the tag and address above
 * the rung, adds a monitor highlight when it applies, then draws a left lead, two bracket-shaped
 * sides made from four-point polylines, a right lead, and a one-letter mode code between the
 * sides. The Opc_OUTA overload draws the same box, NO=count and V labels as DesOpcOUTA but without
 * the address text. Both overloads set CursorRect for hit testing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


using GaltaNex.LADDERDEFS;

namespace GaltaNex.LADDER.DESENHA
{
    /// <summary>
    /// Desenho da instrução de bobina de saída
    /// </summary>
    public class DesOpcOUT
    {
         /// <summary>
        /// Desenha instrução de bobina de saída
        /// </summary>
		/// <param name="instrOUT">Instrução de Bobina de Saída a ser desenhada</param>
		/// <param name="lstCmt">Lista de comentários de onde vem a tag do endereço</param>
		public static void DesInstr(Opc_OUT instrOUT, GaltaNex.TALNELIA.ListComentarios lstCmt)
        {
            //----------------
            Point des = instrOUT.PosDes;
            // p marks the start of the left lead; it is later reused as the start of the right
            // lead.
            Point p		= des;
            //----------------
			Point l		= new Point(des.X + 18,des.Y - 7);

			// The tag is drawn at Y-33 and the address at Y-22, both above the coil.
			Defs.grpLadder.DrawString(lstCmt.GetTag(instrOUT.Endr), Defs.mFont_Endr, Defs.mBrush_Tag, (float)des.X, (float)des.Y - 33);
			Defs.grpLadder.DrawString(InstrGeral.StrEndrCTTOUT(instrOUT.Endr), Defs.mFont_Endr, Defs.mBrush_Endr, (float)des.X + 5, (float)des.Y - 22);
            // The highlight needs both the global monitor flag and this coil's state; it spans X+4
            // to X+42.
            if (instrOUT.fMonitON && Defs.fMonit)
            {
                Defs.grpLadder.DrawLine(Defs.mPen_M, des.X + 4, des.Y, des.X + 42, des.Y);
            }
            //----------------
            des.X += 10;
            // Left lead from PosDes.X to X+10.
            Defs.grpLadder.DrawLine(Defs.mPen_Des, p, des);
            //----------------
            Point[] pontos = new Point[4];
            //----------------
            pontos[0].X = des.X + 5;
            // The left side is an open bracket from (X+15, Y-10) through (X+10, Y-5) and (X+10,
            // Y+5) to (X+15, Y+10).
            pontos[0].Y = des.Y - 10;
            pontos[1].X = des.X;
            pontos[1].Y = des.Y - 5;
            pontos[2].X = des.X;
            pontos[2].Y = des.Y + 5;
            pontos[3].X = des.X + 5;
            pontos[3].Y = des.Y + 10;
            
            Defs.grpLadder.DrawLines(Defs.mPen_Des, pontos);
            //----------------
            des.X += 25;
            //----------------
            pontos[0].X = des.X - 5;
            // The right side mirrors the left at X+35, with its ends bending back to X+30.
            pontos[0].Y = des.Y - 10;
            pontos[1].X = des.X;
            pontos[1].Y = des.Y - 5;
            pontos[2].X = des.X;
            pontos[2].Y = des.Y + 5;
            pontos[3].X = des.X - 5;
            pontos[3].Y = des.Y + 10;
            
            Defs.grpLadder.DrawLines(Defs.mPen_Des, pontos);
            // Right lead from X+35 to X+40; for PosDes.X 100 the sides sit at 110 and 135 and the
            // lead ends at 140.
            p = des;
            des.X +=5;
            Defs.grpLadder.DrawLine(Defs.mPen_Des, p, des);
			string str;

			// OUTP leaves the coil blank, each other known kind gets one letter, and an unknown
			// value shows ?.
			switch(instrOUT.Tipo)
			{
				case TTipoOUT.OUTP:
					str = "";
					break;
				case TTipoOUT.OSET:
					str = "S";
					break;
				case TTipoOUT.ORST:
					str = "R";
					break;
                case TTipoOUT.MOND:
                    str = "D";
                    break;
                case TTipoOUT.MONU:
                    str = "U";
                    break;
                case TTipoOUT.FLIP:
                    str = "F";
                    break;
				default:
					str = "?";
					break;
			}

			// l was fixed at (X+18, Y-7) before des moved, so the letter lands between the two
			// sides.
			Defs.grpLadder.DrawString(str,Defs.mFont_Des,Defs.mBrush_Des,(float)l.X,(float)l.Y);
            //----------------
			instrOUT.CursorRect = new Rectangle(instrOUT.PosDes.X, instrOUT.PosDes.Y - 10, instrOUT.Width, instrOUT.Height);
        }

		/// <summary>
		/// Desenha instrução OUTA sem o endereço
		/// </summary>
		/// <param name="instr">Instrução OUTA a ser desenhada</param>
		public static void DesInstr(Opc_OUTA instr)
		{
			// org, canto and txt play the roles of des, p and mes in DesOpcOUTA.DesInstr.
			Point org	= instr.PosDes;
			Point canto	= new Point(org.X, org.Y - 10);
			Point txt	= org;
			//----------------
			Defs.grpLadder.DrawRectangle(Defs.mPen_Des,canto.X,canto.Y,instr.Width,instr.Height);
			//----------------
			string strNum = "NO=" + instr.numPontos.ToString().Trim();

			Defs.grpLadder.DrawString("OUTA ",Defs.mFont_Des,Defs.mBrush_Des,(float)txt.X + 17, (float)txt.Y + 5);
			Defs.grpLadder.DrawString(strNum,Defs.mFont_Des,Defs.mBrush_Des,(float)txt.X + 17, (float)txt.Y + 15);

			// V labels sit 1 pixel inside the left edge, each raised 7 pixels from its posYPontos
			// entry; V1 uses index 0.
			txt.X += 1;

			for(int n=1;n<=instr.numPontos;n++)
			{
				Defs.grpLadder.DrawString("V" + n.ToString().Trim(),Defs.mFont_Des,Defs.mBrush_Des,(float)txt.X, (float)instr.posYPontos[n-1] - 7);
			}
			//----------------
			instr.CursorRect = new Rectangle(instr.PosDes.X - 5,instr.PosDes.Y - 15, instr.Width + 10, instr.Height + 10);
		}
    }
}
