/*
 * Previews the project as a printed document: the comment lists come first, then the ladder
 * diagram. BeginPrint resets the counters, then PrintPage runs once per page; the counters and
 * nlinlad are fields, so each call resumes where the last page stopped. While fcmt is set, the
 * five comment lists print in a fixed order. The ladder lines are drawn by the shared Desenha
 * object, as many as fit on the page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using GaltaNex.LADDER;
using GaltaNex.LADDER.DESENHA;
using static GaltaNex.LADDER.DESENHA.Defs;

namespace GaltaNex.TALNELIA
{
	/// <Class>
	/// Interface User Imprime Ladder
	/// </Class>
	public class frmImpressao : System.Windows.Forms.Form
	{
		//Objetos: Impressão
		private Button cmdVisualiza;
		private SolidBrush myBrush = new SolidBrush(Color.Black);
		private Font myfont = new Font("Courier New", 8);
		private Font myfontB = new Font("Courier New", 8, FontStyle.Bold);
		/// <summary>
		/// Counts ladder pages and is reset in MyDoc_BeginPrint.
		/// </summary>
		private int num_pag = 0;
		private PrintDocument MyDoc;
		/// <summary>
		/// Index of the next ladder line to print, kept between PrintPage calls.
		/// </summary>
		private int nlinlad = 0;

		private bool fcmt = false;			// Imprimindo lista de comentários
		/// <summary>
		/// One read position per comment list, so a list cut off at a page end resumes with its
		/// next entry on the following page.
		/// </summary>
		private int c_cmtCTTOUT = 0;
		private int c_cmtTMRCTD = 0;
		private int c_cmtSEL = 0;
		private int c_cmtINA = 0;
		private int c_cmtOUTA = 0;

		#region "Windows Form Designer generated code "

		private System.ComponentModel.Container components = null;

		public frmImpressao()
			: base()
		{
			//This call is required by the Windows Form Designer.
			InitializeComponent();
			InicializaFRM();
		}

		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		//Required by the Windows Form Designer
		//Do not modify it using the code editor.
		private void InitializeComponent()
		{
			this.cmdVisualiza = new Button();
			this.SuspendLayout();
			//
			// cmdVisualiza
			//
			cmdVisualiza.Location = new System.Drawing.Point(132, 132);
			cmdVisualiza.Name = "cmdVisualiza";
			cmdVisualiza.Size = new System.Drawing.Size(112, 24);
			cmdVisualiza.TabIndex = 1;
			cmdVisualiza.Text = "&Visualiza";
			cmdVisualiza.Click += new System.EventHandler(this.cmdVisualiza_Click);
			//
			// frmImpressao
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.ClientSize = new System.Drawing.Size(402, 191);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			cmdVisualiza
			});
			this.Font = new System.Drawing.Font("Verdana", 8.25F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmImpressao";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Impressão do Programa Ladder";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmImpressao_KeyDown);
			this.ResumeLayout(false);
		}
		#endregion

		private void InicializaFRM()
		{
			//Configura Impressão
			MyDoc = new PrintDocument();
			// BeginPrint resets the page state, so each preview of the same MyDoc starts again at
			// the first comment page.
			MyDoc.BeginPrint += new PrintEventHandler(MyDoc_BeginPrint);
			MyDoc.PrintPage += new PrintPageEventHandler(MyDoc_PrintPage);
		}

		private void Visualiza()
		{
			try
			{
				PrintPreviewDialog ppdDoc = new PrintPreviewDialog();

				// Drops the wait cursor set by cmdVisualiza_Click before the modal preview opens.
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				ppdDoc.Document = MyDoc;
				ppdDoc.WindowState = FormWindowState.Maximized;
				ppdDoc.ShowDialog(this);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, "Visualiza", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}	// Visualiza

		private bool ImprimeListCTTOUT(PrintPageEventArgs prt, ref int py)
		{
			while (c_cmtCTTOUT < GBL.Prj.ListComentCTTOUT.Count)
			{
				Coment cmt = GBL.Prj.ListComentCTTOUT.Item(c_cmtCTTOUT);
				Graphics g = prt.Graphics;
				// Row layout is the address, then the tag padded with six spaces and cut to six
				// characters, then the description; tag "M1" prints as "M1    " and "MOTOR01" as
				// "MOTOR0".
				g.DrawString(InstrGeral.StrEndrCTTOUT(cmt.Endr) + "   " + (cmt.Tag + "      ").Substring(0, 6) + "    " + cmt.Descr, myfont, myBrush, 100, py);
				// The counter advances before the page check, so the row just drawn is not
				// repeated on the next page.
				c_cmtCTTOUT++;
				py += 14;
				// With a page height of 1100 and rows from 70, the 67th row is drawn at 994 and
				// moves py to 1008, past 1000, so 67 rows fit on the first page.
				if (py > prt.PageBounds.Height - 100) return true;
			}
			return false;
		}	// ImprimeListCTTOUT

		private bool ImprimeListTMRCTD(PrintPageEventArgs prt, ref int py)
		{
			while (c_cmtTMRCTD < GBL.Prj.ListComentTMRCTD.Count)
			{
				Coment cmt = GBL.Prj.ListComentTMRCTD.Item(c_cmtTMRCTD);
				Graphics g = prt.Graphics;
				g.DrawString(InstrGeral.StrEndrTMP(cmt.Endr) + "    " + (cmt.Tag + "      ").Substring(0, 6) + "    " + cmt.Descr, myfont, myBrush, 100, py);
				c_cmtTMRCTD++;
				py += 14;
				if (py > prt.PageBounds.Height - 100) return true;
			}
			return false;
		}	// ImprimeListTMRCTD

		private bool ImprimeListSEL(PrintPageEventArgs prt, ref int py)
		{
			while (c_cmtSEL < GBL.Prj.ListComentSEL.Count)
			{
				Coment cmt = GBL.Prj.ListComentSEL.Item(c_cmtSEL);
				Graphics g = prt.Graphics;
				g.DrawString(InstrGeral.StrEndrSEL(cmt.Endr) + "   " + (cmt.Tag + "      ").Substring(0, 6) + "    " + cmt.Descr, myfont, myBrush, 100, py);
				c_cmtSEL++;
				py += 14;
				if (py > prt.PageBounds.Height - 100) return true;
			}
			return false;
		}	// ImprimeListSEL

		private bool ImprimeListINA(PrintPageEventArgs prt, ref int py)
		{
			while (c_cmtINA < GBL.Prj.ListComentINA.Count)
			{
				Coment cmt = GBL.Prj.ListComentINA.Item(c_cmtINA);
				Graphics g = prt.Graphics;
				g.DrawString(InstrGeral.StrEndrEA(cmt.Endr) + "   " + (cmt.Tag + "      ").Substring(0, 6) + "    " + cmt.Descr, myfont, myBrush, 100, py);
				c_cmtINA++;
				py += 14;
				if (py > prt.PageBounds.Height - 100) return true;
			}
			return false;
		}	// ImprimeListINA

		private bool ImprimeListOUTA(PrintPageEventArgs prt, ref int py)
		{
			while (c_cmtOUTA < GBL.Prj.ListComentOUTA.Count)
			{
				Coment cmt = GBL.Prj.ListComentOUTA.Item(c_cmtOUTA);
				Graphics g = prt.Graphics;
				g.DrawString(InstrGeral.StrEndrSA(cmt.Endr) + "   " + (cmt.Tag + "      ").Substring(0, 6) + "    " + cmt.Descr, myfont, myBrush, 100, py);
				c_cmtOUTA++;
				py += 14;
				if (py > prt.PageBounds.Height - 100) return true;
			}
			return false;
		}	// ImprimeListOUTA

		private void MyDoc_PrintPage(Object sender, PrintPageEventArgs prt)
		{
			// Sets the unit and scale so the fixed margins and offsets used below are in display
			// units.
			prt.Graphics.PageUnit = GraphicsUnit.Display;
			prt.Graphics.PageScale = 1;
			if (fcmt == true)
			{	//Imprime lista de comentários
				prt.Graphics.DrawString("LISTA DE COMENTARIOS", myfontB, myBrush, 300, 50);
				float h = myfont.GetHeight(prt.Graphics);
				int py = 70;

				// The chain stops at the first list that fills the page; a list that ends passes
				// its py on, so the next list continues below it.
				if (ImprimeListCTTOUT(prt, ref py)) prt.HasMorePages = true;
				else if (ImprimeListTMRCTD(prt, ref py)) prt.HasMorePages = true;
				else if (ImprimeListSEL(prt, ref py)) prt.HasMorePages = true;
				else if (ImprimeListINA(prt, ref py)) prt.HasMorePages = true;
				else if (ImprimeListOUTA(prt, ref py)) prt.HasMorePages = true;
				else
				{
					// Once every list is done, the ladder starts on a fresh page even if this one
					// has space left.
					fcmt = false;
					prt.HasMorePages = true;
				}
				return;
			}
			else
			{	//Imprime página ladder
				//Marcadores da pagina imprimivel
				Point p = new Point(prt.PageBounds.Width - 50, prt.PageBounds.Height - 50); //canto inferior direito
				int py;
				bool fsair = false;
				// n keeps the first line of this page and nl the last line allowed; nl shrinks
				// after each trial pass that overflows.
				int n = nlinlad;
				int nl = GBL.Prj.Ladder.NumLinhas;
				Point pi;
				do
				{	//Desenha as Linhas que cabem na pagina  e incrementa nlinlad 
					pi = new Point(60, 60);	//canto superior esquerdo  com margens
					GBL.Prj.Ladder.Desenha.Inicializa(prt.Graphics, TDvcDes.PRT, pi, p);

					//Determina tamanho da linha
					GBL.Prj.Ladder.Desenha.DesLinha(nlinlad, GBL.Prj.Ladder, 0, out py);

					//Chama 2 vezes para descobrir quantas linhas cabem na página
					GBL.Prj.Ladder.Desenha.DesLinha(nlinlad, GBL.Prj.Ladder, 0, out py);
					do
					{
						nlinlad++;
						// The next line starts 80 units below where the previous one ended, as
						// reported through py.
						pi.Y = py + 80;
						GBL.Prj.Ladder.Desenha.PIniLinDes = pi;
						GBL.Prj.Ladder.Desenha.DesLinha(nlinlad, GBL.Prj.Ladder, 0, out py);
						GBL.Prj.Ladder.Desenha.DesLinha(nlinlad, GBL.Prj.Ladder, 0, out py);
					} while (!(nlinlad >= nl || py > p.Y));
					if (py > p.Y)
					{
						nl = nlinlad - 1;
						nlinlad = n;
						if (nl <= n) fsair = true;
					}
					else fsair = true;

				} while (!(fsair));

				// Otherwise nlinlad moves past the last line placed here, so the next page begins
				// with the following line.
				if (nlinlad > GBL.Prj.Ladder.NumLinhas) prt.HasMorePages = false;
				else
				{
					prt.HasMorePages = true;
					nlinlad++;
				}

				num_pag++;
			}
		}	// MyDoc_PrintPage

		#region CONTROL ARRAY Controls_Events

		private void cmdVisualiza_Click(Object eventSender, System.EventArgs eventArgs)
		{
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
			Visualiza();
		}	// cmdVisualiza_Click

		private void frmImpressao_KeyDown(Object eventSender, System.Windows.Forms.KeyEventArgs eventArgs)
		{
			System.Windows.Forms.Keys KeyCode = eventArgs.KeyCode;
			if (KeyCode == System.Windows.Forms.Keys.Escape)
			{	//quit manual
				this.Close();
				return;
			}
		}	// frmImpressao_KeyDown

		private void MyDoc_BeginPrint(object sender, PrintEventArgs e)
		{
			num_pag = 0;
			nlinlad = 0;
			fcmt = true;
			// Each print or preview pass restarts the comment lists at their first entries.
			c_cmtOUTA = c_cmtINA = c_cmtSEL = c_cmtTMRCTD = c_cmtCTTOUT = 0;
		}	// MyDoc_BeginPrint
		#endregion
	}	// frmImpressao
}	// namespace
