/*
 * A fixed dialog edits one two-register instruction (MOV, BCDHEX or HEXBCD) in a LinhaLadder.
 * InicializaFRM loads the source and destination addresses into two hex address boxes and fetches
 * any stored register comments for them. Enter moves focus from address to tag to description for
 * the source, then for the destination. Enter on the last description runs VerifFinaliza, which
 * writes the addresses back through GBL.Prj.Ladder.AltInstr2Reg and creates or updates the
 * comments, and then closes the form. Escape closes without saving.
 */
#region Area de using
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using GaltaNex.LADDER;
using GaltaNex.LADDERDEFS;

#endregion

namespace GaltaNex.TALNELIA
{
	internal class frmDados2Reg : System.Windows.Forms.Form
	{
		#region Campos
		/// <summary>
		/// Index of the edited instruction inside linlad, kept for the write-back in VerifFinaliza.
		/// </summary>
		private int pInstr2Reg;
		/// <summary>
		/// Null when no comment is stored for the address shown; VerifFinaliza then creates one
		/// only if tag or description is nonempty.
		/// </summary>
		private Coment coment_orig = null;
		private Coment coment_dest = null;
		private LinhaLadder linlad;
		private System.Windows.Forms.TextBox txtDescrOrig;
		private System.Windows.Forms.TextBox txtTagOrig;
		private System.Windows.Forms.Label lblEndrOrig;
		internal System.Windows.Forms.Label lblEndrDest;
		private System.Windows.Forms.TextBox txtTagDest;
		private System.Windows.Forms.Label lblDescrO;
		private System.Windows.Forms.Label lblTagO;
		private System.Windows.Forms.TextBox txtDescrDest;
		private System.Windows.Forms.Label lblDescrD;
		private System.Windows.Forms.Label lblTagD;
		private TextEndrHexa txtEndrOrig;
		private TextEndrHexa	txtEndrDest;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Construtores

		/// <summary>
		/// InitializeComponent must run first, because InicializaFRM sets label text and control
		/// values.
		/// </summary>
		public frmDados2Reg( LinhaLadder LinLad ,int posInstr)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InicializaFRM( LinLad, posInstr);
		}
		public void InicializaFRM( LinhaLadder LinLad, int posInstr)
		{
			linlad = LinLad;
			// The cast throws InvalidCastException if the instruction at posInstr is not an
			// Opc_2Reg.
			Opc_2Reg opr = (Opc_2Reg)linlad.GetInstr(posInstr);
			switch(opr.OpCode)
			{
				case TOpCode.MOV:
					this.Text = "Movimentação entre Registros";
					break;
				// Only the two conversions relabel the address captions; MOV keeps the designer's
				// "Origem:" and "Destino:".
				case TOpCode.BCDHEX:
					this.Text = "Conversão BCD para Hexadecimal";
					lblEndrOrig.Text ="BCD: ";
					lblEndrDest.Text ="HEXA:";
					break;
				case TOpCode.HEXBCD:
					this.Text = "Conversão Hexadecimal para BCD";
					lblEndrOrig.Text ="HEXA: ";
					lblEndrDest.Text ="BCD:";
					break;
				default:
					// Throwing here leaves pInstr2Reg and the address boxes untouched.
					throw new Exception("A Instrução :"+opr.OpCode.ToString()+" não é de 2 registros...");
			}
			pInstr2Reg = posInstr;
			txtEndrOrig.ValHex	= opr.EndrOrig;
			txtEndrDest.ValHex	= opr.EndrDest;
			// The lookups read ValHex, so they must follow the two assignments above.
			ProcComentOrig();
			ProcComentDest();
			txtEndrOrig.Focus();
		}
		
		#endregion

		#region Metodos

