/*
 * Dialog that edits one Campo of an HMI screen in place. The constructor builds the controls, and
 * InicializaFRM then copies the field's function, number, mode, line and column into them, capping
 * line and column at the current HMI model's size. Ok writes the values back only if the field's
 * format fits in the row. fOK tells the caller whether the Campo was changed; Cancel and closing
 * leave it untouched.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Entra dados do Campo da tela da IHM: função, número, modo e posição.
	/// </summary>
	public class frmDadosCampo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblFuncao;
		private ListFuncoesCampo lstFuncao;
		private System.Windows.Forms.Label lblNFunc;
		private System.Windows.Forms.NumericUpDown txtNFunc;
		private System.Windows.Forms.Label lblModo;
		private System.Windows.Forms.ComboBox lstModo;
		private System.Windows.Forms.Label lblLinha;
		private System.Windows.Forms.NumericUpDown txtLinha;
		private System.Windows.Forms.Label lblColuna;
		private System.Windows.Forms.NumericUpDown txtColuna;
		private System.Windows.Forms.Button cmdOk;
		private System.Windows.Forms.Button cmdCancela;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The object being edited. Its fields are overwritten directly in cmdOk_Click.
		/// </summary>
		private Campo campo;
		/// <summary>
		/// Starts false in InicializaFRM and is set to true only after a validated Ok.
		/// </summary>
		private bool fok;

		/// <summary>
		/// True só quando o usuário confirma.
		/// </summary>
		public bool fOK
		{
			get { return fok; }
		}

		public frmDadosCampo(Campo Campo)
		{
			InitializeComponent();

			InicializaFRM(Campo);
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

		#region Windows Form Designer generated code
		private Label NovoLabel(string texto, int y)
		{
			Label lbl = new System.Windows.Forms.Label();
			lbl.Location = new System.Drawing.Point(12, y);
			lbl.Size = new System.Drawing.Size(80, 20);
			lbl.Text = texto;
			lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			return lbl;
		}

		private NumericUpDown NovoNumero(int y, int tab)
		{
			NumericUpDown num = new System.Windows.Forms.NumericUpDown();
			num.Location = new System.Drawing.Point(96, y);
			num.Size = new System.Drawing.Size(60, 21);
			// 255 is the default limit for all three numbers; line and column are narrowed to the
			// model's size in InicializaFRM.
			num.Maximum = 255;
			num.TabIndex = tab;
			return num;
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblFuncao = NovoLabel("Função:", 12);
			this.lstFuncao = new GaltaNex.TALNELIA.ListFuncoesCampo(this.components);
			this.lblNFunc = NovoLabel("Número:", 40);
			this.txtNFunc = NovoNumero(40, 1);
			this.lblModo = NovoLabel("Modo:", 68);
			this.lstModo = new System.Windows.Forms.ComboBox();
			this.lblLinha = NovoLabel("Linha:", 96);
			this.txtLinha = NovoNumero(96, 3);
			this.lblColuna = NovoLabel("Coluna:", 124);
			this.txtColuna = NovoNumero(124, 4);
			this.cmdOk = new System.Windows.Forms.Button();
			this.cmdCancela = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstFuncao
			// 
			this.lstFuncao.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.lstFuncao.Location = new System.Drawing.Point(96, 12);
			this.lstFuncao.Name = "lstFuncao";
			this.lstFuncao.Size = new System.Drawing.Size(180, 21);
			this.lstFuncao.TabIndex = 0;
			// 
			// lstModo
			// 
			this.lstModo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.lstModo.Items.AddRange(new object[] {"Leitura", "Escrita"});
			this.lstModo.Location = new System.Drawing.Point(96, 68);
			this.lstModo.Name = "lstModo";
			this.lstModo.Size = new System.Drawing.Size(100, 21);
			this.lstModo.TabIndex = 2;
			// 
			// cmdOk
			// 
			this.cmdOk.Location = new System.Drawing.Point(104, 160);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new System.Drawing.Size(80, 24);
			this.cmdOk.TabIndex = 5;
			this.cmdOk.Text = "Ok";
			this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
			// 
			// cmdCancela
			// 
			this.cmdCancela.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancela.Location = new System.Drawing.Point(196, 160);
			this.cmdCancela.Name = "cmdCancela";
			this.cmdCancela.Size = new System.Drawing.Size(80, 24);
			this.cmdCancela.TabIndex = 6;
			this.cmdCancela.Text = "Cancela";
			// 
			// frmDadosCampo
			// 
			this.AcceptButton = this.cmdOk;
			this.CancelButton = this.cmdCancela;
			this.ClientSize = new System.Drawing.Size(290, 196);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.lblFuncao, this.lstFuncao,
																		   this.lblNFunc, this.txtNFunc,
																		   this.lblModo, this.lstModo,
																		   this.lblLinha, this.txtLinha,
																		   this.lblColuna, this.txtColuna,
																		   this.cmdOk, this.cmdCancela});
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDadosCampo";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Dados do Campo";
			this.ResumeLayout(false);

		}
		#endregion

		private void InicializaFRM(Campo Campo)
		{
			campo = Campo;
			fok = false;

			lstFuncao.InicializaList();
			lstFuncao.CodSel = campo.Funcao;
			txtNFunc.Value = campo.NFunc;
			// The mode is mapped by position, so item 0 ("Leitura") is enum value 0 and item 1
			// ("Escrita") is value 1; reordering the items changes the meaning.
			lstModo.SelectedIndex = (int)campo.Modo;
			// The maxima must be set before Value, because NumericUpDown throws
			// ArgumentOutOfRangeException for a value above Maximum.
			txtLinha.Maximum = GBL.Prj.Ihm.Modelo.NumLin - 1;
			txtColuna.Maximum = GBL.Prj.Ihm.Modelo.NumCol - 1;
			txtLinha.Value = campo.Linha;
			txtColuna.Value = campo.Coluna;
		}

		private void cmdOk_Click(object sender, System.EventArgs e)
		{
			// O campo deve terminar antes da última coluna, como em frmIHM.
			string formato = Projeto.FuncoesCampos.GetFormato(lstFuncao.CodSel);
			// The field must end before the last column. With NumCol = 20 and a 5-character
			// format, column 15 gives 20 >= 20 and is rejected, while column 14 gives 19 and is
			// accepted.
			if (formato.Length + (int)txtColuna.Value >= GBL.Prj.Ihm.Modelo.NumCol)
			{
				GBL.Msg.MostraMsgOk("Posição do campo ultrapassa comprimento da linha !");
				txtColuna.Focus();
				return;
			}
			// The Campo is only written after the check passes, so a rejected position leaves it
			// unchanged.
			campo.Funcao = lstFuncao.CodSel;
			campo.NFunc = (int)txtNFunc.Value;
			campo.Modo = (Campo.TModo)lstModo.SelectedIndex;
			campo.Linha = (int)txtLinha.Value;
			campo.Coluna = (int)txtColuna.Value;
			fok = true;
			Close();
		}
	}
}
