/*
 * A test form for a Modbus driver (DrvCommModBus): the constructor builds the driver and stores
 * the port settings, and no command is sent until the open-port button succeeds. The three command
 * buttons read the slave address, register address and values from the text boxes, call the driver
 * and show the frame it built. The driver reports the end of each exchange through FinalComm, and
 * the reply bytes and read registers are shown then. All handlers share the one driver in mb, and
 * closing the form closes the port if it was opened.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GaltaNex.UTIL;
using GaltaNex.COMMDRIVER;
namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Summary description for frmModBus.
	/// </summary>
	public class frmModBus : System.Windows.Forms.Form
	{
        private System.Windows.Forms.TextBox txtEndr;
        private System.Windows.Forms.Label lblEndr;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtAddrSlave;
        private System.Windows.Forms.Label lblBufTx;
        private System.Windows.Forms.Button cmdEscrRegistr;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtValor;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblBufRx;
        private System.Windows.Forms.Button cmdLeRegs;
        private System.Windows.Forms.TextBox txtQtde;
        private System.Windows.Forms.Label lblRegsResp;
        private System.Windows.Forms.TextBox txtValores;
        private System.Windows.Forms.Button cmdEscrRegs;
        private System.Windows.Forms.Label lblNumBytesRX;
        private System.Windows.Forms.Label lblMsg;
        private System.Windows.Forms.CheckBox opcModem;
        private System.Windows.Forms.Button cmdAbrePortComm;
        /// <summary>
        /// Every handler uses this one driver; it is never null after construction, but commands
        /// only go out once fCommOk is true.
        /// </summary>
        private GaltaNex.COMMDRIVER.DrvCommModBus mb;
        /// <summary>
        /// These four settings are read only by cmdAbrePortComm_Click, so the port can be opened
        /// again with the same values after a failed try.
        /// </summary>
        private int nportcomm;
        private int nbaudrate;
        private int ntimeout;
        private int ntempolinhamuda;

		private System.ComponentModel.Container components = null;

		public frmModBus(int nPort,int nBaudRate,int nTimeout,int nTempoLinhaMuda)
		{
			// InitializeComponent must run first, because InicializaFRM writes to lblMsg and would
			// hit a null label otherwise.
			InitializeComponent();
			InicializaFRM(nPort,nBaudRate,nTimeout,nTempoLinhaMuda);

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only designer components are released here; the serial port is closed from the
			// Closed event through FinalizaFRM.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
            this.lblBufTx = new System.Windows.Forms.Label();
            this.cmdLeRegs = new System.Windows.Forms.Button();
            this.txtEndr = new System.Windows.Forms.TextBox();
            this.lblEndr = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtAddrSlave = new System.Windows.Forms.TextBox();
            this.cmdEscrRegistr = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txtValor = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lblBufRx = new System.Windows.Forms.Label();
            this.txtQtde = new System.Windows.Forms.TextBox();
            this.lblRegsResp = new System.Windows.Forms.Label();
            this.txtValores = new System.Windows.Forms.TextBox();
            this.cmdEscrRegs = new System.Windows.Forms.Button();
            this.lblNumBytesRX = new System.Windows.Forms.Label();
            this.lblMsg = new System.Windows.Forms.Label();
            this.opcModem = new System.Windows.Forms.CheckBox();
            this.cmdAbrePortComm = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblBufTx
            // 
            this.lblBufTx.BackColor = System.Drawing.Color.Aqua;
            this.lblBufTx.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblBufTx.Location = new System.Drawing.Point(12, 28);
            this.lblBufTx.Name = "lblBufTx";
            this.lblBufTx.Size = new System.Drawing.Size(384, 28);
            this.lblBufTx.TabIndex = 0;
            this.lblBufTx.Text = "00 00";
            // 
            // cmdLeRegs
            // 
            this.cmdLeRegs.Location = new System.Drawing.Point(16, 156);
            this.cmdLeRegs.Name = "cmdLeRegs";
            this.cmdLeRegs.Size = new System.Drawing.Size(100, 24);
            this.cmdLeRegs.TabIndex = 1;
            this.cmdLeRegs.Text = "Lê Regs(03h)";
            this.cmdLeRegs.Click += new System.EventHandler(this.cmdLeRegs_Click);
            // 
            // txtEndr
            // 
            this.txtEndr.Location = new System.Drawing.Point(216, 72);
            this.txtEndr.Name = "txtEndr";
            this.txtEndr.Size = new System.Drawing.Size(44, 21);
            this.txtEndr.TabIndex = 2;
            this.txtEndr.Text = "fe90";
            // 
            // lblEndr
            // 
            this.lblEndr.Location = new System.Drawing.Point(132, 76);
            this.lblEndr.Name = "lblEndr";
            this.lblEndr.Size = new System.Drawing.Size(80, 16);
            this.lblEndr.TabIndex = 3;
            this.lblEndr.Text = "Endereço";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 16);
            this.label1.TabIndex = 4;
            this.label1.Text = "bufTx";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 76);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 16);
            this.label2.TabIndex = 5;
            this.label2.Text = "Slave Addr:";
            // 
            // txtAddrSlave
            // 
            this.txtAddrSlave.Location = new System.Drawing.Point(96, 72);
            this.txtAddrSlave.Name = "txtAddrSlave";
            this.txtAddrSlave.Size = new System.Drawing.Size(24, 21);
            this.txtAddrSlave.TabIndex = 6;
            this.txtAddrSlave.Text = "01";
            // 
            // cmdEscrRegistr
            // 
            this.cmdEscrRegistr.Location = new System.Drawing.Point(204, 188);
            this.cmdEscrRegistr.Name = "cmdEscrRegistr";
            this.cmdEscrRegistr.Size = new System.Drawing.Size(100, 24);
            this.cmdEscrRegistr.TabIndex = 7;
            this.cmdEscrRegistr.Text = "EscrReg(06h)";
            this.cmdEscrRegistr.Click += new System.EventHandler(this.cmdEscrRegistr_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(108, 192);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 16);
            this.label3.TabIndex = 9;
            this.label3.Text = "valor";
            // 
            // txtValor
            // 
            this.txtValor.Location = new System.Drawing.Point(156, 188);
            this.txtValor.Name = "txtValor";
            this.txtValor.Size = new System.Drawing.Size(44, 21);
            this.txtValor.TabIndex = 8;
            this.txtValor.Text = "663f";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(12, 100);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(44, 16);
            this.label4.TabIndex = 11;
            this.label4.Text = "bufRx";
            // 
            // lblBufRx
            // 
            this.lblBufRx.BackColor = System.Drawing.Color.Aqua;
            this.lblBufRx.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblBufRx.Location = new System.Drawing.Point(12, 116);
            this.lblBufRx.Name = "lblBufRx";
            this.lblBufRx.Size = new System.Drawing.Size(384, 28);
            this.lblBufRx.TabIndex = 10;
            this.lblBufRx.Text = "00 00";
            // 
            // txtQtde
            // 
            this.txtQtde.Location = new System.Drawing.Point(120, 156);
            this.txtQtde.Name = "txtQtde";
            this.txtQtde.Size = new System.Drawing.Size(36, 21);
            this.txtQtde.TabIndex = 12;
            this.txtQtde.Text = "000";
            // 
            // lblRegsResp
            // 
            this.lblRegsResp.BackColor = System.Drawing.Color.Aqua;
            this.lblRegsResp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblRegsResp.Location = new System.Drawing.Point(160, 156);
            this.lblRegsResp.Name = "lblRegsResp";
            this.lblRegsResp.Size = new System.Drawing.Size(236, 20);
            this.lblRegsResp.TabIndex = 13;
            this.lblRegsResp.Text = "00 00";
            // 
            // txtValores
            // 
            this.txtValores.Location = new System.Drawing.Point(12, 232);
            this.txtValores.Name = "txtValores";
            this.txtValores.Size = new System.Drawing.Size(276, 21);
            this.txtValores.TabIndex = 14;
            this.txtValores.Text = "00 00";
            // 
            // cmdEscrRegs
            // 
            this.cmdEscrRegs.Location = new System.Drawing.Point(296, 232);
            this.cmdEscrRegs.Name = "cmdEscrRegs";
            this.cmdEscrRegs.Size = new System.Drawing.Size(100, 24);
            this.cmdEscrRegs.TabIndex = 15;
            this.cmdEscrRegs.Text = "EscrRegs(10h)";
            this.cmdEscrRegs.Click += new System.EventHandler(this.cmdEscrRegs_Click);
            // 
            // lblNumBytesRX
            // 
            this.lblNumBytesRX.BackColor = System.Drawing.Color.Aqua;
            this.lblNumBytesRX.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblNumBytesRX.Location = new System.Drawing.Point(56, 96);
            this.lblNumBytesRX.Name = "lblNumBytesRX";
            this.lblNumBytesRX.Size = new System.Drawing.Size(36, 20);
            this.lblNumBytesRX.TabIndex = 16;
            this.lblNumBytesRX.Text = "000";
            this.lblNumBytesRX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblMsg
            // 
            this.lblMsg.BackColor = System.Drawing.Color.Black;
            this.lblMsg.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblMsg.ForeColor = System.Drawing.Color.Lime;
            this.lblMsg.Location = new System.Drawing.Point(0, 280);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(408, 28);
            this.lblMsg.TabIndex = 17;
            this.lblMsg.Text = "xx";
            this.lblMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // opcModem
            // 
            this.opcModem.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opcModem.Location = new System.Drawing.Point(148, 4);
            this.opcModem.Name = "opcModem";
            this.opcModem.Size = new System.Drawing.Size(96, 20);
            this.opcModem.TabIndex = 18;
            this.opcModem.Text = "Via Modem";
            // 
            // cmdAbrePortComm
            // 
            this.cmdAbrePortComm.Location = new System.Drawing.Point(240, 4);
            this.cmdAbrePortComm.Name = "cmdAbrePortComm";
            this.cmdAbrePortComm.Size = new System.Drawing.Size(132, 24);
            this.cmdAbrePortComm.TabIndex = 19;
            this.cmdAbrePortComm.Text = "Abre Porta Comm";
            this.cmdAbrePortComm.Click += new System.EventHandler(this.cmdAbrePortComm_Click);
            // 
            // frmModBus
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
            this.ClientSize = new System.Drawing.Size(408, 309);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.cmdAbrePortComm,
                                                                          this.opcModem,
                                                                          this.lblMsg,
                                                                          this.lblNumBytesRX,
                                                                          this.cmdEscrRegs,
                                                                          this.txtValores,
                                                                          this.lblRegsResp,
                                                                          this.txtQtde,
                                                                          this.label4,
                                                                          this.lblBufRx,
                                                                          this.label3,
                                                                          this.txtValor,
                                                                          this.cmdEscrRegistr,
                                                                          this.txtAddrSlave,
                                                                          this.label2,
                                                                          this.label1,
                                                                          this.lblEndr,
                                                                          this.txtEndr,
                                                                          this.cmdLeRegs,
                                                                          this.lblBufTx});
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmModBus";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Comunicação DrvCommModBus";
            this.Closed += new System.EventHandler(this.frmModBus_Closed);
            this.Activated += new System.EventHandler(this.frmModBus_Activated);
            this.ResumeLayout(false);

        }
		#endregion

		private void InicializaFRM(int nPort,int nBaudRate,int nTimeout,int nTempoLinhaMuda)
		{
            lblMsg.Text = "Abrindo a Porta COMM" + nPort.ToString() + "...";
            // Lets the message paint before the driver object is built.
            Application.DoEvents();

            // The driver is built with fixed arguments whatever values the caller passes; the
            // caller's values only reach it when the port opens.
            mb = new DrvCommModBus(1,DrvCommModBus.TTipoEqp.PLCPG);

            lblMsg.Text = "Aguardando Abre Porta Commm...";
            // The port settings are only stored here; the port opens from cmdAbrePortComm_Click.
            nportcomm = nPort;
            nbaudrate = nBaudRate;
            ntimeout = nTimeout;
            ntempolinhamuda = nTempoLinhaMuda;
		}

        /// <summary>
        /// The port is closed only if it was opened.
        /// </summary>
        private void FinalizaFRM()
        {
            if (!mb.fCommOk)
            {
                return;
            }
            mb.FechaPortComm();
        }


        private void PreencheBufTx()
        {
            // Each byte gets a trailing space, so the label ends in a space; the count comes from
            // nBytesBuff, not from the array length.
            for (int i = 0; i < mb.ADU_Tx.nBytesBuff; i++)
            {
                // Text is appended, so LimpaLbl must clear the label before each command.
                lblBufTx.Text += Conv.CHex(mb.ADU_Tx.Buff[i]) + " ";
            }
        }
        
        private void PreencheBufRx()
        {
            for (int i = 0; i < mb.ADU_Rx.nBytesBuff; i++)
            {
                lblBufRx.Text += Conv.CHex(mb.ADU_Rx.Buff[i]) + " ";
            }
            // The byte count is shown in decimal, while the bytes themselves are shown through
            // Conv.CHex.
            lblNumBytesRX.Text = mb.ADU_Rx.nBytesBuff.ToString();
        }

        /// <summary>
        /// lblNumBytesRX is not cleared here, so the previous reply's byte count stays until the
        /// next FinalComm.
        /// </summary>
        private void LimpaLbl()
        {
            lblBufRx.Text = "";
            lblBufTx.Text = "";
            lblRegsResp.Text = "";
            lblMsg.Text = "Executando Comando...";
        }

        private void cmdLeRegs_Click(object sender, System.EventArgs e)
        {
            // Labels are cleared before the fCommOk check, so they are emptied even when the port
            // is closed and nothing is sent.
            LimpaLbl();
            if (!mb.fCommOk)
            {
                return;
            }
            // Slave address and register address are hex; the register count below is decimal.
            mb.SlaveAddr = Conv.CHexVal(txtAddrSlave.Text.Trim());
            int nAddr = Conv.CHexVal(txtEndr.Text.Trim());
            int nQtdRegs = Conv.CInt(txtQtde.Text.Trim());
            mb.ReadMultipleRegisters(nAddr,nQtdRegs);
            // This shows the frame the command built; the reply is shown later in mb_FinalComm.
            PreencheBufTx();
        }

        private void cmdEscrRegistr_Click(object sender, System.EventArgs e)
        {
            LimpaLbl();
            if (!mb.fCommOk)
            {
                return;
            }
            mb.SlaveAddr = Conv.CHexVal(txtAddrSlave.Text.Trim());
            int nAddr = Conv.CHexVal(txtEndr.Text.Trim());
            // The value is hex and, unlike the other fields, is not trimmed.
            int nValor = Conv.CHexVal(txtValor.Text);
            // The reply has not arrived when this returns; only the sent frame is shown now.
            mb.WriteSingleRegister(nAddr,nValor);
            PreencheBufTx();
        }


        private void frmModBus_Closed(object sender, System.EventArgs e)
        {
            // Closing the port here depends on fCommOk, so a form that never opened the port
            // closes without calling the driver.
            FinalizaFRM();
        }

        private void cmdEscrRegs_Click(object sender, System.EventArgs e)
        {
            LimpaLbl();
            if (!mb.fCommOk)
            {
                return;
            }
            mb.SlaveAddr = Conv.CHexVal(txtAddrSlave.Text.Trim());
            int nAddr = Conv.CHexVal(txtEndr.Text.Trim());
            // The fixed capacity of 50 sets the maximum number of values one write can send.
            int[] Num = new int[50];
            String s = txtValores.Text.Trim();
            int i = 0;
            int n = 0;
            // Both bounds end the loop: running out of text, or filling all 50 slots.
            while (i < s.Length && n < Num.Length)
            {
                // Values are read as two-character hex fields spaced three characters apart, so
                // "12 ab 3" gives 0x12, 0xAB and 0x3. Only the first two characters of each field
                // count, and input past 50 values is ignored.
                Num[n] = Conv.CHexVal(s.Substring(i,Math.Min(2, s.Length - i)));
                i+=3;
                n++;
            }
            // With no values parsed, nothing is sent and the labels stay cleared.
            if (n==0)
            {
                return;
            }
            // The buffer is sized to the n parsed values, and each value is cast to byte, so only
            // its low byte is kept.
            BtBuffer bufdados = new BtBuffer(n);
            // Only the n parsed values are copied; the rest of Num is never sent.
            for (int k = 0; k < n; k++) bufdados.Buf[k] = (byte)Num[k];
            // The values go as a byte buffer; how they are grouped into 16-bit registers is left
            // to the driver.
            mb.WriteMultipleRegisters(nAddr,bufdados);
            PreencheBufTx();
        }

        /// <summary>
        /// Runs when the driver raises FinalComm, which is subscribed only after the port opens.
        /// Only a function 03h reply fills the register list, and each register shows only its low
        /// byte because of the cast to byte.
        /// </summary>
        private void mb_FinalComm()
        {
            // On a driver error only the message changes; lblRegsResp stays empty because LimpaLbl
            // cleared it.
            if (mb.fCommErr)
            {
                lblMsg.Text = mb.MsgErr;
            }else
            {

                // The function code of the received reply chooses the display, not which button
                // was pressed.
                DrvCommModBus.TFunction nFuncCode = mb.ADU_Rx.FunctionCode;
                switch (nFuncCode)
	            {
                    case DrvCommModBus.TFunction.READ_MULTIPLE_REGISTERS:
                        // nRegs decides how many entries of Val_Regs are shown; with zero, the
                        // label stays empty.
                        for (int i = 0; i < mb.ADU_Rx.nRegs; i++)
                        {
                            lblRegsResp.Text += Conv.CHex((byte)mb.ADU_Rx.Val_Regs[i]) + " ";
                        }
                        break;
                    default:
                        break;
                }
                // Any reply without the error flag counts as success, including replies to
                // functions 06h and 10h, which add nothing to the register list.
                lblMsg.Text = "Comunicação Ok!";
            }
            // The received bytes are shown on both success and error.
            PreencheBufRx();

        }

        private void cmdAbrePortComm_Click(object sender, System.EventArgs e)
        {
            // A true result here means the port opened; on false, the open button stays visible so
            // the user can retry.
            bool bErr = mb.AbrePortComm(nportcomm,nbaudrate,opcModem.Checked,ntimeout,ntempolinhamuda);
            if (!bErr)
            {
                lblMsg.Text = "Erro:" + mb.MsgErr;
            }else
            {
                // Subscribed only on success. Hiding the button below keeps the handler from being
                // added twice.
                mb.FinalComm += new DrvCommModBus.FinalCommHandler (mb_FinalComm);

                lblMsg.Text = "Aguardando Comando...";
                // With the button hidden there is no way to open the port again from this form,
                // even if the link later fails.
                cmdAbrePortComm.Visible = false;
                opcModem.Visible = false;
            }
        }

        private void frmModBus_Activated(object sender, System.EventArgs e)
        {
             // Makes this form GBL.frmOrig each time it gains focus.
             GBL.frmOrig = this;
        }


    }
}