		/// <summary>
		/// Addresses are saved before the comments. A new comment is keyed to the address just
		/// saved. Example: no stored comment, tag "M1" and blank description gives a new
		/// Coment(EndrOrig, "M1", "") added to ListComentREG. With both fields blank, nothing is
		/// added.
		/// </summary>
		private void VerifFinaliza()
		{
			int				EndrOrig, EndrDest;
			string			Tag, Descr;

			EndrOrig = txtEndrOrig.ValHex;
			EndrDest = txtEndrDest.ValHex;
			GBL.Prj.Ladder.AltInstr2Reg(linlad, pInstr2Reg, EndrOrig, EndrDest);
			//trata o comentário da origem
			Tag		= txtTagOrig.Text.Trim();
			Descr	= txtDescrOrig.Text.Trim();
			if (coment_orig == null)
			{
				if (Tag != "" || Descr != "") 
				{
					coment_orig = new Coment( EndrOrig, Tag, Descr);
					GBL.Prj.ListComentREG.AddComent(coment_orig);
				}
			}
			else
			{
				// An existing comment is overwritten even with blank text, so clearing both boxes
				// empties it rather than removing it.
				coment_orig.Tag   = Tag;
				coment_orig.Descr = Descr;
			}
			//Trata o comentário do destino
			Tag		= txtTagDest.Text.Trim();
			Descr	= txtDescrDest.Text.Trim();
			if (coment_dest == null)
			{
				if (Tag != "" || Descr != "") 
				{
					coment_dest = new Coment(EndrDest,Tag,Descr);
					GBL.Prj.ListComentREG.AddComent(coment_dest);
				}
			}
			else
			{
				coment_dest.Tag   = Tag;
				coment_dest.Descr = Descr;
			}
			
		}
		/// <summary>
		/// The boxes are cleared when no comment exists. Otherwise text from a previous address
		/// would be saved under the new one.
		/// </summary>
		private void ProcComentOrig()
		{
			coment_orig = GBL.Prj.ListComentREG.GetComent(txtEndrOrig.ValHex);
			if (coment_orig != null)
			{
				txtTagOrig.Text		= coment_orig.Tag;
				txtDescrOrig.Text	= coment_orig.Descr;
			}
			else
			{
				txtTagOrig.Text		= "";
				txtDescrOrig.Text	= "";
			}
		}
		private void ProcComentDest()
		{
			coment_dest = GBL.Prj.ListComentREG.GetComent(txtEndrDest.ValHex);
			if (coment_dest != null)
			{
				txtTagDest.Text		= coment_dest.Tag;
				txtDescrDest.Text	= coment_dest.Descr;
			}
			else
			{
				txtTagDest.Text		= "";
				txtDescrDest.Text	= "";
			}
		}
		#endregion

		#region Eventos

		private void frmDados2Reg_Activated(object sender, System.EventArgs e)
		{
			GBL.frmOrig = this;
		}

