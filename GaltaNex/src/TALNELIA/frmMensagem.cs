/*
 * Shows a modal message and records which answer closed it. The constructor hides the
 * Yes/No/Cancel buttons and clears the answer flags. Mostra then lays out OK/Cancel, and
 * MostraSimNao shows Yes/No/Cancel; both set the text and block in ShowDialog. Every button click
 * or hotkey goes through one of CmdOk, CmdCancel, CmdSim or CmdNao, which logs the answer to
 * GBL.Log, sets its flag and closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GaltaNex.UTIL;

namespace GaltaNex.TALNELIA {
	/// <summary>
	/// Message box, made new by Mensagem for each message; the answer is read from
	/// fOk/fSim/fNao/fCancel after Mostra or MostraSimNao returns.
	/// </summary>
	public class frmMensagem : System.Windows.Forms.Form {
		/// <summary>
		/// Both cancel buttons route to CmdCancel: cmdCancela pairs with OK in Mostra, and
		/// cmdCancel pairs with Yes/No in MostraSimNao.
		/// </summary>
		public Button cmdOk,
            cmdCancela;
		private TextBox txtMensagem;
		private Button cmdSim;
		private Button cmdNao;
		private Button cmdCancel;
		private clsLog log;
		private bool fsim;
		private bool fnao;
		private bool fcancel;
		private bool fok;

		private System.ComponentModel.Container components = null;

		public frmMensagem(clsLog Log) {
			InitializeComponent();
			InicializaFRM(Log);
		}

		protected override void Dispose( bool disposing ){
			if( disposing ){
				if (components != null){
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMensagem));
			this.cmdOk = new System.Windows.Forms.Button();
			this.cmdCancela = new System.Windows.Forms.Button();
			this.txtMensagem = new System.Windows.Forms.TextBox();
			this.cmdSim = new System.Windows.Forms.Button();
			this.cmdNao = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// cmdOk
			// 
			this.cmdOk.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOk.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOk.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOk.Image = ((System.Drawing.Image)(resources.GetObject("cmdOk.Image")));
			this.cmdOk.Location = new System.Drawing.Point(84, 124);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOk.Size = new System.Drawing.Size(73, 36);
			this.cmdOk.TabIndex = 4;
			this.cmdOk.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
			// 
			// cmdCancela
			// 
			this.cmdCancela.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancela.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCancela.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancela.Image = ((System.Drawing.Image)(resources.GetObject("cmdCancela.Image")));
			this.cmdCancela.Location = new System.Drawing.Point(177, 124);
			this.cmdCancela.Name = "cmdCancela";
			this.cmdCancela.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancela.Size = new System.Drawing.Size(73, 38);
			this.cmdCancela.TabIndex = 3;
			this.cmdCancela.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdCancela.Click += new System.EventHandler(this.cmdCancela_Click);
			// 
			// txtMensagem
			// 
			this.txtMensagem.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.txtMensagem.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
			this.txtMensagem.Location = new System.Drawing.Point(16, 8);
			this.txtMensagem.Multiline = true;
			this.txtMensagem.Name = "txtMensagem";
			this.txtMensagem.ReadOnly = true;
			this.txtMensagem.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtMensagem.Size = new System.Drawing.Size(304, 96);
			this.txtMensagem.TabIndex = 5;
			this.txtMensagem.Text = "xxx";
			this.txtMensagem.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// cmdSim
			// 
			this.cmdSim.Location = new System.Drawing.Point(28, 128);
			this.cmdSim.Name = "cmdSim";
			this.cmdSim.Size = new System.Drawing.Size(76, 28);
			this.cmdSim.TabIndex = 6;
			this.cmdSim.Text = "&Sim";
			this.cmdSim.Click += new System.EventHandler(this.cmdSim_Click);
			// 
			// cmdNao
			// 
			this.cmdNao.Location = new System.Drawing.Point(128, 128);
			this.cmdNao.Name = "cmdNao";
			this.cmdNao.Size = new System.Drawing.Size(76, 28);
			this.cmdNao.TabIndex = 7;
			this.cmdNao.Text = "&Não";
			this.cmdNao.Click += new System.EventHandler(this.cmdNao_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.Location = new System.Drawing.Point(232, 128);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(76, 28);
			this.cmdCancel.TabIndex = 8;
			this.cmdCancel.Text = "&Cancela";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancela_Click);
			// 
			// frmMensagem
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(8, 16);
			this.ClientSize = new System.Drawing.Size(339, 175);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cmdCancel,
																		  this.cmdNao,
																		  this.cmdSim,
																		  this.txtMensagem,
																		  this.cmdOk,
																		  this.cmdCancela});
			this.Font = new System.Drawing.Font("Verdana", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(4, 23);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMensagem";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Mensagem";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMensagem_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion
		public bool fSim {
			get {return fsim;}
		}

		public bool fNao {
			get {return fnao;}
		}

		public bool fOk {
			get {return fok;}
		}

		public bool fCancel {
			get {return fcancel;}
		}

		private void InicializaFRM(clsLog Log) {
			log = Log;
			GBL.Log.Msg = "Entrou no frmMensagem!";
			cmdSim.Visible    = false;
			cmdNao.Visible    = false;
			cmdCancel.Visible = false;
			// All answer flags start false, so closing the box without a button leaves every flag
			// false.
			fsim = fnao = fcancel = fok = false;
		}

		public bool Mostra(string Msg, bool fCmdOk, bool fCmdCancela) {
			// With only OK shown it is centred; with Cancel too, both sit a quarter button width
			// either side of the middle.
			if (!fCmdCancela) cmdOk.Left   = this.Width/2 - cmdOk.Width/2;
			else {
				// Example: with a form width of 340 and a button width of 73, p is 170, OK starts
				// at 170 - 91 = 79 and ends at 152, and Cancel starts at 188. That leaves a
				// 36-pixel gap centred on p.
				int p = this.Width/2;
				cmdOk.Left    = p - (cmdOk.Width + cmdOk.Width/4);
				cmdCancela.Left = p + cmdOk.Width/4;
			}
			cmdOk.Visible   = fCmdOk;
			cmdCancela.Visible = fCmdCancela;
			txtMensagem.Text = Msg;
			cmdOk.Focus();
			// Blocks until a button or key closes the dialog; GBL.frmOrig is used as the owner
			// window.
			ShowDialog(GBL.frmOrig);
			Close();
			// Returns true only if OK was pressed; Cancel, Escape or closing all give false.
			return fok;
		}

		public bool Mostra(string Msg, bool fCmdOk) {
			return Mostra(Msg, fCmdOk, false);
		}

		/// <summary>
		/// Yes/No/Cancel mode shows no OK button; callers must read fSim, fNao and fCancel
		/// afterwards.
		/// </summary>
		public void MostraSimNao(string msg) {
			cmdSim.Visible    = true;
			cmdNao.Visible    = true;
			cmdCancel.Visible = true;
			// Hiding the OK pair also changes the hotkeys, since the key handler checks
			// visibility: S then means Yes and N means No.
			cmdCancela.Visible= false;
			cmdOk.Visible     = false;
			txtMensagem.Text  = msg;
			cmdSim.Focus();
			ShowDialog(GBL.frmOrig);
			Close();
		}

		/// <summary>
		/// Each answer handler calls Close, which ends the blocking ShowDialog so Mostra or
		/// MostraSimNao can continue and read the flag.
		/// </summary>
		private void CmdOk() {
			GBL.Log.Msg = "Respondeu OK !";
			fok = true;
			Close();
		}

		private void CmdCancel() {
			GBL.Log.Msg = "Respondeu Cancel !";
			fcancel = true;
			Close();
		}

		private void CmdSim() {
			GBL.Log.Msg = "Respondeu Sim !";
			fsim = true;
			Close();
		}

		private void CmdNao() {
			GBL.Log.Msg = "Respondeu Nao !";
			fnao = true;
			Close();
		}

		private void cmdCancela_Click(object eventSender, System.EventArgs eventArgs) {
			CmdCancel();
		}

		private void frmMensagem_KeyDown(object eventSender, System.Windows.Forms.KeyEventArgs eventArgs) {
			Keys keyCode = eventArgs.KeyCode;
			switch (keyCode) {
				// Escape cancels in every mode, even when only OK is shown and no Cancel button is
				// visible.
				case Keys.Escape: CmdCancel(); return;
				case Keys.C:
					// C only works in Yes/No/Cancel mode; in OK mode, cmdCancel is hidden and the
					// key is ignored.
					if (cmdCancel.Visible) CmdCancel();
					return;
				// S means OK in OK mode and Yes in Yes/No mode, chosen by which button is visible.
				case Keys.S:
					if (cmdOk.Visible) CmdOk();
					else CmdSim();
					return;
				case Keys.N:
					// N maps to Cancel when the OK/Cancel button pair is showing, otherwise to No.
					if (cmdCancela.Visible) CmdCancel();
					else CmdNao();
					return;
			}
		}

		private void cmdOk_Click(object sender, System.EventArgs e) {
			CmdOk();
		}

		private void cmdSim_Click(object sender, System.EventArgs e) {
			CmdSim();
		}

		private void cmdNao_Click(object sender, System.EventArgs e) {
			CmdNao();
		}
	}
}
