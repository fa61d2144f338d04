/*
 * A dialog that sends the project buffer GBL.Prj.Buffer to a PLC over a serial port. It sends byte
 * by byte through DrvComm, or in blocks of registers through DrvCommModBus. The constructor picks
 * the driver once. If the buffer holds bytes, a timer ticks once and runs the matching send loop,
 * which opens the port, updates the progress bar and counters, and closes the port. Both loops
 * call Application.DoEvents, so Escape or closing the form can set fcancel, which they check
 * between writes.
 */
namespace GaltaNex.TALNELIA
{
	using System;
		using System.Drawing;
		using System.ComponentModel;
		using System.Windows.Forms;
		using GaltaNex.COMMDRIVER;
		using GaltaNex.UTIL;

	/// <summary>
	///	Summary description for frmLoad.
	/// </summary>
	public class frmLoad : System.Windows.Forms.Form {
		private System.Windows.Forms.Label lblMsg;
		private System.Windows.Forms.ProgressBar pbLoad;
		private System.Windows.Forms.Timer tmrEnvia;
		private System.Windows.Forms.Label lblCB;
		private System.Windows.Forms.Label lblNB;
		private System.Windows.Forms.Label lblDE;
		private System.Windows.Forms.OpenFileDialog ofArquivo;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Set once in InicializaFRM; only the matching driver (mb or drvcomm) is created, and
		/// every later step branches on this flag.
		/// </summary>
		bool	f_modbus;
		DrvComm drvcomm;
		DrvCommModBus mb;

		bool fcommok;					// Flag de comunicao OK
		/// <summary>
		/// Set by Escape or by closing the form; the send loops poll it between writes.
		/// </summary>
		bool fcancel;
		/// <summary>
		/// Guards tmrEnvia_Tick against re-entry, for example Enter pressed while a send loop is
		/// running DoEvents.
		/// </summary>
		bool fenviando;	// Transmissao em andamento
		string nomearq;	// Nome do Arquivo
		int nportcomm;	// Porta de comunicacao
		Buffer buf;	// Buffer a ser Enviado

