using System;
using System.Collections;
using System.Threading;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using GaltaNex.COMMDRIVER;
using GaltaNex.LADDER;
using GaltaNex.LADDER.DESENHA;
using GaltaNex.UTIL;

namespace GaltaNex.TALNELIA
{
	/// <Class>
	/// Interface Usr para Processo de Envio Programa Ladder p/ CPU.
	/// </Class>
	public class frmEnviaPrgLadder : System.Windows.Forms.Form
	{
		//Controles do formulario
		private System.Windows.Forms.Button cmdOkCancel;
		private System.Windows.Forms.ProgressBar barEnvia;
		private System.Windows.Forms.Timer tmrInicioEnvia;
		private System.Windows.Forms.Label lblMsg;

		private System.ComponentModel.IContainer components;	// Required by the Windows Form Designer
		
		//Objetos: Envio do Prg Ladder p/ PLC
		private DrvCommModBus mb;
		/// <summary>
		/// Select which blocks are sent; fixed by the constructor.
		/// </summary>
		private bool fprog;		// Tx Programa Ladder
		private bool fihm;		// Tx Telas
		private bool fcommrede;	// Tx Comm. Rede
		/// <summary>
		/// Only read to pick the success text; it is not set by the code shown.
		/// </summary>
		private bool ffr050;	// Tx de Fr050 do ctrlr 
		private int pos_buf;
		private int endr_plc;
		private ArrayList lstTMR = new ArrayList();
		private ArrayList lstCTD = new ArrayList();
		private ArrayList lstSEL = new ArrayList();


		/// <summary>
		/// Construtor
		/// </summary>
		public frmEnviaPrgLadder(bool fProg, bool fIHM, bool fCommRede)
			: base()
		{
			//This call is required by the Windows Form Designer.
			InitializeComponent();
			InicializaFRM(fProg, fIHM, fCommRede);
		} // Construtor

		/// <summary>
		/// Controles: Cleanup - You cleanup anything you create in the constructor here.
		/// </summary>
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
		}	// Dispose

