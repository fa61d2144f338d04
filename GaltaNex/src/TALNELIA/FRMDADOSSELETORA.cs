/*
 * Dialog that edits one selector instruction of a ladder line, together with the tag and
 * description stored for its address in GBL.Prj.ListComentSEL. The constructor builds the
 * controls, then InicializaFRM loads the instruction's address, fills the position list and calls
 * ProcComent to show any comment for that address. Leaving the address box repeats that lookup.
 * Enter moves focus from address to position to tag to description, and Enter in the description
 * runs VerifFinaliza and closes. Escape closes without calling VerifFinaliza.
 */
namespace GaltaNex.TALNELIA
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using GaltaNex.LADDER;
	using GaltaNex.LADDERDEFS;

	/// <summary>
	/// Summary description for FRMDADOSSELETORA.
	/// </summary>
	public class frmDadosSeletora : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblEndr;
		private TextEndrHexa txtEndr;
		private System.Windows.Forms.GroupBox qdrPos;
		private System.Windows.Forms.ComboBox lstPos;
		private System.Windows.Forms.TextBox txtDescr;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtTag;
		private System.Windows.Forms.Label lblTag;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private Opc_SEL instrsel;
		private int posInstr ;
		/// <summary>
		/// Holds the comment found for the address by the last ProcComent call, or null;
		/// VerifFinaliza edits it in place or, when null, may create a new one.
		/// </summary>
		private Coment coment;
		private LinhaLadder  linlad;

		public frmDadosSeletora(LinhaLadder LinLad, int posInstr)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Must follow InitializeComponent, since it fills controls created there.
			InicializaFRM (LinLad, posInstr);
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
			this.lblEndr = new System.Windows.Forms.Label();
			this.txtEndr = new TextEndrHexa(this.components);
			this.qdrPos = new System.Windows.Forms.GroupBox();
			this.lstPos = new System.Windows.Forms.ComboBox();
			this.txtDescr = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtTag = new System.Windows.Forms.TextBox();
			this.lblTag = new System.Windows.Forms.Label();
			this.qdrPos.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblEndr
			// 
			this.lblEndr.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblEndr.Location = new System.Drawing.Point(4, 16);
			this.lblEndr.Name = "lblEndr";
			this.lblEndr.Size = new System.Drawing.Size(80, 20);
			this.lblEndr.TabIndex = 3;
			this.lblEndr.Text = "Seletora:";
			this.lblEndr.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtEndr
			// 
			this.txtEndr.fMostraLetra = false;
			this.txtEndr.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtEndr.Location = new System.Drawing.Point(84, 16);
			this.txtEndr.Name = "txtEndr";
			this.txtEndr.Opcode = GaltaNex.LADDERDEFS.TOpCode.SEL;
			this.txtEndr.Size = new System.Drawing.Size(24, 21);
			this.txtEndr.TabIndex = 4;
			this.txtEndr.Text = "00";
			this.txtEndr.ValHex = 0;
			this.txtEndr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEndr_KeyDown);
			this.txtEndr.Leave += new System.EventHandler(this.txtEndr_Leave);
			this.txtEndr.Enter += new System.EventHandler(this.txtEndr_Enter);
			// 
			// qdrPos
			// 
			this.qdrPos.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.lstPos});
			this.qdrPos.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.qdrPos.Location = new System.Drawing.Point(184, 8);
			this.qdrPos.Name = "qdrPos";
			this.qdrPos.Size = new System.Drawing.Size(76, 52);
			this.qdrPos.TabIndex = 5;
			this.qdrPos.TabStop = false;
			this.qdrPos.Text = "Posição:";
			// 
			// lstPos
			// 
			this.lstPos.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.lstPos.Location = new System.Drawing.Point(16, 20);
			this.lstPos.Name = "lstPos";
			this.lstPos.Size = new System.Drawing.Size(44, 21);
			this.lstPos.TabIndex = 0;
			this.lstPos.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstPos_KeyDown);
			// 
			// txtDescr
			// 
			this.txtDescr.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtDescr.Location = new System.Drawing.Point(87, 76);
			this.txtDescr.MaxLength = 50;
			this.txtDescr.Name = "txtDescr";
			this.txtDescr.Size = new System.Drawing.Size(388, 21);
			this.txtDescr.TabIndex = 18;
			this.txtDescr.Text = "";
			this.txtDescr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDescr_KeyDown);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(11, 80);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(76, 16);
			this.label1.TabIndex = 17;
			this.label1.Text = "Descrição:";
			// 
			// txtTag
			// 
			this.txtTag.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtTag.Location = new System.Drawing.Point(87, 48);
			this.txtTag.MaxLength = 6;
			this.txtTag.Name = "txtTag";
			this.txtTag.Size = new System.Drawing.Size(80, 21);
			this.txtTag.TabIndex = 16;
			this.txtTag.Text = "";
			this.txtTag.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTag_KeyDown);
			// 
			// lblTag
			// 
			this.lblTag.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTag.Location = new System.Drawing.Point(11, 52);
			this.lblTag.Name = "lblTag";
			this.lblTag.Size = new System.Drawing.Size(68, 16);
			this.lblTag.TabIndex = 15;
			this.lblTag.Text = "Tag:";
			// 
			// frmDadosSeletora
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(486, 119);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.txtDescr,
																		  this.label1,
																		  this.txtTag,
																		  this.lblTag,
																		  this.qdrPos,
																		  this.txtEndr,
																		  this.lblEndr});
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.Name = "frmDadosSeletora";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Dados da Seletora";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDadosSeletora_KeyDown);
			this.Activated += new System.EventHandler(this.frmDadosSeletora_Activated);
			this.qdrPos.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// Inicializa Variaveis e o Form.
		/// </summary>
 		private void InicializaFRM (LinhaLadder LinLad, int posInstr)
		{
			this.linlad = LinLad;
			// The cast requires posInstr to index an Opc_SEL in the line.
			instrsel = (Opc_SEL)linlad.GetInstr(posInstr);

			// Inicializa Endereco.
			txtEndr.ValHex = instrsel.Endr;

			// Inicializa Qtd. Posicoes.
			for (int i =0; i< instrsel.numPontos;i++)
				this.lstPos.Items.Add ("P"+i);
			// Items run from P0 to P(numPontos - 1), e.g. numPontos 4 gives P0..P3, so pSel
			// selects the item with the same index.
			this.lstPos.SelectedIndex = instrsel.pSel;

			this.posInstr = posInstr;

			// Procura comentario.
			ProcComent ();
		}
		
		/// <summary>
		/// Procura Comentario indicado.
		/// </summary>
		private void ProcComent ()
		{
			// The one-argument GetComent searches node 0 for this address.
			coment = GBL.Prj.ListComentSEL.GetComent (txtEndr.ValHex); 
			if (coment != null)
			{
				txtTag.Text = coment.Tag;
				txtDescr.Text = coment.Descr;
			}
			else
			{
				// Cleared so that text from a previously shown address does not carry over.
				txtTag.Text = "";
				txtDescr.Text = "";
			}
		}
		
		/// <summary>
		/// Verificacao e finalizacao.
		/// </summary>
		public void VerifFinaliza ()
		{		
			int endr = this.txtEndr.ValHex;
			int pos = this.lstPos.SelectedIndex;

			// The instruction is updated first, whatever happens to the comment.
			GBL.Prj.Ladder.AltInstrSEL (linlad, posInstr, endr, pos);
			
			// Atualiza comentario.
			string tag = txtTag.Text.Trim();
			string descr = txtDescr.Text.Trim();
			
			if (coment == null)
			{
				// A new comment is created only if the trimmed tag or description is non-empty;
				// AddComent warns and skips it if node 0 already has this address.
				if (tag != "" || descr != "")
				{
					coment = new Coment (txtEndr.ValHex, tag, descr);
					GBL.Prj.ListComentSEL.AddComent (coment);
				}
			}
			else
			{
				// An existing comment is overwritten in place, even with empty strings, so it is
				// never removed here.
				coment.Tag = tag;
				coment.Descr = descr;
			}		
		}
			
		// EVENTOS DO FRM =====================================


		private void frmDadosSeletora_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{			
				case Keys.Escape : // Escape.					
					this.Close();
					break;
			}
		}

		private void txtEndr_Enter(object sender, System.EventArgs e)
		{
			txtEndr.SelectionStart = 0;
		}

		private void txtEndr_Leave(object sender, System.EventArgs e)
		{
			// Reloads tag and description for the newly entered address and resets coment, which
			// VerifFinaliza then uses.
			ProcComent ();
		}

		private void txtEndr_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{			
				// Enter.
				case Keys.Return:
					lstPos.Focus();
					break;
			}
		}

		private void lstPos_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{			
				// Enter.
				case Keys.Return: 
					txtTag.Focus();
					break;
			}
		}

		private void txtTag_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{			
				// Enter.
				case Keys.Return: 
					txtDescr.Focus();
					break;
			}
		}

		private void txtDescr_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{			
				// Enter.
				case Keys.Return: 					
					// Values are saved before the dialog closes.
					VerifFinaliza ();
					this.Close();
					break;
			}
		}

		private void frmDadosSeletora_Activated(object sender, System.EventArgs e)
		{
			GBL.frmOrig = this;
		}

	}
}
