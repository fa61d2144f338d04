/*
 * Edits one jump, call or return instruction of a ladder line, together with the tag and
 * description comment kept for its label. InicializaFRM reads the instruction at posInstr, checks
 * the matching radio button and loads any stored comment for its label. Each button change updates
 * t_jmpcall and hides the label box for the return types. Enter moves from the buttons through the
 * label, tag and description boxes, and then VerifFinaliza writes the instruction back through the
 * project ladder and adds or updates the comment before the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GaltaNex.LADDER;
using GaltaNex.LADDERDEFS;
using GaltaNex.UTIL;

namespace GaltaNex.TALNELIA {
	public class frmDadosJumpCall : System.Windows.Forms.Form {
		private System.Windows.Forms.Label lblEndr;
		private System.Windows.Forms.RadioButton opcCALLC;
		private System.Windows.Forms.RadioButton opcCALL;
		private System.Windows.Forms.RadioButton opcJMPC;
		private System.Windows.Forms.RadioButton opcJMP;
		private System.Windows.Forms.TextBox txtLabel;
		private System.Windows.Forms.RadioButton opcRETC;
		private System.Windows.Forms.RadioButton opcRET;
		private System.Windows.Forms.TextBox txtDescr;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtTag;
		private Label lblTag;

		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// True while one of the three text boxes has focus, so the letter shortcuts in the form's
		/// KeyDown handler are typed into the box instead of switching the instruction type.
		/// </summary>
		private bool fendr;
		int nlabel,pInstrJMPCALL;
		/// <summary>
		/// Current instruction type, rewritten by opcGeral_CheckedChanged whenever a radio button
		/// changes.
		/// </summary>
		private TJmpCall t_jmpcall = TJmpCall.JMPC;
		private Coment coment;
		/// <summary>
		/// Ladder line and instruction position given to InicializaFRM, kept so VerifFinaliza can
		/// alter that same instruction.
		/// </summary>
		private LinhaLadder linlad;

		public frmDadosJumpCall(LinhaLadder LinLad, int posInstr) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InicializaFRM(LinLad, posInstr);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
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
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmDadosJumpCall));
			this.opcCALLC = new System.Windows.Forms.RadioButton();
			this.opcCALL = new System.Windows.Forms.RadioButton();
			this.opcJMPC = new System.Windows.Forms.RadioButton();
			this.lblEndr = new System.Windows.Forms.Label();
			this.opcJMP = new System.Windows.Forms.RadioButton();
			this.txtLabel = new System.Windows.Forms.TextBox();
			this.opcRETC = new System.Windows.Forms.RadioButton();
			this.opcRET = new System.Windows.Forms.RadioButton();
			this.txtDescr = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtTag = new System.Windows.Forms.TextBox();
			this.lblTag = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// opcCALLC
			// 
			this.opcCALLC.Font = new System.Drawing.Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.opcCALLC.Image = ((System.Drawing.Image)(resources.GetObject("opcCALLC.Image")));
			this.opcCALLC.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.opcCALLC.Location = new System.Drawing.Point(23, 81);
			this.opcCALLC.Name = "opcCALLC";
			this.opcCALLC.Size = new System.Drawing.Size(144, 20);
			this.opcCALLC.TabIndex = 3;
			this.opcCALLC.Text = "CALL COND.";
			this.opcCALLC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.opcGeral_KeyDown);
			this.opcCALLC.CheckedChanged += new System.EventHandler(this.opcGeral_CheckedChanged);
			// 
			// opcCALL
			// 
			this.opcCALL.Font = new System.Drawing.Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.opcCALL.Image = ((System.Drawing.Image)(resources.GetObject("opcCALL.Image")));
			this.opcCALL.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.opcCALL.Location = new System.Drawing.Point(23, 57);
			this.opcCALL.Name = "opcCALL";
			this.opcCALL.Size = new System.Drawing.Size(144, 20);
			this.opcCALL.TabIndex = 2;
			this.opcCALL.Text = "CALL";
			this.opcCALL.KeyDown += new System.Windows.Forms.KeyEventHandler(this.opcGeral_KeyDown);
			this.opcCALL.CheckedChanged += new System.EventHandler(this.opcGeral_CheckedChanged);
			// 
			// opcJMPC
			// 
			this.opcJMPC.Font = new System.Drawing.Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.opcJMPC.Image = ((System.Drawing.Image)(resources.GetObject("opcJMPC.Image")));
			this.opcJMPC.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.opcJMPC.Location = new System.Drawing.Point(23, 33);
			this.opcJMPC.Name = "opcJMPC";
			this.opcJMPC.Size = new System.Drawing.Size(144, 20);
			this.opcJMPC.TabIndex = 1;
			this.opcJMPC.Text = "JUMP COND.";
			this.opcJMPC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.opcGeral_KeyDown);
			this.opcJMPC.CheckedChanged += new System.EventHandler(this.opcGeral_CheckedChanged);
			// 
			// lblEndr
			// 
			this.lblEndr.Location = new System.Drawing.Point(28, 160);
			this.lblEndr.Name = "lblEndr";
			this.lblEndr.Size = new System.Drawing.Size(100, 20);
			this.lblEndr.TabIndex = 14;
			this.lblEndr.Text = "Label/Ladder:";
			// 
			// opcJMP
			// 
			this.opcJMP.Font = new System.Drawing.Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.opcJMP.Image = ((System.Drawing.Image)(resources.GetObject("opcJMP.Image")));
			this.opcJMP.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.opcJMP.Location = new System.Drawing.Point(23, 9);
			this.opcJMP.Name = "opcJMP";
			this.opcJMP.Size = new System.Drawing.Size(144, 20);
			this.opcJMP.TabIndex = 0;
			this.opcJMP.Text = "JUMP";
			this.opcJMP.KeyDown += new System.Windows.Forms.KeyEventHandler(this.opcGeral_KeyDown);
			this.opcJMP.CheckedChanged += new System.EventHandler(this.opcGeral_CheckedChanged);
			// 
			// txtLabel
			// 
			this.txtLabel.Location = new System.Drawing.Point(132, 156);
			this.txtLabel.Name = "txtLabel";
			this.txtLabel.Size = new System.Drawing.Size(32, 21);
			this.txtLabel.TabIndex = 15;
			this.txtLabel.Text = "000";
			this.txtLabel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtLabel_KeyDown);
			this.txtLabel.Leave += new System.EventHandler(this.txtLabel_Leave);
			this.txtLabel.Enter += new System.EventHandler(this.txtLabel_Enter);
			// 
			// opcRETC
			// 
			this.opcRETC.Font = new System.Drawing.Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.opcRETC.Image = ((System.Drawing.Image)(resources.GetObject("opcRETC.Image")));
			this.opcRETC.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.opcRETC.Location = new System.Drawing.Point(23, 132);
			this.opcRETC.Name = "opcRETC";
			this.opcRETC.Size = new System.Drawing.Size(144, 20);
			this.opcRETC.TabIndex = 5;
			this.opcRETC.Text = "RET COND.";
			this.opcRETC.KeyUp += new System.Windows.Forms.KeyEventHandler(this.opcGeral_KeyDown);
			this.opcRETC.CheckedChanged += new System.EventHandler(this.opcGeral_CheckedChanged);
			// 
			// opcRET
			// 
			this.opcRET.Font = new System.Drawing.Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.opcRET.Image = ((System.Drawing.Image)(resources.GetObject("opcRET.Image")));
			this.opcRET.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.opcRET.Location = new System.Drawing.Point(23, 108);
			this.opcRET.Name = "opcRET";
			this.opcRET.Size = new System.Drawing.Size(144, 20);
			this.opcRET.TabIndex = 4;
			this.opcRET.Text = "RET";
			this.opcRET.KeyDown += new System.Windows.Forms.KeyEventHandler(this.opcGeral_KeyDown);
			this.opcRET.CheckedChanged += new System.EventHandler(this.opcGeral_CheckedChanged);
			// 
			// txtDescr
			// 
			this.txtDescr.Location = new System.Drawing.Point(88, 212);
			this.txtDescr.MaxLength = 50;
			this.txtDescr.Name = "txtDescr";
			this.txtDescr.Size = new System.Drawing.Size(388, 21);
			this.txtDescr.TabIndex = 19;
			this.txtDescr.Text = "";
			this.txtDescr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDescr_KeyDown);
			this.txtDescr.Leave += new System.EventHandler(this.txtDescr_Leave);
			this.txtDescr.Enter += new System.EventHandler(this.txtDescr_Enter);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 216);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(76, 16);
			this.label1.TabIndex = 18;
			this.label1.Text = "Descrição:";
			// 
			// txtTag
			// 
			this.txtTag.Location = new System.Drawing.Point(88, 184);
			this.txtTag.MaxLength = 6;
			this.txtTag.Name = "txtTag";
			this.txtTag.Size = new System.Drawing.Size(80, 21);
			this.txtTag.TabIndex = 17;
			this.txtTag.Text = "";
			this.txtTag.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTag_KeyDown);
			this.txtTag.Leave += new System.EventHandler(this.txtTag_Leave);
			this.txtTag.Enter += new System.EventHandler(this.txtTag_Enter);
			// 
			// lblTag
			// 
			this.lblTag.Location = new System.Drawing.Point(12, 188);
			this.lblTag.Name = "lblTag";
			this.lblTag.Size = new System.Drawing.Size(68, 16);
			this.lblTag.TabIndex = 16;
			this.lblTag.Text = "Tag:";
			// 
			// frmDadosJumpCall
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.ClientSize = new System.Drawing.Size(484, 245);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.txtDescr,
																		  this.label1,
																		  this.txtTag,
																		  this.lblTag,
																		  this.opcRETC,
																		  this.opcRET,
																		  this.txtLabel,
																		  this.opcCALLC,
																		  this.opcCALL,
																		  this.opcJMPC,
																		  this.lblEndr,
																		  this.opcJMP});
			this.Font = new System.Drawing.Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.Name = "frmDadosJumpCall";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Dados Jump/Call/Ret";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDadosContato_KeyDown);
			this.Activated += new System.EventHandler(this.frmDadosJumpCall_Activated);
			this.ResumeLayout(false);

		}
		#endregion
		public void InicializaFRM(LinhaLadder LinLad, int posInstr) {
			linlad = LinLad;
			// The cast assumes the instruction at posInstr is an Opc_JMPCALL; any other type
			// throws here.
			Opc_JMPCALL j = (Opc_JMPCALL) linlad.GetInstr(posInstr);
			// Each type checks its own button, so t_jmpcall is set by CheckedChanged.
			switch (j.Tipo) {
				case TJmpCall.JMP:
					opcJMP.Checked = true;
					opcJMP.Focus();
					break;
				case TJmpCall.JMPC:
					opcJMPC.Checked = true;
					opcJMPC.Focus();
					break;
				case TJmpCall.CALL:
					opcCALL.Checked = true;
					opcCALL.Focus();
					break;
				case TJmpCall.CALLC:
					opcCALLC.Checked = true;
					opcCALLC.Focus();
					break;
				case TJmpCall.RET:
					opcRET.Checked = true;
					opcRET.Focus();
					break;
				case TJmpCall.RETC:
					opcRETC.Checked = true;
					opcRETC.Focus();
					break;
			}
			nlabel = j.nLabel;
			pInstrJMPCALL = posInstr;
			// Comments are looked up by label number; null means none is stored yet, and the text
			// boxes keep their empty designer text.
			coment = GBL.Prj.ListComentJMPCALL.GetComent(j.nLabel);
			if (coment != null) {
				txtTag.Text   = coment.Tag;
				txtDescr.Text = coment.Descr;
			}
			fendr = false;
		}

		public void VerifFinaliza() {
			// Return types hide the label box, so they are stored with label 0.
			int nlab = (txtLabel.Visible ? Conv.CInt(txtLabel.Text.Trim()) : 0);
			// For CALL and CALLC, label 0 is refused with a message, and nothing is written to the
			// ladder or the comments.
			if ((nlab == 0) && ((t_jmpcall == TJmpCall.CALL) || (t_jmpcall == TJmpCall.CALLC))) {
				MessageBox.Show(this, "O Label 0 é reservado ao Ladder 0(Principal) !",
					"JUMP/CALL", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			GBL.Prj.Ladder.AltInstrJMPCALL(linlad, pInstrJMPCALL, nlab, t_jmpcall);
			string ctag   = txtTag.Text.Trim();
			string cdescr = txtDescr.Text.Trim();
			if (coment == null) {
				// A new comment is only added when tag or description holds text, so empty entries
				// create none.
				if ((ctag != "") || (cdescr != "")) {
					coment = new Coment(nlab, ctag, cdescr);
					GBL.Prj.ListComentJMPCALL.AddComent(coment);
				}
			} else {
				// An existing comment is edited in place in the project list, keyed by the label
				// read in InicializaFRM.
				coment.Tag   = ctag;
				coment.Descr = cdescr;
			}
		}

		private void VerifVisible() {
			txtLabel.Visible = ((t_jmpcall != TJmpCall.RET) && (t_jmpcall != TJmpCall.RETC));
			lblEndr.Visible = txtLabel.Visible;
		}

		/// <summary>
		/// With KeyPreview set, this runs before the focused control's own handler: J, K, C, V and
		/// R pick JUMP, JUMP COND., CALL, CALL COND. and RET.
		/// </summary>
		private void frmDadosContato_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			switch (e.KeyCode) {
				case Keys.Escape: Close(); return;
				case Keys.J:
					if (!fendr) {opcJMP.Checked  = true; opcJMP.Focus(); }
					return;
				case Keys.K:
					if (!fendr) {opcJMPC.Checked  = true; opcJMPC.Focus(); }
					return;
				case Keys.V:
					if (!fendr) {opcCALLC.Checked = true; opcCALLC.Focus(); }
					return;
				case Keys.C:
					if (!fendr) {opcCALL.Checked  = true; opcCALL.Focus(); }
					return;
				case Keys.R:
					if (!fendr) {opcRET.Checked   = true; opcRET.Focus(); }
					return;
			}
		}

		private void opcGeral_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode != Keys.Enter) return;
			// Return types have no label to enter, so Enter on their button saves and closes at
			// once.
			if (txtLabel.Visible) txtLabel.Focus();
			else {
				VerifFinaliza();
				Close();
			}
		}

		private void txtLabel_Enter(object sender, System.EventArgs e) {
			fendr = true;
			txtLabel.SelectionStart = 0;
		}

		private void txtLabel_Leave(object sender, System.EventArgs e) {
			  fendr = false;
		}

		private void txtLabel_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode != Keys.Enter) return;
			txtTag.Focus();
		}

		private void txtTag_Enter(object sender, System.EventArgs e) {
			  fendr = true;
		}

		private void txtTag_Leave(object sender, System.EventArgs e) {
			  fendr = false;
		}

		private void txtTag_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode != Keys.Enter) return;
			txtDescr.Focus();
		}

		private void txtDescr_Enter(object sender, System.EventArgs e) {
			  fendr = true;
		}

		private void txtDescr_Leave(object sender, System.EventArgs e) {
			  fendr = false;
		}

		private void txtDescr_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode != Keys.Enter) return;
			//Altera dados na linha ladder...
			VerifFinaliza();
			Close();
		}

		/// <summary>
		/// Fires on both the unchecked and the newly checked button; the checks test every button
		/// and keep whichever is checked at that moment.
		/// </summary>
		private void opcGeral_CheckedChanged(object sender, System.EventArgs e) {
			//Altera o controle pertinente...
			if (opcJMP.Checked)     t_jmpcall = TJmpCall.JMP;
			if (opcJMPC.Checked)    t_jmpcall = TJmpCall.JMPC;
			if (opcCALL.Checked)    t_jmpcall = TJmpCall.CALL;
			if (opcCALLC.Checked)   t_jmpcall = TJmpCall.CALLC;
			if (opcRET.Checked)     t_jmpcall = TJmpCall.RET;
			if (opcRETC.Checked)    t_jmpcall = TJmpCall.RETC;
			VerifVisible();
		}

		private void frmDadosJumpCall_Activated(object sender, System.EventArgs e) {
			GBL.frmOrig = this;
			VerifVisible();
			// Refilled on each activation from nlabel, the label read in InicializaFRM, and left
			// blank when the box is hidden.
			txtLabel.Text = (txtLabel.Visible ? nlabel.ToString() : "");
		}
	}
}