		/// <summary>
		/// Controles: Required by the Windows Form Designer. It can be modified using Windows Form Designer.  
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cmdOkCancel = new System.Windows.Forms.Button();
			this.barEnvia = new System.Windows.Forms.ProgressBar();
			this.tmrInicioEnvia = new System.Windows.Forms.Timer(components);
			this.lblMsg = new System.Windows.Forms.Label();
			this.SuspendLayout();
			//
			// cmdOkCancel
			//
			this.cmdOkCancel.Location = new System.Drawing.Point(108, 129);
			this.cmdOkCancel.Name = "cmdOkCancel";
			this.cmdOkCancel.Size = new System.Drawing.Size(82, 22);
			this.cmdOkCancel.TabIndex = 5;
			this.cmdOkCancel.Text = "Cancela";
			this.cmdOkCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			//
			// barEnvia
			//
			this.barEnvia.Location = new System.Drawing.Point(12, 89);
			this.barEnvia.Name = "barEnvia";
			this.barEnvia.Size = new System.Drawing.Size(268, 20);
			this.barEnvia.TabIndex = 4;
			//
			// tmrInicioEnvia
			//
			this.tmrInicioEnvia.Interval = 500;
			this.tmrInicioEnvia.Tick += new System.EventHandler(this.tmrInicioEnvia_Tick);
			//
			// lblMsg
			//
			this.lblMsg.Location = new System.Drawing.Point(14, 23);
			this.lblMsg.Name = "lblMsg";
			this.lblMsg.Size = new System.Drawing.Size(266, 38);
			this.lblMsg.TabIndex = 3;
			this.lblMsg.Text = "xxx";
			this.lblMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// frmEnviaPrgLadder
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.ClientSize = new System.Drawing.Size(292, 167);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.barEnvia,
                this.lblMsg,
                this.cmdOkCancel
            });
			this.Font = new System.Drawing.Font("Verdana", 8.25F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEnviaPrgLadder";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Envia Programa Ladder";
			this.KeyDown +=new KeyEventHandler(FrmEnviaPrgLadderKeyDown);
			this.Activated += new System.EventHandler(this.frmEnviaPrgLadder_Activated);
			
			this.ResumeLayout(false);
		}	// InitializeComponent

		private void InicializaFRM(bool fProg, bool fIHM, bool fCommRede)
		{
			lblMsg.Text = "";

			//Selecao de uploads
			fprog = fProg;
			fihm = fIHM;
			fcommrede = fCommRede;
			// The send begins on the first timer tick, once the dialog has been shown.
			tmrInicioEnvia.Enabled = true;
			mb = new DrvCommModBus(GBL.Prj.Opcoes.EndrPLCComm, DrvCommModBus.TTipoEqp.PLCPG);
		}	// InicializaFRM

		/// <summary>
		/// Sets the cancel flag for the driver, and closes the form only when the link is not
		/// reported as up.
		/// </summary>
		private void FinalizaForm()
		{
			//Cancela Envio do Prg.Ladder => aborta Timer
			if (!mb.fCancelComm) mb.fCancelComm = true;
			if (!mb.fCommOk) Close();
		}	// FinalizaForm

		private void ErroEnviaProg(string msgerr)
		{
			lblMsg.Text = msgerr;
			mb.FechaPortComm();
			cmdOkCancel.Text = "Ok";
		}	// ErroEnviaProg

		/// <summary>
		/// Sorts the ladder instructions by kind: timers, counters and SEL; other timer or counter
		/// types are skipped.
		/// </summary>
		private void MontaListas()
		{
			lstTMR.Clear();
			lstCTD.Clear();
			lstSEL.Clear();
			//Enumera Lista de Instr 
			foreach (LinhaLadder linhaLadder in GBL.Prj.Ladder)
			{
				foreach (ObjInstr instr in linhaLadder)
				{
					switch (instr.OpCode)
					{
						case LADDERDEFS.TOpCode.TMRCTD:
							Opc_TMRCTD instrTMR = (Opc_TMRCTD)instr;
							switch (instrTMR.Tipo)
							{
								case LADDERDEFS.TTmrCtd.TMRUP10:
								case LADDERDEFS.TTmrCtd.TMRDN10:
								case LADDERDEFS.TTmrCtd.TMRUP100:
								case LADDERDEFS.TTmrCtd.TMRDN100:
									lstTMR.Add(instr);
									break;

								case LADDERDEFS.TTmrCtd.CTDUP:		//Progr. Lsção: por celula
								case LADDERDEFS.TTmrCtd.CTDDN:		//Progr. Lsção: por celula
									lstCTD.Add(instr);
									break;
							}
							break;

						case LADDERDEFS.TOpCode.SEL:
							lstSEL.Add(instr);
							break;
					}
				}
			}
		}	// MontaListas

		/// <summary>
		/// Writes the program image in nBytesTx chunks from the CPU program address; the image
		/// offset and the controller address move together.
		/// </summary>
		private bool EnviaProgPLC()
		{
			bool ret = true;
			endr_plc = GBL.Prj.Cpu.Modelo.EndrProg;
			pos_buf = 0;
			lblMsg.Text = "Enviando Programa Ladder...";
			// Processes pending window messages so the status text is painted before the blocking
			// transfer.
			for (int i = 0; i < 2000; i++) Application.DoEvents();

			BtBuffer buf = new BtBuffer(GBL.Prj.Opcoes.nBytesTx);

			// Inicia o enviamento do Prg de ladder em buffers de nBytesTx
			while ((pos_buf < GBL.Prj.Buffer.NumBytesProg) && ret)
			{
				// Copies a full chunk even at the end of the image, so the buffer must extend to a
				// multiple of nBytesTx past NumBytesProg.
				Array.Copy(GBL.Prj.Buffer.Buff, pos_buf, buf.Buf, 0, GBL.Prj.Opcoes.nBytesTx);
				ret = mb.WriteMultipleRegisters(endr_plc, buf);
				pos_buf += GBL.Prj.Opcoes.nBytesTx;
				endr_plc += GBL.Prj.Opcoes.nBytesTx;
				barEnvia.Value += GBL.Prj.Opcoes.nBytesTx;
			}
			return ret;

		}	// EnviaProgPLC

		private bool EnviaIHMPLC()
		{
			bool ret = true;
			lblMsg.Text = "Enviando Telas IHM...";
			endr_plc = GBL.Prj.Cpu.Modelo.EndrIHM;
			// The buffer offset is the controller address minus 32768; for example, address 0x9000
			// becomes offset 0x1000.
			pos_buf = endr_plc - 32768;

            BtBuffer buf = new BtBuffer(GBL.Prj.Opcoes.nBytesTx);

			// Inicia o enviamento do Prg de ladder em buffers de nBytesTx
			while ((pos_buf < GBL.Prj.Buffer.EndrLast) && ret)
			{
                System.Array.Copy(GBL.Prj.Buffer.Buff, pos_buf, buf.Buf, 0, GBL.Prj.Opcoes.nBytesTx);
				ret = mb.WriteMultipleRegisters(endr_plc, buf);
				pos_buf += GBL.Prj.Opcoes.nBytesTx;
				endr_plc += GBL.Prj.Opcoes.nBytesTx;
				barEnvia.Value += GBL.Prj.Opcoes.nBytesTx;
			}
			return ret;
		}	// EnviaIHMPLC

		private bool EnviaCommRedePLC()
		{
			bool ret = true;
			lblMsg.Text = "Enviando Comm. Rede...";
			endr_plc = GBL.Prj.Cpu.Modelo.EndrCommRede;
			// Same address-to-offset mapping as the HMI block, minus 32768.
			pos_buf = endr_plc - 32768;

            BtBuffer buf = new BtBuffer(GBL.Prj.Opcoes.nBytesTx);

			// Inicia o enviamento do Prg de ladder em buffers de nBytesTx
			while ((pos_buf < GBL.Prj.Buffer.EndrLast) && ret)
			{
                System.Array.Copy(GBL.Prj.Buffer.Buff, pos_buf, buf.Buf, 0, GBL.Prj.Opcoes.nBytesTx);
				ret = mb.WriteMultipleRegisters(endr_plc, buf);
				pos_buf += GBL.Prj.Opcoes.nBytesTx;
				endr_plc += GBL.Prj.Opcoes.nBytesTx;
				barEnvia.Value += GBL.Prj.Opcoes.nBytesTx;
			}
			return ret;
		}	// EnviaCommRedePLC

		private void EnviaProjetoParaPLC()
		{
			//inicializa Var. de Desenho Prg Ladder
			MontaListas();

			//Inicializa o buffer de Tx para o PLC
			if (GBL.Prj.Buffer.Preenche() == false) return;

			//Abre Porta de Comunicação
			lblMsg.Text = "Abrindo a Porta de Comunicação...";
			Application.DoEvents();

            bool ret = mb.AbrePortComm(GBL.Prj.Opcoes.nPortComm, GBL.Prj.Opcoes.nBaudRate, false, GBL.Prj.Opcoes.nTimeout, GBL.Prj.Opcoes.nTempoLinhaMuda);
			if (!ret)
			{
				lblMsg.Text = mb.MsgErr;
				cmdOkCancel.Text = "Ok";
				return;
			}

			// Redefine Nr de Tentativas de Comm. c/ o PLC
			mb.nTentComm = 10;

			//Envia Prog. Ladder p/ PLC

			// Calcula tamanho a ser enviado
			int nbytes = 0;
			// Each block adds one extra chunk to the total, because the loops can send up to one
			// chunk more than the block size.
			if (fprog) nbytes += GBL.Prj.Buffer.NumBytesProg + GBL.Prj.Opcoes.nBytesTx;
			if (fihm) nbytes += GBL.Prj.Buffer.NumBytesIHM + GBL.Prj.Opcoes.nBytesTx;
			if (fcommrede) nbytes += GBL.Prj.Buffer.NumBytesCommRede + GBL.Prj.Opcoes.nBytesTx;
			barEnvia.Maximum = nbytes;
			
			//Tx progrm. Ladder
			if (fprog) ret = EnviaProgPLC();

			//Tx Telas
			if (ret)
			{
				// HMI screens go only when requested, when the CPU model supports them and when
				// there is HMI data.
				if (fihm && GBL.Prj.Cpu.Modelo.fIHM && GBL.Prj.Buffer.NumBytesIHM > 0) ret = EnviaIHMPLC();
			}

			//Tx Comm Rede
			if (ret)
			{
				// The network settings block is sent only to S3000 CPUs.
				if (fcommrede && GBL.Prj.Cpu.Modelo.Codigo == cModeloCPU.TCodModeloCPU.S3000
				  && GBL.Prj.Buffer.NumBytesCommRede > 0)
					ret = EnviaCommRedePLC();
            }

			// Fills the bar at the end, including after an error or when a block was skipped.
			barEnvia.Value = barEnvia.Maximum;
			mb.FechaPortComm();

			// Mostra Resultado do Envio
			if (ret)
			{
				lblMsg.Text = ffr050 ? "Telas Enviadas !" : "Programa Enviado !";
			}
			else
			{
				string msg;
				// The last address and buffer offset are shown in hex as 16-bit values, to locate
				// the failing chunk.
				msg = string.Concat(mb.MsgErr, "; EndrPLC= ", Conv.CHex((Int16)endr_plc), "; PosBuf= ", Conv.CHex((Int16)pos_buf));
				GBL.Log.Msg = msg;
				lblMsg.Text = msg;
			}
			cmdOkCancel.Text = "Ok";
		}	// EnviaProjetoParaPLC

		#region CONTROL ARRAY Controls_Events

		/// <summary>
		/// Single shot: the timer stops itself before the blocking send, so it does not fire again.
		/// </summary>
		private void tmrInicioEnvia_Tick(Object sender, System.EventArgs e)
		{
			// Inicia envio do Projeto após 500ms para aparecer msgs e janela
			tmrInicioEnvia.Enabled = false;
			EnviaProjetoParaPLC();
		}	// tmrInicioEnvia_Tick

		private void cmdCancel_Click(Object sender, System.EventArgs e)
		{
			FinalizaForm();
		}	// cmdCancel_Click

		private void FrmEnviaPrgLadderKeyDown(Object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Return:
					FinalizaForm();
					break;	//Return: 
				case Keys.Escape:
					FinalizaForm();
					break;	//Escape: 
			}
		}	// FrmEnviaPrgLadderKeyDown

		private void frmEnviaPrgLadder_Activated(System.Object sender, System.EventArgs e)
		{
			GBL.frmOrig = this;
		}	// frmEnviaPrgLadder_Activated

		#endregion

	}	// Class frmEnviaPrgLadder
}	// NameSpace 