		/// <summary>
		/// KeyPreview is set, so Escape reaches the form from any box. Closing here skips
		/// VerifFinaliza, and no address or comment is written.
		/// </summary>
		private void frmDadosContato_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Escape:
					Close();
					break;
			}
		}
		
		private void txtEndrOrig_Enter(object sender, System.EventArgs e)
		{	
			// Puts the caret at the start of the address box when it gains focus.
			txtEndrOrig.SelectionStart = 0;
		}

		/// <summary>
		/// Reloads the comment after the address may have changed, keeping coment_orig matched to
		/// the address entered.
		/// </summary>
		private void txtEndrOrig_Leave(object sender, System.EventArgs e)
		{
			ProcComentOrig();
		}

		private void txtEndrOrig_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Enter:
					txtTagOrig.Focus();
					break;
			}
		}

		private void txtTagOrig_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Enter:
					txtDescrOrig.Focus();
					break;
			}
		}

		private void txtDescrOrig_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Enter:
					txtEndrDest.Focus();
					break;
			}
		}

		private void txtEndrDest_Enter(object sender, System.EventArgs e)
		{	
			txtEndrDest.SelectionStart = 0;
		}

		private void txtEndrDest_Leave(object sender, System.EventArgs e)
		{
			ProcComentDest();
		}

		private void txtEndrDest_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Enter:
					txtTagDest.Focus();
					break;
			}
		}

		private void txtTagDest_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Enter:
					txtDescrDest.Focus();
					break;
			}
		}

		private void txtDescrDest_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Enter:
					// This is the only path that saves the dialog's data.
					VerifFinaliza();
					Close();
					break;
			}
		}
		#endregion

		#region Area geradaa pelo Designer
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
			this.components = new System.ComponentModel.Container();
			this.lblEndrOrig = new System.Windows.Forms.Label();
			this.txtDescrOrig = new System.Windows.Forms.TextBox();
			this.lblDescrO = new System.Windows.Forms.Label();
			this.txtTagOrig = new System.Windows.Forms.TextBox();
			this.lblTagO = new System.Windows.Forms.Label();
			this.lblEndrDest = new System.Windows.Forms.Label();
			this.txtDescrDest = new System.Windows.Forms.TextBox();
			this.lblDescrD = new System.Windows.Forms.Label();
			this.txtTagDest = new System.Windows.Forms.TextBox();
			this.lblTagD = new System.Windows.Forms.Label();
			this.txtEndrOrig = new TextEndrHexa(this.components);
			this.txtEndrDest = new TextEndrHexa(this.components);
			this.SuspendLayout();
			// 
			// lblEndrOrig
			// 
			this.lblEndrOrig.Location = new System.Drawing.Point(-1, 13);
			this.lblEndrOrig.Name = "lblEndrOrig";
			this.lblEndrOrig.Size = new System.Drawing.Size(71, 20);
			this.lblEndrOrig.TabIndex = 14;
			this.lblEndrOrig.Text = "Origem:";
			// 
			// txtDescrOrig
			// 
			this.txtDescrOrig.Location = new System.Drawing.Point(188, 32);
			this.txtDescrOrig.MaxLength = 50;
			this.txtDescrOrig.Name = "txtDescrOrig";
			this.txtDescrOrig.Size = new System.Drawing.Size(336, 21);
			this.txtDescrOrig.TabIndex = 2;
			this.txtDescrOrig.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDescrOrig_KeyDown);
			// 
			// lblDescrO
			// 
			this.lblDescrO.Location = new System.Drawing.Point(116, 36);
			this.lblDescrO.Name = "lblDescrO";
			this.lblDescrO.Size = new System.Drawing.Size(76, 16);
			this.lblDescrO.TabIndex = 18;
			this.lblDescrO.Text = "Descrição:";
			// 
			// txtTagOrig
			// 
			this.txtTagOrig.Location = new System.Drawing.Point(188, 4);
			this.txtTagOrig.MaxLength = 6;
			this.txtTagOrig.Name = "txtTagOrig";
			this.txtTagOrig.Size = new System.Drawing.Size(80, 21);
			this.txtTagOrig.TabIndex = 1;
			this.txtTagOrig.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTagOrig_KeyDown);
			// 
			// lblTagO
			// 
			this.lblTagO.Location = new System.Drawing.Point(116, 8);
			this.lblTagO.Name = "lblTagO";
			this.lblTagO.Size = new System.Drawing.Size(68, 16);
			this.lblTagO.TabIndex = 16;
			this.lblTagO.Text = "Tag:";
			// 
			// lblEndrDest
			// 
			this.lblEndrDest.Location = new System.Drawing.Point(-1, 83);
			this.lblEndrDest.Name = "lblEndrDest";
			this.lblEndrDest.Size = new System.Drawing.Size(71, 20);
			this.lblEndrDest.TabIndex = 20;
			this.lblEndrDest.Text = "Destino:";
			// 
			// txtDescrDest
			// 
			this.txtDescrDest.Location = new System.Drawing.Point(188, 100);
			this.txtDescrDest.MaxLength = 50;
			this.txtDescrDest.Name = "txtDescrDest";
			this.txtDescrDest.Size = new System.Drawing.Size(336, 21);
			this.txtDescrDest.TabIndex = 5;
			this.txtDescrDest.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDescrDest_KeyDown);
			// 
			// lblDescrD
			// 
			this.lblDescrD.Location = new System.Drawing.Point(116, 104);
			this.lblDescrD.Name = "lblDescrD";
			this.lblDescrD.Size = new System.Drawing.Size(76, 16);
			this.lblDescrD.TabIndex = 33;
			this.lblDescrD.Text = "Descrição:";
			// 
			// txtTagDest
			// 
			this.txtTagDest.Location = new System.Drawing.Point(188, 72);
			this.txtTagDest.MaxLength = 6;
			this.txtTagDest.Name = "txtTagDest";
			this.txtTagDest.Size = new System.Drawing.Size(80, 21);
			this.txtTagDest.TabIndex = 4;
			this.txtTagDest.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTagDest_KeyDown);
			// 
			// lblTagD
			// 
			this.lblTagD.Location = new System.Drawing.Point(116, 76);
			this.lblTagD.Name = "lblTagD";
			this.lblTagD.Size = new System.Drawing.Size(68, 16);
			this.lblTagD.TabIndex = 32;
			this.lblTagD.Text = "Tag:";
			// 
			// txtEndrOrig
			// 
			this.txtEndrOrig.fMostraLetra = true;
			this.txtEndrOrig.Location = new System.Drawing.Point(61, 12);
			this.txtEndrOrig.MaxLength = 6;
			this.txtEndrOrig.Name = "txtEndrOrig";
			this.txtEndrOrig.Opcode = GaltaNex.LADDERDEFS.TOpCode.MOV;
			this.txtEndrOrig.Size = new System.Drawing.Size(48, 21);
			this.txtEndrOrig.TabIndex = 0;
			this.txtEndrOrig.Text = "R0000";
			this.txtEndrOrig.ValHex = 0;
			this.txtEndrOrig.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEndrOrig_KeyDown);
			this.txtEndrOrig.Leave += new System.EventHandler(this.txtEndrOrig_Leave);
			this.txtEndrOrig.Enter += new System.EventHandler(this.txtEndrOrig_Enter);
			// 
			// txtEndrDest
			// 
			this.txtEndrDest.fMostraLetra = true;
			this.txtEndrDest.Location = new System.Drawing.Point(63, 81);
			this.txtEndrDest.MaxLength = 6;
			this.txtEndrDest.Name = "txtEndrDest";
			this.txtEndrDest.Opcode = GaltaNex.LADDERDEFS.TOpCode.MOV;
			this.txtEndrDest.Size = new System.Drawing.Size(48, 21);
			this.txtEndrDest.TabIndex = 3;
			this.txtEndrDest.Text = "R0000";
			this.txtEndrDest.ValHex = 0;
			this.txtEndrDest.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEndrDest_KeyDown);
			this.txtEndrDest.Leave += new System.EventHandler(this.txtEndrDest_Leave);
			this.txtEndrDest.Enter += new System.EventHandler(this.txtEndrDest_Enter);
			// 
			// frmDados2Reg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.ClientSize = new System.Drawing.Size(530, 155);
			this.ControlBox = false;
			this.Controls.Add(this.txtEndrDest);
			this.Controls.Add(this.txtEndrOrig);
			this.Controls.Add(this.txtDescrDest);
			this.Controls.Add(this.lblDescrD);
			this.Controls.Add(this.txtTagDest);
			this.Controls.Add(this.lblTagD);
			this.Controls.Add(this.lblEndrDest);
			this.Controls.Add(this.txtDescrOrig);
			this.Controls.Add(this.lblDescrO);
			this.Controls.Add(this.txtTagOrig);
			this.Controls.Add(this.lblTagO);
			this.Controls.Add(this.lblEndrOrig);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.Name = "frmDados2Reg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Dados Mov - Movimenta Registro para Registro";
			this.Activated += new System.EventHandler(this.frmDados2Reg_Activated);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDadosContato_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
