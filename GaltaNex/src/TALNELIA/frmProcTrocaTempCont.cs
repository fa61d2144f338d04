/*
 * Dialog that finds timer and counter instructions using a given address across all ladders of the
 * loaded project, and replaces that address with a new one. ProcuraTempCont fills the result list
 * through the current ladder's search helper, filtered by the two check boxes. VerifTrocaContato
 * runs the search again, asks for confirmation and then does the replacement line by line. The
 * keyboard drives the flow: Return moves from the search box to the new address to the Troca
 * button, Return on a result records its place and closes, and Escape closes. The caller reads
 * fSel, fTroca and the indexes after closing.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using GaltaNex.UTIL;
using GaltaNex.LADDERDEFS;
using GaltaNex.LADDER;


namespace GaltaNex.TALNELIA
{
	//---------------------------------------------------------------
	// [Descrição]
	//    Class frmProcTrocaTempCont
	//    Classe que trata do form de procura/troca de temporizadores e contadores
	// [Data & Hora]
	//    20/05/2005   10:00
	//---------------------------------------------------------------
	public class frmProcTrocaTempCont : Form
    {
        internal ListView lstAchados;
        private ColumnHeader ColumnHeader1;
        private ColumnHeader ColumnHeader2;
        private ColumnHeader ColumnHeader3;
        private ColumnHeader columnHeader4;
        private Label lblEndrPesq;
        private Label lblEndrNovo;
        private Button cmdTroca;
        private CheckBox opcTemp;
        private CheckBox opcCont;
        private TextBox txtEndrPesq;
        private TextBox txtEndrNovo;
        /// <summary>
        /// Variável de designer necessária.
        /// </summary>
        private System.ComponentModel.IContainer components;
        //---------------------------------------------------------------
		//   Declarações
		//---------------------------------------------------------------
		private bool fsel;
        /// <summary>
        /// Set only when at least one replacement was made, so the caller knows the ladders
        /// changed.
        /// </summary>
        private bool ftroca;
		/// <summary>
		/// Filled from the selected row only when fsel becomes true; otherwise they keep their
		/// default of 0.
		/// </summary>
		private int nladder, nlinha, npos;

		public frmProcTrocaTempCont(int endr_proc)
        {
            //
            // Necessária para dar suporte ao Windows Form Designer
            //
            InitializeComponent();

			InicializaFRM(endr_proc);
		}

        /// <summary>
        /// Limpar os recursos que estão sendo usados.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // components is not assigned in InitializeComponent, so the null check keeps
                // Dispose from failing.
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.lblEndrPesq = new System.Windows.Forms.Label();
            this.lstAchados = new System.Windows.Forms.ListView();
            this.ColumnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.lblEndrNovo = new System.Windows.Forms.Label();
            this.cmdTroca = new System.Windows.Forms.Button();
            this.txtEndrPesq = new System.Windows.Forms.TextBox();
            this.opcTemp = new System.Windows.Forms.CheckBox();
            this.opcCont = new System.Windows.Forms.CheckBox();
            this.txtEndrNovo = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblEndrPesq
            // 
            this.lblEndrPesq.Location = new System.Drawing.Point(20, 60);
            this.lblEndrPesq.Name = "lblEndrPesq";
            this.lblEndrPesq.Size = new System.Drawing.Size(48, 20);
            this.lblEndrPesq.TabIndex = 0;
            this.lblEndrPesq.Text = "Endr.:";
            // 
            // lstAchados
            // 
            this.lstAchados.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                          this.ColumnHeader1,
                                                                                          this.ColumnHeader2,
                                                                                          this.ColumnHeader3,
                                                                                          this.columnHeader4});
            this.lstAchados.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lstAchados.FullRowSelect = true;
            this.lstAchados.GridLines = true;
            this.lstAchados.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstAchados.HideSelection = false;
            this.lstAchados.Location = new System.Drawing.Point(8, 96);
            this.lstAchados.MultiSelect = false;
            this.lstAchados.Name = "lstAchados";
            this.lstAchados.Size = new System.Drawing.Size(368, 276);
            this.lstAchados.TabIndex = 25;
            this.lstAchados.View = System.Windows.Forms.View.Details;
            this.lstAchados.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstAchados_KeyDown);
            // 
            // ColumnHeader1
            // 
            this.ColumnHeader1.Text = "Ladder";
            this.ColumnHeader1.Width = 80;
            // 
            // ColumnHeader2
            // 
            this.ColumnHeader2.Text = "Linha";
            this.ColumnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ColumnHeader2.Width = 80;
            // 
            // ColumnHeader3
            // 
            this.ColumnHeader3.Text = "Posição";
            this.ColumnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ColumnHeader3.Width = 80;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Instrução";
            this.columnHeader4.Width = 120;
            // 
            // lblEndrNovo
            // 
            this.lblEndrNovo.Location = new System.Drawing.Point(124, 60);
            this.lblEndrNovo.Name = "lblEndrNovo";
            this.lblEndrNovo.Size = new System.Drawing.Size(80, 20);
            this.lblEndrNovo.TabIndex = 26;
            this.lblEndrNovo.Text = "Endr. Novo:";
            // 
            // cmdTroca
            // 
            this.cmdTroca.Location = new System.Drawing.Point(300, 64);
            this.cmdTroca.Name = "cmdTroca";
            this.cmdTroca.Size = new System.Drawing.Size(72, 24);
            this.cmdTroca.TabIndex = 28;
            this.cmdTroca.Text = "Troca";
            this.cmdTroca.Click += new System.EventHandler(this.cmdTroca_Click);
            // 
            // txtEndrPesq
            // 
            this.txtEndrPesq.Location = new System.Drawing.Point(68, 60);
            this.txtEndrPesq.Name = "txtEndrPesq";
            this.txtEndrPesq.Size = new System.Drawing.Size(32, 21);
            this.txtEndrPesq.TabIndex = 29;
            this.txtEndrPesq.Text = "00";
            this.txtEndrPesq.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtEndrPesq.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEndrPesq_KeyDown);
            // 
            // opcTemp
            // 
            this.opcTemp.Location = new System.Drawing.Point(24, 8);
            this.opcTemp.Name = "opcTemp";
            this.opcTemp.Size = new System.Drawing.Size(132, 16);
            this.opcTemp.TabIndex = 30;
            this.opcTemp.Text = "Temporizadores";
            // 
            // opcCont
            // 
            this.opcCont.Location = new System.Drawing.Point(24, 32);
            this.opcCont.Name = "opcCont";
            this.opcCont.Size = new System.Drawing.Size(132, 16);
            this.opcCont.TabIndex = 31;
            this.opcCont.Text = "Contadores";
            // 
            // txtEndrNovo
            // 
            this.txtEndrNovo.Location = new System.Drawing.Point(208, 60);
            this.txtEndrNovo.Name = "txtEndrNovo";
            this.txtEndrNovo.Size = new System.Drawing.Size(32, 21);
            this.txtEndrNovo.TabIndex = 32;
            this.txtEndrNovo.Text = "00";
            this.txtEndrNovo.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtEndrNovo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEndrNovo_KeyDown);
            // 
            // frmProcTrocaTempCont
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
            this.ClientSize = new System.Drawing.Size(382, 383);
            this.Controls.Add(this.txtEndrNovo);
            this.Controls.Add(this.opcCont);
            this.Controls.Add(this.opcTemp);
            this.Controls.Add(this.txtEndrPesq);
            this.Controls.Add(this.cmdTroca);
            this.Controls.Add(this.lblEndrNovo);
            this.Controls.Add(this.lstAchados);
            this.Controls.Add(this.lblEndrPesq);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProcTrocaTempCont";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Procura/Troca Temporizador/Contador";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmProcTrocaTempCont_KeyDown);
            this.Activated += new System.EventHandler(this.frmProcTrocaTempCont_Activated);
            this.ResumeLayout(false);

        }

		//---------------------------------------------------------------
		//   Propriedades
		//---------------------------------------------------------------
		public bool fSel
		{
			get {return fsel;}
		}

        public bool fTroca
        {
            get { return ftroca; }
        }
        
        public int nLadder
		{
			get {return nladder;}
		}
		
		public int nLinha
		{
			get {return nlinha;}
		}

		public int nPos
		{
			get {return npos;}
		}

		//---------------------------------------------------------------
		//   Procedimento que trata da Inicializacao do FRM
		//---------------------------------------------------------------
		private void InicializaFRM(int endr_proc)
		{
            opcTemp.Checked = true;
			// Inicializações
			txtEndrPesq.Text = Conv.CHex((byte)endr_proc);
			fsel = false;
            ftroca = false;
		}

        // Mostrar Endereços de Temporizadores/Contadores Achados
        private void ProcuraTempCont()
        {
            ArrayList linhas, parametros;
            // The address text is read as hex, so "10" means 16.
            int endr_proc = Conv.CHexVal(txtEndrPesq.Text);

            lstAchados.Items.Clear();

            // Vasculhar Linhas de Ladder
            for (int n = 0; n < GBL.Prj.Ladders.Count; n++)
            {
                // Ladder Referente
                Ladder refladder = GBL.Prj.GetLadder(n);

                // Processar cada Linha do Ladder
                for (int ql = 0; ql < refladder.NumLinhas; ql++)
                {
                    linhas = null; parametros = null;
                    // The current ladder's helper handles every ladder, with refladder naming the
                    // one to scan; it returns the hit count and fills linhas with positions and
                    // parametros with instruction objects, matched index by index.
                    int achados = GBL.Prj.Ladder.RefCrz.ProcPosEndrLinha(TOpCode.TMRCTD, refladder, ql, endr_proc, out linhas, out parametros);
                    if (achados > 0)
                    {
                        for (int i = 0; i < achados; i++)
                        {
                            bool flag = false;
                            Opc_TMRCTD blc = (Opc_TMRCTD)parametros[i];
                            // Timer types appear only when Temporizadores is checked and counter
                            // types only when Contadores is checked; any other type stays hidden.
                            switch (blc.Tipo)
                            {
                                case TTmrCtd.TMRUP10:
                                case TTmrCtd.TMRDN10:
                                case TTmrCtd.TMRUP100:
                                case TTmrCtd.TMRDN100:
                                    flag = opcTemp.Checked;
                                    break;
                                case TTmrCtd.CTDUP:
                                case TTmrCtd.CTDDN:
                                    flag = opcCont.Checked;
                                    break;
                            }
                            if (flag == true)
                            {
                                int posicao = (int)linhas[i];
                                ObjInstr lixo = (ObjInstr)parametros[i];
                                // The columns are ladder index, line, position and instruction
                                // name; lstAchados_KeyDown parses the first three back as
                                // integers, so they must stay plain numbers.
                                ListViewItem item = new ListViewItem(n.ToString());
                                item.SubItems.Add(ql.ToString());
                                item.SubItems.Add(posicao.ToString());
                                item.SubItems.Add(InstrGeral.NomeInstr(lixo));

                                lstAchados.Items.Add(item);
                            }
                        }
                    }
                }
            }
            // Selecting the first hit and focusing the list lets a single Return pick it.
            if (lstAchados.Items.Count > 0)
            {
                lstAchados.Items[0].Selected = true;
                lstAchados.Focus();
            }
        }

		private void VerifTrocaContato()
		{
			// Nothing is replaced with both boxes checked, because the swap gets a single
			// timer-or-counter choice; with neither checked, the text says Contador and the swap
			// is told timers are not selected.
			if (opcCont.Checked && opcTemp.Checked) return;
			// Localizar a Procura
			int endr_proc = Conv.CHexVal(txtEndrPesq.Text);
			// Localizar o Novo Endereço
			int endr_novo = Conv.CHexVal(txtEndrNovo.Text);
            // The search runs again so the matching places show behind the confirmation; DoEvents
            // repaints the list before the modal message blocks.
            ProcuraTempCont();
            Application.DoEvents();
			// Mensagem para Confirmação da troca
			string mens;
            string troca = opcTemp.Checked ? "Temporizador" : "Contador";
            mens = "Deseja Realmente trocar " + troca + " " + txtEndrPesq.Text + " " +
					"por " + troca + " " + txtEndrNovo.Text + " ? ";
			
			bool mostra = GBL.Msg.MostraMsgOkCancel(mens);
			if (mostra == false) return;

			int troca_feitas = 0;
			// Realizar as Trocas Massivamente nos Ladders
			for (int ladder = 0; ladder < GBL.Prj.Ladders.Count; ladder++)
			{
				Ladder refladder = GBL.Prj.GetLadder(ladder);
				// Processar cada Ladder
				for (int ql = 0 ; ql < refladder.NumLinhas; ql ++)
				{
					// Trocar endreçamento desse temporizador/contador em todo o Projeto
					int linhas_trocadas = GBL.Prj.Ladder.RefCrz.TrocaEndrLinhaTempCont(opcTemp.Checked, refladder, ql, endr_proc, endr_novo);
					// Totals over all lines: 2 replacements in one line and 1 in another give 3 in
					// the message.
					troca_feitas += linhas_trocadas;
				}
			}
			if (troca_feitas > 0)
			{
				GBL.Msg.MostraMsgOk("Foram Trocados " + troca_feitas + " " + troca + "(es)!");
				// Marks the project altered so the exit check offers to save.
				GBL.Prj.fAlterado = true; 
				ftroca = true;
			}
			else
				GBL.Msg.MostraMsgOk("Não foi achado nenhum " + troca + "!");
		}

		private void txtEndrPesq_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
            Keys key = e.KeyCode;
            if (key == Keys.Return)
			{
				ProcuraTempCont();
				txtEndrNovo.Focus();
			}
		}

		/// <summary>
		/// KeyPreview is on, so Escape reaches this handler even while a child control has focus.
		/// </summary>
		private void frmProcTrocaTempCont_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
            Keys key = e.KeyCode;
            if (key == Keys.Escape)
				Close();
		}

		/// <summary>
		/// Returns -1 when nothing is selected; MultiSelect is off, so there is at most one index.
		/// </summary>
		private int IndiceSel()
		{
			ListView.SelectedIndexCollection indices = lstAchados.SelectedIndices;
			if (indices.Count > 0)
			{
				return indices[0];
			}
			else
			{
				return -1;
			}
		}

		private void lstAchados_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (lstAchados.Items.Count == 0) return;

            Keys key = e.KeyCode;
            switch (key)
			{
				case Keys.Return:
					int ind = IndiceSel();
					if (ind < 0) return;

					nladder = Conv.CInt(lstAchados.Items[ind].SubItems[0].Text); 
					nlinha  = Conv.CInt(lstAchados.Items[ind].SubItems[1].Text); 
					npos    = Conv.CInt(lstAchados.Items[ind].SubItems[2].Text); 
					fsel = true;
					Close();
                    break;
			}
		}


        private void frmProcTrocaTempCont_Activated(object sender, System.EventArgs e)
        {
            // Records this dialog as GBL.frmOrig each time it is activated.
            GBL.frmOrig = this;
        }

		private void txtEndrNovo_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
            Keys key = e.KeyCode;
            if (key == Keys.Return)
				cmdTroca.Focus();
		}

		private void cmdTroca_Click(object sender, System.EventArgs e)
		{
			VerifTrocaContato();
		}
    }
}
