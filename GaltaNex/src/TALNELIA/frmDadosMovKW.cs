/*
 * Edits one MOVKW ladder instruction: a hex word constant and a target register address, plus the
 * tag and description of the register comment for that address. InicializaFRM reads the
 * instruction at posInstr from the given line, fills the fields and loads any existing comment;
 * leaving the address box reloads the comment for the new address. Enter moves focus from constant
 * to address, tag and description. Enter in the description calls VerifFinaliza, which writes the
 * constant and address back through GBL.Prj.Ladder.AltInstrMOVKW, creates or updates the comment,
 * and then closes. Escape closes without saving.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GaltaNex.LADDER;
using GaltaNex.LADDERDEFS;
using GaltaNex.UTIL;

namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Summary description for frmDadosMovKW.
	/// </summary>
	public class frmDadosMovKW : Form
	{
		private TextBox txtDescr;
		private Label label1;
		private TextBox txtTag;
		private Label lblTag;
		internal Label lblURegistro;
		private Label lblConst;
		private TextBox txtVconst;
		private TextEndrHexa txtEndr;
		/// <remarks>
		/// Required designer variable.
		/// </remarks>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Position of the edited instruction in linlad, passed back to AltInstrMOVKW on save.
		/// </summary>
		private int pInstrMOVKW;
		/// <summary>
		/// Register comment for the address currently in txtEndr, or null when none exists.
		/// </summary>
		private Coment coment;
		private GaltaNex.LADDER.LinhaLadder linlad;

		public frmDadosMovKW(GaltaNex.LADDER.LinhaLadder LinLad , int posInstr)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			InicializaFRM(LinLad , posInstr);			
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			this.txtEndr = new GaltaNex.TALNELIA.TextEndrHexa(this.components);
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
			this.txtVconst.MaxLength = 4;
			this.txtVconst.Name = "txtVconst";
			this.txtVconst.Size = new System.Drawing.Size(40, 21);
			this.txtVconst.TabIndex = 0;
			this.txtVconst.Text = "0000";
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
			this.lblURegistro.Location = new System.Drawing.Point(12, 40);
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
			// frmDadosMovKW
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.ClientSize = new System.Drawing.Size(494, 155);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.txtEndr,
																		  this.lblURegistro,
																		  this.txtDescr,
																		  this.label1,
																		  this.txtTag,
																		  this.lblTag,
																		  this.txtVconst,
																		  this.lblConst});
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.Name = "frmDadosMovKW";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Dados MovKW - Movimenta Constante WORD para Registro";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDadosContato_KeyDown);
			this.Activated += new System.EventHandler(this.frmDadosMovKW_Activated);
			this.ResumeLayout(false);

		}
		#endregion
		public void InicializaFRM(GaltaNex.LADDER.LinhaLadder LinLad, int posInstr)
		{
			linlad = LinLad;
			// Assumes the instruction at posInstr is an Opc_MOVKW; the cast throws otherwise.
			Opc_MOVKW Instrucao = (Opc_MOVKW) linlad.GetInstr(posInstr);
			pInstrMOVKW = posInstr;

			txtVconst.Text = GaltaNex.UTIL.Conv.CHex((short)Instrucao.Vconst);
			txtEndr.ValHex = (int) Instrucao.Endr;
			ProcComent();
			txtVconst.Focus();
		}
		public void VerifFinaliza()
		{
			int vconst = Conv.CHexVal(txtVconst.Text.Trim());
			int endr = txtEndr.ValHex;
			GBL.Prj.Ladder.AltInstrMOVKW(linlad , pInstrMOVKW , vconst , endr);
			string tag = txtTag.Text.Trim();
			string descr = txtDescr.Text.Trim();
			// A new comment is added only if the tag or description is non-empty. An existing one
			// is overwritten, even with empty text, and stays in the list.
			if (coment == null)
			{
				if (tag != "" || descr != "")
				{
					coment = new Coment(endr , tag , descr);
					GBL.Prj.ListComentREG.AddComent(coment);
				}
			}
			else
			{
				coment.Tag = tag;
				coment.Descr = descr;
			}
		}

		private void ProcComent()
		{
			// VerifFinaliza is reached only from the description box. By then the address box has
			// already lost focus, so this has run for the final address.
			coment = GBL.Prj.ListComentREG.GetComent(txtEndr.ValHex);
			if (coment != null)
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

		private void frmDadosContato_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Escape:
					this.Close();
					break;
			}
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
			switch(e.KeyCode)
			{
				case Keys.Return:
					txtEndr.Focus();
					break;
			}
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
			switch(e.KeyCode)
			{
				case Keys.Return:
					txtTag.Focus();
					break;
			}
		}

		private void txtTag_Enter(object sender, System.EventArgs e)
		{
		}

		private void txtTag_Leave(object sender, System.EventArgs e)
		{
		}

		private void txtTag_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Return:
					txtDescr.Focus();
					break;
			}		
		}

		private void txtDescr_Enter(object sender, System.EventArgs e)
		{
		}

		private void txtDescr_Leave(object sender, System.EventArgs e)
		{
		}

		private void txtDescr_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Return:
					VerifFinaliza();
					Close();
					break;
			}
		}

		private void frmDadosMovKW_Activated(object sender, System.EventArgs e)
		{
			GBL.frmOrig = this;
		}
	}
}
