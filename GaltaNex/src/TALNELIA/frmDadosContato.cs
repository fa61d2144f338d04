/*
 * Dialog that edits one contact instruction of a ladder line, together with the tag and
 * description stored for its address. InicializaFRM reads the Opc_CTT at the given position into
 * the NA/NF radio buttons and the address box, then loads any matching entry from
 * GBL.Prj.ListComentCTTOUT. Enter moves focus from a radio button to the address, then to the tag,
 * then to the description. Enter on the description runs VerifFinaliza, and the dialog closes only
 * if that succeeds. Escape closes without saving, and leaving the address box reloads the comment
 * for the new address.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using GaltaNex.LADDER;
using GaltaNex.LADDERDEFS;


namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Summary description for frmDadosContato.
	/// </summary>
	public class frmDadosContato : System.Windows.Forms.Form
	{
		internal System.Windows.Forms.Label lblEndr;
		internal System.Windows.Forms.RadioButton opcNF;
		internal System.Windows.Forms.RadioButton opcNA;
		private GaltaNex.TALNELIA.TextEndrHexa txtEndr;
		private System.Windows.Forms.Label lblTag;
		private System.Windows.Forms.TextBox txtTag;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtDescr;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// True once focus has left a radio button, false while one has focus; the A and F
		/// shortcuts act only while it is false, so those letters can be typed into the text boxes.
		/// </summary>
		private bool fendr;

		private int posinstr;
		private Coment coment;
		private LinhaLadder linlad;

		public frmDadosContato(LinhaLadder LinLad, int posInstr)
		{
			InitializeComponent();
			InicializaFRM(LinLad,posInstr);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmDadosContato));
			this.lblEndr = new System.Windows.Forms.Label();
			this.opcNF = new System.Windows.Forms.RadioButton();
			this.opcNA = new System.Windows.Forms.RadioButton();
			this.txtEndr = new TextEndrHexa(this.components);
			this.lblTag = new System.Windows.Forms.Label();
			this.txtTag = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtDescr = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// lblEndr
			// 
			this.lblEndr.Location = new System.Drawing.Point(16, 51);
			this.lblEndr.Name = "lblEndr";
			this.lblEndr.Size = new System.Drawing.Size(71, 20);
			this.lblEndr.TabIndex = 5;
			this.lblEndr.Text = "Endereço:";
			this.lblEndr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// opcNF
			// 
			this.opcNF.Image = ((System.Drawing.Bitmap)(resources.GetObject("opcNF.Image")));
			this.opcNF.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.opcNF.Location = new System.Drawing.Point(92, 20);
			this.opcNF.Name = "opcNF";
			this.opcNF.Size = new System.Drawing.Size(60, 20);
			this.opcNF.TabIndex = 4;
			this.opcNF.Text = "NF";
			this.opcNF.Enter += new System.EventHandler(this.opcGeral_Enter);
			this.opcNF.KeyDown += new System.Windows.Forms.KeyEventHandler(this.opcGeral_KeyDown);
			this.opcNF.Leave += new System.EventHandler(this.opcGeral_Leave);
			// 
			// opcNA
			// 
			this.opcNA.Image = ((System.Drawing.Bitmap)(resources.GetObject("opcNA.Image")));
			this.opcNA.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.opcNA.Location = new System.Drawing.Point(16, 20);
			this.opcNA.Name = "opcNA";
			this.opcNA.Size = new System.Drawing.Size(60, 20);
			this.opcNA.TabIndex = 3;
			this.opcNA.Text = "NA";
			this.opcNA.Enter += new System.EventHandler(this.opcGeral_Enter);
			this.opcNA.KeyDown += new System.Windows.Forms.KeyEventHandler(this.opcGeral_KeyDown);
			this.opcNA.Leave += new System.EventHandler(this.opcGeral_Leave);
			// 
			// txtEndr
			// 
			this.txtEndr.fMostraLetra = true;
			this.txtEndr.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtEndr.Location = new System.Drawing.Point(92, 48);
			this.txtEndr.Name = "txtEndr";
			this.txtEndr.Opcode = GaltaNex.LADDERDEFS.TOpCode.CTT;
			this.txtEndr.Size = new System.Drawing.Size(60, 22);
			this.txtEndr.TabIndex = 6;
			this.txtEndr.Text = "?000";
			this.txtEndr.ValHex = 0;
			this.txtEndr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEndr_KeyDown);
			this.txtEndr.Leave += new System.EventHandler(this.txtEndr_Leave);
			this.txtEndr.Enter += new System.EventHandler(this.txtEndr_Enter);
			// 
			// lblTag
			// 
			this.lblTag.Location = new System.Drawing.Point(16, 80);
			this.lblTag.Name = "lblTag";
			this.lblTag.Size = new System.Drawing.Size(68, 16);
			this.lblTag.TabIndex = 7;
			this.lblTag.Text = "Tag:";
			// 
			// txtTag
			// 
			this.txtTag.Location = new System.Drawing.Point(92, 76);
			this.txtTag.MaxLength = 6;
			this.txtTag.Name = "txtTag";
			this.txtTag.Size = new System.Drawing.Size(80, 21);
			this.txtTag.TabIndex = 8;
			this.txtTag.Text = "";
			this.txtTag.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTag_KeyDown);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 108);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(76, 16);
			this.label1.TabIndex = 9;
			this.label1.Text = "Descrição:";
			// 
			// txtDescr
			// 
			this.txtDescr.Location = new System.Drawing.Point(92, 104);
			this.txtDescr.MaxLength = 50;
			this.txtDescr.Name = "txtDescr";
			this.txtDescr.Size = new System.Drawing.Size(388, 21);
			this.txtDescr.TabIndex = 10;
			this.txtDescr.Text = "";
			this.txtDescr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDescr_KeyDown);
			// 
			// frmDadosContato
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.ClientSize = new System.Drawing.Size(486, 147);
			this.ControlBox = false;
			this.Controls.Add(this.txtDescr);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtTag);
			this.Controls.Add(this.lblTag);
			this.Controls.Add(this.txtEndr);
			this.Controls.Add(this.lblEndr);
			this.Controls.Add(this.opcNF);
			this.Controls.Add(this.opcNA);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDadosContato";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Entra Dados Contato";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDadosContato_KeyDown);
			this.Activated += new System.EventHandler(this.frmDadosContato_Activated);
			this.ResumeLayout(false);

		}
		#endregion
		private void InicializaFRM(LinhaLadder LinLad, int posInstr)
		{
			this.posinstr = posInstr;
			this.linlad = LinLad;
			// The instruction at posInstr is cast to Opc_CTT, so this dialog may only be opened
			// for a contact position.
			Opc_CTT opccontato = (Opc_CTT)linlad.GetInstr(this.posinstr);

			switch(opccontato.NANF)
			{
				case TCTTNANF.NA:
					opcNA.Checked = true;
					opcNF.Checked = false;
					break;
				case TCTTNANF.NF:
					opcNA.Checked = false;
					opcNF.Checked = true;
					break;
			}
			txtEndr.ValHex = opccontato.Endr;
			ProcComent();

			fendr = false;
		}

		private void ProcComent()
		{
			// Replaces the tag and description boxes with the stored comment, or blanks them, and
			// keeps the found entry so VerifFinaliza edits that entry and not a new one.
			coment = GBL.Prj.ListComentCTTOUT.GetComent(txtEndr.ValHex);
			if(coment != null)
			{
				txtTag.Text = coment.Tag;
				txtDescr.Text = coment.Descr;
			}
			else
			{
				txtTag.Text = "";
				txtDescr.Text = "";
			}
		}

		public bool VerifFinaliza()
		{
			// NA is the default when neither radio button is checked.
			TCTTNANF nanf = TCTTNANF.NA;
			// Endereço
			int Endr = this.txtEndr.ValHex;

			// A leading '?' in the address box, as in its designer text "?000", counts as an unset
			// address: nothing is saved, an error is shown, focus returns to the box and false
			// keeps the dialog open.
			if(this.txtEndr.Text[0]!='?')
			{

				// Normalmente Aberto/Fechado
				if(this.opcNF.Checked)
				{
					nanf = TCTTNANF.NF;
				}
				if(this.opcNA.Checked)
				{
					nanf = TCTTNANF.NA;
				}
				GBL.Prj.Ladder.AltInstrCTT(this.linlad,this.posinstr,Endr,nanf);

				// Tag
				string Tag = this.txtTag.Text.Trim();

				// Descr
				string Descr = this.txtDescr.Text.Trim();

				// A new entry is added only if tag or description is non-empty. An existing entry
				// is always overwritten, so clearing both boxes empties it but leaves it in the
				// list.
				if(coment == null)
				{
					if(Tag != "" || Descr != "")
					{
						coment = new Coment(Endr, Tag, Descr);
						GBL.Prj.ListComentCTTOUT.AddComent(coment);
					}
				}
				else
				{
					coment.Tag = Tag;
					coment.Descr = Descr;
				}
			}
			else
			{
				System.Windows.Forms.MessageBox.Show(this,"Endereço Incorreto !", "Ladder", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				txtEndr.Focus();
				return false;
			}
			return true;
		}

		private void frmDadosContato_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Escape:
					Close();
					break;
				case Keys.A:
					// KeyPreview lets the form see these keys before the focused control.
					if(!fendr)
					{
						opcNA.Checked = true;
						opcNA.Focus();
					}
					break;
				case Keys.F:
					if(!fendr)
					{
						opcNF.Checked = true;
						opcNF.Focus();
					}
					break;
			}
		}

		private void opcGeral_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys i = e.KeyCode;
			if (i!=Keys.Return) return;
			txtEndr.Focus();
		}

		private void opcGeral_Enter(object sender, System.EventArgs e)
		{
			fendr = false;
		}

		private void opcGeral_Leave(object sender, System.EventArgs e)
		{
			fendr = true;
		}

		private void txtEndr_Enter(object sender, System.EventArgs e)
		{
			// The caret starts after the first character, so typing begins past the leading
			// letter.
			txtEndr.SelectionStart = 1;
		}

		private void txtEndr_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys i = e.KeyCode;
			if (i!=Keys.Return) return;
			txtTag.Focus();
		}

		private void txtTag_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys i = e.KeyCode;
			if (i!=Keys.Return) return;
			txtDescr.Focus();
		}

		private void txtDescr_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys i = e.KeyCode;
			if (i!=Keys.Return) return;
			// Closes only when VerifFinaliza accepted and saved the data.
			if(this.VerifFinaliza()) Close();
		}

		private void txtEndr_Leave(object sender, System.EventArgs e)
		{
			ProcComent();
		}

		private void frmDadosContato_Activated(object sender, System.EventArgs e)
		{
			GBL.frmOrig = this;
		}

	}
}
