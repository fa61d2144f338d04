/*
 * Holds two modal dialogs, a CPU model catalog, the IHM screen collection and the project file
 * reader and writer. The search/replace dialog scans every line of every ladder for CTT contacts
 * at an address and lists them. It can then rewrite them through the current ladder's RefCrz, and
 * the caller reads its result properties after it closes. cIhm and ArqPrj store their data as a
 * stream of Int16 command tags, each followed by that section's own data. ArqPrj.Salva writes the
 * whole project to a temporary file before it replaces the .PGL, and ArqPrj.Le dispatches on each
 * tag until ENDPRJ.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;

using GaltaNex.LADDERDEFS;
using GaltaNex.LADDER;
using GaltaNex.UTIL;

namespace GaltaNex.TALNELIA
{
    #region CLASSE FORM PROCURA TROCA CONTATO

    /// <summary>Summary description for FormProcTrocaContato.</summary>
	public class frmProcTrocaContato : System.Windows.Forms.Form
	{
		private TextEndrHexa txtEndrPesq;
		internal System.Windows.Forms.ListView lstAchados;
		private System.Windows.Forms.ColumnHeader ColumnHeader1;
		private System.Windows.Forms.ColumnHeader ColumnHeader2;
		private System.Windows.Forms.ColumnHeader ColumnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.Label lblEndrPesq;
		private TextEndrHexa txtEndrNovo;
		private System.Windows.Forms.Label lblEndrNovo;
		private System.Windows.Forms.Button cmdTroca;
		private System.Windows.Forms.CheckBox opcTrocaNANF;

		/// <summary>
		/// fsel becomes true only when the user picks a result row with Enter. ftroca becomes true
		/// only after a replacement changed at least one contact. Callers read both through fSel
		/// and fTroca once the dialog has closed.
		/// </summary>
		private bool fsel, ftroca;
		/// <summary>
		/// These are parsed back from the selected row's first three columns and mean something
		/// only when fsel is true.
		/// </summary>
		private int nladder, nlinha, npos;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// endr_proc only preloads the search field; no search runs until Enter is pressed in it or
        /// a replacement starts.
        /// </summary>
        public frmProcTrocaContato(int endr_proc)
		{
			InitializeComponent();
			InicializaFRM(endr_proc);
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
        /// <summary>Required method for Designer support - do not modify the contents of this method with the code editor.</summary>
        private void InitializeComponent()
		{
            this.components = new Container();
            this.lblEndrPesq = new Label();
            this.txtEndrPesq = new TextEndrHexa(components);
            this.lstAchados = new ListView();
            this.ColumnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.txtEndrNovo = new TextEndrHexa(components);
            this.lblEndrNovo = new Label();
            this.cmdTroca = new Button();
            this.opcTrocaNANF = new CheckBox();
            this.SuspendLayout();
            // 
            // lblEndrPesq
            // 
            this.lblEndrPesq.Location = new System.Drawing.Point(20, 16);
            this.lblEndrPesq.Name = "lblEndrPesq";
            this.lblEndrPesq.Size = new System.Drawing.Size(48, 20);
            this.lblEndrPesq.TabIndex = 0;
            this.lblEndrPesq.Text = "Endr.:";
            // 
            // txtEndrPesq
            // 
            this.txtEndrPesq.fMostraLetra = true;
            this.txtEndrPesq.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(0)));
            this.txtEndrPesq.Location = new System.Drawing.Point(72, 12);
            this.txtEndrPesq.Name = "txtEndrPesq";
            this.txtEndrPesq.Opcode = GaltaNex.LADDERDEFS.TOpCode.CTT;
            this.txtEndrPesq.Size = new System.Drawing.Size(52, 22);
            this.txtEndrPesq.TabIndex = 7;
            this.txtEndrPesq.Text = "?000";
            this.txtEndrPesq.ValHex = 0;
            this.txtEndrPesq.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEndrPesq_KeyDown);
            // 
            // lstAchados
            // 
            this.lstAchados.Columns.AddRange(new ColumnHeader[] {
																	this.ColumnHeader1,
																	this.ColumnHeader2,
																	this.ColumnHeader3,
																	this.columnHeader4});
            this.lstAchados.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(0)));
            this.lstAchados.FullRowSelect = true;
            this.lstAchados.GridLines = true;
            this.lstAchados.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lstAchados.HideSelection = false;
            this.lstAchados.Location = new System.Drawing.Point(20, 68);
            this.lstAchados.MultiSelect = false;
            this.lstAchados.Name = "lstAchados";
            this.lstAchados.Size = new System.Drawing.Size(368, 276);
            this.lstAchados.TabIndex = 25;
            this.lstAchados.View = View.Details;
            this.lstAchados.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstAchados_KeyDown);
            // 
            // columnHeader1
            // 
            this.ColumnHeader1.Text = "Ladder";
            this.ColumnHeader1.Width = 80;
            // 
            // columnHeader2
            // 
            this.ColumnHeader2.Text = "Linha";
            this.ColumnHeader2.TextAlign = HorizontalAlignment.Center;
            this.ColumnHeader2.Width = 80;
            // 
            // columnHeader3
            // 
            this.ColumnHeader3.Text = "Posição";
            this.ColumnHeader3.TextAlign = HorizontalAlignment.Center;
            this.ColumnHeader3.Width = 80;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Instrução";
            this.columnHeader4.Width = 120;
            // 
            // txtEndrNovo
            // 
            this.txtEndrNovo.fMostraLetra = true;
            this.txtEndrNovo.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(0)));
            this.txtEndrNovo.Location = new System.Drawing.Point(228, 12);
            this.txtEndrNovo.Name = "txtEndrNovo";
            this.txtEndrNovo.Opcode = GaltaNex.LADDERDEFS.TOpCode.CTT;
            this.txtEndrNovo.Size = new System.Drawing.Size(52, 22);
            this.txtEndrNovo.TabIndex = 27;
            this.txtEndrNovo.Text = "?000";
            this.txtEndrNovo.ValHex = 0;
            this.txtEndrNovo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEndrNovo_KeyDown);
            // 
            // lblEndrNovo
            // 
            this.lblEndrNovo.Location = new System.Drawing.Point(140, 16);
            this.lblEndrNovo.Name = "lblEndrNovo";
            this.lblEndrNovo.Size = new System.Drawing.Size(80, 20);
            this.lblEndrNovo.TabIndex = 26;
            this.lblEndrNovo.Text = "Endr. Novo:";
            // 
            // cmdTroca
            // 
            this.cmdTroca.Location = new System.Drawing.Point(328, 12);
            this.cmdTroca.Name = "cmdTroca";
            this.cmdTroca.Size = new System.Drawing.Size(72, 24);
            this.cmdTroca.TabIndex = 28;
            this.cmdTroca.Text = "Troca";
            this.cmdTroca.Click += new System.EventHandler(this.cmdTroca_Click);
            // 
            // opcTrocaNANF
            // 
            this.opcTrocaNANF.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(0)));
            this.opcTrocaNANF.Location = new System.Drawing.Point(140, 44);
            this.opcTrocaNANF.Name = "opcTrocaNANF";
            this.opcTrocaNANF.Size = new System.Drawing.Size(184, 16);
            this.opcTrocaNANF.TabIndex = 29;
            this.opcTrocaNANF.Text = "Troca Contato NA por NF";
            // 
            // frmProcTrocaContato
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
            this.ClientSize = new System.Drawing.Size(406, 355);
            this.Controls.AddRange(new Control[] {
															this.opcTrocaNANF,
															this.cmdTroca,
															this.txtEndrNovo,
															this.lblEndrNovo,
															this.lstAchados,
															this.txtEndrPesq,
															this.lblEndrPesq});
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProcTrocaContato";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Procura/Troca Contato";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmProc_KeyDown);
            this.Activated += new System.EventHandler(this.frmProcTrocaContato_Activated);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Read-only results for the caller after the dialog closes.
        /// </summary>
        public bool fSel { get { return fsel; } }
		public bool fTroca { get { return ftroca; } }
		public int nLadder { get { return nladder; } }
		public int nLinha { get { return nlinha; } }
		public int nPos { get { return npos; } }

		private void InicializaFRM(int endr_proc)
		{
			txtEndrPesq.ValHex = endr_proc;
			fsel = false;
			ftroca = false;
		}

		/// <summary>
		/// Rebuilds the hit list from scratch. For ladder index i and line j, RefCrz of
		/// GBL.Prj.Ladder is given ldr explicitly and returns the number of CTT matches, filling
		/// Pos and Instr as parallel lists.
		/// </summary>
		private void ProcuraContato()
		{
			ArrayList Pos, Instr;
			int endr_pesq = txtEndrPesq.ValHex;
 
			lstAchados.Items.Clear();
			for (int i=0;i<GBL.Prj.Ladders.Count;i++)
			{
				Ladder ldr = GBL.Prj.GetLadder(i);
				for(int j=0;j<ldr.NumLinhas;j++)
				{
					Pos = null; Instr=null;
					int nret = GBL.Prj.Ladder.RefCrz.ProcPosEndrLinha(TOpCode.CTT,ldr,j,endr_pesq, out Pos, out Instr);
					// Pos[k] and Instr[k] describe the same match, so k indexes both.
					if (nret>0)
					{
						for(int k=0;k<nret;k++)
						{
							int pos = (int) Pos[k];
							ObjInstr obj = (ObjInstr) Instr[k];
							ListViewItem itm;
							// Column order is ladder index, line, position, then instruction name;
							// lstAchados_KeyDown parses the first three back by index.
							itm = new ListViewItem(i.ToString());
							itm.SubItems.Add(j.ToString());
							itm.SubItems.Add(pos.ToString());
							itm.SubItems.Add(InstrGeral.NomeInstr(obj));
							lstAchados.Items.Add(itm);
						}
					}
				}
			}
			// Selecting the first hit and focusing the list lets a single Enter pick it right
			// away.
			if (lstAchados.Items.Count>0)
			{	lstAchados.Items[0].Selected=true;
				lstAchados.Focus();
			}
		}

		/// <summary>
		/// Reads both addresses and the checkbox first, then reruns the search so the list shows
		/// the contacts that will be affected. With the NA/NF option the new address is ignored and
		/// TrocaNANFLinha is used instead.
		/// </summary>
		private void VerifTrocaContato()
		{
			int ender_velho = txtEndrPesq.ValHex;
			int ender_novo = txtEndrNovo.ValHex;
			bool fopcNFNA = opcTrocaNANF.Checked;
			
			ProcuraContato();
			// Lets the refreshed list paint before the modal confirmation box blocks the UI
			// thread.
			System.Windows.Forms.Application.DoEvents();
			string msg = "Deseja Realmente trocar " + txtEndrPesq.Text + " ";
			if(fopcNFNA) msg += "de Contatos NA para NF e vice-versa ?";
			else msg += "por " + txtEndrNovo.Text +" ? " ;

			bool ok = GBL.Msg.MostraMsgOkCancel(msg);
			// A cancel returns here before any ladder is touched, so ftroca and the project flag
			// stay as they were.
			if(!ok) return;
			int nt=0;
			for (int i=0;i<GBL.Prj.Ladders.Count;i++)
			{
				Ladder ldr = GBL.Prj.GetLadder(i);
				for(int j=0;j<ldr.NumLinhas;j++)
				{
					int r=0;
					if(fopcNFNA)
						r = GBL.Prj.Ladder.RefCrz.TrocaNANFLinha(ldr,j,ender_velho);
					else
						r = GBL.Prj.Ladder.RefCrz.TrocaEndrLinhaContato(ldr,j,ender_velho,ender_novo);
					// nt sums the per-line change counts over all ladders; for example 2 lines
					// with 3 and 1 changes give 4.
					nt+=r;
				}
			}
			// The project is marked altered and ftroca set only when something changed; a total of
			// zero just reports that nothing was found.
			if(nt>0)
			{
				GBL.Msg.MostraMsgOk("Foram Trocados " + nt +" contatos !");
				GBL.Prj.fAlterado = true;
				ftroca = true;
			}
			else
				GBL.Msg.MostraMsgOk("Não foi achado nenhum contato !");
		}

		/// <summary>
		/// Enter runs the search and moves on to the new-address field; every other key is ignored
		/// here.
		/// </summary>
		private void txtEndrPesq_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys k = e.KeyCode;
			if(k!=Keys.Return) return;
			ProcuraContato();
			txtEndrNovo.Focus();
		}

		/// <summary>
		/// KeyPreview is true, so Escape closes the dialog from any control, leaving fsel false.
		/// </summary>
		private void frmProc_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys k = e.KeyCode;
			if(k!=Keys.Escape) return;
			Close();
		}

		/// <summary>
		/// Returns the first selected index, or -1 when nothing is selected; MultiSelect is off, so
		/// at most one index exists.
		/// </summary>
		private int IndiceSel()
		{
			ListView.SelectedIndexCollection sidx = lstAchados.SelectedIndices;
			if(sidx.Count>0)
			{	
                return sidx[0];
			}
			else
				return -1;
		}

		/// <summary>
		/// Enter on a row copies its ladder, line and position back into the result fields through
		/// Conv.CInt, sets fsel and closes. An empty list or no selection leaves everything
		/// unchanged.
		/// </summary>
		private void lstAchados_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(lstAchados.Items.Count==0) return;
			int i;
			Keys k = e.KeyCode;
			if(k!=Keys.Return) return;

			i = IndiceSel();
			if(i<0) return;
			nladder = Conv.CInt(lstAchados.Items[i].SubItems[0].Text);
			nlinha = Conv.CInt(lstAchados.Items[i].SubItems[1].Text);
			npos = Conv.CInt(lstAchados.Items[i].SubItems[2].Text);
			fsel = true;
			Close();
		}

		/// <summary>
		/// Registers this form as GBL.frmOrig on every activation.
		/// </summary>
		private void frmProcTrocaContato_Activated(object sender, System.EventArgs e)
		{
			GBL.frmOrig = this;
		}

		/// <summary>
		/// Enter only moves focus to the Troca button; the replacement itself starts from
		/// cmdTroca_Click.
		/// </summary>
		private void txtEndrNovo_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys k = e.KeyCode;
			if(k!=Keys.Return) return;
			cmdTroca.Focus();
		}

		private void cmdTroca_Click(object sender, System.EventArgs e)
		{
			VerifTrocaContato();
		}


	}
    #endregion

    #region CLASSE FORM ENTRA DADOS

    /// <summary>Summary description for EntraDados.</summary>
	public class frmEntraDados : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.TextBox txtEntraDado;
		private System.Windows.Forms.Label lblMensagem;

		/// <summary>
		/// True only when the dialog closed through Enter or the Ok button; Escape or the window
		/// close box leave it false.
		/// </summary>
		private bool fok;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// mensagem fills the prompt label and entradado pre-fills the editable text.
		/// </summary>
		public frmEntraDados(string mensagem, string entradado)
		{
			InitializeComponent();
			InicializaFRM(mensagem,entradado);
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
		#region Grafica

		#region Windows Form Designer generated code
		/// <summary>Required method for Designer support - do not modify the contents of this method with the code editor.</summary>
		private void InitializeComponent()
		{
			this.cmdOK = new System.Windows.Forms.Button();
			this.txtEntraDado = new System.Windows.Forms.TextBox();
			this.lblMensagem = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// cmdOK
			// 
			this.cmdOK.Location = new System.Drawing.Point(116, 120);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(50, 24);
			this.cmdOK.TabIndex = 5;
			this.cmdOK.Text = "Ok";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// txtEntraDado
			// 
			this.txtEntraDado.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtEntraDado.Location = new System.Drawing.Point(32, 84);
			this.txtEntraDado.Name = "txtEntraDado";
			this.txtEntraDado.Size = new System.Drawing.Size(230, 23);
			this.txtEntraDado.TabIndex = 4;
			this.txtEntraDado.Text = "xx";
			this.txtEntraDado.TextAlign = HorizontalAlignment.Center;
			// 
			// lblMensagem
			// 
			this.lblMensagem.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblMensagem.Location = new System.Drawing.Point(28, 12);
			this.lblMensagem.Name = "lblMensagem";
			this.lblMensagem.Size = new System.Drawing.Size(236, 44);
			this.lblMensagem.TabIndex = 3;
			this.lblMensagem.Text = "xx";
			this.lblMensagem.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// frmEntraDados
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.ClientSize = new System.Drawing.Size(292, 151);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																	this.cmdOK,
																																	this.txtEntraDado,
																																	this.lblMensagem});
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEntraDados";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Entra Dados";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EntraDados_KeyDown);
			this.Activated += new System.EventHandler(this.frmEntraDados_Activated);
			this.ResumeLayout(false);
		}
		#endregion

		#endregion
		
		private void InicializaFRM(string mensagem,string entradado)
		{
			lblMensagem.Text = mensagem;
			txtEntraDado.Text = entradado;
			fok = false;
			txtEntraDado.Focus();
		}

		/// <summary>
		/// EntraDado returns whatever is in the text box even after a cancel, so callers check fOK
		/// first.
		/// </summary>
		public bool fOK { get { return fok; } }
		public string EntraDado { get { return txtEntraDado.Text; } }

		/// <summary>
		/// With KeyPreview set, Enter confirms and Escape cancels from any control on the form.
		/// </summary>
		private void EntraDados_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Return:
					fok=true;
					Close();
					break;
				case Keys.Escape:
					Close();
					break;
			}
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			fok = true;
			Close();
		}

		private void frmEntraDados_Activated(object sender, System.EventArgs e)
		{
			GBL.frmOrig = this;		
		}


    #endregion

    }

    #region CLASSE MODELOS CPU

    /// <summary>
    /// Catalog of CPU models kept in CollectionBase's list; rng is a working range that InitModCPU
    /// fills before adding models.
    /// </summary>
    public class clsModelosCPU : System.Collections.CollectionBase
    {
        private RangeEndr rng;

        public clsModelosCPU()
        {
            InitModCPU();
        }

        /// <summary>
        /// Default map: ED 0-127, SD 128-255, BT 256-319, INTERNO 320-1023 and LED 528-591, which
        /// lies inside the INTERNO span. The extra addresses sit near the top of 0-32767, with
        /// EndrEEPROM at 32767.
        /// </summary>
        private void ValRngDefault()
        {
            rng.ED_Ini  = 0;
            rng.ED_Fim  = 127;
            rng.SD_Ini  = 128;
            rng.SD_Fim  = 255;
            rng.BT_Ini  = 256;
            rng.BT_Fim  = 319;
            rng.LED_Ini = 528;
            rng.LED_Fim = 591;
            rng.INTERNO_Ini = 320;
            rng.INTERNO_Fim = 1023;

            // ADD EXTRAS
            rng.EndrModCPU = 32766;
            rng.EndrBaudRate = 32765;
            rng.EndrEEPROM = 32767;
            rng.EndrHabProg = 32748;
        }

        /// <summary>
        /// Every range here falls inside 256-511, and BT is 0 to 0. The extra addresses sit just
        /// under 2048, with EndrEEPROM at 2047.
        /// </summary>
        private void ValRngDalrolio()
        {
            rng.ED_Ini  = 256;
            rng.ED_Fim  = 279;
            rng.SD_Ini  = 288;
            rng.SD_Fim  = 303;
            rng.BT_Ini  = 0;
            rng.BT_Fim  = 0;
            rng.LED_Ini = 280;
            rng.LED_Fim = 287;
            rng.INTERNO_Ini = 304;
            rng.INTERNO_Fim = 511;

            // ADD EXTRAS
            rng.EndrModCPU = 2046;
            rng.EndrBaudRate = 2045;
            rng.EndrEEPROM = 2047;
            rng.EndrHabProg = 2028;
        }

        /// <summary>
        /// Each model gets the range in rng at the time of its Add. The default ranges are set
        /// before the first six models and the Dalrolio ranges just before the last one, so this
        /// call order matters.
        /// </summary>
        public void InitModCPU()
        {
            // ATENCAO: ordem de declaracao = ordem apresentacao IHM (frmconfigcpu)
            List.Clear();
            // List.Clear above lets InitModCPU be run again without duplicating models.
            ValRngDefault();
            List.Add(new cModeloCPU(cModeloCPU.TCodModeloCPU.GENERICO, "Genérico", true, 32768, 35584, 65535, rng));
            List.Add(new cModeloCPU(cModeloCPU.TCodModeloCPU.S3000, "S3000", false, 32768, 65535, 35840, rng));
            List.Add(new cModeloCPU(cModeloCPU.TCodModeloCPU.MD28DISP, "MD28 Display", false, 32768, 0, 65535, rng));
            List.Add(new cModeloCPU(cModeloCPU.TCodModeloCPU.MD28LCD, "MD28 LCD", true, 32768, 35584, 65535, rng));
            List.Add(new cModeloCPU(cModeloCPU.TCodModeloCPU.CORTESOLDA, "Corte & Solda", true, 32768, 35840, 65535, rng));
            List.Add(new cModeloCPU(cModeloCPU.TCodModeloCPU.MD30, "MD30", true, 32768, 35840, 65535, rng));
            // Dalrolio rng
            ValRngDalrolio();
            List.Add(new cModeloCPU(cModeloCPU.TCodModeloCPU.DALROLIO, "DALROLIO", false, 512, 0, 65535, rng));
        }

        /// <summary>
        /// Linear search that returns the first model whose Codigo matches, or "??" when none does.
        /// </summary>
        public string GetNome(cModeloCPU.TCodModeloCPU codmodCPU)
        {
            foreach (cModeloCPU mod in List)
                if (mod.Codigo == codmodCPU)
                    return mod.Nome;

            return "??";
        }

        /// <summary>
        /// Returns null for an unknown code, so callers must check before using the model.
        /// </summary>
        public cModeloCPU GetModelo(cModeloCPU.TCodModeloCPU codmodCPU)
        {
            foreach (cModeloCPU mod in List)
                if (mod.Codigo == codmodCPU)
                    return mod;

            return null;
        }
    }
    #endregion

    #region CLASSE IHM
    
    /// <summary>
    /// Collection of Tela screens plus the IHM model code and password; falterado is the dirty flag
    /// that edits set and that Inicializa and LePrj reset.
    /// </summary>
    public class cIhm : System.Collections.CollectionBase
    {
        private clsModeloIHM.TCodModeloIHM codmodelo;
        private clsModeloIHM modelo;
        private int senha;

        private bool falterado;

        public cIhm()
        {
            falterado = false;
            senha = 0;
        }

        /// <summary>
        /// The setter acts only on a real change. It then looks the model up in Projeto.ModelosIHM
        /// and marks the IHM altered; assigning the same code leaves modelo as it was.
        /// </summary>
        public clsModeloIHM.TCodModeloIHM CodModelo
        {
            get
            {
                return codmodelo;
            }
            set
            {
                if (value != codmodelo)
                {
                    codmodelo = value;
                    modelo = Projeto.ModelosIHM.GetModelo(value);
                    // atualiza flag alterado
                    falterado = true;
                }
            }
        }

        public clsModeloIHM Modelo { get { return modelo; } }

        /// <summary>
        /// Needs modelo to be set through CodModelo or Inicializa; a model of 2 lines by 20 columns
        /// gives 40.
        /// </summary>
        public int NumMaxCarac { get { return modelo.NumLin * modelo.NumCol; } }

        public int NumTelas
        {
            get
            {
                return List.Count;
            }
        }

        /// <summary>
        /// Like CodModelo, only a changed value marks the IHM altered.
        /// </summary>
        public int Senha
        {
            get
            {
                return senha;
            }
            set
            {
                if (value != senha)
                {
                    senha = value;
                    // atualiza flag alterado
                    falterado = true;
                }
            }
        }

        /// <summary>
        /// Reading this also asks every screen; one altered Tela latches falterado true, and it
        /// stays true until Inicializa or LePrj clear it.
        /// </summary>
        public bool fAlterado
        {
            get
            {
                if (VerifTelaAlterado() == true) falterado = true;
                return falterado;
            }
        }

        /// <summary>
        /// Resets to a single presentation screen. modelo is fetched again explicitly because the
        /// CodModelo setter skips the lookup when the code is already FR003. The flag is cleared
        /// last, after AddTela and the setter have both set it.
        /// </summary>
        public void Inicializa()
        {
            Clear();
            // cria 1a. tela
            CodModelo = clsModeloIHM.TCodModeloIHM.FR003;
            modelo = Projeto.ModelosIHM.GetModelo(CodModelo);
            AddTela(new Tela(modelo, Tela.TTipoTela.Apresentacao, "Apresentação"));
            falterado = false;
        }

        private bool VerifTelaAlterado()
        {
            foreach (Tela tela in List)
                if (tela.fAlterado)
                    return true;

            return false;
        }

        /// <summary>
        /// posins must be between 0 and NumTelas, or the underlying list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void InsertTela(Tela tela, int posins)
        {
            List.Insert(posins, tela);
            falterado = true;
        }

        public void AddTela(Tela tela)
        {
            List.Add(tela);
            falterado = true;
        }

        public Tela GetTela(int posTela)
        {
            return (Tela) List[posTela];
        }

        public void DeletaTela(int posdel)
        {
            RemoveAt(posdel);
            falterado = true;
        }

        /// <summary>
        /// Tags written as Int16 in front of each IHM section.
        /// </summary>
        public enum TCmdPrj : short
        { TELA = 1, CODMODELO = 2, SENHA = 3, ENDCMDPRJ = 999 }

        /// <summary>
        /// Writes CODMODELO and the code, then a TELA tag and the data for each screen, then SENHA
        /// and ENDCMDPRJ. Senha is cast to short, so 40000 would be read back as -25536. Exceptions
        /// from the writer propagate to the caller.
        /// </summary>
        public bool SalvaPrj(BinaryWriter wr)
        {
            wr.Write((short)TCmdPrj.CODMODELO);
            wr.Write((short)codmodelo);
            foreach (Tela tela in List)
            {
                wr.Write((short)TCmdPrj.TELA);
                tela.SalvaPrj(wr);
            }
            wr.Write((short)TCmdPrj.SENHA);
            wr.Write((short)senha);
            wr.Write((short)TCmdPrj.ENDCMDPRJ);
            return true;
        }

        /// <summary>
        /// Reads tags until ENDPRJ. CODMODELO goes through the property so modelo is looked up, and
        /// each TELA is built with the current modelo, so the model tag must come before screens,
        /// as SalvaPrj writes it. A failing screen or an unknown tag returns false at once.
        /// </summary>
        public bool LePrj(BinaryReader rd)
        {
            Clear();
            Tela tela;
            bool fendprjcmd;
            fendprjcmd = false;
            // le codigo comando
            do
            {
                TCmdPrj cmdprj = (TCmdPrj)rd.ReadInt16();
                switch (cmdprj)
                {
                    case TCmdPrj.CODMODELO:
                        CodModelo = (clsModeloIHM.TCodModeloIHM)rd.ReadInt16();
                        break;
                    case TCmdPrj.TELA:
                        tela = new Tela(modelo);
                        if (tela.LePrj(rd))
                            AddTela(tela);
                        else
                            return false;
                        break;
                    case TCmdPrj.SENHA:
                        // Assigned to the field directly, so the password does not mark the IHM
                        // altered.
                        senha = rd.ReadInt16();
                        break;
                    case TCmdPrj.ENDCMDPRJ:
                        fendprjcmd = true;
                        break;
                    default:
                        GBL.Msg.MostraMsgOk("Comando PRJ Desconhecido em IHM");
                        return false;
                }
            } while (!fendprjcmd);

            // Clears the flag that AddTela and the CodModelo setter set while loading.
            falterado = false;
            return true;
        }
    }

    #endregion

    #region CLASSE ARQUIVO PROJETO
    
    /// <summary>
    /// Summary description for ArqPrj.
    /// </summary>
    public class ArqPrj
    {
        /// <summary>
        /// BGIPRJ must be the first tag in a file, ENDPRJ ends it, and every other tag introduces
        /// the section read by the matching LePrj.
        /// </summary>
        public enum TCmd : short
        {
            BGIPRJ = 1967, HEADER = 10, LADDER = 100, CFGPLC = 200, CMTCTTOUT = 300, CMTTMRCTD = 301, CMTSEL = 302,
            CMTINA = 303, CMTOUTA = 304, CMTJMPCALL = 305, CMTREG = 306, CMTMEMCOM = 307, IHM = 400, CPU = 500,
            COMMREDE = 600, ENDPRJ = 9999
        }

        public const int VERSAOPRJ = 2;

        /// <summary>
        /// Static counter that gives successive saves in one session different temp names:
        /// temp0.PGL, then temp1.PGL.
        /// </summary>
        static int cont_temp; // contador para gravar temporario

        /// <summary>
        /// With ferr true the project is written under the name PRJERR instead of GBL.Prj.Nome.
        /// With Nome X and cont_temp 0 it writes dir\temp0.PGL, copies dir\X.PGL to dir\X_bak.PGL,
        /// copies the temp file over dir\X.PGL and deletes the temp file. msgErro names the current
        /// step so a failure reports where it stopped.
        /// </summary>
        public static void Salva(bool fmostramsgfinal, bool ferr)
        {
            string nm;

            if (ferr)
                nm = "PRJERR";
            else
                nm = GBL.Prj.Nome;

            string nt = GBL.Prj.Opcoes.DiretorioProjeto + @"\temp" + cont_temp + ".PGL";
            cont_temp++;

            string narq = GBL.Prj.Opcoes.DiretorioProjeto + @"\" + nm + ".PGL";
            string nbak = GBL.Prj.Opcoes.DiretorioProjeto + @"\" + nm + "_bak.PGL";

            // grava temporario, com mensagem de erro
            string msgErro = "";
            bool fgravaArqTemp = false;

            FileStream f=null;
            BinaryWriter wr=null;

            try
            {
                // INICIO Arquivo Projeto
                f = new FileStream(nt, FileMode.Create);
                wr = new BinaryWriter(f);
                fgravaArqTemp = true;

                GBL.Log.Msg = "Salvando Arquivo " + nt + "...";

                msgErro = "inicio arq PGL";
                // Le rejects a file whose first tag is not BGIPRJ; the other sections are
                // dispatched by tag, so Le does not depend on their order.
                wr.Write((short)TCmd.BGIPRJ);

                msgErro = "salva header";
                // HEADER DO PROJETO
                wr.Write((short)TCmd.HEADER);
                GBL.Prj.HdrPrj.SalvaPrj(wr);

                msgErro = "salva configplc";
                // CONFIG PLC
                wr.Write((short)TCmd.CFGPLC);
                GBL.Prj.CfgPLC.SalvaPrj(wr);

                // LADDER DO PROJETO
                msgErro = "salva ladders";
                // One LADDER tag per ladder; Le rebuilds them in this order and makes the first
                // one the current ladder.
                foreach (Ladder ldr in GBL.Prj.Ladders)
                {
                    wr.Write((short)TCmd.LADDER);
                    ldr.SalvaPrj(wr);
                }

                msgErro = "salva comentarios";
                wr.Write((short)TCmd.CMTCTTOUT);
                GBL.Prj.ListComentCTTOUT.SalvaPrj(wr);
                wr.Write((short)TCmd.CMTTMRCTD);
                GBL.Prj.ListComentTMRCTD.SalvaPrj(wr);
                wr.Write((short)TCmd.CMTSEL);
                GBL.Prj.ListComentSEL.SalvaPrj(wr);
                wr.Write((short)TCmd.CMTINA);
                GBL.Prj.ListComentINA.SalvaPrj(wr);
                wr.Write((short)TCmd.CMTOUTA);
                GBL.Prj.ListComentOUTA.SalvaPrj(wr);
                wr.Write((short)TCmd.CMTJMPCALL);
                GBL.Prj.ListComentJMPCALL.SalvaPrj(wr);
                wr.Write((short)TCmd.CMTREG);
                GBL.Prj.ListComentREG.SalvaPrj(wr);
                wr.Write((short)TCmd.CMTMEMCOM);
                GBL.Prj.ListComentMEMCOM.SalvaPrj(wr);

                // IHM
                msgErro = "salva ihm";
                wr.Write((short)TCmd.IHM);
                GBL.Prj.Ihm.SalvaPrj(wr);

                msgErro = "salva cpu";
                wr.Write((short)TCmd.CPU);
                GBL.Prj.Cpu.SalvaPrj(wr);

                msgErro = "salva commrede";
                // COMMREDE
                wr.Write((short)TCmd.COMMREDE);
                GBL.Prj.ListCommRede.SalvaPrj(wr);

                msgErro = "fim do arq PGL";
                // FIM PROJETO
                wr.Write((short)TCmd.ENDPRJ);

                // The writer and stream are closed before the copies so the temp file is complete
                // on disk.
                wr.Close();
                f.Close();

                if (System.IO.File.Exists(narq))
                {
                    msgErro = "Executando Backup...";
                    System.IO.File.Copy(narq, nbak, true);
                }

                msgErro = "Renomeando Temporário...";
                System.IO.File.Copy(nt, narq, true);

                msgErro = "Deletando temporário...";
                System.IO.File.Delete(nt);
                // FIM   Arquivo Projeto
            }
            catch (Exception e)
            {
                // fgravaArqTemp is set only after the writer exists, so the catch closes streams
                // only when they were opened. A failure before the copy step leaves the existing
                // .PGL as it was.
                if (fgravaArqTemp)
                {
                    wr.Close();
                    f.Close();						
                }
                GBL.Msg.MostraErro("Salva PGL - " + msgErro, e);
                // Returning here skips clearing fAlterado, so the project stays marked as altered
                // after a failed save.
                return;
            }
            
            wr = null;
            f = null;

            GBL.Prj.fAlterado = false;

            if (fmostramsgfinal)
                GBL.Msg.MostraMsgOk("Projeto Salvo !");

        }

        /// <summary>
        /// The file is opened before the try, so a missing or locked file throws to the caller
        /// instead of showing the message.
        /// </summary>
        public static bool Le()
        {
            // INICIO Arquivo Projeto
            string narq = GBL.Prj.Opcoes.DiretorioProjeto + @"\" + GBL.Prj.Nome + ".PGL";

            FileStream f = new FileStream(narq, FileMode.Open);
            BinaryReader rd = new BinaryReader(f);

            // Ladders are cleared up front; every other section is overwritten by its own LePrj.
            GBL.Prj.Ladders.Clear();
            
            TCmd cmd;
            bool fendprj = false;
            bool lerok;
            try
            {
                GBL.Log.Msg = "Lendo Arquivo PGL: " + narq + " ...";

                // le codigo comando
                cmd = (TCmd)rd.ReadInt16();
                if (cmd != TCmd.BGIPRJ)
                {
                    GBL.Prj.fOK = false;
                    GBL.Msg.MostraMsgOk("Este não é um Arquivo PGL válido...");
                    return false;
                }

                // Loops until ENDPRJ or until a section's LePrj returns false; an unknown tag
                // aborts at once.
                do
                {
                    // le codigo comando
                    cmd = (TCmd)rd.ReadInt16();
                    switch (cmd)
                    {
                        case TCmd.LADDER:
                            // The ladder is added before its LePrj runs, so one that fails to load
                            // still stays in the list.
                            Ladder ldr = new Ladder(0);
                            GBL.Prj.Ladders.Add(ldr);
                            lerok = ldr.LePrj(rd);
                            break;
                        case TCmd.HEADER:
                            lerok = GBL.Prj.HdrPrj.LePrj(rd);
                            break;
                        case TCmd.CFGPLC:
                            lerok = GBL.Prj.CfgPLC.LePrj(rd);
                            break;
                        case TCmd.CMTCTTOUT:
                            lerok = GBL.Prj.ListComentCTTOUT.LePrj(rd);
                            break;
                        case TCmd.CMTTMRCTD:
                            lerok = GBL.Prj.ListComentTMRCTD.LePrj(rd);
                            break;
                        case TCmd.CMTSEL:
                            lerok = GBL.Prj.ListComentSEL.LePrj(rd);
                            break;
                        case TCmd.CMTINA:
                            lerok = GBL.Prj.ListComentINA.LePrj(rd);
                            break;
                        case TCmd.CMTOUTA:
                            lerok = GBL.Prj.ListComentOUTA.LePrj(rd);
                            break;
                        case TCmd.CMTJMPCALL:
                            lerok = GBL.Prj.ListComentJMPCALL.LePrj(rd);
                            break;
                        case TCmd.CMTREG:
                            lerok = GBL.Prj.ListComentREG.LePrj(rd);
                            break;
                        case TCmd.CMTMEMCOM:
                            lerok = GBL.Prj.ListComentMEMCOM.LePrj(rd);
                            break;
                        case TCmd.IHM:
                            lerok = GBL.Prj.Ihm.LePrj(rd);
                            break; 
                        case TCmd.CPU:
                            lerok = GBL.Prj.Cpu.LePrj(rd);
                            break;
                        case TCmd.COMMREDE:
                            lerok = GBL.Prj.ListCommRede.LePrj(rd);
                            break;
                        case TCmd.ENDPRJ:
                            lerok = true;
                            fendprj = true;
                            break;
                        default:
                            GBL.Prj.fOK = false;
                            GBL.Msg.MostraMsgOk("Comando PRJ desconhecido[" + cmd + "].");
                            return false;
                    }

                } while (!(fendprj | !lerok));

                // Runs even when the loop ended on a failed section. A file without any LADDER
                // section makes this index throw, which the catch reports as an invalid file.
                GBL.Prj.Ladder = (Ladder)GBL.Prj.Ladders[0];
                GBL.Prj.Ladder.ComentCTTOUT = GBL.Prj.ListComentCTTOUT;
                GBL.Prj.Ladder.Inicializa(GBL.Prj.CfgPLC.Range);
                // FIM   Arquivo Projeto
            }
            catch (Exception e)
            {
                GBL.Prj.fOK = false;
                GBL.Msg.MostraMsgOk("Este não é um Arquivo PGL válido...Erro: " + e.Message);
                return false;
            }
            finally
            {
                // Runs on every exit from the try, including the early returns, so both reader and
                // stream are always closed.
                rd.Close();
                f.Close();
            }
            // lerok is false here only when a section read returned false and ended the loop.
            if (lerok)
                return true;
            else
                return false;
        }
    }
    #endregion
}
