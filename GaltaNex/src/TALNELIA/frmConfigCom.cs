/*
 * Edits the serial-link settings kept in GBL.Prj.Opcoes: port, baud rate, hex PLC address,
 * timeout, line-idle time and bytes per transmission. On construction the form builds its
 * controls, fills the baud list from CommDefs.KBaudRate, loads the saved values and creates a
 * ModBus driver with a 200 ms timeout. OK writes the fields back, with fallbacks, and closes,
 * while Cancel closes without saving. Auto-detect opens the chosen port and then tries each table
 * rate in turn, reading one register until a device answers. The fautodetect flag is shared with
 * Cancel, so that during the scan Cancel goes to the driver instead of closing the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GaltaNex.COMMDRIVER;
using GaltaNex.UTIL;

namespace GaltaNex.TALNELIA
{
	public class frmConfigCom : System.Windows.Forms.Form
	{
		public System.Windows.Forms.ComboBox lstPortComm;
		public System.Windows.Forms.Button cmdCancela;
		public System.Windows.Forms.Button cmdOk;
		public System.Windows.Forms.ComboBox lstBaudRate;
		private System.Windows.Forms.TextBox txtEndrPLC;
		public System.Windows.Forms.Button cmdAutoDetect;
		private System.Windows.Forms.Label lblMensagem;
		private System.Windows.Forms.Label lblUH;
		private System.Windows.Forms.Label lblUPorta;
		private System.Windows.Forms.Label lblUBaud;
		private System.Windows.Forms.Label lblUEndr;
		private System.Windows.Forms.Label lblUTimeout;
		private System.Windows.Forms.TextBox txtTimeout;
		private System.Windows.Forms.Label lblUMs1;
		private System.Windows.Forms.Label lblUMs2;
		private System.Windows.Forms.Label lblULinMud;
		private System.Windows.Forms.TextBox txtLinhaMuda;
		private System.Windows.Forms.Label lblUNumBytesTx;
		private System.Windows.Forms.TextBox txtNumBytesTx;
		/// <summary>
		/// True only while the rate scan in cmdAutoDetect_Click is running; cmdCancela_Click reads
		/// it.
		/// </summary>
		private bool fautodetect;
		/// <summary>
		/// Created in InicializaFRM and used here only by auto-detect.
		/// </summary>
		private COMMDRIVER.DrvCommModBus drvcomm;
		private System.ComponentModel.Container components = null;
		
		public frmConfigCom()
		{
			
			InitializeComponent();
			// Must follow InitializeComponent, because it fills controls created there.
			InicializaFRM();
			
		}
		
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
		
		private void InitializeComponent()
		{
			this.lstPortComm = new System.Windows.Forms.ComboBox();
			this.cmdCancela = new System.Windows.Forms.Button();
			this.cmdOk = new System.Windows.Forms.Button();
			this.lstBaudRate = new System.Windows.Forms.ComboBox();
			this.lblUH = new System.Windows.Forms.Label();
			this.txtEndrPLC = new System.Windows.Forms.TextBox();
			this.cmdAutoDetect = new System.Windows.Forms.Button();
			this.lblMensagem = new System.Windows.Forms.Label();
			this.lblUPorta = new System.Windows.Forms.Label();
			this.lblUBaud = new System.Windows.Forms.Label();
			this.lblUEndr = new System.Windows.Forms.Label();
			this.lblUTimeout = new System.Windows.Forms.Label();
			this.txtTimeout = new System.Windows.Forms.TextBox();
			this.lblUMs1 = new System.Windows.Forms.Label();
			this.lblUMs2 = new System.Windows.Forms.Label();
			this.lblULinMud = new System.Windows.Forms.Label();
			this.txtLinhaMuda = new System.Windows.Forms.TextBox();
			this.lblUNumBytesTx = new System.Windows.Forms.Label();
			this.txtNumBytesTx = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// lstPortComm
			// 
			this.lstPortComm.BackColor = System.Drawing.Color.White;
			this.lstPortComm.Cursor = System.Windows.Forms.Cursors.Default;
			this.lstPortComm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.lstPortComm.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lstPortComm.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(128)));
			this.lstPortComm.Items.AddRange(new object[] {
															 "COMM1",
															 "COMM2",
															 "COMM3",
															 "COMM4",
															 "COMM5",
															 "COMM6",
															 "COMM7",
															 "COMM8",
															 "COMM9",
															 "COMM10",
															 "COMM11",
															 "COMM12"});
			this.lstPortComm.Location = new System.Drawing.Point(28, 36);
			this.lstPortComm.Name = "lstPortComm";
			this.lstPortComm.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lstPortComm.Size = new System.Drawing.Size(88, 21);
			this.lstPortComm.TabIndex = 7;
			// 
			// cmdCancela
			// 
			this.cmdCancela.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancela.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCancela.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdCancela.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancela.Location = new System.Drawing.Point(296, 148);
			this.cmdCancela.Name = "cmdCancela";
			this.cmdCancela.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancela.Size = new System.Drawing.Size(60, 24);
			this.cmdCancela.TabIndex = 11;
			this.cmdCancela.Text = "Cancela";
			this.cmdCancela.Click += new System.EventHandler(this.cmdCancela_Click);
			// 
			// cmdOk
			// 
			this.cmdOk.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOk.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOk.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdOk.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOk.Location = new System.Drawing.Point(208, 148);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOk.Size = new System.Drawing.Size(60, 24);
			this.cmdOk.TabIndex = 10;
			this.cmdOk.Text = "OK";
			this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
			// 
			// lstBaudRate
			// 
			this.lstBaudRate.BackColor = System.Drawing.Color.White;
			this.lstBaudRate.Cursor = System.Windows.Forms.Cursors.Default;
			this.lstBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.lstBaudRate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lstBaudRate.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(128)));
			this.lstBaudRate.Location = new System.Drawing.Point(140, 36);
			this.lstBaudRate.Name = "lstBaudRate";
			this.lstBaudRate.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lstBaudRate.Size = new System.Drawing.Size(88, 21);
			this.lstBaudRate.TabIndex = 7;
			// 
			// lblUH
			// 
			this.lblUH.Location = new System.Drawing.Point(288, 40);
			this.lblUH.Name = "lblUH";
			this.lblUH.Size = new System.Drawing.Size(20, 16);
			this.lblUH.TabIndex = 18;
			this.lblUH.Text = "h";
			// 
			// txtEndrPLC
			// 
			this.txtEndrPLC.Location = new System.Drawing.Point(256, 36);
			this.txtEndrPLC.MaxLength = 2;
			this.txtEndrPLC.Name = "txtEndrPLC";
			this.txtEndrPLC.Size = new System.Drawing.Size(28, 21);
			this.txtEndrPLC.TabIndex = 0;
			this.txtEndrPLC.Text = "00";
			this.txtEndrPLC.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// cmdAutoDetect
			// 
			this.cmdAutoDetect.BackColor = System.Drawing.SystemColors.Control;
			this.cmdAutoDetect.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdAutoDetect.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdAutoDetect.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdAutoDetect.Location = new System.Drawing.Point(20, 148);
			this.cmdAutoDetect.Name = "cmdAutoDetect";
			this.cmdAutoDetect.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdAutoDetect.Size = new System.Drawing.Size(160, 24);
			this.cmdAutoDetect.TabIndex = 19;
			this.cmdAutoDetect.Text = "Auto Detecta BaudRate";
			this.cmdAutoDetect.Click += new System.EventHandler(this.cmdAutoDetect_Click);
			// 
			// lblMensagem
			// 
			this.lblMensagem.Location = new System.Drawing.Point(24, 112);
			this.lblMensagem.Name = "lblMensagem";
			this.lblMensagem.Size = new System.Drawing.Size(352, 24);
			this.lblMensagem.TabIndex = 20;
			this.lblMensagem.Text = "Seleciona Comunicação";
			this.lblMensagem.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblUPorta
			// 
			this.lblUPorta.Location = new System.Drawing.Point(24, 16);
			this.lblUPorta.Name = "lblUPorta";
			this.lblUPorta.Size = new System.Drawing.Size(92, 16);
			this.lblUPorta.TabIndex = 21;
			this.lblUPorta.Text = "Porta Serial:";
			// 
			// lblUBaud
			// 
			this.lblUBaud.Location = new System.Drawing.Point(140, 16);
			this.lblUBaud.Name = "lblUBaud";
			this.lblUBaud.Size = new System.Drawing.Size(92, 16);
			this.lblUBaud.TabIndex = 22;
			this.lblUBaud.Text = "Baud Rate:";
			// 
			// lblUEndr
			// 
			this.lblUEndr.Location = new System.Drawing.Point(256, 16);
			this.lblUEndr.Name = "lblUEndr";
			this.lblUEndr.Size = new System.Drawing.Size(92, 16);
			this.lblUEndr.TabIndex = 23;
			this.lblUEndr.Text = "Endr. CLP:";
			// 
			// lblUTimeout
			// 
			this.lblUTimeout.Location = new System.Drawing.Point(24, 64);
			this.lblUTimeout.Name = "lblUTimeout";
			this.lblUTimeout.Size = new System.Drawing.Size(72, 16);
			this.lblUTimeout.TabIndex = 25;
			this.lblUTimeout.Text = "TimeOut:";
			// 
			// txtTimeout
			// 
			this.txtTimeout.Location = new System.Drawing.Point(28, 84);
			this.txtTimeout.MaxLength = 3;
			this.txtTimeout.Name = "txtTimeout";
			this.txtTimeout.Size = new System.Drawing.Size(40, 21);
			this.txtTimeout.TabIndex = 24;
			this.txtTimeout.Text = "000";
			this.txtTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblUMs1
			// 
			this.lblUMs1.Location = new System.Drawing.Point(72, 88);
			this.lblUMs1.Name = "lblUMs1";
			this.lblUMs1.Size = new System.Drawing.Size(28, 16);
			this.lblUMs1.TabIndex = 26;
			this.lblUMs1.Text = "ms";
			// 
			// lblUMs2
			// 
			this.lblUMs2.Location = new System.Drawing.Point(188, 88);
			this.lblUMs2.Name = "lblUMs2";
			this.lblUMs2.Size = new System.Drawing.Size(28, 16);
			this.lblUMs2.TabIndex = 29;
			this.lblUMs2.Text = "ms";
			// 
			// lblULinMud
			// 
			this.lblULinMud.Location = new System.Drawing.Point(140, 64);
			this.lblULinMud.Name = "lblULinMud";
			this.lblULinMud.Size = new System.Drawing.Size(92, 16);
			this.lblULinMud.TabIndex = 28;
			this.lblULinMud.Text = "Linha Muda:";
			// 
			// txtLinhaMuda
			// 
			this.txtLinhaMuda.Location = new System.Drawing.Point(140, 84);
			this.txtLinhaMuda.MaxLength = 3;
			this.txtLinhaMuda.Name = "txtLinhaMuda";
			this.txtLinhaMuda.Size = new System.Drawing.Size(40, 21);
			this.txtLinhaMuda.TabIndex = 27;
			this.txtLinhaMuda.Text = "000";
			this.txtLinhaMuda.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblUNumBytesTx
			// 
			this.lblUNumBytesTx.Location = new System.Drawing.Point(256, 64);
			this.lblUNumBytesTx.Name = "lblUNumBytesTx";
			this.lblUNumBytesTx.Size = new System.Drawing.Size(108, 16);
			this.lblUNumBytesTx.TabIndex = 31;
			this.lblUNumBytesTx.Text = "Num. Bytes Tx:";
			// 
			// txtNumBytesTx
			// 
			this.txtNumBytesTx.Location = new System.Drawing.Point(256, 84);
			this.txtNumBytesTx.MaxLength = 3;
			this.txtNumBytesTx.Name = "txtNumBytesTx";
			this.txtNumBytesTx.Size = new System.Drawing.Size(40, 21);
			this.txtNumBytesTx.TabIndex = 30;
			this.txtNumBytesTx.Text = "000";
			this.txtNumBytesTx.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// frmConfigCom
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.ClientSize = new System.Drawing.Size(400, 191);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblUNumBytesTx,
																		  this.txtNumBytesTx,
																		  this.lblUMs2,
																		  this.lblULinMud,
																		  this.txtLinhaMuda,
																		  this.lblUMs1,
																		  this.lblUTimeout,
																		  this.txtTimeout,
																		  this.lblUEndr,
																		  this.lblUBaud,
																		  this.lblUPorta,
																		  this.lblMensagem,
																		  this.cmdAutoDetect,
																		  this.cmdCancela,
																		  this.cmdOk,
																		  this.lstPortComm,
																		  this.lstBaudRate,
																		  this.txtEndrPLC,
																		  this.lblUH});
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmConfigCom";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = " Seleção da Porta de Comunicação";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmConfigCom_KeyDown);
			this.Activated += new System.EventHandler(this.frmConfigCom_Activated);
			this.ResumeLayout(false);

		}
		
		
		private void InicializaFRM()
		{
			
			InitListBaudRate();
			PreencheCampos();

			fautodetect = false;
			// The slave address comes from GBL.Prj.CfgPLC, not from the address field on this
			// form.
			drvcomm = new COMMDRIVER.DrvCommModBus(GBL.Prj.CfgPLC.SlaveAddr, DrvCommModBus.TTipoEqp.PLCPG);
			drvcomm.SetTimeout(200);
			
		}
		
		private void InitListBaudRate()
		{
			
			lstBaudRate.Items.Clear();
			// The list must stay in the same order as CommDefs.KBaudRate, because indexes are used
			// to map between the two.
			for (int i = 0; i < CommDefs.KBaudRate.Length; i++) lstBaudRate.Items.Add(CommDefs.KBaudRate[i]);
			
		}
		
		private void PreencheCampos()
		{
			
			// The saved port number is 1-based and must lie in 1..12, the range of the port list.
			// Any other value makes the SelectedIndex assignment throw.
			lstPortComm.SelectedIndex = GBL.Prj.Opcoes.nPortComm - 1;
			int i = Array.IndexOf(CommDefs.KBaudRate, GBL.Prj.Opcoes.nBaudRate);
			// When the saved baud rate is not in CommDefs.KBaudRate, the fifth entry is selected,
			// so the table must hold at least five rates.
			lstBaudRate.SelectedIndex = i >= 0 ? i : 4;
			// The address is shown in hex, which matches the "h" label and the hex parse in
			// AtualizaCampos.
			txtEndrPLC.Text = Conv.CHex((byte)GBL.Prj.Opcoes.EndrPLCComm);
			txtTimeout.Text = GBL.Prj.Opcoes.nTimeout.ToString();
			txtLinhaMuda.Text = GBL.Prj.Opcoes.nTempoLinhaMuda.ToString();
			txtNumBytesTx.Text = GBL.Prj.Opcoes.nBytesTx.ToString();
			
		}
		
		private void AtualizaCampos()
		{
			int i;

			// Reverses the mapping in PreencheCampos, so list index 0 is saved as port 1.
			GBL.Prj.Opcoes.nPortComm = lstPortComm.SelectedIndex + 1;
			GBL.Prj.Opcoes.nBaudRate = CommDefs.KBaudRate[lstBaudRate.SelectedIndex];
			// The leading "0" lets an empty address field parse as zero.
			GBL.Prj.Opcoes.EndrPLCComm = Conv.CHexVal("0" + txtEndrPLC.Text.Trim());
			i = Conv.CInt(txtTimeout.Text);
			// A timeout of zero, whether typed or from unparsable text, falls back to 300 ms.
			if (i == 0) i = 300;
			GBL.Prj.Opcoes.nTimeout = i;
			i = Conv.CInt(txtLinhaMuda.Text);
			// A line-idle time of zero falls back to 100 ms.
			if (i == 0) i = 100;
			GBL.Prj.Opcoes.nTempoLinhaMuda = i;
			i = Conv.CInt(txtNumBytesTx.Text);
			// Bytes per transmission must be 16..128. Anything outside that range becomes 16, so
			// 200 is saved as 16.
			if (i < 16 || i > 128) i = 16;
			GBL.Prj.Opcoes.nBytesTx = i;

		}
		
		private void cmdOk_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			AtualizaCampos();
			// Only the saved settings change here; the form does not reopen any port with them.
			Close();
		}
		
		private void cmdCancela_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			
			// While auto-detect runs, Cancel only raises the driver's cancel flag and keeps the
			// dialog open.
			if (fautodetect)
			{
				drvcomm.fCancelComm = true;
			}
			else Close();
			
		}
		
		private void frmConfigCom_Activated(System.Object eventSender, System.EventArgs eventArgs)
		{
			
			// Records this dialog in GBL.frmOrig each time it becomes active.
			GBL.frmOrig = this;
			if (lstPortComm.Enabled)
			{
				lstPortComm.Focus();
			}
			
		}
		
		private void frmConfigCom_KeyDown(System.Object eventSender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case System.Windows.Forms.Keys.Return: 
					// KeyPreview lets Enter and Escape reach the form from any control.
					cmdOk_Click(cmdOk, new System.EventArgs()); 
					break;
				case System.Windows.Forms.Keys.Escape: 
					cmdCancela_Click(cmdCancela, new System.EventArgs()); 
					break;
			}
		}
		
		private void cmdAutoDetect_Click(System.Object sender, System.EventArgs e)
		{
			
			int porta, baud;
			bool fok;
			int nCont;
			
			// The port number is 1-based, the same numbering that is saved in nPortComm.
			porta = lstPortComm.SelectedIndex + 1;
			baud = 9600;
			nCont = 0;
			
			lblMensagem.Text = "Abrindo Porta de Comunicação COMM" + porta + "...";
			
			// This open at 9600 only checks that the port can be opened. It is closed again before
			// the rate scan.
			fok = drvcomm.AbrePortComm(lstPortComm.SelectedIndex + 1, baud, false, GBL.Prj.Opcoes.nTimeout, GBL.Prj.Opcoes.nTempoLinhaMuda);
			if (!fok)
			{
				lblMensagem.Text = "Não foi Possível Abrir Porta COMM" + porta + "!";
				return;
			}
			
			// Set only after the open succeeds, so if the open fails, Cancel still closes the
			// dialog.
			fautodetect = true;
			drvcomm.FechaPortComm();
			
			do
			{
				
				// The scan always starts at the first table rate, not at the rate currently
				// selected.
				baud = CommDefs.KBaudRate[nCont++];
				drvcomm.AbrePortComm(porta, baud, false, GBL.Prj.Opcoes.nTimeout, GBL.Prj.Opcoes.nTempoLinhaMuda);
				lblMensagem.Text = "Testando BaudRate " + baud + "...";
				// Pumps messages so the label repaints and a Cancel click can be handled between
				// attempts.
				Application.DoEvents();
				// A one-register read at the CPU's ModBus address; success means a device answered
				// at this rate.
				fok = drvcomm.ReadMultipleRegisters(GBL.Prj.Cpu.Modelo.Rng.EndrModCPU, 1);
				
				drvcomm.FechaPortComm();
				
			}
			// limita ao número de baud rates para evitar ciclo infinito quando não há resposta dos equipamentos
			while (!((fok || nCont >= CommDefs.KBaudRate.Length)));

			// Example: if the third rate answers, the loop exits with nCont = 3 and baud set to
			// that rate. If no rate answers, each rate is tried once and fok stays false.
			if (fok)
			{
				lblMensagem.Text = "Detecção OK!! COMM" + porta + "; BaudRate: " + baud;
				// nCont has already been incremented past the rate that answered, so the matching
				// list index is nCont - 1.
				lstBaudRate.SelectedIndex = nCont - 1;
			}
			else lblMensagem.Text = "Detecção Automática Falhou!";
			
			// Cleared on both outcomes. The early return above happens before the flag was set, so
			// that path never leaves it true.
			fautodetect = false;
			
		}
	}
}
