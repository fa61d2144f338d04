/*
 * Shows a fixed dialog for dialing out through a Modem object supplied by the caller, or for
 * putting it into wait mode. The constructor builds the controls, then InicializaFRM attaches a
 * handler to the modem's Msg event so its status text appears in lblMsg, and it presets the port
 * box and dial command. Conectar is called with the dial command and phone number, and its result
 * is kept for fModemOk. A successful Aguardar starts a 500 ms timer that writes a rising counter
 * to the modem. Escape or the cancel button sets the modem's fCancel flag.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GaltaNex.COMMDRIVER;

namespace GaltaNex.COMMDRIVER 
{
	public class frmModem : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblMsg;
		private System.Windows.Forms.Button cmdConectar;
		private System.Windows.Forms.TextBox txtNumTel;
		private System.Windows.Forms.Label lblTelefone;
		private System.Windows.Forms.Label lblModem;
		private System.Windows.Forms.TextBox txtModemPort;
		private System.Windows.Forms.Button cmdAutoDetecta;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdAguardar;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtCmdDiscar;
		private System.Windows.Forms.Timer tmrEscrModem;
		private Modem modem; // declaração de objeto
		private bool fmodemok;
		private bool ffechaconectado;
		private int nportcomm;

		private int nportmodem = 0;
		int cont = 0; 

		/* ============================================================ */
		public frmModem(Modem Modm, int nPortComm, bool fFechaConectado)
		{
			InitializeComponent();

			// colocar funções de inicialização abaixo
			InicializaFRM(Modm, nPortComm, fFechaConectado);

		} // frmModem

		/* ============================================================ */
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

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;
		/* ============================================================ */
		private void InitializeComponent() 	
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmModem));
			this.lblMsg = new System.Windows.Forms.Label();
			this.cmdConectar = new System.Windows.Forms.Button();
			this.txtNumTel = new System.Windows.Forms.TextBox();
			this.lblTelefone = new System.Windows.Forms.Label();
			this.lblModem = new System.Windows.Forms.Label();
			this.cmdAutoDetecta = new System.Windows.Forms.Button();
			this.txtModemPort = new System.Windows.Forms.TextBox();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdAguardar = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.txtCmdDiscar = new System.Windows.Forms.TextBox();
			this.tmrEscrModem = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// lblMsg
			// 
			this.lblMsg.BackColor = System.Drawing.Color.Aqua;
			this.lblMsg.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblMsg.Location = new System.Drawing.Point(28, 20);
			this.lblMsg.Name = "lblMsg";
			this.lblMsg.Size = new System.Drawing.Size(364, 28);
			this.lblMsg.TabIndex = 0;
			this.lblMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cmdConectar
			// 
			this.cmdConectar.Location = new System.Drawing.Point(240, 124);
			this.cmdConectar.Name = "cmdConectar";
			this.cmdConectar.Size = new System.Drawing.Size(160, 24);
			this.cmdConectar.TabIndex = 1;
			this.cmdConectar.Text = "Discar e Conectar PLC";
			this.cmdConectar.Click += new System.EventHandler(this.cmdConectar_Click);
			// 
			// txtNumTel
			// 
			this.txtNumTel.Location = new System.Drawing.Point(112, 124);
			this.txtNumTel.Name = "txtNumTel";
			this.txtNumTel.Size = new System.Drawing.Size(120, 21);
			this.txtNumTel.TabIndex = 2;
			this.txtNumTel.Text = "24";
			// 
			// lblTelefone
			// 
			this.lblTelefone.Location = new System.Drawing.Point(36, 128);
			this.lblTelefone.Name = "lblTelefone";
			this.lblTelefone.Size = new System.Drawing.Size(68, 16);
			this.lblTelefone.TabIndex = 3;
			this.lblTelefone.Text = "Telefone:";
			// 
			// lblModem
			// 
			this.lblModem.Location = new System.Drawing.Point(32, 60);
			this.lblModem.Name = "lblModem";
			this.lblModem.Size = new System.Drawing.Size(96, 20);
			this.lblModem.TabIndex = 4;
			this.lblModem.Text = "Porta Modem:";
			// 
			// cmdAutoDetecta
			// 
			this.cmdAutoDetecta.Location = new System.Drawing.Point(240, 56);
			this.cmdAutoDetecta.Name = "cmdAutoDetecta";
			this.cmdAutoDetecta.Size = new System.Drawing.Size(152, 24);
			this.cmdAutoDetecta.TabIndex = 5;
			this.cmdAutoDetecta.Text = "AutoDetecta Modem";
			this.cmdAutoDetecta.Visible = false;
			this.cmdAutoDetecta.Click += new System.EventHandler(this.cmdAutoDetecta_Click);
			// 
			// txtModemPort
			// 
			this.txtModemPort.Location = new System.Drawing.Point(152, 56);
			this.txtModemPort.Name = "txtModemPort";
			this.txtModemPort.Size = new System.Drawing.Size(76, 21);
			this.txtModemPort.TabIndex = 6;
			this.txtModemPort.Text = "3";
			// 
			// cmdCancel
			// 
			this.cmdCancel.Location = new System.Drawing.Point(244, 160);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(116, 24);
			this.cmdCancel.TabIndex = 7;
			this.cmdCancel.Text = "Esc - Finaliza";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdAguardar
			// 
			this.cmdAguardar.Location = new System.Drawing.Point(64, 160);
			this.cmdAguardar.Name = "cmdAguardar";
			this.cmdAguardar.Size = new System.Drawing.Size(116, 24);
			this.cmdAguardar.TabIndex = 8;
			this.cmdAguardar.Text = "Aguardar";
			this.cmdAguardar.Click += new System.EventHandler(this.cmdAguardar_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(36, 96);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 16);
			this.label1.TabIndex = 10;
			this.label1.Text = "CmdDiscar:";
			// 
			// txtCmdDiscar
			// 
			this.txtCmdDiscar.Location = new System.Drawing.Point(124, 92);
			this.txtCmdDiscar.Name = "txtCmdDiscar";
			this.txtCmdDiscar.Size = new System.Drawing.Size(184, 21);
			this.txtCmdDiscar.TabIndex = 9;
			this.txtCmdDiscar.Text = "";
			// 
			// tmrEscrModem
			// 
			this.tmrEscrModem.Interval = 500;
			this.tmrEscrModem.Tick += new System.EventHandler(this.tmrEscrModem_Tick);
			// 
			// frmModem
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.ClientSize = new System.Drawing.Size(416, 199);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.txtCmdDiscar,
																		  this.cmdAguardar,
																		  this.cmdCancel,
																		  this.txtModemPort,
																		  this.cmdAutoDetecta,
																		  this.lblModem,
																		  this.lblTelefone,
																		  this.txtNumTel,
																		  this.cmdConectar,
																		  this.lblMsg});
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmModem";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Verifica Conexão Via-Modem";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmPrincipal_KeyDown);
			this.ResumeLayout(false);

		} // InitializeComponent

		#endregion

		/* ============================================================ */
		private void InicializaFRM(Modem Modm, int nPortComm, bool fFechaConectado)
		{
			// The form keeps the caller's Modem rather than creating one, so the caller still
			// holds the same object for reading its state after the dialog closes.
			modem = Modm;
	
			// Atrela a função de mensagens com a classe modem 
			modem.Msg += new Modem.MsgHandler(modem_Msg);

			nportcomm = nPortComm;
			txtModemPort.Text = nportcomm.ToString();	// número de minha porta de comunicação da CPU

			lblMsg.Text = "";
			fmodemok = false;
			// When true, a successful dial closes the dialog at once instead of leaving it open.
			ffechaconectado = fFechaConectado;

			// Iniciar variaveis

			txtCmdDiscar.Text = "ATS7=100S11=150DTW";	

		} // InicializaFRM

		/* ============================================================ */
		public bool fModemOk 
		{
			get{ return fmodemok; }
		}

		/* ============================================================ */
		private void modem_Msg(string msg)
		{
			lblMsg.Text = msg;	// mensagem para ver  o que esta acontecendo 

		} // modem_Msg


		/* ============================================================ */
		private void frmPrincipal_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys tecla = e.KeyCode;

			switch(tecla)
			{
				case Keys.Escape: // Encerrar
					// Runs the cancel handler first, so modem.fCancel is set before the form
					// closes.
					cmdCancel_Click(sender, new System.EventArgs());	// chama função cmdCancel
					this.Close();
					break;

			}

		} // frmPrincipal_KeyDown


		/* ============================================================ */
		private void cmdConectar_Click(object sender, System.EventArgs e)
		{

			// valida num telefone
			if(txtNumTel.Text.Trim() != "")
			{
				// int.Parse throws if the port box is empty or not a whole number. The parsed
				// value is stored, but Conectar receives only the dial command and the phone
				// number.
				nportmodem = int.Parse(txtModemPort.Text.Trim());
				fmodemok = modem.Conectar(txtCmdDiscar.Text.Trim(), txtNumTel.Text.Trim()); 
				// The result stays in fmodemok even when the form stays open, so a later read of
				// fModemOk sees the last attempt.
				if( fmodemok && ffechaconectado)
				{
					Close();
				}
				
			} // fim valida telefone



		} // cmdConectar_Click

		/* ============================================================ */
		private void cmdAutoDetecta_Click(object sender, System.EventArgs e)
		{

		} // cmdAutoDetecta_Click

		/* ============================================================ */
		private void cmdCancel_Click(object sender, System.EventArgs e)	// cancelar
		{
			// comandos executaveis
			modem.fCancel = true;

		} // cmdCancel_Click

		/* ============================================================ */
		private void cmdAguardar_Click(object sender, System.EventArgs e) // aguardar
		{
			nportmodem = int.Parse(txtModemPort.Text.Trim());
			if(modem.Aguardar(nportmodem))
			{
				// The timer starts only when Aguardar returns true. Once started, nothing here
				// stops it.
				tmrEscrModem.Enabled = true;
				
			}

		} // cmdAguardar_Click

		private void tmrEscrModem_Tick(object sender, System.EventArgs e)
		{
			// cont is a field, so it keeps counting across ticks and the modem receives "1", "2",
			// "3" and so on.
			cont++;
			modem.Envia((cont).ToString());	// Escreve na porta do computador

		} // tmrEscrModem_Tick
	} // frmModem
}
