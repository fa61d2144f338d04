/*
 * Dialog that edits a MOVKB ladder instruction, which moves a one-byte constant into a register,
 * along with the tag and description stored for that register. InicializaFRM shows the
 * instruction's constant in hex and its register address, then loads any matching entry from
 * GBL.Prj.ListComentREG. Enter moves focus from the constant to the register, then to the tag,
 * then to the description. Enter on the description saves through VerifFinaliza and closes the
 * dialog. Escape closes without saving, and leaving the register box reloads the comment for the
 * newly typed address.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using GaltaNex.LADDER;
using GaltaNex.UTIL;

namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Summary description for frmDadosMovKB.
	/// </summary>
	public class frmDadosMovKB : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtDescr;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtTag;
		private System.Windows.Forms.Label lblTag;
		internal System.Windows.Forms.Label lblURegistro;
		private System.Windows.Forms.Label lblConst;
		private System.Windows.Forms.TextBox txtVconst;
		private GaltaNex.TALNELIA.TextEndrHexa txtEndr;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Position of the instruction in linlad; VerifFinaliza writes the edited values back to
		/// it.
		/// </summary>
		private int pInstrMOVKB;
		private Coment coment;
		private LinhaLadder linlad;

		public frmDadosMovKB(LinhaLadder LinLad,int posInstr)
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
			this.lblConst = new System.Windows.Forms.Label();
			this.txtVconst = new System.Windows.Forms.TextBox();
			this.txtDescr = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtTag = new System.Windows.Forms.TextBox();
			this.lblTag = new System.Windows.Forms.Label();
			this.lblURegistro = new System.Windows.Forms.Label();
			this.txtEndr = new TextEndrHexa(this.components);
			this.SuspendLayout();
			// 
			// lblConst
			// 
			this.lblConst.Location = new System.Drawing.Point(12, 12);
			this.lblConst.Name = "lblConst";
			this.lblConst.Size = new System.Drawing.Size(80, 20);
			this.lblConst.TabIndex = 14;
			this.lblConst.Text = "Constante:";
			// 
			// txtVconst
			// 
			this.txtVconst.Location = new System.Drawing.Point(96, 8);
			this.txtVconst.MaxLength = 2;
			this.txtVconst.Name = "txtVconst";
			this.txtVconst.Size = new System.Drawing.Size(24, 21);
			this.txtVconst.TabIndex = 0;
			this.txtVconst.Text = "00";
			this.txtVconst.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtVconst_KeyDown);
			this.txtVconst.Leave += new System.EventHandler(this.txtVconst_Leave);
			this.txtVconst.Enter += new System.EventHandler(this.txtVconst_Enter);
			// 
			// txtDescr
			// 
			this.txtDescr.Location = new System.Drawing.Point(96, 100);
			this.txtDescr.MaxLength = 50;
			this.txtDescr.Name = "txtDescr";
			this.txtDescr.Size = new System.Drawing.Size(388, 21);
			this.txtDescr.TabIndex = 30;
			this.txtDescr.Text = "";
			this.txtDescr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDescr_KeyDown);
			this.txtDescr.Leave += new System.EventHandler(this.txtDescr_Leave);
			this.txtDescr.Enter += new System.EventHandler(this.txtDescr_Enter);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 104);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(76, 16);
			this.label1.TabIndex = 18;
			this.label1.Text = "Descrição:";
			// 
			// txtTag
			// 
			this.txtTag.Location = new System.Drawing.Point(96, 68);
			this.txtTag.MaxLength = 6;
			this.txtTag.Name = "txtTag";
			this.txtTag.Size = new System.Drawing.Size(80, 21);
			this.txtTag.TabIndex = 20;
			this.txtTag.Text = "";
			this.txtTag.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTag_KeyDown);
			this.txtTag.Leave += new System.EventHandler(this.txtTag_Leave);
			this.txtTag.Enter += new System.EventHandler(this.txtTag_Enter);
			// 
			// lblTag
			// 
			this.lblTag.Location = new System.Drawing.Point(12, 72);
			this.lblTag.Name = "lblTag";
			this.lblTag.Size = new System.Drawing.Size(68, 16);
			this.lblTag.TabIndex = 16;
			this.lblTag.Text = "Tag:";
			// 
			// lblURegistro
			// 
			this.lblURegistro.Location = new System.Drawing.Point(12, 44);
			this.lblURegistro.Name = "lblURegistro";
			this.lblURegistro.Size = new System.Drawing.Size(71, 20);
			this.lblURegistro.TabIndex = 20;
			this.lblURegistro.Text = "Registro:";
			this.lblURegistro.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtEndr
			// 
			this.txtEndr.fMostraLetra = true;
			this.txtEndr.Location = new System.Drawing.Point(96, 40);
			this.txtEndr.MaxLength = 6;
			this.txtEndr.Name = "txtEndr";
			this.txtEndr.Opcode = GaltaNex.LADDERDEFS.TOpCode.MOVKW;
			this.txtEndr.Size = new System.Drawing.Size(56, 21);
			this.txtEndr.TabIndex = 1;
			this.txtEndr.Text = "R0000";
			this.txtEndr.ValHex = 0;
			this.txtEndr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEndr_KeyDown);
			this.txtEndr.Leave += new System.EventHandler(this.txtEndr_Leave);
			this.txtEndr.Enter += new System.EventHandler(this.txtEndr_Enter);
			// 
			// frmDadosMovKB
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.ClientSize = new System.Drawing.Size(494, 155);
			this.ControlBox = false;
			this.Controls.Add(this.txtEndr);
			this.Controls.Add(this.lblURegistro);
			this.Controls.Add(this.txtDescr);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtTag);
			this.Controls.Add(this.lblTag);
			this.Controls.Add(this.txtVconst);
			this.Controls.Add(this.lblConst);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.Name = "frmDadosMovKB";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Dados MovKB - Movimenta Constante BYTE para Registro";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDadosContato_KeyDown);
			this.Activated += new System.EventHandler(this.frmDadosMovKB_Activated);
			this.ResumeLayout(false);

		}
		#endregion

		public void InicializaFRM(LinhaLadder LinLad, int posInstr)
		{
			this.linlad = LinLad;
			Opc_MOVKB MOVKB = (Opc_MOVKB)linlad.GetInstr(posInstr);

			pInstrMOVKB = posInstr;

			// The byte cast keeps only the low 8 bits of Vconst for the two-character box, e.g.
			// 0x1A5 is shown as the value 0xA5.
			this.txtVconst.Text = GaltaNex.UTIL.Conv.CHex((byte)MOVKB.Vconst);
			this.txtEndr.ValHex = MOVKB.Endr;
			ProcComent();

			txtVconst.Focus();
		}

		public void VerifFinaliza()
		{
			// Vconst
			int Vconst = GaltaNex.UTIL.Conv.CHexVal(this.txtVconst.Text.Trim());

			// Endr
			int Endr = this.txtEndr.ValHex;

			// The instruction is updated before the comment step, so it is saved even if no
			// comment is stored.
			GBL.Prj.Ladder.AltInstrMOVKB(this.linlad, this.pInstrMOVKB, Vconst, Endr);

			// Tag
			string Tag = this.txtTag.Text.Trim();

			// Descr
			string Descr = this.txtDescr.Text.Trim();

			// Same rule as the contact dialog, but the entry goes into the register list, keyed by
			// the register address: it is added only if tag or description is non-empty, and an
			// existing one is always overwritten.
			if(coment == null)
			{
				if(Tag != "" || Descr != "")
				{
					coment = new Coment(Endr, Tag, Descr);
					GBL.Prj.ListComentREG.AddComent(coment);
				}
			}
			else
			{
				coment.Tag = Tag;
				coment.Descr = Descr;
			}

		}

		private void ProcComent()
		{
			// Stores the found entry, so a later save updates the comment of the address now in
			// the box.
			coment = GBL.Prj.ListComentREG.GetComent(txtEndr.ValHex);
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

		/// <summary>
		/// KeyPreview lets Escape close the dialog from any field without saving anything.
		/// </summary>
		private void frmDadosContato_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys i = e.KeyCode;
			if (i!=Keys.Escape) return;
			Close();
		}

		private void txtVconst_Enter(object sender, System.EventArgs e)
		{
			txtVconst.SelectionStart = 0;
		}

		private void txtVconst_Leave(object sender, System.EventArgs e)
		{
		}

		private void txtVconst_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys i = e.KeyCode;
			if (i!=Keys.Return) return;
			txtEndr.Focus();
		}

		private void txtEndr_Enter(object sender, System.EventArgs e)
		{
			txtEndr.SelectionStart = 0;
		}

		private void txtEndr_Leave(object sender, System.EventArgs e)
		{
			ProcComent();
		}

		private void txtEndr_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys i = e.KeyCode;
			if (i!=Keys.Return) return;
			txtTag.Focus();
		}

		private void txtTag_Enter(object sender, System.EventArgs e)
		{
		}

		private void txtTag_Leave(object sender, System.EventArgs e)
		{
		}

		private void txtTag_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys i = e.KeyCode;
			if (i!=Keys.Return) return;
			txtDescr.Focus();
		}

		private void txtDescr_Enter(object sender, System.EventArgs e)
		{
		}

		private void txtDescr_Leave(object sender, System.EventArgs e)
		{
		}

		private void txtDescr_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys i = e.KeyCode;
			if (i!=Keys.Return) return;
			// There is no validation step here, so Enter on the description always saves and then
			// closes.
			this.VerifFinaliza();
			Close();
		}

		private void frmDadosMovKB_Activated(object sender, System.EventArgs e)
		{
			// Stores this form in GBL.frmOrig each time it becomes active.
			GBL.frmOrig = this;
		}
	}
}