		/// <summary>
		/// Inicializa o frmLoad verificando antes se eh via modbus ou comunicacao
		/// </summary>
		/// <param name="fmodbus">Modo bus normal ou ModBus</param>
		public frmLoad(bool fmodbus)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			InicializaFRM(fmodbus);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmLoad));
			this.lblMsg = new System.Windows.Forms.Label();
			this.pbLoad = new System.Windows.Forms.ProgressBar();
			this.tmrEnvia = new System.Windows.Forms.Timer(this.components);
			this.lblCB = new System.Windows.Forms.Label();
			this.lblDE = new System.Windows.Forms.Label();
			this.lblNB = new System.Windows.Forms.Label();
			this.ofArquivo = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// lblMsg
			// 
			this.lblMsg.BackColor = System.Drawing.Color.Aqua;
			this.lblMsg.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblMsg.Location = new System.Drawing.Point(12, 20);
			this.lblMsg.Name = "lblMsg";
			this.lblMsg.Size = new System.Drawing.Size(388, 28);
			this.lblMsg.TabIndex = 0;
			this.lblMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pbLoad
			// 
			this.pbLoad.Location = new System.Drawing.Point(24, 68);
			this.pbLoad.Name = "pbLoad";
			this.pbLoad.Size = new System.Drawing.Size(368, 24);
			this.pbLoad.TabIndex = 1;
			// 
			// tmrEnvia
			// 
			this.tmrEnvia.Interval = 300;
			this.tmrEnvia.Tick += new System.EventHandler(this.tmrEnvia_Tick);
			// 
			// lblCB
			// 
			this.lblCB.Location = new System.Drawing.Point(96, 108);
			this.lblCB.Name = "lblCB";
			this.lblCB.Size = new System.Drawing.Size(80, 20);
			this.lblCB.TabIndex = 2;
			this.lblCB.Text = "000000";
			this.lblCB.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblCB.Visible = false;
			// 
			// lblDE
			// 
			this.lblDE.Location = new System.Drawing.Point(184, 108);
			this.lblDE.Name = "lblDE";
			this.lblDE.Size = new System.Drawing.Size(20, 20);
			this.lblDE.TabIndex = 3;
			this.lblDE.Text = "de";
			this.lblDE.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblDE.Visible = false;
			// 
			// lblNB
			// 
			this.lblNB.Location = new System.Drawing.Point(216, 108);
			this.lblNB.Name = "lblNB";
			this.lblNB.Size = new System.Drawing.Size(80, 20);
			this.lblNB.TabIndex = 4;
			this.lblNB.Text = "000000";
			this.lblNB.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblNB.Visible = false;
			// 
			// frmLoad
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.ClientSize = new System.Drawing.Size(416, 165);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblNB,
																		  this.lblDE,
																		  this.lblCB,
																		  this.pbLoad,
																		  this.lblMsg});
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLoad";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Carrega Buffer no PLC";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmPrincipal_KeyDown);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmLoad_Closing);
			this.ResumeLayout(false);
		}
		#endregion
		/// <summary>
		/// Inicializa as configuracoes
		/// </summary>
		/// <param name="fmodbus">marca se eh modbus ou comunicacao</param>
		private void InicializaFRM(bool fmodbus) {
			f_modbus=fmodbus;
			nportcomm = GBL.Prj.Opcoes.nPortComm;
			if (f_modbus){
				    mb=new DrvCommModBus(GBL.Prj.Opcoes.EndrPLCComm,DrvCommModBus.TTipoEqp.PLCPG);
				    this.Text+=" - via ModBus.";
			    } else {
				    drvcomm=new DrvComm();
				    this.Text+=".";
			    }

			//Envia o conteudo do buffer atraves da TIMER
			buf = GBL.Prj.Buffer;
			// With an empty buffer the timer is not started, so only the message shows.
			if (buf.NumBytes == 0)
			{
				lblMsg.Text = "Buffer de Transmissão Vazio !!";
			}
			else
			{
				// The send starts from the timer tick, after the constructor has returned and the
				// message loop is running.
				tmrEnvia.Enabled = true;
			}

		}

		/// <summary>
		/// Returns false only when opening the port throws; the driver's own open result is kept in
		/// fcommok.
		/// </summary>
		bool InicializaComm(int nPort) {
			try
			{
				if (f_modbus){
					fcommok=mb.AbrePortComm(nPort, 9600, false, GBL.Prj.Opcoes.nTimeout, GBL.Prj.Opcoes.nTempoLinhaMuda);
				} else {
				    fcommok = drvcomm.AbrePortComm(nPort, 9600);
				}
			    return true;
			}
		    catch
			{
				lblMsg.Text = "Erro Abre Porta de Comunicação COMM"+nPort.ToString().Trim()+"!";
				 return false;
			}
		}


		/// <summary>
		/// Envia o buffer de dados via TX
		/// </summary>
		private void EnviaBufferComm() {
				byte bt;
				int nCB;

			//Inicializa a comunicacao
			if (InicializaComm(nportcomm)) {
				//Variaveis Globais
				fcancel = false;
				// EndrLast is the last used index, so EndrLast 99 gives 100 bytes and a progress
				// range of 0 to 100.
				nCB = buf.EndrLast + 1;

				//Exibe a Barra de progresso
				pbLoad.Maximum = nCB;
				pbLoad.Minimum = 0;
				lblCB.Visible = true;
				lblNB.Visible = true;
				lblDE.Visible = true;
				lblCB.Text = "0";
				lblNB.Text = nCB.ToString();

				//Envia o Buffer
				lblMsg.Text = "Enviando o Buffer...";
				Application.DoEvents();

				//Posiciona com a Pos = 0
				buf.Pos = 0;
				// The loop ends only when Pos passes EndrLast or fcancel is set, so it relies on
				// GetByte moving Pos forward.
				while (buf.Pos <= buf.EndrLast && !fcancel)
				{
					pbLoad.Value = buf.Pos;

					bt = buf.GetByte();
					fcommok = drvcomm.Tx(bt);

				// On a transmit error the driver message replaces any completion text and the port
				// is closed.
				if (!fcommok)
					{
						lblMsg.Text = drvcomm.MsgErr;
						drvcomm.FechaPortComm();
						return;
					}

					lblCB.Text = Convert.ToString(buf.Pos);
					Application.DoEvents();
				}
				if (fcancel) {
					lblMsg.Text = "Transmissão Cancelada !";
				}
				else {
					lblMsg.Text = "Transmissão Concluída !";
				}
				drvcomm.FechaPortComm(); 
			}
		}

		private void EnviaBufferCommModBus() {
			// Writes start at PLC address 0x8000, which advances together with off.
			int nBytesTx, nOffsetPLC=0x8000;

			if (InicializaComm(nportcomm)) {
				int nCB;

				nCB=buf.EndrLast+1;
				fcancel = false;

				//Exibe a Barra de progresso
				pbLoad.Maximum = nCB;
				pbLoad.Minimum = 0;
				lblCB.Visible = true;
				lblNB.Visible = true;
				lblDE.Visible = true;
				lblCB.Text = "0";
				lblNB.Text = nCB.ToString();

				//Envia o Buffer
				lblMsg.Text = "Enviando o Buffer via ModBus...";
				Application.DoEvents();

				int off=0;
				for (int i = 0; i < 2000; i++) Application.DoEvents();
				do {
					nBytesTx=GBL.Prj.Opcoes.nBytesTx;
					// A full block of nBytesTx is sent while that many bytes remain, otherwise
					// only the rest. With nCB 250 and nBytesTx 100, the sizes are 100, 100, then
					// 250-200-100 = -50, plus 100 = 50.
					int sz = nCB-off-nBytesTx;
					if (sz>=0) 
						sz=GBL.Prj.Opcoes.nBytesTx;
					else
						sz+=GBL.Prj.Opcoes.nBytesTx;
					BtBuffer bt=new BtBuffer(sz);
					Array.Copy(buf.Buff,off,bt.Buf,0,sz);
					fcommok=mb.WriteMultipleRegisters(nOffsetPLC,bt);
					 if (!fcommok)
					{
						lblMsg.Text = mb.MsgErr;
						mb.FechaPortComm();
						return;
					}
					//Proxima posicao para escrita
					off+=sz;
					nOffsetPLC+=sz;

					pbLoad.Value = off;
					lblCB.Text = off.ToString();
					Application.DoEvents();
				} while (off<nCB && !fcancel);

				if (fcancel) {
					lblMsg.Text = "Transmissão Cancelada !";
				}
				else {
					lblMsg.Text = "Transmissão Concluída !";
				}
				mb.FechaPortComm();
			}
		}

		/// <summary>
		/// Rotina executada no tick da timer
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tmrEnvia_Tick(object sender, System.EventArgs e) {
			// Desabilita o Timer
			tmrEnvia.Enabled = false;

			if (fenviando) return;
			fenviando = true;
			try {
				if (f_modbus){
					EnviaBufferCommModBus();
				} else {
					EnviaBufferComm();
				}
			} finally {
				// Cleared in finally, so an exception during a send does not block later sends.
				fenviando = false;
			}
		}

		private void frmPrincipal_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			switch (e.KeyCode)
			{
				case Keys.Escape:
					fcancel = true;
					// The Closing handler also sets fcancel, so both paths stop a running loop.
					this.Close();
					break;
				case Keys.Return:
					// Calls the tick handler directly, which sends the buffer again unless a send
					// is already running.
					tmrEnvia_Tick(sender, e);
					break;
			}
		}

		private void cmdArquivo_Click(object sender, System.EventArgs e)
		{
			DialogResult drs;

			drs = ofArquivo.ShowDialog();
			if (drs == DialogResult.OK)
			{
				// After OK the timer is re-armed, so the next tick sends GBL.Prj.Buffer again;
				// Cancel does nothing.
				nomearq = ofArquivo.FileName;
				tmrEnvia.Enabled = true;
			}
		}

		private void frmLoad_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			// A loop still running through DoEvents stops at its next check.
			fcancel = true;
		}
	}
}
