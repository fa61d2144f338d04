/*
 * Dialog that edits the description and optional numeric label of one ladder line, taken from
 * GBL.Prj.Ladder by line number. Use is keyboard-driven: Enter in the description moves to the
 * label checkbox, Enter there either moves to the label box or commits, and Enter in the label box
 * commits. Committing runs VerifFinaliza, which writes straight into the LinhaLadder object;
 * Escape closes without writing anything.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GaltaNex.UTIL;
using GaltaNex.LADDER;
namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Summary description for frmDadosLinLadder.
	/// </summary>
	public class frmDadosLinLadder : System.Windows.Forms.Form
	{
		#region "Componentes"
		private System.Windows.Forms.TextBox txtDescr;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtLabel;
		private System.Windows.Forms.CheckBox opcLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		#endregion
		/// <summary>
		/// Edits go directly into this object when VerifFinaliza runs.
		/// </summary>
		private LinhaLadder linlad;
		public frmDadosLinLadder(int linhaatual)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InicializaFRM(linhaatual);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtDescr = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.opcLabel = new System.Windows.Forms.CheckBox();
			this.txtLabel = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// txtDescr
			// 
			this.txtDescr.Location = new System.Drawing.Point(8, 32);
			this.txtDescr.MaxLength = 50;
			this.txtDescr.Name = "txtDescr";
			this.txtDescr.Size = new System.Drawing.Size(444, 21);
			this.txtDescr.TabIndex = 0;
			this.txtDescr.Text = "xx";
			this.txtDescr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDescr_KeyDown);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(92, 12);
			this.label1.TabIndex = 1;
			this.label1.Text = "Descrição:";
			// 
			// opcLabel
			// 
			this.opcLabel.Location = new System.Drawing.Point(168, 60);
			this.opcLabel.Name = "opcLabel";
			this.opcLabel.Size = new System.Drawing.Size(64, 20);
			this.opcLabel.TabIndex = 2;
			this.opcLabel.Text = "Label:";
			this.opcLabel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.opcLabel_KeyDown);
			this.opcLabel.CheckedChanged += new System.EventHandler(this.opcLabel_CheckedChanged);
			// 
			// txtLabel
			// 
			this.txtLabel.Location = new System.Drawing.Point(236, 60);
			this.txtLabel.MaxLength = 3;
			this.txtLabel.Name = "txtLabel";
			this.txtLabel.Size = new System.Drawing.Size(36, 21);
			this.txtLabel.TabIndex = 3;
			this.txtLabel.Text = "000";
			this.txtLabel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtLabel_KeyDown);
			// 
			// frmDadosLinLadder
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.ClientSize = new System.Drawing.Size(462, 99);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.txtLabel,
																		  this.opcLabel,
																		  this.label1,
																		  this.txtDescr});
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.Name = "frmDadosLinLadder";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Dados Linha Ladder";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDadosContato_KeyDown);
			this.Activated += new System.EventHandler(this.frmDadosLinLadder_Activated);
			this.ResumeLayout(false);

		}
		#endregion

		public void InicializaFRM(int linhaatual)
		{
			linlad = GBL.Prj.Ladder.GetLinhaLadder(linhaatual);
			txtDescr.Text = linlad.Descr;
			// A label of -1 means the line has none.
			if(linlad.nLabel != -1)
			{
				// Setting Checked can raise CheckedChanged, whose handler reads linlad, so linlad
				// must already be assigned.
				opcLabel.Checked = true;
				txtLabel.Text = linlad.nLabel.ToString();
				txtLabel.Visible = true;
			}
			else 
			{
				opcLabel.Checked = false;
				txtLabel.Text = "";
				txtLabel.Visible = false;
			}
			// The line number is appended to the designer title.
			this.Text += " Linha: " + linhaatual;
		}
		public void VerifFinaliza()
		{	
			// nLabel takes the typed value while the checkbox is ticked, and -1 (no label) when it
			// is cleared.
			linlad.Descr = txtDescr.Text.Trim();
			if(opcLabel.Checked)
				linlad.nLabel = Conv.CInt(txtLabel.Text.Trim());
			else
				linlad.nLabel = -1;
		}
		private void frmDadosContato_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Escape:
					// Closing here skips VerifFinaliza, so the ladder line stays unchanged.
					Close();
					break;
				default:
					break;
			}		
		}

		private void txtDescr_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Return:
					opcLabel.Focus();
					break;
				default:
					break;
			}		
		}

		private void opcLabel_CheckedChanged(object sender, System.EventArgs e)
		{
			if(opcLabel.Checked)
			{
				txtLabel.Visible = true;
				// Re-ticking shows the stored label again rather than any text typed before
				// unticking.
				if(linlad.nLabel != -1)
					txtLabel.Text = linlad.nLabel.ToString();
				else
					txtLabel.Text = "";
			}
			else 
			{
				txtLabel.Visible = false;
			}
		}

		private void opcLabel_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Return:
					if(opcLabel.Checked) 
						txtLabel.Focus();
					else
					{
						// With no label wanted, Enter on the checkbox commits at once.
						VerifFinaliza();
						Close();
					}
					break;
				default:
					break;
			}		
		}

		private void txtLabel_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Return:
					VerifFinaliza();
					Close();
					break;
				default:
					break;
			}		
		}

		private void frmDadosLinLadder_Activated(object sender, System.EventArgs e)
		{
			// Records this form in GBL.frmOrig whenever it gains focus.
			GBL.frmOrig = this;
		}		}
}
