/*
 * Edits the screens of the HMI project held in GBL.Prj.Ihm. The tree groups screens by type.
 * Selecting a screen node loads its Texto into four fixed-width line textboxes, draws the field
 * formats over that text and lists the fields. Keystrokes in the lines are intercepted and applied
 * one character at a time through AltCharLin, which sets ftextalt. MontaTelaLinhas packs the
 * pending text back into TelaAtual.Texto before a screen switch, an insert or closing. Screen
 * insert and delete turn tree node indexes into project indexes using the per-group counters that
 * PreencheTreeTelas rebuilds. For two CPU models the form shows line-enable boxes and a password
 * instead of the field list.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using static GaltaNex.TALNELIA.clsModeloIHM;
using static GaltaNex.TALNELIA.cModeloCPU;
using static GaltaNex.TALNELIA.Projeto;

namespace GaltaNex.TALNELIA
{
	public class frmIHM : System.Windows.Forms.Form
	{
		/// <summary>
		/// One blank 20-character line. LimpaTela writes it into every textbox, and MontaTelaLinhas
		/// uses it to pad the lines a screen does not use.
		/// </summary>
		private const string KLINHANULL          = "                    ";

		private System.Windows.Forms.Label lblCampos;
		private System.Windows.Forms.Label lblTelas;
		private System.Windows.Forms.ListView lstCampos;
		private System.Windows.Forms.StatusBar StatusBar;
		private System.Windows.Forms.StatusBarPanel Linha;
		private System.Windows.Forms.StatusBarPanel Coluna;
		private System.Windows.Forms.StatusBarPanel TipoTela;
		private System.Windows.Forms.StatusBarPanel NomeTela;	
		/// <summary>
		/// Black panel that hosts the four line textboxes. It stays disabled until a screen is
		/// selected or inserted, and InitTxtLin sets its height from the line count.
		/// </summary>
		private System.Windows.Forms.Panel pnTela;
		private System.Windows.Forms.TextBox txtLin_3;
		private System.Windows.Forms.TextBox txtLin_2;
		private System.Windows.Forms.TextBox txtLin_1;
		/// <summary>
		/// The four line textboxes are listed in the tela ArrayList in line order, so a line number
		/// indexes them directly.
		/// </summary>
		private System.Windows.Forms.TextBox txtLin_0;
		private System.Windows.Forms.ImageList imgTollBar;
		private System.Windows.Forms.Label lblModIHM;
		private System.Windows.Forms.Button cmdDelCampo;
		private System.Windows.Forms.Button cmdInsCampo;
		private System.Windows.Forms.ImageList imgTreeView;
		private System.Windows.Forms.TreeView treeTelas;
		private System.Windows.Forms.Button cmdInsTela;
        private System.Windows.Forms.Button cmdDelTela;
        /// <summary>
        /// The four line-enable boxes are shown only in the fprjcs layout and enabled only while a
        /// parameter screen is selected.
        /// </summary>
        private System.Windows.Forms.CheckBox chkHabLin1;
        private System.Windows.Forms.CheckBox chkHabLin2;
        private System.Windows.Forms.CheckBox chkHabLin3;
        private System.Windows.Forms.CheckBox chkHabLin4;
        private System.Windows.Forms.Label lblSenha;
        /// <summary>
        /// Password text box, at most 5 characters. It is loaded in PreencheTreeTelas and converted
        /// back into GBL.Prj.Ihm.Senha by AtualizaDados.
        /// </summary>
        private System.Windows.Forms.TextBox txtSenha;
        private System.Windows.Forms.Button cmdMostraImgFR;
        private System.Windows.Forms.Label lblNomeTela;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// PreencheListCampos overwrites this for each row, so afterwards it holds the mode text of
        /// the last listed field.
        /// </summary>
        public String a_descr_modo;
        /// <summary>
        /// Scratch value shared by PreencheCamposTela and LimpaCampoTela. It holds the format of
        /// the last field they processed.
        /// </summary>
        string a_formato = "";

        /// <summary>
        /// The values match the indexes of the four root nodes that PreencheTreeTelas adds, so a
        /// root node's Index can be cast to this enum.
        /// </summary>
        private enum TNodeTela
        {
            KAPRESENTACAO = 0,
            KFUNCAO = 1,
            KPARAMETRO = 2,
            KALARME = 3
        }

        #region Global

        /// <summary>
        /// Cursor line, kept between 0 and num_txtlin-1 by the key handlers.
        /// </summary>
        int nlin;
        /// <summary>
        /// Cursor column. It can reach NumCol, one past the last character, through the Right key
        /// or typing, and AltCursorTela places the caret there.
        /// </summary>
        int ncol;
        /// <summary>
        /// Number of editable lines for TelaAtual. It is NumLin for most screen types and
        /// NumLinAlrm for alarm screens.
        /// </summary>
        int num_txtlin;
        /// <summary>
        /// Dirty flag for the line text. It is set by AltCharLin and cleared once the text is saved
        /// into TelaAtual.Texto.
        /// </summary>
        bool ftextalt;
        /// <summary>
        /// Count of function screens from the last tree rebuild. It serves as the offset for
        /// parameter and alarm screen indexes.
        /// </summary>
        int ntela_funcao;
        int ntela_param;
        int ntela_alrm;
        /// <summary>
        /// True for the two CPU models that use line enables and a password. InicializaFRM sets it
        /// once.
        /// </summary>
        bool fprjcs = false;
        /// <summary>
        /// The screen shown in the editor. Almost every handler reads it, and it is reassigned on
        /// selection, insert, delete and label edit.
        /// </summary>
        Tela TelaAtual;
        Campo CampoAtual;
        /// <summary>
        /// Index of the selected field within TelaAtual. VerifCampoSel and InsereCampoNaTela set
        /// it.
        /// </summary>
        int nCampoAtual;

        /// <summary>
        /// Ordered list of the line textboxes. InicializaFRM fills it, and index i is screen line
        /// i.
        /// </summary>
        ArrayList tela = new ArrayList();
        #endregion

		/// <summary>
		/// InitializeComponent must run first, because InicializaFRM reads the controls and event
		/// wiring that it creates.
		/// </summary>
		public frmIHM()
		{
			InitializeComponent();
            InicializaFRM();
		}
        
        /// <summary>
        /// Only the components container is disposed here. The controls added to the form are
        /// disposed by the base class.
        /// </summary>
        protected override void Dispose(System.Boolean disposing)
		{
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
			base.Dispose( disposing );
		}
        
        /// <summary>
        /// Creates the controls, lays them out and wires every event handler used below. The Tag
        /// and Text values set on the line textboxes are replaced later by InicializaFRM and by
        /// screen loading.
        /// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmIHM));
            this.lblCampos = new System.Windows.Forms.Label();
            this.lblTelas = new System.Windows.Forms.Label();
            this.lstCampos = new System.Windows.Forms.ListView();
            this.StatusBar = new System.Windows.Forms.StatusBar();
            this.Linha = new System.Windows.Forms.StatusBarPanel();
            this.Coluna = new System.Windows.Forms.StatusBarPanel();
            this.TipoTela = new System.Windows.Forms.StatusBarPanel();
            this.NomeTela = new System.Windows.Forms.StatusBarPanel();
            this.pnTela = new System.Windows.Forms.Panel();
            this.txtLin_3 = new System.Windows.Forms.TextBox();
            this.txtLin_2 = new System.Windows.Forms.TextBox();
            this.txtLin_1 = new System.Windows.Forms.TextBox();
            this.txtLin_0 = new System.Windows.Forms.TextBox();
            this.imgTollBar = new System.Windows.Forms.ImageList(this.components);
            this.lblModIHM = new System.Windows.Forms.Label();
            this.cmdDelCampo = new System.Windows.Forms.Button();
            this.cmdInsCampo = new System.Windows.Forms.Button();
            this.imgTreeView = new System.Windows.Forms.ImageList(this.components);
            this.treeTelas = new System.Windows.Forms.TreeView();
            this.cmdInsTela = new System.Windows.Forms.Button();
            this.cmdDelTela = new System.Windows.Forms.Button();
            this.chkHabLin1 = new System.Windows.Forms.CheckBox();
            this.chkHabLin2 = new System.Windows.Forms.CheckBox();
            this.chkHabLin3 = new System.Windows.Forms.CheckBox();
            this.chkHabLin4 = new System.Windows.Forms.CheckBox();
            this.lblSenha = new System.Windows.Forms.Label();
            this.txtSenha = new System.Windows.Forms.TextBox();
            this.cmdMostraImgFR = new System.Windows.Forms.Button();
            this.lblNomeTela = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.Linha)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Coluna)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TipoTela)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NomeTela)).BeginInit();
            this.pnTela.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblCampos
            // 
            this.lblCampos.Font = new System.Drawing.Font("Verdana", 9.75F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblCampos.Location = new System.Drawing.Point(372, 196);
            this.lblCampos.Name = "lblCampos";
            this.lblCampos.Size = new System.Drawing.Size(80, 16);
            this.lblCampos.TabIndex = 23;
            this.lblCampos.Text = "Campos:";
            // 
            // lblTelas
            // 
            this.lblTelas.Font = new System.Drawing.Font("Verdana", 9.75F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblTelas.Location = new System.Drawing.Point(10, -4);
            this.lblTelas.Name = "lblTelas";
            this.lblTelas.Size = new System.Drawing.Size(64, 16);
            this.lblTelas.TabIndex = 22;
            this.lblTelas.Text = "Telas:";
            // 
            // lstCampos
            // 
            this.lstCampos.Font = new System.Drawing.Font("Verdana", 9.75F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lstCampos.FullRowSelect = true;
            this.lstCampos.GridLines = true;
            this.lstCampos.Location = new System.Drawing.Point(372, 216);
            this.lstCampos.Name = "lstCampos";
            this.lstCampos.Size = new System.Drawing.Size(246, 110);
            this.lstCampos.TabIndex = 21;
            this.lstCampos.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstCampos_KeyDown);
            this.lstCampos.Click += new System.EventHandler(this.lstCampos_Click);
            this.lstCampos.DoubleClick += new System.EventHandler(this.lstCampos_DoubleClick);
            this.lstCampos.SelectedIndexChanged += new System.EventHandler(this.lstCampos_SelectedIndexChanged);
            // 
            // StatusBar
            // 
            this.StatusBar.Location = new System.Drawing.Point(0, 487);
            this.StatusBar.Name = "StatusBar";
            this.StatusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {this.Linha,
                                                                                         this.Coluna,
                                                                                         this.TipoTela,
                                                                                         this.NomeTela});
            this.StatusBar.ShowPanels = true;
            this.StatusBar.Size = new System.Drawing.Size(730, 24);
            this.StatusBar.TabIndex = 20;
            // 
            // Linha
            // 
            this.Linha.Text = "L:";
            this.Linha.Width = 60;
            // 
            // Coluna
            // 
            this.Coluna.Text = "C:";
            this.Coluna.Width = 60;
            // 
            // TipoTela
            // 
            this.TipoTela.Text = "Tipo da Tela :";
            this.TipoTela.Width = 210;
            // 
            // NomeTela
            // 
            this.NomeTela.Text = "Nome da Tela :";
            this.NomeTela.Width = 210;
            // 
            // pnTela
            // 
            this.pnTela.BackColor = System.Drawing.Color.Black;
            this.pnTela.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnTela.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                 this.txtLin_3,
                                                                                 this.txtLin_2,
                                                                                 this.txtLin_1,
                                                                                 this.txtLin_0});
            this.pnTela.Location = new System.Drawing.Point(424, 68);
            this.pnTela.Name = "pnTela";
            this.pnTela.Size = new System.Drawing.Size(266, 104);
            this.pnTela.TabIndex = 26;
            // 
            // txtLin_3
            // 
            this.txtLin_3.AutoSize = false;
            this.txtLin_3.BackColor = System.Drawing.Color.Black;
            this.txtLin_3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtLin_3.Font = new System.Drawing.Font("Courier New", 15.75F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.txtLin_3.ForeColor = System.Drawing.Color.Lime;
            this.txtLin_3.Location = new System.Drawing.Point(0, 70);
            this.txtLin_3.MaxLength = 20;
            this.txtLin_3.Name = "txtLin_3";
            this.txtLin_3.Size = new System.Drawing.Size(266, 26);
            this.txtLin_3.TabIndex = 5;
            this.txtLin_3.Tag = "lin3";
            this.txtLin_3.Text = "_1234567890123456789";
            this.txtLin_3.WordWrap = false;
            this.txtLin_3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Tela_KeyDown);
            this.txtLin_3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Tela_MouseDown);
            this.txtLin_3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tela_KeyPress);
            this.txtLin_3.Enter += new System.EventHandler(this.Tela_Enter);
            // 
            // txtLin_2
            // 
            this.txtLin_2.AutoSize = false;
            this.txtLin_2.BackColor = System.Drawing.Color.Black;
            this.txtLin_2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtLin_2.Font = new System.Drawing.Font("Courier New", 15.75F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.txtLin_2.ForeColor = System.Drawing.Color.Lime;
            this.txtLin_2.Location = new System.Drawing.Point(0, 46);
            this.txtLin_2.MaxLength = 20;
            this.txtLin_2.Name = "txtLin_2";
            this.txtLin_2.Size = new System.Drawing.Size(266, 24);
            this.txtLin_2.TabIndex = 4;
            this.txtLin_2.Tag = "lin2";
            this.txtLin_2.Text = "_1234567890123456789";
            this.txtLin_2.WordWrap = false;
            this.txtLin_2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Tela_KeyDown);
            this.txtLin_2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Tela_MouseDown);
            this.txtLin_2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tela_KeyPress);
            this.txtLin_2.Enter += new System.EventHandler(this.Tela_Enter);
            // 
            // txtLin_1
            // 
            this.txtLin_1.AutoSize = false;
            this.txtLin_1.BackColor = System.Drawing.Color.Black;
            this.txtLin_1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtLin_1.Font = new System.Drawing.Font("Courier New", 15.75F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.txtLin_1.ForeColor = System.Drawing.Color.Lime;
            this.txtLin_1.Location = new System.Drawing.Point(0, 22);
            this.txtLin_1.MaxLength = 20;
            this.txtLin_1.Name = "txtLin_1";
            this.txtLin_1.Size = new System.Drawing.Size(266, 24);
            this.txtLin_1.TabIndex = 3;
            this.txtLin_1.Tag = "lin1";
            this.txtLin_1.Text = "_1234567890123456789";
            this.txtLin_1.WordWrap = false;
            this.txtLin_1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Tela_KeyDown);
            this.txtLin_1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Tela_MouseDown);
            this.txtLin_1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tela_KeyPress);
            this.txtLin_1.Enter += new System.EventHandler(this.Tela_Enter);
            // 
            // txtLin_0
            // 
            this.txtLin_0.AutoSize = false;
            this.txtLin_0.BackColor = System.Drawing.Color.Black;
            this.txtLin_0.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtLin_0.Font = new System.Drawing.Font("Courier New", 15.75F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.txtLin_0.ForeColor = System.Drawing.Color.Lime;
            this.txtLin_0.Location = new System.Drawing.Point(0, -2);
            this.txtLin_0.MaxLength = 20;
            this.txtLin_0.Name = "txtLin_0";
            this.txtLin_0.Size = new System.Drawing.Size(266, 24);
            this.txtLin_0.TabIndex = 2;
            this.txtLin_0.Tag = "lin0";
            this.txtLin_0.Text = "_1234567890123456789";
            this.txtLin_0.WordWrap = false;
            this.txtLin_0.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Tela_KeyDown);
            this.txtLin_0.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Tela_MouseDown);
            this.txtLin_0.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tela_KeyPress);
            this.txtLin_0.Enter += new System.EventHandler(this.Tela_Enter);
            // 
            // imgTollBar
            // 
            this.imgTollBar.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imgTollBar.ImageSize = new System.Drawing.Size(25, 25);
            this.imgTollBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgTollBar.ImageStream")));
            this.imgTollBar.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // lblModIHM
            // 
            this.lblModIHM.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblModIHM.Font = new System.Drawing.Font("Verdana", 12F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblModIHM.Location = new System.Drawing.Point(484, 4);
            this.lblModIHM.Name = "lblModIHM";
            this.lblModIHM.Size = new System.Drawing.Size(130, 24);
            this.lblModIHM.TabIndex = 27;
            this.lblModIHM.Text = "xxxxx";
            this.lblModIHM.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmdDelCampo
            // 
            this.cmdDelCampo.Font = new System.Drawing.Font("Verdana", 9.75F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cmdDelCampo.Location = new System.Drawing.Point(620, 248);
            this.cmdDelCampo.Name = "cmdDelCampo";
            this.cmdDelCampo.Size = new System.Drawing.Size(72, 26);
            this.cmdDelCampo.TabIndex = 25;
            this.cmdDelCampo.Text = ">> DEL";
            this.cmdDelCampo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdDelCampo.Click += new System.EventHandler(this.cmdDelCampo_Click);
            // 
            // cmdInsCampo
            // 
            this.cmdInsCampo.Font = new System.Drawing.Font("Verdana", 9.75F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cmdInsCampo.Location = new System.Drawing.Point(620, 220);
            this.cmdInsCampo.Name = "cmdInsCampo";
            this.cmdInsCampo.Size = new System.Drawing.Size(72, 26);
            this.cmdInsCampo.TabIndex = 24;
            this.cmdInsCampo.Text = "<< INS";
            this.cmdInsCampo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdInsCampo.Click += new System.EventHandler(this.cmdInsCampo_Click);
            // 
            // imgTreeView
            // 
            this.imgTreeView.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imgTreeView.ImageSize = new System.Drawing.Size(16, 16);
            this.imgTreeView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgTreeView.ImageStream")));
            this.imgTreeView.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // treeTelas
            // 
            this.treeTelas.ImageIndex = -1;
            this.treeTelas.LabelEdit = true;
            this.treeTelas.Location = new System.Drawing.Point(10, 12);
            this.treeTelas.Name = "treeTelas";
            this.treeTelas.SelectedImageIndex = -1;
            this.treeTelas.Size = new System.Drawing.Size(322, 468);
            this.treeTelas.TabIndex = 19;
            this.treeTelas.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeTelas_AfterExpand);
            this.treeTelas.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeTelas_AfterCollapse);
            this.treeTelas.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeTelas_AfterSelect);
            this.treeTelas.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeTelas_AfterLabelEdit);
            this.treeTelas.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeTelas_BeforeLabelEdit);
            // 
            // cmdInsTela
            // 
            this.cmdInsTela.Font = new System.Drawing.Font("Verdana", 9.75F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cmdInsTela.Location = new System.Drawing.Point(340, 56);
            this.cmdInsTela.Name = "cmdInsTela";
            this.cmdInsTela.Size = new System.Drawing.Size(72, 26);
            this.cmdInsTela.TabIndex = 28;
            this.cmdInsTela.Text = "<< INS";
            this.cmdInsTela.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdInsTela.Click += new System.EventHandler(this.cmdInsTela_Click);
            // 
            // cmdDelTela
            // 
            this.cmdDelTela.Font = new System.Drawing.Font("Verdana", 9.75F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cmdDelTela.Location = new System.Drawing.Point(340, 84);
            this.cmdDelTela.Name = "cmdDelTela";
            this.cmdDelTela.Size = new System.Drawing.Size(72, 26);
            this.cmdDelTela.TabIndex = 29;
            this.cmdDelTela.Text = ">> DEL";
            this.cmdDelTela.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdDelTela.Click += new System.EventHandler(this.cmdDelTela_Click);
            // 
            // chkHabLin1
            // 
            this.chkHabLin1.Location = new System.Drawing.Point(700, 72);
            this.chkHabLin1.Name = "chkHabLin1";
            this.chkHabLin1.Size = new System.Drawing.Size(16, 20);
            this.chkHabLin1.TabIndex = 30;
            this.chkHabLin1.Text = "checkBox1";
            this.chkHabLin1.CheckedChanged += new System.EventHandler(this.chkHabLin1_CheckedChanged);
            // 
            // chkHabLin2
            // 
            this.chkHabLin2.Location = new System.Drawing.Point(700, 96);
            this.chkHabLin2.Name = "chkHabLin2";
            this.chkHabLin2.Size = new System.Drawing.Size(16, 20);
            this.chkHabLin2.TabIndex = 31;
            this.chkHabLin2.Text = "checkBox1";
            this.chkHabLin2.CheckedChanged += new System.EventHandler(this.chkHabLin2_CheckedChanged);
            // 
            // chkHabLin3
            // 
            this.chkHabLin3.Location = new System.Drawing.Point(700, 120);
            this.chkHabLin3.Name = "chkHabLin3";
            this.chkHabLin3.Size = new System.Drawing.Size(16, 20);
            this.chkHabLin3.TabIndex = 32;
            this.chkHabLin3.Text = "checkBox1";
            this.chkHabLin3.CheckedChanged += new System.EventHandler(this.chkHabLin3_CheckedChanged);
            // 
            // chkHabLin4
            // 
            this.chkHabLin4.Location = new System.Drawing.Point(700, 144);
            this.chkHabLin4.Name = "chkHabLin4";
            this.chkHabLin4.Size = new System.Drawing.Size(16, 20);
            this.chkHabLin4.TabIndex = 33;
            this.chkHabLin4.Text = "checkBox1";
            this.chkHabLin4.CheckedChanged += new System.EventHandler(this.chkHabLin4_CheckedChanged);
            // 
            // lblSenha
            // 
            this.lblSenha.Font = new System.Drawing.Font("Verdana", 9.75F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblSenha.Location = new System.Drawing.Point(376, 220);
            this.lblSenha.Name = "lblSenha";
            this.lblSenha.Size = new System.Drawing.Size(80, 16);
            this.lblSenha.TabIndex = 34;
            this.lblSenha.Text = "Senha:";
            // 
            // txtSenha
            // 
            this.txtSenha.Location = new System.Drawing.Point(464, 220);
            this.txtSenha.MaxLength = 5;
            this.txtSenha.Name = "txtSenha";
            this.txtSenha.Size = new System.Drawing.Size(52, 21);
            this.txtSenha.TabIndex = 35;
            this.txtSenha.Text = "00000";
            // 
            // cmdMostraImgFR
            // 
            this.cmdMostraImgFR.Image = ((System.Drawing.Bitmap)(resources.GetObject("cmdMostraImgFR.Image")));
            this.cmdMostraImgFR.Location = new System.Drawing.Point(352, 120);
            this.cmdMostraImgFR.Name = "cmdMostraImgFR";
            this.cmdMostraImgFR.Size = new System.Drawing.Size(48, 36);
            this.cmdMostraImgFR.TabIndex = 36;
            this.cmdMostraImgFR.Click += new System.EventHandler(this.cmdMostraImgFR_Click);
            // 
            // lblNomeTela
            // 
            this.lblNomeTela.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblNomeTela.Font = new System.Drawing.Font("Verdana", 8.25F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Regular)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblNomeTela.Location = new System.Drawing.Point(424, 44);
            this.lblNomeTela.Name = "lblNomeTela";
            this.lblNomeTela.Size = new System.Drawing.Size(292, 20);
            this.lblNomeTela.TabIndex = 37;
            this.lblNomeTela.Text = "xxxxx";
            this.lblNomeTela.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frmIHM
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
            this.ClientSize = new System.Drawing.Size(730, 511);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.lblNomeTela,
                                                                          this.cmdMostraImgFR,
                                                                          this.txtSenha,
                                                                          this.lblSenha,
                                                                          this.chkHabLin4,
                                                                          this.chkHabLin3,
                                                                          this.chkHabLin2,
                                                                          this.chkHabLin1,
                                                                          this.cmdDelTela,
                                                                          this.cmdInsTela,
                                                                          this.lstCampos,
                                                                          this.StatusBar,
                                                                          this.pnTela,
                                                                          this.lblModIHM,
                                                                          this.cmdDelCampo,
                                                                          this.cmdInsCampo,
                                                                          this.treeTelas,
                                                                          this.lblCampos,
                                                                          this.lblTelas});
            this.Font = new System.Drawing.Font("Verdana", 8.25F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmIHM";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configuração das telas da IHM";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmIHM_KeyDown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmIHM_Closing);
            ((System.ComponentModel.ISupportInitialize)(this.Linha)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Coluna)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TipoTela)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NomeTela)).EndInit();
            this.pnTela.ResumeLayout(false);
            this.ResumeLayout(false);
		}
        
        #region Inicializa/Seta Campos/Telas
        
        /*******************************************************************
        * Procedimento : InicializaFRM()
        *******************************************************************/
        private void InicializaFRM()
        {
			GBL.Log.Msg = "Entrou em " + this.Text;

        	treeTelas.ShowRootLines    = true;
        	treeTelas.ShowPlusMinus    = true;
            treeTelas.ImageList        = imgTreeView;
            
            tela.Clear();
			// Plain digit tags let Tela_MouseDown parse the line number straight from the textbox
			// that was clicked.
			txtLin_0.Tag = "0";
			txtLin_1.Tag = "1";
			txtLin_2.Tag = "2";
			txtLin_3.Tag = "3";
			tela.Add(txtLin_0);
			tela.Add(txtLin_1);
			tela.Add(txtLin_2);
			tela.Add(txtLin_3);

            // These two CPU models use the alternate layout: line enables and a password, with no
            // field list and no screen insert or delete.
            fprjcs = (GBL.Prj.Cpu.Modelo.Codigo == cModeloCPU.TCodModeloCPU.CORTESOLDA) ||
                     (GBL.Prj.Cpu.Modelo.Codigo == cModeloCPU.TCodModeloCPU.MD30);

            // The two layouts exclude each other. Every control is set to either fprjcs or its
            // negation.
            lblCampos.Visible   = !fprjcs;
            lstCampos.Visible   = !fprjcs;
            cmdInsTela.Visible  = !fprjcs;
            cmdDelTela.Visible  = !fprjcs;
            cmdInsCampo.Visible = !fprjcs;
            cmdDelCampo.Visible = !fprjcs;
            chkHabLin1.Visible  = fprjcs;
            chkHabLin2.Visible  = fprjcs;
            chkHabLin3.Visible  = fprjcs;
            chkHabLin4.Visible  = fprjcs;
            lblSenha.Visible    = fprjcs;
            txtSenha.Visible    = fprjcs;

            // Editing stays off until a screen node is selected, and AfterSelect turns it on.
            pnTela.Enabled      = false;

            lblModIHM.Text    	= GBL.Prj.Ihm.Modelo.Nome;
            // The columns are added only here. Calling InitListCampos a second time would add
            // duplicate columns.
            InitListCampos();
            
            ftextalt 			= false;
            // TelaAtual is set before the tree is built because PreencheTreeTelas compares
            // TelaAtual.Nome to find the node to reselect.
            TelaAtual 			= GBL.Prj.Ihm.GetTela(0);
            
            PreencheTreeTelas();

            lstCampos.Items.Clear();
            // The first screen under the presentation group is selected, which loads it through
            // AfterSelect. This assumes the project holds at least one presentation screen.
            treeTelas.SelectedNode = treeTelas.Nodes[0].Nodes[0];
            InitTxtLin();
        }

        /*******************************************************************
        * Procedimento : LimpaTela()
        *******************************************************************/
        private void LimpaTela()
        {
			// All four lines are blanked, whatever num_txtlin is for the current screen.
			foreach (TextBox txt in tela)
			{
				txt.Text = KLINHANULL;
			}
        }

        /*******************************************************************
        * Procedimento : InitTxtLin()
        *******************************************************************/
        private void InitTxtLin()
        {
            LimpaTela();
            // Presentation, function and parameter screens share the model's normal line count.
            // Alarm screens use their own count. A type not listed here leaves num_txtlin
            // unchanged.
            switch (TelaAtual.TipoTela)
            {
                case Tela.TTipoTela.Apresentacao:
                case Tela.TTipoTela.Funcao      :
                case Tela.TTipoTela.Parametros  :
                    num_txtlin   = GBL.Prj.Ihm.Modelo.NumLin;
                break;

                case Tela.TTipoTela.Alarmes     :
                    num_txtlin   = GBL.Prj.Ihm.Modelo.NumLinAlrm;
                break;
            }
            // Each visible line is 24 pixels tall, plus 2 for the border. Two lines give a height
            // of 50 pixels and four give 98.
            pnTela.Height   = (24 * num_txtlin)+2;
            ncol            = 0;
            nlin            = 0;
        }

        /*******************************************************************
        * Procedimento : DivTelaLinhas()
        *******************************************************************/
        private void DivTelaLinhas(string texto)
        {
            // The stored text is taken as num_txtlin lines of exactly 20 characters each. Line i
            // covers characters i*20 to i*20+19, so for 4 lines the text must hold at least 80
            // characters.
            for (int i = 0; i < num_txtlin; i++)
            {
                ((TextBox)tela[i]).Text = texto.Substring(i*20, 20);
            }
        }

        /*******************************************************************
        * Procedimento : MontaTelaLinhas()
        *******************************************************************/
        private string MontaTelaLinhas()
        {
            string tmp = "";

            // The result always has one 20-character slot per textbox, so 4 slots and 80
            // characters. Lines beyond num_txtlin are stored as blanks, so alarm screens with
            // fewer lines keep the same layout.
            for (int i = 0; i <= tela.Count-1; i++) 
            {
				if (i < num_txtlin) 
				{
					tmp = tmp + ((TextBox)tela[i]).Text;
				}
				else 
				{
					tmp = tmp + KLINHANULL;  
				}
			}
            return tmp;
        }

        /*******************************************************************
        * Procedimento : InsereTela()
        *******************************************************************/
        private void InsereTela(Tela.TTipoTela tipo, int posIns)
        {
            // For a type not listed in the switch these defaults remain, giving the name "0".
            // cmdInsTela_Click never passes the presentation type.
            int       n_tela = 0;
            string   s_tela = "";
            
            // The panel is enabled before the Focus call, because WinForms does not give focus to
            // a child of a disabled control.
            pnTela.Enabled = true;
            ((TextBox)tela[0]).Focus();

            switch (tipo)
            {
                case Tela.TTipoTela.Funcao      : n_tela = ntela_funcao; s_tela = "Funcao ";      break;
                case Tela.TTipoTela.Parametros  : n_tela = ntela_param;  s_tela = "Parâmetro(C&S) "; break;
                case Tela.TTipoTela.Alarmes     : n_tela = ntela_alrm;   s_tela = "Alarme ";      break;
            }
            
            // The default name combines the type prefix with the current count of that type. If
            // the name is taken, "_1" is appended once; this single check does not rule out a
            // second collision.
            string s_nomeinsert = s_tela + n_tela;
            bool fok = this.VerifExiteNomeTela(s_nomeinsert);
            if (fok)
                s_nomeinsert += "_1";

            // The previous screen's pending text is saved first, because TelaAtual is replaced
            // just below.
            if (ftextalt)
            {
                TelaAtual.Texto = MontaTelaLinhas();
                ftextalt        = false;
            }

            // The new screen's index is given by the caller's position math. GetTela(posIns) reads
            // back the same screen so the editor shows it.
            GBL.Prj.Ihm.InsertTela(new Tela(GBL.Prj.Ihm.Modelo, tipo, s_nomeinsert), posIns);
            TelaAtual     = GBL.Prj.Ihm.GetTela(posIns);
            // The new screen is loaded in order. InitTxtLin sets the line count, DivTelaLinhas
            // fills its text, the tree rebuild recounts the groups and reselects the new screen by
            // name, and the cursor goes to 0,0.
            InitTxtLin();
            DivTelaLinhas(TelaAtual.Texto);
            PreencheTreeTelas();
            PreencheListCampos();
            AltCursorTela();
        }

        /*******************************************************************
        * Procedimento : InsereCampoNaTela()
        *******************************************************************/
        private void InsereCampoNaTela()
        {
			// The message is only logged. No screen state changes before the checks below.
			String s = "Insere Campo Tela";
			GBL.Log.Msg = s;

            // Fields exist only on function screens. Other screen types return after logging, with
            // no dialog.
            if (TelaAtual.TipoTela != Tela.TTipoTela.Funcao)
            {
                GBL.Log.Msg = "Não é tela de Função...";
                return;
            }
            // A function screen holds at most 4 fields.
            if (TelaAtual.NumCampos == 4)
            {
                GBL.Msg.MostraMsgOk("O número máximo de campos permitido é 4!");
                return;
            }
			// The field is added first, at the cursor position, so the dialog can edit it in
			// place. If the dialog is cancelled or the field would overflow the line, it is
			// removed again.
			Campo campo = new Campo((FuncaoCampo.TCodFuncCampo)0,(Campo.TModo)0,0, nlin, ncol);
            TelaAtual.AddCampo(campo);

            // AddCampo puts the new field last, so its index is NumCampos-1.
            nCampoAtual   = TelaAtual.NumCampos-1;
            CampoAtual    = TelaAtual.GetCampo(nCampoAtual);
            // The dialog edits CampoAtual in place and reports acceptance through fOK. The field
            // is then kept or removed below.
            frmDadosCampo frm = new frmDadosCampo(CampoAtual);
            frm.ShowDialog(this);
			
			if ( frm.fOK )
			{
				// The field's length on the line is the length of its function's format string.
				string s_formato = FuncoesCampos.GetFormato(CampoAtual.Funcao);
				// The field must end before the last column. For example, with 20 columns at
				// column 15, a 5-character format gives 20 >= 20 and is rejected.
				if ((s_formato.Length+CampoAtual.Coluna) >= GBL.Prj.Ihm.Modelo.NumCol)
				{
                    GBL.Msg.MostraMsgOk("Posição do campo ultrapassa comprimento da linha !");
					TelaAtual.DelCampo(nCampoAtual);
					return;
				}
                // All fields are redrawn, so the new field's format appears on its line before the
                // list is refreshed.
                PreencheCamposTela();
                PreencheListCampos();
			}
            else
				TelaAtual.DelCampo(nCampoAtual);
        }

        /*******************************************************************
        * Procedimento : DeletaCampodaTela()
        *******************************************************************/
        private void DeletaCampodaTela()
        {
            // Deleting does nothing on screens other than function screens, or on a screen with no
            // fields.
            if (TelaAtual.TipoTela != Tela.TTipoTela.Funcao) return;

            if (TelaAtual.NumCampos == 0) return;

            // nCampoAtual can point past the end after earlier deletes. It is clamped to the last
            // field so GetCampo stays in range.
            if (nCampoAtual >= TelaAtual.NumCampos) nCampoAtual = TelaAtual.NumCampos - 1;

            // The field's characters are blanked before the field is removed, because
            // LimpaCampoTela reads the field's position and format from the model.
            LimpaCampoTela();
            TelaAtual.DelCampo(nCampoAtual);
            PreencheListCampos();
        }
        
        /*******************************************************************
        * Procedimento : PreencheCamposTela()
        *******************************************************************/
        private void PreencheCamposTela()
        {
            TextBox txtLin;
                        
   			// Fields are drawn in list order, so a later field overwrites an earlier one where
   			// they overlap.
   			for (int i=0; i < TelaAtual.NumCampos; i++)
			{
				Campo campo = TelaAtual.GetCampo(i);
				// campo.Linha indexes the textbox list directly, so it must be between 0 and 3.
				txtLin = (TextBox)tela[campo.Linha];
				a_formato = FuncoesCampos.GetFormato(campo.Funcao);
				// The format text overwrites the characters under the field, so the line keeps its
				// length. This relies on Coluna plus the format length staying within the line.
				txtLin.Text = txtLin.Text.Remove(campo.Coluna, a_formato.Length);
				txtLin.Text = txtLin.Text.Insert(campo.Coluna, a_formato);
			}
        }

        /*******************************************************************
        * Procedimento : InitListCampos()
        *******************************************************************/
        private void InitListCampos()
        {
            // The columns are the field's function name, its function number in hex and its read
            // or write mode.
            lstCampos.View = View.Details;
            lstCampos.Columns.Add("Tipo"    , 130,HorizontalAlignment.Center);
            lstCampos.Columns.Add("N"       ,  35,HorizontalAlignment.Center);
            lstCampos.Columns.Add("Modo"    ,  70,HorizontalAlignment.Center);
        }
        
        /*******************************************************************
        * Procedimento : PreencheListCampos()
        *******************************************************************/
        private void PreencheListCampos()
        {
            // The list is rebuilt on every call, so row i always matches field i of TelaAtual.
            // VerifCampoSel depends on that match.
            lstCampos.Items.Clear();
            
            for (int i=0; i<TelaAtual.NumCampos; i++)
			{
                Campo campo = TelaAtual.GetCampo(i);
                    
                ListViewItem listviewitem = new ListViewItem();
                listviewitem.Text = FuncoesCampos.GetNome(campo.Funcao);
                // The cast keeps only the low 8 bits of NFunc, so CHex formats a single byte.
                byte nfunc = (byte) campo.NFunc;
                listviewitem.SubItems.Add(GaltaNex.UTIL.Conv.CHex(nfunc));
                switch (campo.Modo)
                {
                    case Campo.TModo.READ : a_descr_modo = "Leitura"; break;
                    case Campo.TModo.WRITE: a_descr_modo = "Escrita"; break;
                    // Any mode other than READ or WRITE is listed as "??".
                    default: a_descr_modo = "??"; break;
                }
                listviewitem.SubItems.Add(a_descr_modo);
                lstCampos.Items.Add(listviewitem);
            }
        }

        /*******************************************************************
        * Procedimento : AltCursorTela()
        *******************************************************************/
        private void AltCursorTela()
        {
			// The caret is moved to the cursor position on line nlin, and the status bar shows the
			// same line and column.
			TextBox txt = (TextBox)tela[nlin];
            txt.Focus();
            txt.SelectionStart  = ncol;
            txt.SelectionLength = 0;
            
            StatusBar.Panels[0].Text = "L: " + nlin; 
            StatusBar.Panels[1].Text = "C: " + ncol; 
        }
        
        /*******************************************************************
        * Procedimento : AltCharLin()
        * Descrição    : Substitui caractere no campo texto
        *******************************************************************/
        private void AltCharLin(int nlin, int ncol, char ach)
        {
            // ncol must be less than the line's text length, or the indexed write below throws.
            TextBox txt = (TextBox)tela[nlin];

			// The array sized from NumCol is replaced at once by the line's own characters. The
			// effective width is therefore the textbox text length.
			char[] chars = new char[GBL.Prj.Ihm.Modelo.NumCol];
			chars= txt.Text.ToCharArray();
			chars[ncol]= ach;
			string s = new string(chars);

			txt.Text = s;
            // This flag marks that the lines must be reassembled into TelaAtual.Texto before
            // switching screens or closing.
            ftextalt = true;
			// The fields are redrawn after every character, so typed text never overwrites a
			// field's format in the display.
			PreencheCamposTela();
        }

        /*******************************************************************
        * Procedimento : VerifCampoSel()
        *******************************************************************/
        private void VerifCampoSel()
        {
			// The focused row gives the field index. If no row has focus, nCampoAtual keeps its
			// previous value.
			for (int i=0; i<lstCampos.Items.Count; i++)
			{
				if (lstCampos.Items[i].Focused) 
				{
					nCampoAtual = i;
					return;
				}
			}
        }

        /*******************************************************************
        * Procedimento : LimpaCampoTela()
        *******************************************************************/
        private void LimpaCampoTela()
        {
            string s_limpa = "";
            
            // This assignment is what lstCampos_DoubleClick relies on. That handler opens the
            // dialog on CampoAtual, which is taken here from nCampoAtual.
            CampoAtual = TelaAtual.GetCampo(nCampoAtual);
            a_formato = FuncoesCampos.GetFormato(CampoAtual.Funcao);
            // One space per format character. A 5-character format gives 5 spaces, so the line
            // keeps its length.
            for (int i=0; i<a_formato.Length; i++)
                s_limpa += " ";
			TextBox txt =  (TextBox)tela[CampoAtual.Linha];
			txt.Text = txt.Text.Remove(CampoAtual.Coluna, a_formato.Length);
			txt.Text = txt.Text.Insert(CampoAtual.Coluna, s_limpa);
        }

        /*******************************************************************
        * Procedimento : VerifExiteNomeTela()
        *******************************************************************/
        private bool VerifExiteNomeTela(string nometela)
        {
			// The names are compared by exact, case-sensitive string equality. A null name matches
			// no screen that has a name.
			for (int i = 0; i < GBL.Prj.Ihm.NumTelas; i++)
			{
				Tela tela = GBL.Prj.Ihm.GetTela(i);
				if (nometela == tela.Nome)
                    return true;
			}
            return false;
        }

        /*******************************************************************
        * Procedimento : PreencheTreeTelas()
        *******************************************************************/
        private void PreencheTreeTelas()
        {
            // BeginUpdate and EndUpdate wrap the rebuild so the tree is not redrawn once for every
            // node added.
            treeTelas.BeginUpdate();
            treeTelas.Nodes.Clear();

            // The four root nodes are always added in this order, which keeps the TNodeTela casts
            // and the Nodes[n] indexes valid.
            TreeNode tn = new TreeNode(); 
            tn.ImageIndex = 0;
            tn.Tag        = Tela.TTipoTela.Apresentacao;
            tn.Text       = "Tela de Apresentação";
            treeTelas.Nodes.Add(tn);

            tn = new TreeNode();
            tn.ImageIndex = 0;
            tn.Tag        = Tela.TTipoTela.Funcao;
            tn.Text       = "Telas de Funções";
            treeTelas.Nodes.Add(tn);

            tn = new TreeNode(); 
            tn.ImageIndex = 0;
            tn.Tag        = Tela.TTipoTela.Parametros;
            tn.Text       = "Telas de Parâmetros";
            treeTelas.Nodes.Add(tn);

            tn = new TreeNode(); 
            tn.ImageIndex = 0;
            tn.Tag        = Tela.TTipoTela.Alarmes;
            tn.Text       = "Telas de Alarmes";
            treeTelas.Nodes.Add(tn);

            TreeNode tnt;
            // If no screen matches TelaAtual and there is no presentation screen, tnsel stays null
            // and nothing ends up selected.
            TreeNode tnsel = null;
            // These counters are rebuilt on every refresh. Insert and delete offsets depend on
            // them matching the project's grouped order, which is function, then parameter, then
            // alarm.
            ntela_funcao = 0;
            ntela_param  = 0;
            ntela_alrm   = 0;
			// Screens are read in project order, so within each group the child node index follows
			// the project order of that type.
			for (int i = 0; i < GBL.Prj.Ihm.NumTelas; i++)
			{
				Tela tela = GBL.Prj.Ihm.GetTela(i);
                
                tnt = new TreeNode(); 
                tnt.ImageIndex = 0;
                // The node Tag holds the Tela object itself. Label edits and selections through
                // the tree therefore act on the project's screens.
                tnt.Tag        = tela;
                switch (tela.TipoTela)
                {
                    case Tela.TTipoTela.Apresentacao :
                        tnt.Text = "Apresentação";
                        treeTelas.Nodes[0].Nodes.Add(tnt);
                        // The presentation screen is the default selection. A later screen whose
                        // name matches TelaAtual replaces it.
                        tnsel = tnt;
                    break;
                    case Tela.TTipoTela.Funcao       :
                        // Unnamed screens receive a generated name that is written back to the
                        // model. Later lookups by name then succeed, including VerifExiteNomeTela
                        // and the reselect check below.
                        if (tela.Nome == "")
                        {
                            tnt.Text = "Funcao " + ntela_funcao;
                            tela.Nome = tnt.Text;
                        }
                        else
                            tnt.Text = tela.Nome;
                        treeTelas.Nodes[1].Nodes.Add(tnt);
                        ntela_funcao++;
                    break;
                    case Tela.TTipoTela.Parametros   :
                        if (tela.Nome == "")
                        {
                            tnt.Text = "Param " + ntela_param;
                            tela.Nome = tnt.Text;
                        }
                        else
                            tnt.Text = tela.Nome;
                        treeTelas.Nodes[2].Nodes.Add(tnt);
                        ntela_param++;
                    break;
                    case Tela.TTipoTela.Alarmes      :
                        if (tela.Nome == "")
                        {
                            tnt.Text = "Alarme " + ntela_alrm;
                            tela.Nome = tnt.Text;
                        }
                        else
                            tnt.Text = tela.Nome;
                        treeTelas.Nodes[3].Nodes.Add(tnt);
                        ntela_alrm++;
                    break;
                    // A screen of an unknown type only raises a message. Its node is not added to
                    // the tree and is not counted.
                    default: GBL.Msg.MostraMsgOk("Tipo de Tela " + tela.TipoTela + " desconhecido !"); break;
                }
                // The current screen is found again by its display name, so the selection survives
                // a rebuild. If two screens share a name, the last match wins.
                if (TelaAtual.Nome == tnt.Text)  tnsel = tnt;
            }
            
            treeTelas.EndUpdate();
            // Setting SelectedNode fires AfterSelect. That handler saves pending text and reloads
            // the editor for the selected screen.
            treeTelas.SelectedNode = tnsel;

            // The password box is filled only in the fprjcs layout.
            if (fprjcs)
            {
                txtSenha.Text = GBL.Prj.Ihm.Senha.ToString();
            }
        }

        /*******************************************************************
        * Procedimento : AtualizaDados()
        *******************************************************************/
        private void AtualizaDados()
        {
            // Pending line text is saved into the current screen before the form closes.
            if (ftextalt)
                TelaAtual.Texto = MontaTelaLinhas();
            
            // The password text is converted to an integer on close. The textbox allows at most 5
            // characters.
            if (fprjcs)
                GBL.Prj.Ihm.Senha = GaltaNex.UTIL.Conv.CInt(txtSenha.Text.Trim());
        }
        #endregion
        
        #region Eventos FRM
        /// <summary>
        /// The close is never cancelled. The data is saved and the form closes.
        /// </summary>
        private void frmIHM_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            AtualizaDados();
        }

        /// <summary>
        /// KeyPreview is on, so these keys reach the form before the focused control's own
        /// handlers.
        /// </summary>
        private void frmIHM_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch ( e.KeyCode )
			{
                // F2 to F5 collapse the whole tree and then open one group.
                case Keys.F2:
                    treeTelas.CollapseAll();
                    treeTelas.Nodes[0].Expand();
                break;

                case Keys.F3:
                    treeTelas.CollapseAll();
                    treeTelas.Nodes[1].Expand();
                break;

                // F4 opens the alarm group and F5 the parameter group. This does not follow the
                // tree order.
                case Keys.F4:
                    treeTelas.CollapseAll();
                    treeTelas.Nodes[3].Expand();
                break;
                
                case Keys.F5:
                    treeTelas.CollapseAll();
                    treeTelas.Nodes[2].Expand();
                break;
                
                // Insert adds a field wherever the focus is. InsereCampoNaTela itself refuses
                // screens that are not function screens.
                case Keys.Insert:
                    InsereCampoNaTela();
                break;
                
                case Keys.Delete:
                    // Inside the line panel, Delete blanks a character through Tela_KeyDown. Only
                    // outside the panel does it remove the selected field.
                    if (!pnTela.ContainsFocus)
                        DeletaCampodaTela();
                break;

                // Closing raises frmIHM_Closing, which saves pending edits.
                case Keys.Escape:
                    this.Close();
                break;
            }
        }
        #endregion

        #region Eventos Telas

        /// <summary>
        /// When a line gains focus, the caret is put back at the saved column instead of where the
        /// textbox would put it.
        /// </summary>
        private void Tela_Enter(object sender, System.EventArgs e)
        {
            ((TextBox)sender).SelectionStart  = ncol;
		    ((TextBox)sender).SelectionLength = 0;
        }

        private void Tela_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
			switch(e.KeyCode)
			{
				case Keys.Down  :
                    // Down and Up move between lines and keep the column. They stop at the first
                    // and last editable line.
                    if (nlin < (num_txtlin-1))
                    {
				        nlin ++;
                        AltCursorTela();
                    }
				break;

				case Keys.Up    :
                    if (nlin > 0)
                    {
				        nlin --;
				        AltCursorTela();
                    }
				break;

				case Keys.Left  :
					if (ncol > 0)
					{
						ncol --;
						AltCursorTela();
					}
					else
						if (nlin > 0)
					{
						nlin --;
						// Moving left from column 0 wraps to column NumCol, one past the last
						// character. Backspace uses NumCol-1 instead, because it writes a
						// character there.
						ncol = GBL.Prj.Ihm.Modelo.NumCol;
						AltCursorTela();
					}
				break;

				// The column can go up to NumCol, one past the last character. A further Right
				// moves to column 0 of the next line.
				case Keys.Right :
					if (ncol < GBL.Prj.Ihm.Modelo.NumCol)
				{
					ncol ++;
					AltCursorTela();
				}
					else
						if (nlin < (num_txtlin-1))
				{
					nlin ++;
					ncol = 0;
					AltCursorTela();
				}
				break;

				// Return only moves the cursor to the start of the next line. It never breaks the
				// text.
				case Keys.Return :
					if (nlin < (num_txtlin-1))
				{
					nlin ++;
					ncol = 0;
					AltCursorTela();
				}
				break;
				
                // Escape does nothing here, because the form's KeyDown handler already closes the
                // form.
                case Keys.Escape:
				break;
                
				// Backspace blanks the character before the cursor without shifting the line. At
				// column 5, ncol becomes 4 and character 4 is set to a space.
				case Keys.Back :
					if (ncol > 0)
					{
						ncol --;
						AltCharLin(nlin,ncol,' ');
						AltCursorTela();
					}
					else
						if (nlin > 0)
					{
						nlin --;
						ncol = GBL.Prj.Ihm.Modelo.NumCol-1;
						AltCharLin(nlin,ncol,' ');
						AltCursorTela();
					}
				break;

				// Delete blanks the character under the cursor and moves right, so the rest of the
				// line does not shift left.
				case Keys.Delete :
					if (ncol < GBL.Prj.Ihm.Modelo.NumCol-1)
				{
					AltCharLin(nlin,ncol,' ');
					ncol ++;
					AltCursorTela();
				}
					else
						if (nlin < (num_txtlin-1))
				{
					// At the end of a line, the character is blanked only when the cursor is on a
					// real character, then the cursor moves to the next line.
					if (ncol < GBL.Prj.Ihm.Modelo.NumCol)
						AltCharLin(nlin,ncol,' ');
					nlin ++;
					ncol = 0;
					AltCursorTela();
				}
				break;
			}
            // Every key is marked handled, so the textbox never edits itself. All changes go
            // through AltCharLin, which keeps each line's length fixed.
            e.Handled = true;
        }

        private void Tela_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char ch = e.KeyChar;
			// Characters that fail IsAscII are dropped. The typed character overwrites the one at
			// the cursor instead of being inserted.
			if ( GaltaNex.UTIL.cUtil.IsAscII(ch))
			{
				// When a character is typed past the end of a line, the cursor wraps to the next
				// line. On the last line the keystroke is dropped.
				if (ncol >= GBL.Prj.Ihm.Modelo.NumCol)
				{
					if (nlin >= (num_txtlin-1))
					{
						e.Handled = true;
						return;
					}
					else
						{
							ncol = 0;
							nlin++;
						}
				}
				AltCharLin(nlin,ncol,ch);
				ncol ++;
				AltCursorTela();
			}			
			e.Handled = true;
		}
		private void Tela_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The line number comes from Tag, which InicializaFRM resets to "0" to "3" to replace
            // the designer values that Int32.Parse would reject.
            nlin = Int32.Parse((String)(((TextBox)sender).Tag));
			// The column is taken from the caret position in the clicked line.
			ncol = ((TextBox)tela[nlin]).SelectionStart;
			AltCursorTela();
        }
        #endregion

        #region Eventos Lista Campos
        
        private void lstCampos_Click(object sender, System.EventArgs e)
        {
            VerifCampoSel();
        }
        
        private void lstCampos_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            VerifCampoSel();
        }

        /// <summary>
        /// Pressing Return in the list calls this handler too, through lstCampos_KeyDown.
        /// </summary>
        private void lstCampos_DoubleClick(object sender, System.EventArgs e)
        {
            // The old format is cleared before the dialog opens, because the field's function or
            // position may change. This uses CampoAtual as last set, not the focused list row.
            LimpaCampoTela();
            frmDadosCampo frm = new frmDadosCampo(CampoAtual);
            frm.ShowDialog(this);
			// If the dialog is cancelled, the field's format is not drawn again until the next
			// PreencheCamposTela call.
			if ( frm.fOK )
            {
            PreencheCamposTela();
            PreencheListCampos();
			}
        }

        /// <summary>
        /// Return opens the field dialog only when the list has rows, because LimpaCampoTela needs
        /// a field to read.
        /// </summary>
        private void lstCampos_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Return :
					if (lstCampos.Items.Count > 0) 
						lstCampos_DoubleClick(this, new EventArgs());
					break;
			}
		}
       
        #endregion

        #region Eventos TreeTelas        
       
        private void treeTelas_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
        {
            // Group nodes carry a TTipoTela tag, while screen nodes carry a Tela. The tag's type
            // name tells the two apart, and group labels cannot be renamed.
            string s_tipo = e.Node.Tag.GetType().Name;
            if (s_tipo.ToUpper() == "TTIPOTELA")
            {
                e.CancelEdit = true;
                return;
            }

            // Renaming a screen also makes it TelaAtual, even if it is not the screen open in the
            // editor.
            TelaAtual = (Tela)e.Node.Tag;
            if (TelaAtual.TipoTela == Tela.TTipoTela.Apresentacao)
            {
                e.CancelEdit = true;
            }
            else
            {
				// Duplicate names are refused because the tree reselects screens by name. If the
				// user cancels the edit, e.Label is null and matches no existing name.
				bool fok = this.VerifExiteNomeTela(e.Label);
				if (fok)
				{
					GBL.Msg.MostraMsgOk("Esse nome de tela já existe. Escolha outro.");
					e.CancelEdit = true;
					return;
				}

                // A cancelled edit (null label) keeps the old name, and the buttons are still
                // turned back on.
                if (e.Label != null)
                    TelaAtual.Nome         = e.Label;
				cmdInsTela.Enabled		   = true;
                cmdDelTela.Enabled         = true;
                cmdDelCampo.Enabled        = true;
                cmdInsCampo.Enabled        = true;
            }
        }
        
        private void treeTelas_BeforeLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
        {
            string s_tipo = e.Node.Tag.GetType().Name;
            if (s_tipo.ToUpper() == "TTIPOTELA")
            {
                e.CancelEdit = true;
                return;
            }
            
            Tela tela = (Tela)e.Node.Tag;
            // The presentation screen cannot be renamed.
            if (tela.TipoTela == Tela.TTipoTela.Apresentacao)
            {
                e.CancelEdit = true;
                return;
            }
            
            // The buttons stay disabled while a label is being edited. AfterLabelEdit turns them
            // back on unless the new name duplicates an existing one.
            cmdInsTela.Enabled      = false;
            cmdDelTela.Enabled      = false;
            cmdDelCampo.Enabled     = false;
            cmdInsCampo.Enabled     = false;
        }

        /// <summary>
        /// Selecting a group node only fixes its icon. Selecting a screen node loads that screen
        /// into the editor.
        /// </summary>
        private void treeTelas_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            string s_tipo = e.Node.Tag.GetType().Name;
            if (s_tipo.ToUpper() == "TTIPOTELA")
            {
                switch ((Tela.TTipoTela)e.Node.Tag)
                {
                    case Tela.TTipoTela.Apresentacao:
                        // A collapsed group that is still showing the open icon (1) is switched
                        // back to the closed icon (0).
                        if (!e.Node.IsExpanded)
                            if (e.Node.SelectedImageIndex == 1)
                            {
                                e.Node.ImageIndex         = 0;
                                e.Node.SelectedImageIndex = 0;
                            }
                    break;
                    case Tela.TTipoTela.Funcao:
                        if (!e.Node.IsExpanded)
                            if (e.Node.SelectedImageIndex == 1)
                            {
                                e.Node.ImageIndex         = 0;
                                e.Node.SelectedImageIndex = 0;
                            }
                    break;
                    case Tela.TTipoTela.Parametros:
                        if (!e.Node.IsExpanded)
                            if (e.Node.SelectedImageIndex == 1)
                            {
                                e.Node.ImageIndex         = 0;
                                e.Node.SelectedImageIndex = 0;
                            }
                    break;
                    case Tela.TTipoTela.Alarmes:
                        if (!e.Node.IsExpanded)
                            if (e.Node.SelectedImageIndex == 1)
                            {
                                e.Node.ImageIndex         = 0;
                                e.Node.SelectedImageIndex = 0;
                            }
                    break;
                }
            }
            else
            {
                // Pending edits must be saved into the previous screen before TelaAtual is
                // reassigned. Otherwise they would be lost or written into the new screen.
                if (ftextalt)
                {
                    TelaAtual.Texto   = MontaTelaLinhas();
                    ftextalt         = false;
                }
                // The panel is enabled here, because InicializaFRM leaves it disabled until the
                // first screen is selected.
                pnTela.Enabled  = true;
                TelaAtual        = (Tela)e.Node.Tag;
                lblNomeTela.Text = e.Node.Text;

                // The line-enable boxes apply only to parameter screens. For other types they are
                // disabled and keep their last values.
                bool fparam = (TelaAtual.TipoTela == Tela.TTipoTela.Parametros);

                chkHabLin1.Enabled = fparam;
                chkHabLin2.Enabled = fparam;
                chkHabLin3.Enabled = fparam;
                chkHabLin4.Enabled = fparam;

                // The enable boxes are loaded only for parameter screens. Their CheckedChanged
                // handlers write straight back into TelaAtual.HabLin, so TelaAtual must already be
                // the new screen here.
                if (fparam)
                {
                    chkHabLin1.Checked = TelaAtual.HabLin[0];
                    chkHabLin2.Checked = TelaAtual.HabLin[1];
                    chkHabLin3.Checked = TelaAtual.HabLin[2];
                    chkHabLin4.Checked = TelaAtual.HabLin[3];
               }

                // The order matters here. InitTxtLin blanks the lines and sets the line count,
                // DivTelaLinhas fills the text, and PreencheCamposTela then overlays the field
                // formats on that text.
                InitTxtLin();
                DivTelaLinhas(TelaAtual.Texto);
                PreencheCamposTela();
                PreencheListCampos();
                AltCursorTela();

                // The status bar shows the type name the model reports and the node's display
                // text.
                StatusBar.Panels[2].Text = "Tipo da Tela : " + TelaAtual.NomeTipoTela;
                StatusBar.Panels[3].Text = "Nome da Tela : " + e.Node.Text;
            }
        }

        /// <summary>
        /// Only group nodes have children, so only nodes tagged with TTipoTela can expand and the
        /// cast holds. Index 1 is the open icon.
        /// </summary>
        private void treeTelas_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            switch ((Tela.TTipoTela)e.Node.Tag)
            {
                case Tela.TTipoTela.Apresentacao:
                    e.Node.ImageIndex         = 1;
                    e.Node.SelectedImageIndex = 1;
                break;
                case Tela.TTipoTela.Funcao:
                    e.Node.ImageIndex         = 1;
                    e.Node.SelectedImageIndex = 1;
                break;
                case Tela.TTipoTela.Parametros:
                    e.Node.ImageIndex         = 1;
                    e.Node.SelectedImageIndex = 1;
                break;
                case Tela.TTipoTela.Alarmes:
                    e.Node.ImageIndex         = 1;
                    e.Node.SelectedImageIndex = 1;
                break;
                default:
                    e.Node.ImageIndex         = 0;
                break;
            }
        }

        /// <summary>
        /// Collapsing puts the closed icon, index 0, back on the group node.
        /// </summary>
        private void treeTelas_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            switch ((Tela.TTipoTela)e.Node.Tag)
            {
                case Tela.TTipoTela.Apresentacao:
                    e.Node.ImageIndex         = 0;
                    e.Node.SelectedImageIndex = 0;
                break;
                case Tela.TTipoTela.Funcao:
                    e.Node.ImageIndex         = 0;
                    e.Node.SelectedImageIndex = 0;
                break;
                case Tela.TTipoTela.Parametros:
                    e.Node.ImageIndex         = 0;
                    e.Node.SelectedImageIndex = 0;
                break;
                case Tela.TTipoTela.Alarmes:
                    e.Node.ImageIndex         = 0;
                    e.Node.SelectedImageIndex = 0;
                break;
                default:
                    e.Node.ImageIndex         = 0;
                break;
            }
        }

        private void cmdInsCampo_Click(object sender, System.EventArgs e)
        {
            InsereCampoNaTela();
        }

        private void cmdDelCampo_Click(object sender, System.EventArgs e)
        {
            DeletaCampodaTela();
        }

		/// <summary>
		/// A node must be selected, because SelectedNode is dereferenced without a check.
		/// </summary>
		private void cmdInsTela_Click(object sender, System.EventArgs e)
		{
            int n_no   = treeTelas.SelectedNode.Index;
            GBL.Log.Msg = "Insere Tela: " + n_no;
            int n_ins      = 0;
            
            TNodeTela n_telaselect;
            Tela.TTipoTela tipo_tela = Tela.TTipoTela.Apresentacao;
            if (treeTelas.SelectedNode.Parent == null)
            {
                n_telaselect = (TNodeTela)(treeTelas.SelectedNode.Index);
                // For a group node, the node index is set to 0 so the new screen goes at the head
                // of its group. For the function group the position is 1 + 0 = 1, just after the
                // presentation screen.
                n_no  = 0;
                // A group node is selected, so the new screen goes at the head of that group:
                // position 1 plus the preceding groups' counts.
                n_ins = 1;
            }
            else
            {
                n_telaselect = (TNodeTela)(treeTelas.SelectedNode.Parent.Index);
                // A screen node is selected. The base 2 is one more than the root-node base, so
                // the new screen lands just after the selected one.
                n_ins = 2;
            }
            
            switch (n_telaselect)
            {
                // No screen can be inserted into the presentation group.
                case TNodeTela.KAPRESENTACAO :
                    return;
                case TNodeTela.KFUNCAO :
                    tipo_tela   = Tela.TTipoTela.Funcao;
                    // Function screens start at project index 1. With function node 2 selected, 2
                    // + 2 = 4, just after that screen at index 3.
                    n_ins      += n_no;
                break;
                case TNodeTela.KPARAMETRO :
                    tipo_tela   = Tela.TTipoTela.Parametros;
                    // Parameter screens sit after all function screens in the project's screen
                    // list, so the insert position is offset by the current function count. With 3
                    // function screens, inserting at parameter node 0 gives position 2 + 3 + 0 =
                    // 5.
                    n_ins      += ntela_funcao + n_no;  
                break;
                case TNodeTela.KALARME :
                    tipo_tela   = Tela.TTipoTela.Alarmes;
                    // Alarm screens follow function and parameter screens, so both counts are
                    // added. With 3 function and 2 parameter screens, alarm node 1 gives position
                    // 2 + 3 + 2 + 1 = 8.
                    n_ins      += ntela_funcao + ntela_param + n_no;
                break;
                default:
                return;
            }
            
            InsereTela(tipo_tela,n_ins);
            // The new screen stays loaded in the editor, while the selection moves to its group
            // node, which reloads nothing.
            treeTelas.Nodes[(int)n_telaselect].Expand();
			treeTelas.SelectedNode = treeTelas.Nodes[(int)n_telaselect];
		}

		private void cmdDelTela_Click(object sender, System.EventArgs e)
		{
            int n_no = treeTelas.SelectedNode.Index;
            // The base of 1 skips the presentation screen at project index 0, so group-relative
            // node indexes map onto project indexes.
            int n_deltela = 1;
            GBL.Log.Msg = "Deleta Tela: " + n_no;
			// Group nodes cannot be deleted.
			if (treeTelas.SelectedNode.Parent == null) return;

            switch ((TNodeTela)treeTelas.SelectedNode.Parent.Index)
            {
                case TNodeTela.KAPRESENTACAO :
                    return;
                case TNodeTela.KFUNCAO       :
                    // The per-group counters are rebuilt by PreencheTreeTelas. They must be
                    // current here, or the computed index would land on a screen in a different
                    // group.
                    if (ntela_funcao > 0)
                    {
                        // Function node n maps to project index 1 + n. For example, node 2 is
                        // deleted at index 3.
                        n_deltela += n_no;
                    }
                    else
                        return;
                break;
                case TNodeTela.KPARAMETRO    :
                    if (ntela_param > 0)
                    {
                        // Parameter screens follow the function screens, so their project index is
                        // offset by the function count. With 3 function screens, parameter node 1
                        // maps to 1 + 3 + 1 = 5.
                        n_deltela += ntela_funcao + n_no;  
                    }
                    else
                        return;
                break;
                case TNodeTela.KALARME       :
                    if (ntela_alrm > 0)
                    {
                        n_deltela += ntela_funcao + ntela_param + n_no;
                    }
                    else
                        return;
                break;
                default:
                return;
            }
            
            pnTela.Enabled = true;
            ((TextBox)tela[0]).Focus();
			// After deletion the editor falls back to screen 0 and rebuilds the tree. This rebuild
			// also recounts the groups used by later insert and delete index math.
			GBL.Prj.Ihm.DeletaTela(n_deltela);
			// The editor falls back to project screen 0.
			TelaAtual = GBL.Prj.Ihm.GetTela(0);
            InitTxtLin();
            DivTelaLinhas(TelaAtual.Texto);
            PreencheTreeTelas();
            PreencheListCampos();
            AltCursorTela();
            treeTelas.Nodes[0].Expand();
		}

        /// <summary>
        /// These handlers also run when AfterSelect loads the boxes. At that point TelaAtual is
        /// already the new screen, so the same values are written back.
        /// </summary>
        private void chkHabLin1_CheckedChanged(object sender, System.EventArgs e)
        {
            TelaAtual.HabLin[0] = chkHabLin1.Checked;
        }

        private void chkHabLin2_CheckedChanged(object sender, System.EventArgs e)
        {
            TelaAtual.HabLin[1] = chkHabLin2.Checked;
        }

        private void chkHabLin3_CheckedChanged(object sender, System.EventArgs e)
        {
            TelaAtual.HabLin[2] = chkHabLin3.Checked;
        }

        private void chkHabLin4_CheckedChanged(object sender, System.EventArgs e)
        {
            TelaAtual.HabLin[3] = chkHabLin4.Checked;
        }
        #endregion

        /// <summary>
        /// Shows a picture of the front panel for two HMI models. Any other model only gets a
        /// message.
        /// </summary>
        private void cmdMostraImgFR_Click(object sender, System.EventArgs e)
        {
            switch (GBL.Prj.Ihm.Modelo.Codigo)
            {
                case clsModeloIHM.TCodModeloIHM.FR018:
                {
                    frmFR018 frm = new frmFR018();
                    frm.ShowDialog(this);
                    }
                break;
                case clsModeloIHM.TCodModeloIHM.FR022:
                {
                    frmFR022 frm = new frmFR022();
                    frm.ShowDialog(this);
                    }
                break;
                default: GBL.Msg.MostraMsgOk("Não existe Imagem para este Frontal ! "); break;
            }
        }
	}
}
