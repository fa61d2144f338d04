/*
 * Startup splash window that shows a status message and a picture while the program starts. The
 * constructor builds the designer layout, then InicializaFRM adds a suffix to the title, sets the
 * start message and picks which of two overlapping images is visible. Built with faguarda true, it
 * closes itself after about three seconds or when Return or Escape is pressed. Built with false,
 * it stays open, and callers update its text through Msg and close it themselves. Each activation
 * stores the form in GBL.frmOrig.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GaltaNex.LADDER;
using GaltaNex.LADDERDEFS;

namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Summary description for frmApresentacao.
	/// </summary>
	public class frmApresentacao : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblDesenvolvedor;
		private System.Windows.Forms.GroupBox qdrPrincipal;
		private System.Windows.Forms.PictureBox imgLogo;
		private System.Windows.Forms.PictureBox imgApresentacao;
		private System.Windows.Forms.Label lblMensagem;
		private System.Windows.Forms.Label lblimgmega;
		private System.Windows.Forms.Label lblimgpg;

		private System.Windows.Forms.Timer tmrAguarda;
		private System.ComponentModel.IContainer components;
		private bool faguarda;

		public frmApresentacao(bool faguarda)
		{
			InitializeComponent();
			InicializaFRM(faguarda);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmApresentacao));
			this.lblDesenvolvedor = new System.Windows.Forms.Label();
			this.qdrPrincipal = new System.Windows.Forms.GroupBox();
			this.lblimgpg = new System.Windows.Forms.Label();
			this.lblimgmega = new System.Windows.Forms.Label();
			this.imgLogo = new System.Windows.Forms.PictureBox();
			this.imgApresentacao = new System.Windows.Forms.PictureBox();
			this.lblMensagem = new System.Windows.Forms.Label();
			this.tmrAguarda = new System.Windows.Forms.Timer(this.components);
			this.qdrPrincipal.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.imgLogo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imgApresentacao)).BeginInit();
			this.SuspendLayout();
			// 
			// lblDesenvolvedor
			// 
			this.lblDesenvolvedor.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDesenvolvedor.Location = new System.Drawing.Point(64, 344);
			this.lblDesenvolvedor.Name = "lblDesenvolvedor";
			this.lblDesenvolvedor.Size = new System.Drawing.Size(312, 16);
			this.lblDesenvolvedor.TabIndex = 3;
			this.lblDesenvolvedor.Text = "(c) 2003-2010 Galtanex Sistemas";
			this.lblDesenvolvedor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// qdrPrincipal
			// 
			this.qdrPrincipal.Controls.Add(this.lblimgpg);
			this.qdrPrincipal.Controls.Add(this.lblimgmega);
			this.qdrPrincipal.Controls.Add(this.imgLogo);
			this.qdrPrincipal.Controls.Add(this.imgApresentacao);
			this.qdrPrincipal.Controls.Add(this.lblMensagem);
			this.qdrPrincipal.Location = new System.Drawing.Point(11, 4);
			this.qdrPrincipal.Name = "qdrPrincipal";
			this.qdrPrincipal.Size = new System.Drawing.Size(420, 330);
			this.qdrPrincipal.TabIndex = 4;
			this.qdrPrincipal.TabStop = false;
			// 
			// lblimgpg
			// 
			this.lblimgpg.BackColor = System.Drawing.Color.White;
			this.lblimgpg.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblimgpg.Image = ((System.Drawing.Image)(resources.GetObject("lblimgpg.Image")));
			this.lblimgpg.Location = new System.Drawing.Point(352, 172);
			this.lblimgpg.Name = "lblimgpg";
			this.lblimgpg.Size = new System.Drawing.Size(52, 40);
			this.lblimgpg.TabIndex = 29;
			// 
			// lblimgmega
			// 
			this.lblimgmega.BackColor = System.Drawing.Color.White;
			this.lblimgmega.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblimgmega.Image = ((System.Drawing.Image)(resources.GetObject("lblimgmega.Image")));
			this.lblimgmega.Location = new System.Drawing.Point(352, 172);
			this.lblimgmega.Name = "lblimgmega";
			this.lblimgmega.Size = new System.Drawing.Size(52, 40);
			this.lblimgmega.TabIndex = 28;
			// 
			// imgLogo
			// 
			this.imgLogo.Cursor = System.Windows.Forms.Cursors.Default;
			this.imgLogo.Image = ((System.Drawing.Image)(resources.GetObject("imgLogo.Image")));
			this.imgLogo.Location = new System.Drawing.Point(350, 104);
			this.imgLogo.Name = "imgLogo";
			this.imgLogo.Size = new System.Drawing.Size(60, 40);
			this.imgLogo.TabIndex = 27;
			this.imgLogo.TabStop = false;
			// 
			// imgApresentacao
			// 
			this.imgApresentacao.Cursor = System.Windows.Forms.Cursors.Default;
			this.imgApresentacao.Image = ((System.Drawing.Image)(resources.GetObject("imgApresentacao.Image")));
			this.imgApresentacao.Location = new System.Drawing.Point(40, 32);
			this.imgApresentacao.Name = "imgApresentacao";
			this.imgApresentacao.Size = new System.Drawing.Size(289, 221);
			this.imgApresentacao.TabIndex = 26;
			this.imgApresentacao.TabStop = false;
			// 
			// lblMensagem
			// 
			this.lblMensagem.BackColor = System.Drawing.SystemColors.Control;
			this.lblMensagem.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblMensagem.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblMensagem.Location = new System.Drawing.Point(15, 270);
			this.lblMensagem.Name = "lblMensagem";
			this.lblMensagem.Size = new System.Drawing.Size(390, 48);
			this.lblMensagem.TabIndex = 1;
			this.lblMensagem.Text = "Iniciando ";
			// 
			// tmrAguarda
			// 
			this.tmrAguarda.Tick += new System.EventHandler(this.tmrAguarda_Tick);
			// 
			// frmApresentacao
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.ClientSize = new System.Drawing.Size(444, 375);
			this.ControlBox = false;
			this.Controls.Add(this.lblDesenvolvedor);
			this.Controls.Add(this.qdrPrincipal);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmApresentacao";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Inicialização";
			this.Activated += new System.EventHandler(this.frmApresentacao_Activated);
			this.Closing += new CancelEventHandler(this.frmApresentacao_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmApresentacao_KeyDown);
			this.qdrPrincipal.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.imgLogo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgApresentacao)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The title gains " BRAVIREX" by appending to the designer text, so calling this twice
		/// would append it twice.
		/// </summary>
		private void InicializaFRM(bool faguarda)
		{
			this.faguarda = faguarda;
			this.Text +=" BRAVIREX";
			lblMensagem.Text = "Inicializando BRAVIREX";

			// Both image labels sit at the same point in the group box, so only one may be visible
			// at a time; this shows lblimgpg.
			lblimgpg.Visible = true;
			lblimgmega.Visible = false;

			if(faguarda)
			{
				// 3000 ms means the first Tick, about three seconds after start, closes the form.
				this.tmrAguarda.Interval = 3000;
				this.tmrAguarda.Start();
			}
		}

		private void frmApresentacao_Activated(object sender, System.EventArgs e)
		{
			GBL.frmOrig = this;
		}

		private void frmApresentacao_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Return:
				case Keys.Escape:
					// Keys close the form only in timed mode; otherwise the caller decides when it
					// closes.
					if(faguarda) Close();
					break;
			}
		}

		private void tmrAguarda_Tick(object sender, System.EventArgs e)
		{
			Close();
		}

		private void frmApresentacao_Closing(object sender, CancelEventArgs e)
		{
			if(faguarda)
			{
				this.tmrAguarda.Stop();
				// The field is cleared, but the timer was created inside the components container,
				// so it is still disposed along with the form.
				this.tmrAguarda = null;
			}
		}

		public string Msg
		{
			set
			{
				lblMensagem.Text = value;
			}
		}

	}
}
