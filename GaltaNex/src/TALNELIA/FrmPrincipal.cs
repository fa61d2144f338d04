/*
 * Main window of a ladder-program editor that works on one line at a time of the active ladder
 * held in GBL.Prj, and can poll a controller through a Modbus serial driver to show live values.
 * Toolbar clicks, menu items and keys all lead to Comando* methods. The editing ones go through
 * ComandosLadder, which backs up the current line, dispatches on a command tag string, restores
 * the line if the command throws and redraws when the command returns true. Shared state is
 * linhaatual (the edited line, -1 for none), offset_y tied to the scrollbar, and the monitoring
 * set fmonit, instr_monit, Endr and cendr. MonitoraOnLine runs on its own thread and issues one
 * register read at a time, while Monitora_FinalComm applies each reply on the screen's thread and
 * repaints. The constructor's order matters: InitializeComponent builds the controls first, then
 * InicializaFRM loads any startup project and only then creates the driver.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Threading;

using GaltaNex.UTIL;
using GaltaNex.COMMDRIVER;
using GaltaNex.LADDER;
using GaltaNex.LADDERDEFS;
using GaltaNex.LADDER.DESENHA;

namespace GaltaNex.TALNELIA
{
    /// <summary>
    /// frmPrincipal é a tela principal do aplicativo PGLADDER.
    /// </summary>
    //-------------------------------------------------------------
    //      FrmPrincipal
    //-------------------------------------------------------------
    internal class frmPrincipal : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ToolBarButton NEWLINE;
		private System.Windows.Forms.Label lblIniLin;
		private System.Windows.Forms.Label lblVerifLin;
		private System.Windows.Forms.OpenFileDialog AbrirArq;
		private System.Windows.Forms.Label lblANDP;
		private System.Windows.Forms.SaveFileDialog SalvarArq;
		private System.Windows.Forms.MenuItem mnuNovoProjeto;
		private System.Windows.Forms.MenuItem mnuEnviaPLC;
		/// <summary>
		/// Icon list for the toolbar. Each button's ImageIndex picks an entry from it, and entries
		/// 25 to 27 are keyed by bitmap name for the MUL, BCDHEX and HEXBCD buttons.
		/// </summary>
		private System.Windows.Forms.ImageList imgComandos;
		private System.Windows.Forms.MenuItem mnuOpcoes;
		private System.Windows.Forms.MenuItem mnuAbrirProjeto;
		private System.Windows.Forms.MenuItem mnuSalvaEEPROM;
		private System.Windows.Forms.MenuItem MenuItem4;
		private System.Windows.Forms.MenuItem mnuAjuda;
		private System.Windows.Forms.MenuItem mnuSobre;
		private System.Windows.Forms.Label lblORP;
		private System.Windows.Forms.Label lblUPFPAR;
		private System.Windows.Forms.Label lblPIPAR;
		private System.Windows.Forms.ToolBarButton Sep0;
		private System.Windows.Forms.ToolBarButton SELETORA;
		private System.Windows.Forms.ToolBarButton ENTRANALOG;
		private System.Windows.Forms.MenuItem MenuItem3;
		private System.Windows.Forms.Label lblPPPAR;
		private System.Windows.Forms.MenuItem mnuIHM;
		private System.Windows.Forms.MenuItem mnuSalvarProjeto;
		private System.Windows.Forms.Label lblPFPAR;
		private System.Windows.Forms.ToolBarButton CONTATONA;
		private System.Windows.Forms.ToolBarButton SAIDA;
		private System.Windows.Forms.ToolBarButton TEMPORIZADOR;
		private System.Windows.Forms.Label lblPPPAI;
		private System.Windows.Forms.ToolBarButton CONTATONF;
		private System.Windows.Forms.ToolBarButton CONFIG;
		private System.Windows.Forms.MenuItem mnuConfigProjeto;
		private System.Windows.Forms.ToolBarButton Step2;
		private System.Windows.Forms.MenuItem MenuItem1;
		private System.Windows.Forms.MenuItem mnuComunicacao;
		private System.Windows.Forms.MenuItem mnuConfigPortCom;
		private System.Windows.Forms.MenuItem mnuFerramentas;
		private System.Windows.Forms.MenuItem mnuComentarios;
		/// <summary>
		/// Drawing surface for the current ladder line. Its Paint handler does all the drawing, and
		/// a mouse click on it moves the ladder cursor to the instruction that was hit.
		/// </summary>
		private System.Windows.Forms.PictureBox pctLadder;
		private System.Windows.Forms.ToolBarButton COMENTS;
		private System.Windows.Forms.MenuItem mnuImpressao;
		private System.Windows.Forms.MenuItem mnuSalvarProjetoComo;
		private System.Windows.Forms.ToolBarButton SAIDAANALOG;
		private System.Windows.Forms.MenuItem mnuProjeto;
		private System.Windows.Forms.MenuItem MenuItem5;
		private System.Windows.Forms.MenuItem mnuSair;
		private System.Windows.Forms.ToolBarButton BUFFERVIEW;
		private System.Windows.Forms.ToolBarButton Sep1;
		private System.Windows.Forms.ToolBarButton EEPROM;
		private System.Windows.Forms.ToolBarButton IHM;
		private System.Windows.Forms.ToolBarButton PARALELO;
		private System.Windows.Forms.MainMenu mnuPrincipal;
		/// <summary>
		/// Lists the instructions of the current line as "n - name". The list index equals the
		/// instruction's position in the line, so it is passed straight to Cursor.Move and
		/// GetInstr.
		/// </summary>
		private System.Windows.Forms.ListBox lstInstr;
		private System.Windows.Forms.ToolBar tbrComandos;
		private System.Windows.Forms.ToolBarButton step3;
		private System.Windows.Forms.ToolBarButton DOWNLOADPROJ;
		private System.Windows.Forms.ToolBarButton DOWNLOADPROG;
		private System.Windows.Forms.ToolBarButton DOWNLOADIHM;
		private System.Windows.Forms.Label lblUPPPAI;
		private System.Windows.Forms.Label lblUPIPAR;
		private System.Windows.Forms.Label lblUPPPAR;
		private System.Windows.Forms.Button cmdMod;
		/// <summary>
		/// Toggle button for online monitoring. ComandoMonitora reads its Pushed state, and the
		/// code clears Pushed itself whenever monitoring fails to start or is stopped.
		/// </summary>
		private System.Windows.Forms.ToolBarButton MONITORA;
		/// <summary>
		/// Drop-down of ladder numbers. Its selected index is used directly as an index into
		/// GBL.Prj.Ladders, so the item order has to follow that collection's order, which
		/// PreencheListLadders keeps.
		/// </summary>
		private System.Windows.Forms.ComboBox lstLadders;
		private System.Windows.Forms.MenuItem mnuLadders;
		/// <summary>
		/// Monitor status images, indexed by nimgmonit and set on pctMonit by the monitoring
		/// methods.
		/// </summary>
		private System.Windows.Forms.ImageList imgMonit;
		private System.Windows.Forms.PictureBox pctMonit;
		private System.Windows.Forms.ToolBarButton JUMPCALL;
		/// <summary>
		/// Shows the comment for the address of the instruction under the cursor. PreencheEndr
		/// rewrites it on every paint of pctLadder.
		/// </summary>
		private System.Windows.Forms.Label lblComentario;
		private System.Windows.Forms.ToolBarButton PROCENDR;
		private System.Windows.Forms.Button cmdModem;
		private System.Windows.Forms.MenuItem mnuLoadMdBus;
		private System.Windows.Forms.OpenFileDialog ofArquivo;
		/// <summary>
		/// Vertical scrollbar for tall lines. offset_y is always kept as the negative of its Value,
		/// and it is hidden and reset to 0 whenever the edited line changes.
		/// </summary>
		private System.Windows.Forms.VScrollBar scbOffSetY;
		private System.Windows.Forms.Label lblYMax;
		/// <summary>
		/// Ticks every 200 ms. Its handler stops it during the tick's work and starts it again
		/// afterwards.
		/// </summary>
		private System.Windows.Forms.Timer tmrAtualiza;
		private System.Windows.Forms.ToolBarButton PROCTMRCTD;
		private System.Windows.Forms.ToolBarButton MOVKW;
		private System.Windows.Forms.ToolBarButton MOVKB;
		private System.Windows.Forms.ToolBarButton MOV;
        /// <summary>
        /// Container for the components that take it in InitializeComponent (the image lists, the
        /// main menu and the timer). It is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
		private MenuItem mnuCommRede;
		private MenuItem mnuEnviaLadder;
		private MenuItem mnuEnviaIHM;
		private MenuItem mnuEnviaCommRede;
		private MenuItem mnuEnviaProjeto;
		private ToolBarButton MUL;
        private ToolBarButton BCDHEX;
        private ToolBarButton HEXBCD;

        //*************************************************************************************
        //      Variaveis - PGLADDER
        //*************************************************************************************
        int offset_y = 0;               //Offset do desenho no eixo Y
        /// <summary>
        /// Index of the line being edited in the active ladder, or -1 when the ladder has no lines.
        /// Most editing commands require it to be 0 or more, and the monitoring thread reads it to
        /// pick the line to poll next.
        /// </summary>
        int linhaatual = -1;            //Linha de programa atual

        /// <summary>
        /// Set in InicializaFRM and cleared on the first Activated event, so the presentation form
        /// is shown only once.
        /// </summary>
        bool fmostra_apr = false;               //Flag para mostrar tela de apresentacao
        /// <summary>
        /// Presentation form, created in InicializaFRM, shown modally on the first activation and
        /// then released.
        /// </summary>
        frmApresentacao frmapr;

        /// <summary>
        /// Driver used for monitoring. It is created once at startup and reused for every session.
        /// Saving to EEPROM and the modem button each build a separate driver of their own.
        /// </summary>
        DrvCommModBus drvcomm;
        /// <summary>
        /// Thread running MonitoraOnLine. It is never joined. It ends by itself once fmonit goes
        /// false.
        /// </summary>
        Thread ThreadM;
        /// <summary>
        /// Form-side monitoring flag. It is written by the screen's thread and by the monitoring
        /// thread, it controls the polling loop, and the editing commands refuse to run while it is
        /// set.
        /// </summary>
        bool fmonit = false;
        /// <summary>
        /// Register addresses still to be read for instr_monit, in read order. -1 skips an entry,
        /// and 0 is queued for instructions with nothing to monitor.
        /// </summary>
        ArrayList Endr = new ArrayList();
        /// <summary>
        /// Index into Endr of the address being read. The reply handler uses it to tell a timer's
        /// first read from its second.
        /// </summary>
        int cendr;
        /// <summary>
        /// Count of consecutive failed replies. It is reset by any good reply and at the start of
        /// each monitoring session.
        /// </summary>
        int nerr;

        /// <summary>
        /// Index into imgMonit of the blinking image last shown, toggled between 1 and 2 by
        /// AtualImgMonit. It starts at 0, so the first toggle selects image 1.
        /// </summary>
        int nimgmonit;
        /// <summary>
        /// Reply counter for the blink. InitMonitOnLine sets it to 1, so the first image change
        /// comes on the third good reply (2, 3, 4 &gt; 3) and every fourth reply after that.
        /// </summary>
        int ncimg;
        /// <summary>
        /// Instruction whose registers are being polled. Set by the monitoring thread, read by
        /// Monitora_FinalComm to decide which field a reply updates.
        /// </summary>
        ObjInstr instr_monit = null;
        /// <summary>
        /// Set when a monitoring session starts and cleared by the first repaint in
        /// Monitora_FinalComm.
        /// </summary>
        bool finit;
        
        
		/// <summary>
		/// Builds the form. InicializaFRM must run after InitializeComponent, because it uses the
		/// menu items, the lists, the image lists and the timer created there.
		/// </summary>
		public frmPrincipal()
		{
			InitializeComponent();

            InicializaFRM();
        }

        /// <summary>
        /// Disposes only the container of designer components. The monitoring port is closed by
        /// FinalizaMonitOnLine, which the Closing handler calls.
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
        }

        /// <summary>
        /// Creates the controls, menus and toolbar. Each toolbar button's Tag is the command name
        /// that ComandosLadder switches on. The parent "Envia p/ CLP" menu item is wired to the
        /// same handler as its Ladder child. KeyPreview is set so that frmPrincipal_KeyDown sees
        /// keys before the focused control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPrincipal));
            this.NEWLINE = new System.Windows.Forms.ToolBarButton();
            this.lblComentario = new System.Windows.Forms.Label();
            this.lblIniLin = new System.Windows.Forms.Label();
            this.lblVerifLin = new System.Windows.Forms.Label();
            this.AbrirArq = new System.Windows.Forms.OpenFileDialog();
            this.lblANDP = new System.Windows.Forms.Label();
            this.SalvarArq = new System.Windows.Forms.SaveFileDialog();
            this.mnuNovoProjeto = new System.Windows.Forms.MenuItem();
            this.mnuEnviaPLC = new System.Windows.Forms.MenuItem();
            this.mnuEnviaLadder = new System.Windows.Forms.MenuItem();
            this.mnuEnviaIHM = new System.Windows.Forms.MenuItem();
            this.mnuEnviaCommRede = new System.Windows.Forms.MenuItem();
            this.mnuEnviaProjeto = new System.Windows.Forms.MenuItem();
            this.imgComandos = new System.Windows.Forms.ImageList(this.components);
            this.mnuOpcoes = new System.Windows.Forms.MenuItem();
            this.mnuAbrirProjeto = new System.Windows.Forms.MenuItem();
            this.mnuSalvaEEPROM = new System.Windows.Forms.MenuItem();
            this.MenuItem4 = new System.Windows.Forms.MenuItem();
            this.mnuAjuda = new System.Windows.Forms.MenuItem();
            this.mnuSobre = new System.Windows.Forms.MenuItem();
            this.lblORP = new System.Windows.Forms.Label();
            this.lblUPFPAR = new System.Windows.Forms.Label();
            this.lblPIPAR = new System.Windows.Forms.Label();
            this.Sep0 = new System.Windows.Forms.ToolBarButton();
            this.SELETORA = new System.Windows.Forms.ToolBarButton();
            this.ENTRANALOG = new System.Windows.Forms.ToolBarButton();
            this.MenuItem3 = new System.Windows.Forms.MenuItem();
            this.lblPPPAR = new System.Windows.Forms.Label();
            this.mnuIHM = new System.Windows.Forms.MenuItem();
            this.mnuSalvarProjeto = new System.Windows.Forms.MenuItem();
            this.lblPFPAR = new System.Windows.Forms.Label();
            this.CONTATONA = new System.Windows.Forms.ToolBarButton();
            this.SAIDA = new System.Windows.Forms.ToolBarButton();
            this.TEMPORIZADOR = new System.Windows.Forms.ToolBarButton();
            this.lblPPPAI = new System.Windows.Forms.Label();
            this.CONTATONF = new System.Windows.Forms.ToolBarButton();
            this.CONFIG = new System.Windows.Forms.ToolBarButton();
            this.mnuConfigProjeto = new System.Windows.Forms.MenuItem();
            this.Step2 = new System.Windows.Forms.ToolBarButton();
            this.MenuItem1 = new System.Windows.Forms.MenuItem();
            this.mnuComunicacao = new System.Windows.Forms.MenuItem();
            this.mnuConfigPortCom = new System.Windows.Forms.MenuItem();
            this.mnuLoadMdBus = new System.Windows.Forms.MenuItem();
            this.mnuFerramentas = new System.Windows.Forms.MenuItem();
            this.mnuLadders = new System.Windows.Forms.MenuItem();
            this.mnuComentarios = new System.Windows.Forms.MenuItem();
            this.mnuCommRede = new System.Windows.Forms.MenuItem();
            this.pctLadder = new System.Windows.Forms.PictureBox();
            this.COMENTS = new System.Windows.Forms.ToolBarButton();
            this.mnuImpressao = new System.Windows.Forms.MenuItem();
            this.mnuSalvarProjetoComo = new System.Windows.Forms.MenuItem();
            this.SAIDAANALOG = new System.Windows.Forms.ToolBarButton();
            this.mnuProjeto = new System.Windows.Forms.MenuItem();
            this.MenuItem5 = new System.Windows.Forms.MenuItem();
            this.mnuSair = new System.Windows.Forms.MenuItem();
            this.BUFFERVIEW = new System.Windows.Forms.ToolBarButton();
            this.Sep1 = new System.Windows.Forms.ToolBarButton();
            this.EEPROM = new System.Windows.Forms.ToolBarButton();
            this.IHM = new System.Windows.Forms.ToolBarButton();
            this.PARALELO = new System.Windows.Forms.ToolBarButton();
            this.mnuPrincipal = new System.Windows.Forms.MainMenu(this.components);
            this.lstInstr = new System.Windows.Forms.ListBox();
            this.tbrComandos = new System.Windows.Forms.ToolBar();
            this.JUMPCALL = new System.Windows.Forms.ToolBarButton();
            this.MOVKB = new System.Windows.Forms.ToolBarButton();
            this.MOVKW = new System.Windows.Forms.ToolBarButton();
            this.MOV = new System.Windows.Forms.ToolBarButton();
            this.MUL = new System.Windows.Forms.ToolBarButton();
            this.PROCENDR = new System.Windows.Forms.ToolBarButton();
            this.PROCTMRCTD = new System.Windows.Forms.ToolBarButton();
            this.step3 = new System.Windows.Forms.ToolBarButton();
            this.DOWNLOADPROJ = new System.Windows.Forms.ToolBarButton();
            this.DOWNLOADPROG = new System.Windows.Forms.ToolBarButton();
            this.DOWNLOADIHM = new System.Windows.Forms.ToolBarButton();
            this.MONITORA = new System.Windows.Forms.ToolBarButton();
            this.lblUPPPAI = new System.Windows.Forms.Label();
            this.lblUPIPAR = new System.Windows.Forms.Label();
            this.lblUPPPAR = new System.Windows.Forms.Label();
            this.cmdMod = new System.Windows.Forms.Button();
            this.lstLadders = new System.Windows.Forms.ComboBox();
            this.imgMonit = new System.Windows.Forms.ImageList(this.components);
            this.pctMonit = new System.Windows.Forms.PictureBox();
            this.cmdModem = new System.Windows.Forms.Button();
            this.ofArquivo = new System.Windows.Forms.OpenFileDialog();
            this.scbOffSetY = new System.Windows.Forms.VScrollBar();
            this.lblYMax = new System.Windows.Forms.Label();
            this.tmrAtualiza = new System.Windows.Forms.Timer(this.components);
            this.BCDHEX = new System.Windows.Forms.ToolBarButton();
            this.HEXBCD = new System.Windows.Forms.ToolBarButton();
            ((System.ComponentModel.ISupportInitialize)(this.pctLadder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctMonit)).BeginInit();
            this.SuspendLayout();
            // 
            // NEWLINE
            // 
            this.NEWLINE.ImageIndex = 0;
            this.NEWLINE.Name = "NEWLINE";
            this.NEWLINE.Tag = "NEWLINE";
            this.NEWLINE.Text = "--";
            this.NEWLINE.ToolTipText = "Nova Linha";
            // 
            // lblComentario
            // 
            this.lblComentario.BackColor = System.Drawing.Color.Cyan;
            this.lblComentario.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblComentario.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblComentario.Location = new System.Drawing.Point(60, 31);
            this.lblComentario.Name = "lblComentario";
            this.lblComentario.Size = new System.Drawing.Size(732, 20);
            this.lblComentario.TabIndex = 35;
            this.lblComentario.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblIniLin
            // 
            this.lblIniLin.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIniLin.Location = new System.Drawing.Point(804, 100);
            this.lblIniLin.Name = "lblIniLin";
            this.lblIniLin.Size = new System.Drawing.Size(56, 14);
            this.lblIniLin.TabIndex = 34;
            this.lblIniLin.Text = "INILIN";
            this.lblIniLin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblVerifLin
            // 
            this.lblVerifLin.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblVerifLin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVerifLin.Location = new System.Drawing.Point(0, 544);
            this.lblVerifLin.Name = "lblVerifLin";
            this.lblVerifLin.Size = new System.Drawing.Size(86, 20);
            this.lblVerifLin.TabIndex = 33;
            this.lblVerifLin.Text = "Linha OK";
            this.lblVerifLin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblANDP
            // 
            this.lblANDP.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblANDP.Location = new System.Drawing.Point(804, 128);
            this.lblANDP.Name = "lblANDP";
            this.lblANDP.Size = new System.Drawing.Size(56, 14);
            this.lblANDP.TabIndex = 32;
            this.lblANDP.Text = "0 ANDP";
            this.lblANDP.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SalvarArq
            // 
            this.SalvarArq.FileName = "doc1";
            // 
            // mnuNovoProjeto
            // 
            this.mnuNovoProjeto.Index = 0;
            this.mnuNovoProjeto.RadioCheck = true;
            this.mnuNovoProjeto.Text = "&Novo...";
            this.mnuNovoProjeto.Click += new System.EventHandler(this.mnuNovoProjeto_Click);
            // 
            // mnuEnviaPLC
            // 
            this.mnuEnviaPLC.Index = 1;
            this.mnuEnviaPLC.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuEnviaLadder,
            this.mnuEnviaIHM,
            this.mnuEnviaCommRede,
            this.mnuEnviaProjeto});
            this.mnuEnviaPLC.Text = "&Envia p/ CLP";
            this.mnuEnviaPLC.Click += new System.EventHandler(this.mnuEnviaLadder_Click);
            // 
            // mnuEnviaLadder
            // 
            this.mnuEnviaLadder.Index = 0;
            this.mnuEnviaLadder.Text = "Ladder";
            this.mnuEnviaLadder.Click += new System.EventHandler(this.mnuEnviaLadder_Click);
            // 
            // mnuEnviaIHM
            // 
            this.mnuEnviaIHM.Index = 1;
            this.mnuEnviaIHM.Text = "IHM";
            this.mnuEnviaIHM.Click += new System.EventHandler(this.mnuEnviaIHM_Click);
            // 
            // mnuEnviaCommRede
            // 
            this.mnuEnviaCommRede.Index = 2;
            this.mnuEnviaCommRede.Text = "Comunicação de Rede";
            this.mnuEnviaCommRede.Click += new System.EventHandler(this.mnuEnviaCommRede_Click);
            // 
            // mnuEnviaProjeto
            // 
            this.mnuEnviaProjeto.Index = 3;
            this.mnuEnviaProjeto.Text = "Projeto Completo";
            this.mnuEnviaProjeto.Click += new System.EventHandler(this.mnuEnviaProjeto_Click);
            // 
            // imgComandos
            // 
            this.imgComandos.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgComandos.ImageStream")));
            this.imgComandos.TransparentColor = System.Drawing.Color.Transparent;
            this.imgComandos.Images.SetKeyName(0, "");
            this.imgComandos.Images.SetKeyName(1, "");
            this.imgComandos.Images.SetKeyName(2, "");
            this.imgComandos.Images.SetKeyName(3, "");
            this.imgComandos.Images.SetKeyName(4, "");
            this.imgComandos.Images.SetKeyName(5, "");
            this.imgComandos.Images.SetKeyName(6, "");
            this.imgComandos.Images.SetKeyName(7, "");
            this.imgComandos.Images.SetKeyName(8, "");
            this.imgComandos.Images.SetKeyName(9, "");
            this.imgComandos.Images.SetKeyName(10, "");
            this.imgComandos.Images.SetKeyName(11, "");
            this.imgComandos.Images.SetKeyName(12, "");
            this.imgComandos.Images.SetKeyName(13, "");
            this.imgComandos.Images.SetKeyName(14, "");
            this.imgComandos.Images.SetKeyName(15, "");
            this.imgComandos.Images.SetKeyName(16, "");
            this.imgComandos.Images.SetKeyName(17, "");
            this.imgComandos.Images.SetKeyName(18, "");
            this.imgComandos.Images.SetKeyName(19, "");
            this.imgComandos.Images.SetKeyName(20, "");
            this.imgComandos.Images.SetKeyName(21, "");
            this.imgComandos.Images.SetKeyName(22, "");
            this.imgComandos.Images.SetKeyName(23, "");
            this.imgComandos.Images.SetKeyName(24, "");
            this.imgComandos.Images.SetKeyName(25, "MUL.bmp");
            this.imgComandos.Images.SetKeyName(26, "BCDHEX.bmp");
            this.imgComandos.Images.SetKeyName(27, "HEXBCD.bmp");
            // 
            // mnuOpcoes
            // 
            this.mnuOpcoes.Index = 4;
            this.mnuOpcoes.Text = "&Opções";
            this.mnuOpcoes.Click += new System.EventHandler(this.mnuOpcoes_Click);
            // 
            // mnuAbrirProjeto
            // 
            this.mnuAbrirProjeto.Index = 1;
            this.mnuAbrirProjeto.Text = "&Abrir...";
            this.mnuAbrirProjeto.Click += new System.EventHandler(this.mnuAbrirProjeto_Click);
            // 
            // mnuSalvaEEPROM
            // 
            this.mnuSalvaEEPROM.Index = 2;
            this.mnuSalvaEEPROM.Text = "Salva EEPROM";
            this.mnuSalvaEEPROM.Click += new System.EventHandler(this.mnuSalvaEEPROM_Click);
            // 
            // MenuItem4
            // 
            this.MenuItem4.Index = 6;
            this.MenuItem4.Text = "-";
            // 
            // mnuAjuda
            // 
            this.mnuAjuda.Index = 3;
            this.mnuAjuda.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSobre});
            this.mnuAjuda.Text = "Ajuda";
            // 
            // mnuSobre
            // 
            this.mnuSobre.Index = 0;
            this.mnuSobre.Text = "Sobre...";
            this.mnuSobre.Click += new System.EventHandler(this.mnuSobre_Click);
            // 
            // lblORP
            // 
            this.lblORP.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblORP.Location = new System.Drawing.Point(804, 112);
            this.lblORP.Name = "lblORP";
            this.lblORP.Size = new System.Drawing.Size(56, 14);
            this.lblORP.TabIndex = 31;
            this.lblORP.Text = "0 ORP";
            this.lblORP.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblUPFPAR
            // 
            this.lblUPFPAR.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUPFPAR.Location = new System.Drawing.Point(804, 80);
            this.lblUPFPAR.Name = "lblUPFPAR";
            this.lblUPFPAR.Size = new System.Drawing.Size(60, 14);
            this.lblUPFPAR.TabIndex = 26;
            this.lblUPFPAR.Text = "PFPAR = ";
            // 
            // lblPIPAR
            // 
            this.lblPIPAR.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPIPAR.Location = new System.Drawing.Point(868, 28);
            this.lblPIPAR.Name = "lblPIPAR";
            this.lblPIPAR.Size = new System.Drawing.Size(30, 14);
            this.lblPIPAR.TabIndex = 27;
            this.lblPIPAR.Text = "00";
            this.lblPIPAR.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Sep0
            // 
            this.Sep0.Name = "Sep0";
            this.Sep0.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // SELETORA
            // 
            this.SELETORA.ImageIndex = 7;
            this.SELETORA.Name = "SELETORA";
            this.SELETORA.Tag = "SELETORA";
            this.SELETORA.ToolTipText = "Insere Seletora";
            // 
            // ENTRANALOG
            // 
            this.ENTRANALOG.ImageIndex = 9;
            this.ENTRANALOG.Name = "ENTRANALOG";
            this.ENTRANALOG.Tag = "ENTRANALOG";
            this.ENTRANALOG.ToolTipText = "Insere Entrada Analogica";
            // 
            // MenuItem3
            // 
            this.MenuItem3.Index = -1;
            this.MenuItem3.Text = "";
            // 
            // lblPPPAR
            // 
            this.lblPPPAR.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPPPAR.Location = new System.Drawing.Point(868, 44);
            this.lblPPPAR.Name = "lblPPPAR";
            this.lblPPPAR.Size = new System.Drawing.Size(30, 14);
            this.lblPPPAR.TabIndex = 28;
            this.lblPPPAR.Text = "00";
            this.lblPPPAR.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // mnuIHM
            // 
            this.mnuIHM.Index = 1;
            this.mnuIHM.Text = "&IHM";
            this.mnuIHM.Click += new System.EventHandler(this.mnuIHM_Click);
            // 
            // mnuSalvarProjeto
            // 
            this.mnuSalvarProjeto.Index = 2;
            this.mnuSalvarProjeto.Text = "&Salvar";
            this.mnuSalvarProjeto.Click += new System.EventHandler(this.mnuSalvarProjeto_Click);
            // 
            // lblPFPAR
            // 
            this.lblPFPAR.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPFPAR.Location = new System.Drawing.Point(868, 80);
            this.lblPFPAR.Name = "lblPFPAR";
            this.lblPFPAR.Size = new System.Drawing.Size(30, 14);
            this.lblPFPAR.TabIndex = 30;
            this.lblPFPAR.Text = "00";
            this.lblPFPAR.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // CONTATONA
            // 
            this.CONTATONA.ImageIndex = 1;
            this.CONTATONA.Name = "CONTATONA";
            this.CONTATONA.Tag = "CONTATONA";
            this.CONTATONA.ToolTipText = "Insere Contato Aberto";
            // 
            // SAIDA
            // 
            this.SAIDA.ImageIndex = 3;
            this.SAIDA.Name = "SAIDA";
            this.SAIDA.Tag = "SAIDA";
            this.SAIDA.ToolTipText = "Insere Saída";
            // 
            // TEMPORIZADOR
            // 
            this.TEMPORIZADOR.ImageIndex = 5;
            this.TEMPORIZADOR.Name = "TEMPORIZADOR";
            this.TEMPORIZADOR.Tag = "TEMPORIZADOR";
            this.TEMPORIZADOR.ToolTipText = "Insere Temporizador";
            // 
            // lblPPPAI
            // 
            this.lblPPPAI.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPPPAI.Location = new System.Drawing.Point(868, 64);
            this.lblPPPAI.Name = "lblPPPAI";
            this.lblPPPAI.Size = new System.Drawing.Size(30, 14);
            this.lblPPPAI.TabIndex = 29;
            this.lblPPPAI.Text = "00";
            this.lblPPPAI.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // CONTATONF
            // 
            this.CONTATONF.ImageIndex = 2;
            this.CONTATONF.Name = "CONTATONF";
            this.CONTATONF.Tag = "CONTATONF";
            this.CONTATONF.ToolTipText = "Insere Contato Fechado";
            // 
            // CONFIG
            // 
            this.CONFIG.ImageIndex = 13;
            this.CONFIG.Name = "CONFIG";
            this.CONFIG.Tag = "CONFIG";
            this.CONFIG.ToolTipText = "Configura Projeto";
            // 
            // mnuConfigProjeto
            // 
            this.mnuConfigProjeto.Index = 5;
            this.mnuConfigProjeto.Text = "Con&figuração...";
            this.mnuConfigProjeto.Click += new System.EventHandler(this.mnuConfigProjeto_Click);
            // 
            // Step2
            // 
            this.Step2.Name = "Step2";
            this.Step2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // MenuItem1
            // 
            this.MenuItem1.Index = 4;
            this.MenuItem1.Text = "-";
            // 
            // mnuComunicacao
            // 
            this.mnuComunicacao.Index = 1;
            this.mnuComunicacao.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuConfigPortCom,
            this.mnuEnviaPLC,
            this.mnuSalvaEEPROM,
            this.mnuLoadMdBus});
            this.mnuComunicacao.Text = "&Comunicação";
            // 
            // mnuConfigPortCom
            // 
            this.mnuConfigPortCom.Index = 0;
            this.mnuConfigPortCom.Text = "&Config. Porta ...";
            this.mnuConfigPortCom.Click += new System.EventHandler(this.mnuConfigPortCom_Click);
            // 
            // mnuLoadMdBus
            // 
            this.mnuLoadMdBus.Index = 3;
            this.mnuLoadMdBus.Text = "Load ModBus";
            this.mnuLoadMdBus.Click += new System.EventHandler(this.mnuLoadModBus_Click);
            // 
            // mnuFerramentas
            // 
            this.mnuFerramentas.Index = 2;
            this.mnuFerramentas.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuLadders,
            this.mnuIHM,
            this.mnuComentarios,
            this.mnuCommRede,
            this.mnuOpcoes});
            this.mnuFerramentas.Text = "Ferramentas";
            // 
            // mnuLadders
            // 
            this.mnuLadders.Index = 0;
            this.mnuLadders.Text = "Ladders";
            this.mnuLadders.Click += new System.EventHandler(this.mnuLadders_Click);
            // 
            // mnuComentarios
            // 
            this.mnuComentarios.Index = 2;
            this.mnuComentarios.Text = "&Comentários";
            this.mnuComentarios.Click += new System.EventHandler(this.mnuComentarios_Click);
            // 
            // mnuCommRede
            // 
            this.mnuCommRede.Index = 3;
            this.mnuCommRede.Text = "Comm Rede";
            this.mnuCommRede.Click += new System.EventHandler(this.mnuCommRede_Click);
            // 
            // pctLadder
            // 
            this.pctLadder.BackColor = System.Drawing.Color.Gainsboro;
            this.pctLadder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pctLadder.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.pctLadder.Location = new System.Drawing.Point(0, 52);
            this.pctLadder.Name = "pctLadder";
            this.pctLadder.Size = new System.Drawing.Size(794, 490);
            this.pctLadder.TabIndex = 20;
            this.pctLadder.TabStop = false;
            this.pctLadder.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pctLadder_MouseDown);
            this.pctLadder.Paint += new System.Windows.Forms.PaintEventHandler(this.pctLadder_Paint);
            // 
            // COMENTS
            // 
            this.COMENTS.ImageIndex = 14;
            this.COMENTS.Name = "COMENTS";
            this.COMENTS.Tag = "COMENTS";
            this.COMENTS.ToolTipText = "Edição de Comentários";
            // 
            // mnuImpressao
            // 
            this.mnuImpressao.Index = 7;
            this.mnuImpressao.Text = "Im&pressão...";
            this.mnuImpressao.Click += new System.EventHandler(this.mnuImpressao_Click);
            // 
            // mnuSalvarProjetoComo
            // 
            this.mnuSalvarProjetoComo.Index = 3;
            this.mnuSalvarProjetoComo.Text = "Salvar &Como...";
            this.mnuSalvarProjetoComo.Click += new System.EventHandler(this.mnuSalvarProjetoComo_Click);
            // 
            // SAIDAANALOG
            // 
            this.SAIDAANALOG.ImageIndex = 8;
            this.SAIDAANALOG.Name = "SAIDAANALOG";
            this.SAIDAANALOG.Tag = "SAIDAANALOG";
            this.SAIDAANALOG.ToolTipText = "Insere Saida Analogica";
            // 
            // mnuProjeto
            // 
            this.mnuProjeto.Index = 0;
            this.mnuProjeto.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuNovoProjeto,
            this.mnuAbrirProjeto,
            this.mnuSalvarProjeto,
            this.mnuSalvarProjetoComo,
            this.MenuItem1,
            this.mnuConfigProjeto,
            this.MenuItem4,
            this.mnuImpressao,
            this.MenuItem5,
            this.mnuSair});
            this.mnuProjeto.Text = "&Projeto";
            // 
            // MenuItem5
            // 
            this.MenuItem5.Index = 8;
            this.MenuItem5.Text = "-";
            // 
            // mnuSair
            // 
            this.mnuSair.Index = 9;
            this.mnuSair.Text = "Sai&r";
            this.mnuSair.Click += new System.EventHandler(this.mnuSair_Click);
            // 
            // BUFFERVIEW
            // 
            this.BUFFERVIEW.ImageIndex = 6;
            this.BUFFERVIEW.Name = "BUFFERVIEW";
            this.BUFFERVIEW.Tag = "BUFFERVIEW";
            this.BUFFERVIEW.ToolTipText = "Visualiza Buffer";
            // 
            // Sep1
            // 
            this.Sep1.Name = "Sep1";
            this.Sep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // EEPROM
            // 
            this.EEPROM.ImageIndex = 12;
            this.EEPROM.Name = "EEPROM";
            this.EEPROM.Tag = "EEPROM";
            this.EEPROM.ToolTipText = "Grava EEPROM";
            // 
            // IHM
            // 
            this.IHM.ImageIndex = 11;
            this.IHM.Name = "IHM";
            this.IHM.Tag = "IHM";
            this.IHM.ToolTipText = "Telas da IHM";
            // 
            // PARALELO
            // 
            this.PARALELO.ImageIndex = 4;
            this.PARALELO.Name = "PARALELO";
            this.PARALELO.Tag = "PARALELO";
            this.PARALELO.ToolTipText = "Insere Paralelo";
            // 
            // mnuPrincipal
            // 
            this.mnuPrincipal.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuProjeto,
            this.mnuComunicacao,
            this.mnuFerramentas,
            this.mnuAjuda});
            // 
            // lstInstr
            // 
            this.lstInstr.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.lstInstr.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstInstr.ItemHeight = 14;
            this.lstInstr.Location = new System.Drawing.Point(800, 144);
            this.lstInstr.Name = "lstInstr";
            this.lstInstr.Size = new System.Drawing.Size(90, 382);
            this.lstInstr.TabIndex = 22;
            this.lstInstr.SelectedIndexChanged += new System.EventHandler(this.lstInstr_SelectedIndexChanged);
            this.lstInstr.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.lstInstr_KeyPress);
            // 
            // tbrComandos
            // 
            this.tbrComandos.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.tbrComandos.AutoSize = false;
            this.tbrComandos.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.NEWLINE,
            this.PARALELO,
            this.CONTATONA,
            this.CONTATONF,
            this.SAIDA,
            this.TEMPORIZADOR,
            this.Sep0,
            this.SELETORA,
            this.ENTRANALOG,
            this.SAIDAANALOG,
            this.JUMPCALL,
            this.MOVKB,
            this.MOVKW,
            this.MOV,
            this.MUL,
            this.BCDHEX,
            this.HEXBCD,
            this.Sep1,
            this.BUFFERVIEW,
            this.Step2,
            this.CONFIG,
            this.COMENTS,
            this.PROCENDR,
            this.PROCTMRCTD,
            this.IHM,
            this.step3,
            this.DOWNLOADPROJ,
            this.DOWNLOADPROG,
            this.DOWNLOADIHM,
            this.EEPROM,
            this.MONITORA});
            this.tbrComandos.ButtonSize = new System.Drawing.Size(20, 5);
            this.tbrComandos.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tbrComandos.DropDownArrows = true;
            this.tbrComandos.ImageList = this.imgComandos;
            this.tbrComandos.Location = new System.Drawing.Point(0, 0);
            this.tbrComandos.Name = "tbrComandos";
            this.tbrComandos.ShowToolTips = true;
            this.tbrComandos.Size = new System.Drawing.Size(906, 28);
            this.tbrComandos.TabIndex = 21;
            this.tbrComandos.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbrComandos_ButtonClick);
            // 
            // JUMPCALL
            // 
            this.JUMPCALL.ImageIndex = 18;
            this.JUMPCALL.Name = "JUMPCALL";
            this.JUMPCALL.Tag = "JUMPCALL";
            // 
            // MOVKB
            // 
            this.MOVKB.ImageIndex = 23;
            this.MOVKB.Name = "MOVKB";
            this.MOVKB.Tag = "MOVKB";
            this.MOVKB.ToolTipText = "Mov K Byte";
            // 
            // MOVKW
            // 
            this.MOVKW.ImageIndex = 22;
            this.MOVKW.Name = "MOVKW";
            this.MOVKW.Tag = "MOVKW";
            this.MOVKW.ToolTipText = "Instrucao Mov K Word";
            // 
            // MOV
            // 
            this.MOV.ImageIndex = 24;
            this.MOV.Name = "MOV";
            this.MOV.Tag = "MOV";
            this.MOV.ToolTipText = "Move registro para registro";
            // 
            // MUL
            // 
            this.MUL.ImageIndex = 25;
            this.MUL.Name = "MUL";
            this.MUL.Tag = "MUL";
            this.MUL.ToolTipText = "Multiplicacao de Registros";
            // 
            // PROCENDR
            // 
            this.PROCENDR.ImageIndex = 19;
            this.PROCENDR.Name = "PROCENDR";
            this.PROCENDR.Tag = "PROCENDR";
            // 
            // PROCTMRCTD
            // 
            this.PROCTMRCTD.ImageIndex = 21;
            this.PROCTMRCTD.Name = "PROCTMRCTD";
            this.PROCTMRCTD.Tag = "PROCTMRCTD";
            // 
            // step3
            // 
            this.step3.Name = "step3";
            this.step3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // DOWNLOADPROJ
            // 
            this.DOWNLOADPROJ.ImageIndex = 10;
            this.DOWNLOADPROJ.Name = "DOWNLOADPROJ";
            this.DOWNLOADPROJ.Tag = "DOWNLOADPROJ";
            this.DOWNLOADPROJ.ToolTipText = "Download Projeto Completo";
            // 
            // DOWNLOADPROG
            // 
            this.DOWNLOADPROG.ImageIndex = 15;
            this.DOWNLOADPROG.Name = "DOWNLOADPROG";
            this.DOWNLOADPROG.Tag = "DOWNLOADPROG";
            this.DOWNLOADPROG.ToolTipText = "Download do Programa do PLC";
            // 
            // DOWNLOADIHM
            // 
            this.DOWNLOADIHM.ImageIndex = 16;
            this.DOWNLOADIHM.Name = "DOWNLOADIHM";
            this.DOWNLOADIHM.Tag = "DOWNLOADIHM";
            this.DOWNLOADIHM.ToolTipText = "Download das Telas da IHM";
            // 
            // MONITORA
            // 
            this.MONITORA.ImageIndex = 17;
            this.MONITORA.Name = "MONITORA";
            this.MONITORA.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.MONITORA.Tag = "MONITORA";
            // 
            // lblUPPPAI
            // 
            this.lblUPPPAI.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUPPPAI.Location = new System.Drawing.Point(804, 64);
            this.lblUPPPAI.Name = "lblUPPPAI";
            this.lblUPPPAI.Size = new System.Drawing.Size(60, 14);
            this.lblUPPPAI.TabIndex = 25;
            this.lblUPPPAI.Text = "PPPAI = ";
            // 
            // lblUPIPAR
            // 
            this.lblUPIPAR.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUPIPAR.Location = new System.Drawing.Point(804, 28);
            this.lblUPIPAR.Name = "lblUPIPAR";
            this.lblUPIPAR.Size = new System.Drawing.Size(60, 14);
            this.lblUPIPAR.TabIndex = 23;
            this.lblUPIPAR.Text = "PIPAR = ";
            // 
            // lblUPPPAR
            // 
            this.lblUPPPAR.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUPPPAR.Location = new System.Drawing.Point(804, 44);
            this.lblUPPPAR.Name = "lblUPPPAR";
            this.lblUPPPAR.Size = new System.Drawing.Size(60, 14);
            this.lblUPPPAR.TabIndex = 24;
            this.lblUPPPAR.Text = "PPPAR = ";
            // 
            // cmdMod
            // 
            this.cmdMod.Location = new System.Drawing.Point(872, 100);
            this.cmdMod.Name = "cmdMod";
            this.cmdMod.Size = new System.Drawing.Size(28, 20);
            this.cmdMod.TabIndex = 36;
            this.cmdMod.Text = "md";
            this.cmdMod.Click += new System.EventHandler(this.cmdMod_Click);
            // 
            // lstLadders
            // 
            this.lstLadders.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lstLadders.Items.AddRange(new object[] {
            "PCP"});
            this.lstLadders.Location = new System.Drawing.Point(2, 29);
            this.lstLadders.Name = "lstLadders";
            this.lstLadders.Size = new System.Drawing.Size(57, 21);
            this.lstLadders.TabIndex = 37;
            this.lstLadders.SelectedIndexChanged += new System.EventHandler(this.lstSubs_SelectedIndexChanged);
            // 
            // imgMonit
            // 
            this.imgMonit.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgMonit.ImageStream")));
            this.imgMonit.TransparentColor = System.Drawing.Color.Transparent;
            this.imgMonit.Images.SetKeyName(0, "");
            this.imgMonit.Images.SetKeyName(1, "");
            this.imgMonit.Images.SetKeyName(2, "");
            // 
            // pctMonit
            // 
            this.pctMonit.BackColor = System.Drawing.Color.Black;
            this.pctMonit.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pctMonit.Location = new System.Drawing.Point(88, 544);
            this.pctMonit.Name = "pctMonit";
            this.pctMonit.Size = new System.Drawing.Size(32, 20);
            this.pctMonit.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pctMonit.TabIndex = 38;
            this.pctMonit.TabStop = false;
            // 
            // cmdModem
            // 
            this.cmdModem.Image = ((System.Drawing.Image)(resources.GetObject("cmdModem.Image")));
            this.cmdModem.Location = new System.Drawing.Point(872, 120);
            this.cmdModem.Name = "cmdModem";
            this.cmdModem.Size = new System.Drawing.Size(28, 20);
            this.cmdModem.TabIndex = 39;
            this.cmdModem.Click += new System.EventHandler(this.cmdModem_Click);
            // 
            // scbOffSetY
            // 
            this.scbOffSetY.Location = new System.Drawing.Point(776, 52);
            this.scbOffSetY.Name = "scbOffSetY";
            this.scbOffSetY.Size = new System.Drawing.Size(16, 488);
            this.scbOffSetY.TabIndex = 42;
            this.scbOffSetY.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scbOffSetY_Scroll);
            // 
            // lblYMax
            // 
            this.lblYMax.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblYMax.Location = new System.Drawing.Point(800, 528);
            this.lblYMax.Name = "lblYMax";
            this.lblYMax.Size = new System.Drawing.Size(60, 14);
            this.lblYMax.TabIndex = 43;
            this.lblYMax.Text = "000";
            // 
            // tmrAtualiza
            // 
            this.tmrAtualiza.Interval = 200;
            this.tmrAtualiza.Tick += new System.EventHandler(this.tmrAtualiza_Tick);
            // 
            // BCDHEX
            // 
            this.BCDHEX.ImageIndex = 26;
            this.BCDHEX.Name = "BCDHEX";
            this.BCDHEX.Tag = "BCDHEX";
            // 
            // HEXBCD
            // 
            this.HEXBCD.ImageIndex = 27;
            this.HEXBCD.Name = "HEXBCD";
            this.HEXBCD.Tag = "HEXBCD";
            // 
            // frmPrincipal
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
            this.ClientSize = new System.Drawing.Size(906, 567);
            this.Controls.Add(this.lblYMax);
            this.Controls.Add(this.scbOffSetY);
            this.Controls.Add(this.cmdModem);
            this.Controls.Add(this.pctMonit);
            this.Controls.Add(this.lstLadders);
            this.Controls.Add(this.cmdMod);
            this.Controls.Add(this.lblUPFPAR);
            this.Controls.Add(this.lblPIPAR);
            this.Controls.Add(this.lblPPPAR);
            this.Controls.Add(this.lblPFPAR);
            this.Controls.Add(this.lblPPPAI);
            this.Controls.Add(this.pctLadder);
            this.Controls.Add(this.lstInstr);
            this.Controls.Add(this.tbrComandos);
            this.Controls.Add(this.lblUPPPAI);
            this.Controls.Add(this.lblUPIPAR);
            this.Controls.Add(this.lblUPPPAR);
            this.Controls.Add(this.lblComentario);
            this.Controls.Add(this.lblIniLin);
            this.Controls.Add(this.lblVerifLin);
            this.Controls.Add(this.lblANDP);
            this.Controls.Add(this.lblORP);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Menu = this.mnuPrincipal;
            this.Name = "frmPrincipal";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Activated += new System.EventHandler(this.frmPrincipal_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPrincipal_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmPrincipal_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.pctLadder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctMonit)).EndInit();
            this.ResumeLayout(false);
        }

        //---------------------------------------------------------------------------
        private void InicializaFRM()
        {
            // Sets a provisional title, which InitWindow replaces a few steps later with the name
            // and version text.
            this.Text = "PGLADDER";
            mnuSobre.Text = "Sobre PGLADDER";

            // Processes pending window messages before the startup work below goes on.
            Application.DoEvents();

            // The presentation form is not shown here. It is shown from frmPrincipal_Activated
            // once this flag is seen.
            fmostra_apr = true;

            // The window size and the title come from whatever project options are in GBL.Prj at
            // this point, which is before any startup project is loaded.
            InitWindow();

            // A project file given at startup is loaded before the comm driver is created, so the
            // driver uses that project's PLC address.
            if (GBL.ArqProjIni != "") ComandoLeProjeto(GBL.ArqProjIni);

            // Instancia e configura comm com CPU
            drvcomm = new DrvCommModBus(GBL.Prj.Opcoes.EndrPLCComm, DrvCommModBus.TTipoEqp.PLCPG);

            // Selecting an item raises lstSubs_SelectedIndexChanged, so after this call the first
            // ladder is active and InitLadder has run. With no ladders nothing is selected.
            PreencheListLadders(0);

            // The idle image is shown until monitoring starts.
            pctMonit.Image = this.imgMonit.Images[0];
            // The FinalComm handler is attached once here. The same driver instance is reused
            // every time monitoring starts.
            drvcomm.FinalComm += new DrvCommModBus.FinalCommHandler(Monitora_FinalComm);

            // The update timer runs for the whole life of the form.
            tmrAtualiza.Start();

            // Apresentação
            frmapr = new frmApresentacao(true);
            // The message is set before the form is shown, which happens on the first activation.
            frmapr.Msg = "Inicializando Sistema...";
        }
        
        //---------------------------------------------------------------------------
        private void InitWindow()
        {
            // The window is 110 px wider when the maintenance panel option is on, to show the
            // debug labels and buttons on the right.
            this.Width = 800 + (GBL.Prj.Opcoes.fHabManut? 110 : 0);
            // The height is fixed at 600, while the width depends on the maintenance option.
            this.Height = 600;

            // The scroll state is reset and the scrollbar hidden. VerifBarras shows it again only
            // when a drawn line is taller than the picture.
            offset_y = 0;
            scbOffSetY.Visible = false;
            scbOffSetY.Value = 0;
            scbOffSetY.Minimum = 0;
            // LargeChange matches the 46 px step that VerifCursor scrolls by.
            scbOffSetY.LargeChange = 46;

            string strnomeproj;
            // Without a loaded project, the title shows a placeholder name instead of
            // GBL.Prj.Nome.
            if (GBL.Prj.fOK) strnomeproj = GBL.Prj.Nome;
            else strnomeproj = "<sem projeto>";

            GBL.Log.MsgD = "Principal: " + this.Text;

            EscrNomeVersao(strnomeproj);
            
            pctLadder.BackColor = System.Drawing.Color.Navy;
            // Replaces the icon set from resources in InitializeComponent. The path is relative,
            // so it is resolved against the process's current directory.
            this.Icon = new System.Drawing.Icon("PGLADDER.ICO");
        }

        //---------------------------------------------------------------------------
        private void VerifHabCmdProj()
        {
            // The IHM commands and menu items are shown only when the CPU model has an IHM. The
            // network comm items are shown only for the S3000 model code.
            bool hab = GBL.Prj.Cpu.Modelo.fIHM;
            this.DOWNLOADIHM.Visible = hab;
            this.IHM.Visible = hab;
            this.mnuEnviaIHM.Visible = hab;
            mnuCommRede.Visible =  (GBL.Prj.Cpu.Modelo.Codigo == cModeloCPU.TCodModeloCPU.S3000);
            mnuEnviaCommRede.Visible = mnuCommRede.Visible;
        }

        //---------------------------------------------------------------------------
        private void PreencheListLadders(int nlad)
        {
            // n is the list position to select. It stays 0 when no ladder has the number nlad.
            int n = 0;
            this.lstLadders.Items.Clear();
            foreach (Ladder ldr in GBL.Prj.Ladders)
            {
                // The item matching nlad is reselected. If none matches, the first item is
                // selected. SelectedIndex raises lstSubs_SelectedIndexChanged, which switches the
                // active ladder.
                if (nlad == ldr.nLad) n = lstLadders.Items.Count;
                // The list shows ladder numbers, but their positions, not their values, are what
                // the change handler uses to index GBL.Prj.Ladders.
                this.lstLadders.Items.Add(ldr.nLad);
            }
            if (lstLadders.Items.Count > 0) lstLadders.SelectedIndex = n;
        }

        //---------------------------------------------------------------------------
        private void InitDesLadder(Graphics grpLadder)
        {
            // The drawing area is the picture minus margins of 20 px on the left, 50 px on top and
            // 20 px on the right and bottom. With the 794x490 picture set in InitializeComponent,
            // p2 is (774, 470).
            Point p1 = new Point(20, 50);
            Point p2 = new Point(pctLadder.Width - 20, pctLadder.Height - 20);

            // Called on every paint with that paint's Graphics, because the Graphics object is
            // valid only during the Paint event.
            GBL.Prj.Ladder.Desenha.Inicializa(grpLadder, Defs.TDvcDes.VIDEO, p1, p2);
        }

        //---------------------------------------------------------------------------
        // Inicia variaveis para o inicio da edicao de uma linha
        //---------------------------------------------------------------------------
        private void InitLadder(int nlinha, int npos)
		{
            // Without a loaded project nothing is reset or redrawn.
            if (GBL.Prj.fOK)
            {
                if (GBL.Prj.Ladder.NumLinhas > 0) 
                {
                    // Moving to another line puts the drawing back at the top and hides the
                    // scrollbar.
                    offset_y = 0;
                    scbOffSetY.Value = 0;
                    scbOffSetY.Visible = false;

                    // Verifica nova linha para redesenhar
                    int olinhaatual = linhaatual;
                    // MoveLinha picks the actual line. The line state and cursor are reset only
                    // when the line really changed, so the cursor is kept when reselecting the
                    // same line.
                    linhaatual = GBL.Prj.Ladder.MoveLinha(linhaatual, nlinha);

                    if (linhaatual != olinhaatual)
                    {
                        // The new line is prepared for editing and the cursor is placed at npos.
                        // fDesFimPar makes the next paint draw the line twice.
                        LinhaLadder llad = GBL.Prj.Ladder.GetLinhaLadder(linhaatual);
                        GBL.Prj.Ladder.InitLinha(llad);

                        GBL.Prj.Ladder.Cursor.Move(npos);
                        GBL.Prj.Ladder.fDesFimPar = true;
                    }
                }
                // Runs even when the ladder has no lines, so the instruction list is cleared. When
                // there are lines, InitDesProj sets linhaatual to nlinha and refreshes the list,
                // the line status, the drawing and the title.
                InitDesProj(nlinha);
            }
        }

        //---------------------------------------------------------------------------
        private void InitLadder()
        {
            // Starts at the first line with the cursor at position 0.
            InitLadder(0, 0);
        }

        //---------------------------------------------------------------------------
        private void EscrNomeVersao(string nomeproj)
        {
            // The whole title is rebuilt each time, so calling this repeatedly never stacks names.
            this.Text = "PGLADDER V. 1.6.1.000 Projeto: " + nomeproj;
        }

        //---------------------------------------------------------------------------
        // Inicia variaveis para o inicio da edicao  apos uma mudanca de projeto
        //---------------------------------------------------------------------------
        private void InitDesProj(int nlinha)
        {
            // A ladder with lines shows line nlinha. An empty ladder clears the list and marks "no
            // line" with -1, which turns off the line-based commands.
            if (GBL.Prj.Ladder.NumLinhas > 0)
            {
                linhaatual = nlinha;
                PreencheListInstr();
                VerificaLadder();
            }
            else
            {
                lstInstr.Items.Clear();
                linhaatual = -1;
            }
            // Refresh paints at once, so the drawing already uses the linhaatual set above.
            pctLadder.Refresh();
            EscrNomeVersao(GBL.Prj.Nome);
            // The command visibility is rechecked because a project change can change the CPU
            // model.
            VerifHabCmdProj();
        }

        //---------------------------------------------------------------------------
        private void InitDesProj()
        {
            InitDesProj(0);
        }
        
        //---------------------------------------------------------------------------
        private void PreencheEndr()
        {
            // Looks up the comment for the instruction under the cursor. Each opcode has its own
            // comment list, keyed by the instruction's address.
            ObjInstr instr = GBL.Prj.Ladder.Cursor.Instr;
            Coment coment;

            switch (instr.OpCode)
            {
                case TOpCode.TMRCTD:
                    Opc_TMRCTD tmr = (Opc_TMRCTD)instr;
                    coment = GBL.Prj.ListComentTMRCTD.GetComent(tmr.Endr);
                    break;

                case TOpCode.CTT:
                    Opc_CTT ctt = (Opc_CTT)instr;
                    coment = GBL.Prj.ListComentCTTOUT.GetComent(ctt.Endr);
                    break;

                case TOpCode.OUT:
                    Opc_OUT out1 = (Opc_OUT)instr;
                    coment = GBL.Prj.ListComentCTTOUT.GetComent(out1.Endr);
                    break;

                case TOpCode.SEL:
                    Opc_SEL sel = (Opc_SEL)instr;
                    coment = GBL.Prj.ListComentSEL.GetComent(sel.Endr);
                    break;

                case TOpCode.INA:
                    Opc_INA ina = (Opc_INA)instr;
                    coment = GBL.Prj.ListComentINA.GetComent(ina.Endr);
                    break;

                case TOpCode.OUTA:
                    Opc_OUTA outa = (Opc_OUTA)instr;
                    coment = GBL.Prj.ListComentOUTA.GetComent(outa.Endr);
                    break;

                case TOpCode.JMPCALL:
                    Opc_JMPCALL jc = (Opc_JMPCALL)instr;
                    // For JMPCALL the key is the label number, not an address.
                    coment = GBL.Prj.ListComentJMPCALL.GetComent(jc.nLabel);
                    break;

                case TOpCode.MOVKW:
                    Opc_MOVKW mv = (Opc_MOVKW)instr;
                    coment = GBL.Prj.ListComentREG.GetComent(mv.Endr);
                    break;

                case TOpCode.MOVKB:
                    Opc_MOVKB mvb = (Opc_MOVKB)instr;
                    coment = GBL.Prj.ListComentREG.GetComent(mvb.Endr);
                    break;

                case TOpCode.MOV:
                case TOpCode.BCDHEX:
                case TOpCode.HEXBCD:
                    // MOV, BCDHEX and HEXBCD share the two-register form, and for all three the
                    // comment shown is the destination register's.
                    Opc_2Reg mvreg = (Opc_2Reg)instr;
                    coment = GBL.Prj.ListComentREG.GetComent(mvreg.EndrDest);
                    break;

                case TOpCode.MUL:
                    Opc_MUL mul = (Opc_MUL)instr;
                    // MUL also shows the comment of its destination register.
                    coment = GBL.Prj.ListComentREG.GetComent(mul.EndrDest);
                    break;
                
                default:
                    // Opcodes with no comment list, such as the parallel markers, end up with an
                    // empty label.
                    coment = null;
                    break;
            }
            // A missing comment for an address also clears the label, so a stale text never stays.
            lblComentario.Text = (coment == null) ? "" : coment.Descr;
        }
        
        //---------------------------------------------------------------------------
        private void PreencheInstr()
        {
            // Reads the instruction picked in lstInstr and shows its parallel bookkeeping in the
            // debug labels on the right.
            LinhaLadder lin = GBL.Prj.Ladder.GetLinhaLadder(linhaatual);
            ObjInstr instr = (ObjInstr)lin.GetInstr(this.lstInstr.SelectedIndex);

            // These two labels and the INILIN marker are cleared first, because only some opcodes
            // fill them.
            lblORP.Text = "";
            lblANDP.Text = "";
            lblIniLin.Visible = false;

            switch (instr.OpCode)
            {
                case TOpCode.NULL:
                    Opc_NULL nul = (Opc_NULL)instr;
                    // Only a NULL of type INILIN, the line-start marker, shows the INILIN label.
                    if (nul.Tipo == TTipoNull.INILIN) 
                    {
                        lblIniLin.Visible = true;
                    }
                    break;

                case TOpCode.IPAR:
                    Opc_IPAR ipar = (Opc_IPAR)instr;
                    // A parallel start has no start or previous-start link of its own, so those
                    // two labels show a dash.
                    lblPIPAR.Text = " - ";
                    lblPPPAR.Text = ipar.PosPPAR.ToString();
                    lblPPPAI.Text = " - ";
                    lblPFPAR.Text = ipar.PosFPAR.ToString();
                    if (ipar.nPSP > 0) 
                    {
                        // lblORP is reused for the PSP count on IPAR and PPAR, and for the ORP
                        // count on FPAR.
                        lblORP.Text = "PSP " + ipar.nPSP;
                    }
                    break;

                case TOpCode.PPAR:
                    Opc_PPAR ppar = (Opc_PPAR)instr;
                    lblPIPAR.Text = ppar.PosIPAR.ToString();
                    lblPPPAR.Text = ppar.PosPPAR.ToString();
                    lblPPPAI.Text = ppar.PosPPAI.ToString();
                    lblPFPAR.Text = ppar.PosFPAR.ToString();
                    if (ppar.nPSP > 0) lblORP.Text = "PSP " + ppar.nPSP;
                    break;

                case TOpCode.FPAR:
                    Opc_FPAR fpar = (Opc_FPAR)instr;
                    lblPIPAR.Text = fpar.PosIPAR.ToString();
                    lblPPPAR.Text = fpar.PosPPAR.ToString();
                    // A parallel end shows its links back to the start and the previous branch. It
                    // has no forward links.
                    lblPPPAI.Text = " - ";
                    lblPFPAR.Text = " - ";
                    if (fpar.nORP > 0) lblORP.Text = "ORP " + fpar.nORP;
                    if (fpar.nANDP > 0) lblANDP.Text = "ANDP " + fpar.nANDP;
                    break;

                default:
                    // Any other instruction belongs to no parallel, so all four position labels
                    // show a dash.
                    lblPIPAR.Text = " - ";
                    lblPPPAR.Text = " - ";
                    lblPPPAI.Text = " - ";
                    lblPFPAR.Text = " - ";
                    break;
            }
        }
        
        //---------------------------------------------------------------------------
        private void VerificaLadder()
		{
			// Checks the current line with the ladder's rules and colors the status label green or
			// red. It expects linhaatual to point at an existing line.
			LinhaLadder lin= GBL.Prj.Ladder.GetLinhaLadder(linhaatual);
			if (GBL.Prj.Ladder.VerifLinha(lin)) 
			{
				this.lblVerifLin.BackColor= System.Drawing.Color.LightGreen;
                this.lblVerifLin.ForeColor = System.Drawing.Color.DarkBlue; 
				this.lblVerifLin.Text="Linha OK"; 
			}
			else 
			{
				this.lblVerifLin.BackColor=System.Drawing.Color.Red;
                this.lblVerifLin.ForeColor = System.Drawing.Color.White;
				this.lblVerifLin.Text="Linha ERR"; 
			}
		}

        //-------------------------------------------------------------------------
        // Atualiza lstInstr conforme o cursor 
        //-------------------------------------------------------------------------
        private void AtualLstInstrCursor()
        {
            // PosLin -1 means the cursor is on the line header, which has no list item, so the
            // selection is left as it is.
            int nln = GBL.Prj.Ladder.Cursor.PosLin;
            // Setting SelectedIndex raises lstInstr_SelectedIndexChanged, which fills the debug
            // labels and then returns early because the index already equals the cursor position.
            if (nln != -1) lstInstr.SelectedIndex = nln;
        }

        //---------------------------------------------------------------------------
        // Preenche lstInstr com as instrucoes(nomes) da linha
        //---------------------------------------------------------------------------
        private void PreencheListInstr()
        {
            // Rebuilds the list from the line's instructions in order. cnt becomes the visible
            // position prefix, for example "0 - " for the first instruction.
            string sposins, nomeinstr;
            int cnt = 0;

            // BeginUpdate stops the list from repainting for each item added. Every exit path
            // calls EndUpdate to match.
            lstInstr.BeginUpdate();
            lstInstr.Items.Clear();

            // With no current line the list is left empty.
            if (linhaatual < 0) { lstInstr.EndUpdate(); return; }
            LinhaLadder lin = GBL.Prj.Ladder.GetLinhaLadder(linhaatual);
            foreach (ObjInstr instr in lin)
            {
                sposins = cnt.ToString();
                nomeinstr = LADDER.InstrGeral.NomeInstr(instr);
                lstInstr.Items.Add(sposins + " - " + nomeinstr);
                cnt++;
            }
            lstInstr.EndUpdate();
            // After the rebuild, the selection is moved to the cursor's instruction.
            AtualLstInstrCursor();
        }

        //---------------------------------------------------------------------------
        // Atualiza imagem do monitor se fonline
        //---------------------------------------------------------------------------
        private void AtualImgMonit() 
        {
            // The icon flips only on every fourth successful reply, which keeps the blink visible
            // at polling speed.
            ncimg++;
            // Worked from a reset: ncimg goes 1, 2, 3, 4, and at 4 it passes 3, so the image
            // changes and the count returns to 0.
            if (ncimg > 3) 
            {
                ncimg = 0;
                // The icon alternates between images 1 and 2, never 0, which is kept for the idle
                // state.
                nimgmonit = (nimgmonit == 1) ? 2 : 1;
                pctMonit.Image = imgMonit.Images[nimgmonit];
            }
        }

        //---------------------------------------------------------------------------
        // Executa operacoes apos o final do comando Modbus
        //---------------------------------------------------------------------------
        private void Monitora_FinalComm()
        {
            // This is raised by the driver when a request ends. If monitoring has already been
            // switched off, a late reply is ignored so it cannot touch instr_monit or repaint.
            if (!fmonit) return;
            // The driver raises this on the monitoring thread, which waits here while the reply
            // is handled on the screen's thread, the one that owns the controls it repaints.
            if (InvokeRequired) { Invoke(new DrvCommModBus.FinalCommHandler(Monitora_FinalComm)); return; }
            // The driver reports a failed request through fCommErr. Each failure is logged with
            // its running count.
            if (drvcomm.fCommErr)
            {
                nerr++;
                GBL.Log.Msg = "Err: " + nerr + " - " + drvcomm.MsgErr;
                // Monitoring stops only after more than 10 consecutive failures. Any successful
                // reply resets nerr to 0, so isolated timeouts are tolerated.
                if (nerr > 10)
                {
                    // The drawing flag is cleared before the message box, so repaints during the
                    // box no longer show monitored values.
                    Defs.fMonit= false;
                    GBL.Log.Msg = "Monitora_FinalComm: " + drvcomm.MsgErr;
                    GBL.Msg.MostraMsgOk(drvcomm.MsgErr);
                    this.FinalizaMonitOnLine();
                }
            }
            else 
            {
                // A good reply clears the failure count.
                nerr = 0;
                bool fup= false;
                // Only the first returned register is read, because each request asks for exactly
                // one register. Bit 0 is the on/off state for contacts and outputs, and the full
                // word is the value for timers and selectors.
                int n = drvcomm.ADU_Rx.Val_Regs[0];
                // Worked example: a register value of 5 has bit 0 set, so on1 is true. A value of
                // 4 gives false.
                bool on1 = ((n & 1) == 1);
                
                // Opcodes not listed here, such as instructions that only queued the dummy read,
                // change nothing. Their replies only drive the blink and the first repaint.
                switch (instr_monit.OpCode)
                {
                    case TOpCode.CTT:
                        Opc_CTT ctt = (Opc_CTT)instr_monit;
                        // A contact repaints only when its on/off state changes.
                        if (ctt.fMonitON != on1) 
                        {
                            ctt.fMonitON = on1;
                            fup= true;
                        }
                        break;

                    case TOpCode.OUT:
                        Opc_OUT out1 = (Opc_OUT)instr_monit;
                        if (out1.fMonitON != on1) 
                        {
                            out1.fMonitON = on1;
                            fup= true;
                        }
                        break;

                    case TOpCode.TMRCTD:
                        Opc_TMRCTD tmr = (Opc_TMRCTD)instr_monit;
                        // Timer and counter registers hold BCD, so the value is converted before
                        // comparing. For example, a raw 0x0123 becomes 123.
                        n = Conv.CBcdInt(n);
                        // The driver raises FinalComm before ReadMultipleRegisters returns, so
                        // cendr is still the index of the address just read: 0 for Preset, 1 for
                        // Efetivo.
                        switch (cendr)
                        {
                            case 0:
                                if (tmr.Preset != n) 
                                {
                                    tmr.Preset = n;
                                    fup = true;
                                }
                                break;
                                    
                            case 1:
                                if (tmr.Efetivo != n) 
                                {
                                    tmr.Efetivo = n;
                                    fup = true;
                                }
                                break;
                        }
                        break;

                    case TOpCode.SEL:
                        Opc_SEL sel= (Opc_SEL)instr_monit;
                        // A selector takes the raw word with no BCD conversion and repaints on
                        // every reply, whether or not the value changed.
                        sel.pSel = n;
                        fup = true;
                        break;
                }

                // The blink advances on every good reply, whatever the instruction.
                AtualImgMonit();

                // finit forces one repaint on the first good reply after monitoring starts, even
                // if no value changed, so the screen shows the live state at once.
                if (fup || finit)
                {
                    finit = false;
                    pctLadder.Refresh();
                }
            }
        }

        //---------------------------------------------------------------------------
        private void InitMonitOnLine()
        {
            // Starts monitoring of the current line: it opens the port, sets both flags and starts
            // the polling thread.
            GBL.Log.Msg = "InitMonitOnline...";

            // Starting the counter at 1 makes the first image change come on the third good reply.
            ncimg = 1;
            
            //Abre conexao com PLC
            drvcomm.SlaveAddr = GBL.Prj.Opcoes.EndrPLCComm;
            // The port is opened with the project's saved port, baud rate, timeout and
            // line-turnaround time. If opening fails, the toggle button is released and no thread
            // is started.
            bool r = drvcomm.AbrePortComm(GBL.Prj.Opcoes.nPortComm , GBL.Prj.Opcoes.nBaudRate , false, GBL.Prj.Opcoes.nTimeout, GBL.Prj.Opcoes.nTempoLinhaMuda);
            // If the port fails to open, the error is shown and logged, and both the flag and the
            // toggle button are returned to off.
            if (!r)
            {
                GBL.Msg.MostraMsgOk(drvcomm.MsgErr);
                GBL.Log.Msg = drvcomm.MsgErr;
                this.fmonit = false;
                this.MONITORA.Pushed = false;
                return;
            }

            // fmonit is the form's flag and Defs.fMonit is the drawing's flag. Both are set only
            // after the port opens, so editing commands stay blocked only while a port is really
            // open.
            fmonit = true;          //Tela monitorando
            Defs.fMonit= true;      //Desenho monitorando

            //Comeca thread de monitoracao
            ThreadStart tmonit = new ThreadStart(this.MonitoraOnLine);
            // The thread is created with the default foreground setting, so the process cannot end
            // while it runs. The Closing handler stops it by calling FinalizaMonitOnLine.
            this.ThreadM= new Thread(tmonit);
            ThreadM.Name = "PGLADDER Monitora";
            // Started only after fmonit is true, because the thread's loop exits at once when
            // fmonit is false.
            ThreadM.Start();

            // Image 0 is shown when idle. Images 1 and 2 alternate while polling runs, driven by
            // AtualImgMonit.
            pctMonit.Image = this.imgMonit.Images[1];
        }
        
        //---------------------------------------------------------------------------
        private void FinalizaMonitOnLine()
        {
            // Stops monitoring. It is reached from the toggle button, from too many failed replies
            // in Monitora_FinalComm, and from closing the form.
            GBL.Log.Msg="FinalizaMonitOnline...";
            // The flags are cleared before cancelling, so the polling loop and the reply handler
            // both stop acting on new data.
            Defs.fMonit= false;       //Desenho monitorando
            fmonit= false;            //Tela monitorando

            // Finaliza e aguarda final de comunicacao pendente
            drvcomm.fCancelComm= true;
            while (drvcomm.fCommOn) { Application.DoEvents(); };

            // The port is closed only after fCommOn drops, so a request still in progress is not
            // cut off mid-frame. The busy wait keeps pumping UI messages until then.
            this.drvcomm.FechaPortComm();
            // The toggle is released here too, because this can be reached without the user
            // pressing the button.
            this.MONITORA.Pushed= false;
            // The repaint happens after Defs.fMonit is cleared, so the line is drawn back in
            // editing mode.
            pctLadder.Refresh();

            pctMonit.Image = imgMonit.Images[0];
       }
        
        //---------------------------------------------------------------------------
        private void MonitoraOnLine() 
        {
            // This runs on a background thread. It sets instr_monit, Endr and cendr, which
            // Monitora_FinalComm reads on the screen's thread while this one waits for it.
            int nins=0;
            // These are reset on this thread before the first read, so the first good reply forces
            // a repaint and the failure count starts from zero.
            finit = true;
            nerr = 0;
            //Variaveis inicialmente definidas
            LinhaLadder lin_monit = GBL.Prj.Ladder.GetLinhaLadder(linhaatual);

            // The loop ends when fmonit is cleared, either by FinalizaMonitOnLine or by an error
            // path.
            while (fmonit)
            {
                // New addresses are queued only when the driver has no request in progress.
                if (!this.drvcomm.fCommOn) 
                {
                    //Inicializa ListEndr com enderecos a monitorar
                    Endr.Clear();
                    // cendr starts at 0 each time, so it indexes the first address of the newly
                    // queued instruction.
                    cendr = 0;

                    //Instrucao sendo monitorada
                    instr_monit = (ObjInstr)lin_monit.GetInstr(nins);

                    //Instrucoes que necessitam monitoracao
                    switch (instr_monit.OpCode)
                    {
                        case TOpCode.CTT:
                            Opc_CTT ctt = (Opc_CTT)instr_monit;
                            Endr.Add(ctt.Endr);
                            break;

                        case TOpCode.OUT:
                            Opc_OUT out1 = (Opc_OUT)instr_monit;
                            Endr.Add(out1.Endr);
                            break;

                        case TOpCode.TMRCTD:
                            Opc_TMRCTD tmr = (Opc_TMRCTD)instr_monit;
                            // If tmr.Tipo matches neither group, both bases stay 0 and the
                            // addresses become just tmr.Endr * 2.
                            int d0= 0; int d1= 0;

                            //Calcula enderecos de timer/contadores
                            switch (tmr.Tipo)
                            {
                                    // Timers
                                case TTmrCtd.TMRUP10:
                                case TTmrCtd.TMRDN10:
                                case TTmrCtd.TMRUP100:
                                case TTmrCtd.TMRDN100:
                                    d0= 1024; d1= 15648;
                                    break;

                                    // Contadores 
                                case TTmrCtd.CTDUP:
                                case TTmrCtd.CTDDN:
                                    d0= 1600; d1= 1584;
                                    break;
                            }
                            // Each timer or counter needs two registers, found from twice its
                            // number plus a fixed base per family. For example, timer 3 reads
                            // 3*2+1024 = 1030 and 3*2+15648 = 15654. The order matters because the
                            // reply handler treats the first read as Preset and the second as
                            // Efetivo.
                            Endr.Add(tmr.Endr * 2 + d0);
                            Endr.Add(tmr.Endr * 2 + d1);
                            break;

                        case TOpCode.SEL:
                            Opc_SEL sel = (Opc_SEL)instr_monit;
                            // A selector's position register sits at its address offset by 1152.
                            // For example, selector 5 reads register 1157.
                            Endr.Add(sel.Endr + 1152);
                            break;

                        default:
                            // Instructions with nothing to monitor still queue one read of address
                            // 0. This keeps the loop moving through every instruction in the line.
                            Endr.Add(0);    // Instrucao com endereco invalido
                            break;
                    }

                    // Le enderecos de monitoracao
                    while (cendr < Endr.Count && fmonit )
                    {
                        // Le endereco atual se ha um comm pendente
                        if (!this.drvcomm.fCommOn) 
                        { 
                            // -1 marks an address to skip. No request is sent for it, but cendr
                            // still advances.
                            if ((int)Endr[cendr] != -1 && fmonit)
                            {
                                // Each request reads exactly one register, and the reply is
                                // handled by Monitora_FinalComm before this call returns.
                                drvcomm.ReadMultipleRegisters((int)Endr[cendr], 1);
                            }
                            // cendr advances only after a read has been issued or skipped, so the
                            // reply handler sees the index of the address just read.
                            cendr++;
                        }
                        // Yields between reads while the driver finishes.
                        Application.DoEvents();
                    }
                    
                    //Prox instrucao
                    nins++;
                    // After the last instruction the line is fetched again from linhaatual. This
                    // makes monitoring follow the line the user switched to while polling was
                    // running.
                    if (nins >= lin_monit.Count)
                    {
                        // Prox. linha
                        lin_monit = GBL.Prj.Ladder.GetLinhaLadder(linhaatual);
                        // Worked example: for a line of 3 instructions nins goes 0, 1, 2. At 3 it
                        // is not below Count, so the line is fetched again from linhaatual and
                        // polling restarts at 0. A line switched mid-way takes effect only after
                        // the current line has been polled to its end.
                        nins = 0;
                    }
                }
                
                Application.DoEvents();
            }
            // fmonit is cleared again on exit, so the screen never stays marked as monitoring
            // after the loop ends.
            fmonit = false;
        }

        //---------------------------------------------------------------------------
        //      V. da PRINCIPAL
        //---------------------------------------------------------------------------
        private bool ComandoConfiguraProjeto()
        {
            // Without a loaded project nothing opens and no redraw is asked for.
            if (GBL.Prj.fOK)
            {
                GBL.Log.Msg = "ComandoConfiguraProjeto";

                // false opens the configuration dialog for an existing project. ComandoNovoProjeto
                // passes true.
                frmConfigProjeto frmconfp = new frmConfigProjeto(false);  
                frmconfp.ShowDialog(this);
                EscrNomeVersao(GBL.Prj.Nome);
                // The dialog can change the project name and CPU model, so the title and the
                // model-dependent commands are refreshed.
                VerifHabCmdProj();

                // A redraw with the line status is asked for only when there is a line.
                return (linhaatual >= 0);
            }
            else return false;
        }

        //---------------------------------------------------------------------------
        private void ComandoCommRede()
        {
            if (GBL.Prj.fOK)
            {
                GBL.Log.Msg = "ComandoCommRede";
                // Shown only with a loaded project, and disposed once it closes.
                frmCommRede frmcr = new frmCommRede();
                frmcr.ShowDialog(this);
                frmcr.Dispose();
                frmcr = null;
            }
        }

        //---------------------------------------------------------------------------
        private bool ComandoComentarios()
        {
            if (GBL.Prj.fOK)
            {
                GBL.Log.Msg= "ComandoComentarios";
                frmComentEndr frmc = new frmComentEndr();  
                frmc.ShowDialog(this);
            }
            // This returns true to ask for a redraw only when a line is being edited and
            // monitoring is off.
            if (linhaatual >= 0 && !fmonit) return true;
            else return false;
        }

        //---------------------------------------------------------------------------
        private bool ComandoProcTrocaEndereco()           
        {
            // Opens the find-and-replace dialog for contacts and outputs, seeded with the address
            // under the cursor. When it is called from Ctrl+F in VerifTecla, the returned value is
            // ignored, so only the refreshes made here happen.
            if (GBL.Prj.fOK)
            {
                GBL.Log.Msg= "ComandoProcTrocaEndereco";
                // With no line (linhaatual < 0) there is no instruction under the cursor, and the
                // search starts from address 0, as in the default case.
                ObjInstr m= (linhaatual >= 0) ? GBL.Prj.Ladder.Cursor.Instr : null;
                int e;
                switch (m?.OpCode)
                {
                    case TOpCode.CTT:
                        Opc_CTT ctt = (Opc_CTT)m;
                        e = ctt.Endr;
                        break;

                    case TOpCode.OUT:
                        Opc_OUT out1 = (Opc_OUT)m;
                        e = out1.Endr;
                        break;

                    default:
                        e = 0;
                        break;
                }

                frmProcTrocaContato frmp= new frmProcTrocaContato(e);
                frmp.ShowDialog(this);
                // After a replacement, the instruction names and the drawing may have changed, so
                // both are refreshed.
                if (frmp.fTroca) 
                {
                    PreencheListInstr();
                    pctLadder.Refresh();
                }
                if (frmp.fSel)
                {
                    lstLadders.SelectedIndex = frmp.nLadder;
                    GBL.Prj.Ladder = (Ladder)GBL.Prj.Ladders[frmp.nLadder];
                    // After jumping to another ladder, the shared contact and output comment list
                    // is set on it, matching lstSubs_SelectedIndexChanged.
                    GBL.Prj.Ladder.ComentCTTOUT = GBL.Prj.ListComentCTTOUT;
                    InitLadder(frmp.nLinha, frmp.nPos);
                    return true;
                }
            }
            return false;
        }

        //---------------------------------------------------------------------------
        private bool ComandoProcTrocaTempCont()           
        {
            if (GBL.Prj.fOK)
            {
                GBL.Log.Msg= "ComandoProcTrocaTempCont";
                // Same flow as the contact search, for timers and counters. The dialog is seeded
                // with the number of the timer or counter under the cursor.
                ObjInstr m = (linhaatual >= 0) ? GBL.Prj.Ladder.Cursor.Instr : null;
                int e;
                switch (m?.OpCode)
                {
                    case TOpCode.TMRCTD:
                        Opc_TMRCTD tmr= (Opc_TMRCTD)m;
                        e = tmr.Endr;
                        break;

                    default:
                        e = 0;
                        break;
                }

                frmProcTrocaTempCont frmp= new frmProcTrocaTempCont(e);
                frmp.ShowDialog(this);
                if (frmp.fTroca) 
                {
                    PreencheListInstr();
                    pctLadder.Refresh();
                }
                if (frmp.fSel)
                {
                    lstLadders.SelectedIndex = frmp.nLadder;
                    GBL.Prj.Ladder = (Ladder)GBL.Prj.Ladders[frmp.nLadder];
                    InitLadder(frmp.nLinha, frmp.nPos);
                    return true;
                }
            }
            return false;
        }

        //---------------------------------------------------------------------------
        private bool ComandoOpcoes()
        {
            // Returns false, so no redraw follows the options dialog.
            GBL.Log.Msg = "ComandoOpcoes";
            frmOpcoes FRM = new frmOpcoes();
            FRM.ShowDialog(this);
            return false;
        }

        //---------------------------------------------------------------------------
        private void ComandoConfiguraPortaComm()
        {
            // The port settings cannot be changed while the monitoring driver has the port open.
            if (fmonit) return;
            GBL.Log.Msg = "ComandoConfiguraPortaComm";

            frmConfigCom frm1 = new frmConfigCom();
            frm1.ShowDialog(this);
        }

        //---------------------------------------------------------------------------
        private bool ComandoSalvaEEPROM()
        {
            // Every command that would open the serial port returns early while monitoring is
            // running.
            if (fmonit) return false;
            GBL.Log.Msg = "ComandoSalvaEEPROM";

            // This driver is created with the project's PLC address and is separate from drvcomm.
            DrvCommModBus drv = new DrvCommModBus(GBL.Prj.Opcoes.EndrPLCComm, DrvCommModBus.TTipoEqp.PLCPG);

            bool r = drv.AbrePortComm(GBL.Prj.Opcoes.nPortComm, GBL.Prj.Opcoes.nBaudRate, false, GBL.Prj.Opcoes.nTimeout, GBL.Prj.Opcoes.nTempoLinhaMuda);
            if (r)
            {
                // Writing the value 85 to the model's EEPROM register asks the controller to store
                // its program. A separate driver is used here, and it refuses to run while
                // monitoring holds the shared port.
                r = drv.WriteSingleRegister(GBL.Prj.Cpu.Modelo.Rng.EndrEEPROM, 85);

                string msg = r ? "Programa Gravado em EEPROM !" : "Erro: " + drv.MsgErr;
                GBL.Msg.MostraMsgOk(msg);
            }
            // The port is closed whether or not it opened, and no redraw is asked for.
            drv.FechaPortComm();
            return false;
        }
        
        //---------------------------------------------------------------------------
        private bool ComandoMonitora()
        {
            GBL.Log.Msg = "ComandoMonitora";

            // The toolbar has already toggled Pushed when this runs, so Pushed true means a
            // request to start and false a request to stop.
            if (MONITORA.Pushed)
            {
                // There is no line to poll, so the button is released again and nothing starts.
                if (linhaatual == -1)
                {
                    MONITORA.Pushed = false;
                    return false;
                }
                InitMonitOnLine();
            }
            else FinalizaMonitOnLine();
            return false;
        }
 
        //---------------------------------------------------------------------------
        // Comando de nova linha
        //---------------------------------------------------------------------------
        private bool ComandoNovaLinha()
        {
            // Blocked while monitoring, because the polling thread reads the current line.
            if (fmonit) return false;
            GBL.Log.Msg = "ComandoNovaLinha :" + linhaatual;

            offset_y = 0;
            scbOffSetY.Value = 0;
            scbOffSetY.Visible = false;

            // The new line goes after the current one. When there is no current line, linhaatual
            // is -1.
            linhaatual = GBL.Prj.Ladder.InsereLinhaApos(linhaatual); 
            return true;
        }
        
        //---------------------------------------------------------------------------
        // Delete uma Linha
        //---------------------------------------------------------------------------
        private bool ComandoDeletaLinha()
        {
            // Reached only from Ctrl+Delete in VerifTecla, not through ComandosLadder, so no
            // backup of the line is taken and the returned value is not used. InitDesProj does the
            // redraw.
            if (fmonit) return false;
            GBL.Log.Msg = "ComandoDeletaLinha :" + linhaatual;

            offset_y = 0;
            scbOffSetY.Value = 0;
            scbOffSetY.Visible = false;

            // lin is fetched here but never used afterwards.
            LinhaLadder lin = GBL.Prj.Ladder.GetLinhaLadder(linhaatual); 
            // DeletaLinha returns the line to edit after the deletion, which InitDesProj then
            // shows.
            linhaatual= GBL.Prj.Ladder.DeletaLinha(linhaatual); 
            InitDesProj(linhaatual);

            return true;
        }
        
        //---------------------------------------------------------------------------
        // Delete Instrucao 
        //---------------------------------------------------------------------------
        private bool ComandoDeletaInstrucao()           
        {
            // Needs a current line. VerifDeletaInstrucao deletes the instruction under the cursor
            // and returns the line index to keep editing.
            if (linhaatual >= 0 && !fmonit)
            {
                GBL.Log.Msg= "ComandoDeletaInstrução";
                LinhaLadder lin = GBL.Prj.Ladder.GetLinhaLadder(linhaatual);
                // If deleting empties the ladder, linhaatual comes back negative. The screen is
                // then reset with InitDesProj instead of the normal redraw path.
                linhaatual = GBL.Prj.Ladder.VerifDeletaInstrucao(lin, linhaatual);
                if (linhaatual >= 0) return true;
                else InitDesProj();
            }
            return false;
        }
        
        //---------------------------------------------------------------------------
        private bool ComandoBufferView()
        {
            GBL.Log.Msg = "ComandoBufferView";
            frmBufferView frm1 = new frmBufferView();
            frm1.ShowDialog(this);
            return false;
        }
        
        //---------------------------------------------------------------------------
        // Insere Instrucao PARALELO na linha de programa posição atual 
        //---------------------------------------------------------------------------
        private bool ComandoInsereParalelo()
        {
            // Needs a current line, and is blocked while monitoring.
            if (linhaatual >= 0 && !fmonit) 
            {
                GBL.Log.Msg= "ComandoInsereParalelo";

                // -1 tells the insert to use the cursor position. The other insert calls pass -1
                // the same way.
                GBL.Prj.Ladder.InsereParalelo(-1);
                return true;
            }
            else return false;
        }
        
        //---------------------------------------------------------------------------
        // Insere instrucao contato
        //---------------------------------------------------------------------------
        private bool ComandoInsereContato(TCTTNANF t_nanf)
        {
            if (linhaatual >= 0 && !fmonit) 
            {
                GBL.Log.Msg= "ComandoInsereContato";

                LinhaLadder lin1= GBL.Prj.Ladder.GetLinhaLadder(linhaatual);
                // The contact goes into the current line, at the cursor.
                GBL.Prj.Ladder.InsereContato(lin1, t_nanf, -1);
                return true;
            }
            else return false;
        }
        
        //---------------------------------------------------------------------------
        // Insere instrucao Saida
        //---------------------------------------------------------------------------
        private bool ComandoInsereSaida(TTipoOUT t_out)
        {
            if (linhaatual >= 0 && !fmonit) 
            {
                GBL.Log.Msg= "ComandoInsereSaida";

                LinhaLadder lin1= GBL.Prj.Ladder.GetLinhaLadder(linhaatual);
                // Reached from the SAIDA toolbar button and the S key, both of which ask for type
                // OUTP.
                GBL.Prj.Ladder.InsereSaida(lin1, t_out, -1);
                return true;
            }
            else return false;
        }
        
        //---------------------------------------------------------------------------
        // Insere instrucao temporizador/contador
        //---------------------------------------------------------------------------
        private bool ComandoInsereTempCont(TTmrCtd t_tmrctd)
        {
            // Unlike the contact and output inserts, this does not need a current line, because
            // the timer goes on a new line. With linhaatual at -1 that becomes the first line.
            if (fmonit) return false;

            GBL.Log.Msg= "ComandoInsereTempCont";

            // Verifica se haah endereco disponivel
            int nendr = GBL.Prj.Ladder.RefCrz.ProcProxEndr_TMRCTD(GBL.Prj.Ladder);
            
            // A timer or counter is inserted only when a free address exists, and it always goes
            // on a new line after the current one. The method returns true even when none is free,
            // so the screen is redrawn anyway.
            if (nendr >= 0) 
            {
                // Insere Temporizador / Contador
                linhaatual = GBL.Prj.Ladder.InsereLinhaApos(linhaatual);
                LinhaLadder lin1 = GBL.Prj.Ladder.GetLinhaLadder(linhaatual);
                // The toolbar and the T key both pass TMRUP100, and the address is the free one
                // that ProcProxEndr_TMRCTD found.
                GBL.Prj.Ladder.InsereTimer(lin1, t_tmrctd, nendr, 0, 0);
            }
            else GBL.Msg.MostraMsgOk("Não existem mais timers livres...");

            return true;
        }
        
        //---------------------------------------------------------------------------
        // Insere instrucao JMP/CALL
        //---------------------------------------------------------------------------
        private bool ComandoInsereJumpCall(TJmpCall t_jmpcall)
        {
            // Needs a current line. The jump or call gets a new line of its own after the current
            // one.
            if (linhaatual >= 0 && !fmonit) 
            {
                GBL.Log.Msg= "ComandoInsereJumpCall";

                linhaatual= GBL.Prj.Ladder.InsereLinhaApos(linhaatual) ;
                LinhaLadder lin1= GBL.Prj.Ladder.GetLinhaLadder(linhaatual);
                // Only TJmpCall.JMP is passed, from the toolbar and from the J key.
                GBL.Prj.Ladder.InsereJumpCall(lin1, t_jmpcall, -1);
                return true;
            }
            else return false;
        }
    
        //---------------------------------------------------------------------------
        // Insere MOV K W
        //---------------------------------------------------------------------------
        private bool ComandoInsereMovKW()
        {
            if (linhaatual >= 0 && !fmonit) 
            {
                GBL.Log.Msg= "ComandoInsereMovKW";

                // Like the other register instructions, MOV K W is placed on a new line right
                // after the current one.
                linhaatual= GBL.Prj.Ladder.InsereLinhaApos(linhaatual);
                LinhaLadder lin1= GBL.Prj.Ladder.GetLinhaLadder(linhaatual);
                GBL.Prj.Ladder.InsereMovKW(lin1);
                return true;
            }
            else return false;
        }

        //---------------------------------------------------------------------------
        // Insere MOV K B
        //---------------------------------------------------------------------------
        private bool ComandoInsereMovKB()
        {
            if (linhaatual >= 0 && !fmonit) 
            {
                GBL.Log.Msg= "ComandoInsereMovKB";

                // MOV K B follows the same new-line placement as MOV K W.
                linhaatual= GBL.Prj.Ladder.InsereLinhaApos(linhaatual);
                LinhaLadder lin1= GBL.Prj.Ladder.GetLinhaLadder(linhaatual);
                GBL.Prj.Ladder.InsereMovKB(lin1);
                return true;
            }
            else return false;
        }

        //---------------------------------------------------------------------------
        // Insere MOV 
        //---------------------------------------------------------------------------
        private bool ComandoInsereInstr2Reg(TOpCode opcode         )
        {
            // One method serves MOV, BCDHEX and HEXBCD. The opcode passed picks which of them is
            // inserted, though the log text says "Mov" for all three.
            if (linhaatual >= 0 && !fmonit) 
            {
                GBL.Log.Msg= "ComandoInsereMov";

                linhaatual= GBL.Prj.Ladder.InsereLinhaApos(linhaatual);
                LinhaLadder lin1= GBL.Prj.Ladder.GetLinhaLadder(linhaatual);
                GBL.Prj.Ladder.Insere2Reg(lin1, opcode);
                return true;
            }
            else return false;
        }

        //---------------------------------------------------------------------------
        private bool ComandoInsereMUL()
        {
            // MUL follows the same new-line placement as the other register instructions.
            if (linhaatual >= 0 && !fmonit)
            {
                GBL.Log.Msg = "ComandoInsereMul";

                linhaatual = GBL.Prj.Ladder.InsereLinhaApos(linhaatual);
                LinhaLadder lin1 = GBL.Prj.Ladder.GetLinhaLadder(linhaatual);
                GBL.Prj.Ladder.InsereMul(lin1);
                return true;
            }
            else return false;
        }

        //---------------------------------------------------------------------------
        // Insere Seletora em uma linha de programa
        //---------------------------------------------------------------------------
        private bool ComandoInsereSeletora()
        {
            // Does not need a current line. The selector is placed on a new line after the current
            // one.
            if (fmonit) return false;
            GBL.Log.Msg = "ComandoInsereSeletora";

            // The dialog asks for the pole count, suggesting 2. Cancelling it leaves the ladder
            // unchanged and returns false.
            frmEntraDados entra = new frmEntraDados("Número de Pólos ?", "2");
            entra.ShowDialog(this);
            if (entra.fOK) 
            {
                int npol = Conv.CInt(entra.EntraDado);
                // The pole count must be between 2 and 16. Any value that cannot be converted is
                // also rejected by this range check.
                if (npol > 1 && npol <= 16)
                {
                    GBL.Log.Msg = "Num.Polos = " + npol;

                    linhaatual = GBL.Prj.Ladder.InsereLinhaApos(linhaatual);
                    LinhaLadder lin1 = GBL.Prj.Ladder.GetLinhaLadder(linhaatual);
                    // Worked example: entering 4 inserts a 4-pole selector at the start of the new
                    // line.
                    GBL.Prj.Ladder.InsereSeletora(lin1, npol, -1);
                    return true;
                }
                else GBL.Msg.MostraMsgOk("Número de Polos errado(entre 2 e " + 16 + ") !");
            }
            return false;
        }

        //---------------------------------------------------------------------------
        private bool ComandoInsereEntrAnalog()
        {
            if (fmonit) return false;
            GBL.Log.Msg = "ComandoInsereEntrAnalog";

            // Same dialog and flow as the selector, asking for the number of analog inputs.
            frmEntraDados entra = new frmEntraDados("Número de Entradas ?", "2");
            entra.ShowDialog(this);
            if (entra.fOK) 
            {
                int numa = Conv.CInt(entra.EntraDado);
                // The number of analog inputs uses the same 2 to 16 range as the selector poles.
                if (numa > 1 && numa <= 16)
                {
                    GBL.Log.Msg = "Num. EA = " + numa;

                    linhaatual = GBL.Prj.Ladder.InsereLinhaApos(linhaatual);
                    LinhaLadder lin1 = GBL.Prj.Ladder.GetLinhaLadder(linhaatual);
                    GBL.Prj.Ladder.InsereEntrAnalog(lin1, numa, -1);
                    return true;
                }
                else GBL.Msg.MostraMsgOk("Número de Entradas errado(entre 2 e " + 16 + ") !");
            }

            return false;
        }
        
        //---------------------------------------------------------------------------
        private bool ComandoInsereSaidaAnalog()
        {
            if (fmonit) return false;
            GBL.Log.Msg = "ComandoInsereSaidaAnalog";

            // Same dialog and flow as the selector, asking for the number of analog outputs.
            frmEntraDados entra = new frmEntraDados("Número de Saídas ?", "2");
            entra.ShowDialog(this);
            if (entra.fOK) 
            {
                int numsa = Conv.CInt(entra.EntraDado);
                // The number of analog outputs also uses the 2 to 16 range.
                if (numsa > 1 && numsa <= 16)
                {
                    GBL.Log.Msg = "Num. SA = " + numsa;

                    linhaatual = GBL.Prj.Ladder.InsereLinhaApos(linhaatual);
                    LinhaLadder lin1 = GBL.Prj.Ladder.GetLinhaLadder(linhaatual);
                    GBL.Prj.Ladder.InsereSaidaAnalog(lin1, numsa, -1);

                    return true;
                }
                else GBL.Msg.MostraMsgOk("Número de Saídas errado(entre 2 e " + 16 + ") !");
            }

            return false;
        }

        //---------------------------------------------------------------------------
        private bool ComandoEditaInstrucao()           
        {
            // Opens the edit dialog matching the opcode under the cursor. The dialogs receive the
            // line and the position and change the instruction in place, and true asks
            // ComandosLadder to redraw.
            if (linhaatual >= 0 && !fmonit)
            {
                Form frm;

                // nposlin is -1 when the cursor is on the line header. Each dialog gets it along
                // with the line.
                int nposlin = GBL.Prj.Ladder.Cursor.PosLin;
                ObjInstr m = GBL.Prj.Ladder.Cursor.Instr;
                LinhaLadder l = GBL.Prj.Ladder.GetLinhaLadder(linhaatual);

                //Instrucao de edicao de linha
                switch (m.OpCode)
                {
                    case TOpCode.NULL:  // Linha Nula
                        // A NULL instruction opens the line-data dialog only when the cursor is on
                        // the line header, which is position -1. Any other NULL cannot be edited.
                        if (nposlin == -1) frm = new frmDadosLinLadder(linhaatual);
                        else return false;
                        break;

                    case TOpCode.CTT:
                        frm = new frmDadosContato(l, nposlin);
                        break;

                    case TOpCode.OUT:
                        // Outputs and timers also receive the line index, unlike contacts.
                        frm = new frmDadosSaida(l, nposlin, linhaatual);
                        break;

                    case TOpCode.TMRCTD:
                        frm = new frmDadosTempCont(l, nposlin, linhaatual);
                        break;

                    case TOpCode.SEL:
                        frm = new frmDadosSeletora(l, nposlin);
                        break;

                    case TOpCode.INA:
                    case TOpCode.OUTA:
                        // Analog inputs and outputs share one address-entry dialog.
                        frm = new frmEntraEndr(l, nposlin);
                        break;

                    case TOpCode.JMPCALL:
                        frm = new frmDadosJumpCall(l, nposlin);
                        break;

                    // Parallel markers have no data to edit.
                    case TOpCode.IPAR:
                    case TOpCode.FPAR:
                    case TOpCode.PPAR:
                        return false;

                    case TOpCode.MOVKW:
                        frm = new frmDadosMovKW(l, nposlin);
                        break;

                    case TOpCode.MOVKB:
                        frm = new frmDadosMovKB(l, nposlin);
                        break;

                    case TOpCode.MOV:
                    case TOpCode.BCDHEX:
                    case TOpCode.HEXBCD:
                        // The two-register instructions share one dialog.
                        frm = new frmDados2Reg(l, nposlin);
                        break;

                    case TOpCode.MUL:
                        frm = new frmDadosMul(l, nposlin);
                        break;
                    
                    default:
                        // Opcodes with no edit dialog leave the line unchanged and ask for no
                        // redraw.
                        return false;
                }

                GBL.Log.Msg = "ComandoEditaInstrução " + frm.Text;
                // The edit dialog is shown without an owner, unlike the other dialogs in this
                // form, which pass this.
                frm.ShowDialog();
                return true;
            }
            return false;
        }

        //---------------------------------------------------------------------------
        private void ComandosLadder(string cmdtag)
        {
            // Central dispatcher for the toolbar and the single-key shortcuts. The command chosen
            // by cmdtag returns true when the screen must be redrawn.
            bool up_tela= false;

            // lincur keeps its starting value of 0 when there is no line to save.
            int lincur = 0;
            // A copy of the line is taken before each command, so that if the command throws, the
            // line can be rolled back to how it was.
            LinhaLadder linback= new LinhaLadder();

            // Without a loaded project, or without a current line, no backup is taken and linback
            // stays an empty new line.
            if (GBL.Prj.fOK)
            {
                //Salva linha de programa para caso de erro na linha
                if (linhaatual >= 0)
                {
                    // The cursor position is saved only so the error log can report where the
                    // failure happened.
                    lincur = GBL.Prj.Ladder.Cursor.PosLin;
                    LinhaLadder linori = GBL.Prj.Ladder.GetLinhaLadder(linhaatual);
                    // BackLinha copies the live line into linback.
                    GBL.Prj.Ladder.BackLinha(linori, linback);
                }
            }
            try
            {
                // The cases are keyed by the toolbar button Tag strings and the keyboard shortcut
                // names, so renaming a Tag breaks its command.
                switch (cmdtag)
                {
                    case "NEWLINE": up_tela = ComandoNovaLinha(); break;
                    case "PARALELO": up_tela = ComandoInsereParalelo(); break;
                    case "CONTATONA": up_tela = ComandoInsereContato(TCTTNANF.NA); break;
                    case "CONTATONF": up_tela = ComandoInsereContato(TCTTNANF.NF); break;
                    case "SAIDA": up_tela = ComandoInsereSaida(TTipoOUT.OUTP); break;
                    case "TEMPORIZADOR": up_tela = ComandoInsereTempCont(TTmrCtd.TMRUP100); break;
                    case "SELETORA": up_tela = ComandoInsereSeletora(); break;
                    case "ENTRANALOG": up_tela = ComandoInsereEntrAnalog(); break;
                    case "SAIDAANALOG": up_tela = ComandoInsereSaidaAnalog(); break;
                    case "JUMPCALL": up_tela = ComandoInsereJumpCall(TJmpCall.JMP); break;
                    case "MOVKW": up_tela = ComandoInsereMovKW(); break;
                    case "MOVKB": up_tela = ComandoInsereMovKB(); break;
                    case "MOV": up_tela = ComandoInsereInstr2Reg(TOpCode.MOV); break;
                    case "MUL": up_tela = ComandoInsereMUL(); break;

                    case "BCDHEX": up_tela = ComandoInsereInstr2Reg(TOpCode.BCDHEX); break;
                    case "HEXBCD": up_tela = ComandoInsereInstr2Reg(TOpCode.HEXBCD); break;
                    case "DELETA": up_tela = ComandoDeletaInstrucao(); break;
                    case "EDITA": up_tela = ComandoEditaInstrucao(); break;
                    case "BUFFERVIEW": up_tela = ComandoBufferView(); break;
                    case "CONFIG": up_tela = ComandoConfiguraProjeto(); break;
                    case "COMENTS": up_tela = ComandoComentarios(); break;
                    case "PROCENDR": up_tela = ComandoProcTrocaEndereco(); break;
                    case "PROCTMRCTD": up_tela = ComandoProcTrocaTempCont(); break;
                    case "OPCOESGERAIS": up_tela = ComandoOpcoes(); break;
                    case "IHM": up_tela = ComandoIHM(); break;
                    case "DOWNLOADPROJ": up_tela = ComandoEnviaProjeto(); break;
                    case "DOWNLOADPROG": up_tela = ComandoEnviaLadder(); break;
                    case "DOWNLOADIHM": up_tela = ComandoEnviaIHM(); break;
                    case "EEPROM": up_tela = ComandoSalvaEEPROM(); break;
                    case "MONITORA": up_tela = ComandoMonitora(); break;
                    // Unknown tags, including a null Tag from a toolbar button without one, fall
                    // here and ask for no redraw.
                    default: up_tela = false; break;
                }

                //Se atualiza TELA
                if (up_tela)
                {
                    // The list is rebuilt last, because PreencheListInstr ends by moving the list
                    // selection to the cursor's instruction.
                    pctLadder.Refresh();
                    VerificaLadder();
                    PreencheListInstr();
                }
            }
            catch (Exception e) 
            {
                //--- Erro de edicao no LADDER
                if (GBL.Prj.fOK)
                {
                    //Recupera linha Original
                    GBL.Log.MsgD = "***> ERRO LADDER";
                    // The line and the cursor position logged are the ones saved before the
                    // command ran. When no project is loaded the exception is swallowed with no
                    // message.
                    GBL.Log.Msg = "Linha: " + linhaatual + "; Posição: " +lincur;
                    GBL.Log.Msg = "Comando: " + cmdtag;
                    GBL.Msg.MostraErro("ComandosLadder", e);

                    // The line is restored at linhaatual as it is at the moment of the error. If
                    // the command had already moved linhaatual, for example by inserting a line,
                    // the backup is applied to that line instead.
                    LinhaLadder linori = GBL.Prj.Ladder.GetLinhaLadder(linhaatual);
                    // The line is restored from linback after the error has been shown and logged.
                    GBL.Prj.Ladder.RestoreLinha(linori, linback);
                    
                    //Salva Projeto
                    ArqPrj.Salva(false, true);
                    // The drawing is repainted with the restored line. The instruction list is not
                    // rebuilt on this path.
                    pctLadder.Refresh();
                }
            }
        }

        //---------------------------------------------------------------------------
        //      F. da PRINCIPAL
        //---------------------------------------------------------------------------
        private void ComandoNovoProjeto()
        {
            // Replaces the project in GBL.Prj with a new empty one, then opens the configuration
            // dialog in new-project mode.
            GBL.Log.Msg = "ComandoNovoProjeto";
            // Init Desenho Ladders
            GBL.Prj.Inicializa("NovoProj");

            frmConfigProjeto frmconfp = new frmConfigProjeto(true);
            frmconfp.ShowDialog(this);
            PreencheListLadders(0);
            InitLadder();
        }
        
        //---------------------------------------------------------------------------
        private void ComandoLeProjeto(string arq_proj)
        {
            // The path is split into a file name and a directory. An empty name skips the load.
            string nome = cUtil.SeparaNomeArq(arq_proj);
            string dir = cUtil.SeparaDirArq(arq_proj);
            if (nome != "" ) 
            {
                GBL.Log.Msg = "ComandoLeProjeto";
                if (GBL.Prj.fOK) 
                {
                    // If the current project has unsaved changes and VerifAlterado returns true,
                    // opening the new project is abandoned.
                    if (Projeto.VerifAlterado()) return;
                }
                // The project is set up with the name and directory before ArqPrj.Le, which takes
                // no arguments.
                GBL.Prj.Inicializa(nome);
                GBL.Prj.Opcoes.DiretorioProjeto = dir;
                ArqPrj.Le();

                PreencheListLadders(0);
                InitLadder();
            }
        }

        //---------------------------------------------------------------------------
        private void ComandoLeProjeto()
        {
            // If the saved project directory no longer exists, it is set back to the application's
            // directory before the open dialog is shown.
            if (!Directory.Exists(GBL.Prj.Opcoes.DiretorioProjeto))
            {
                GBL.Msg.MostraMsgOk("Diretório de Projeto Inexistente !. Reconfigurando para Diretório da Aplicação.");
                GBL.Prj.Opcoes.DiretorioProjeto = Application.StartupPath;
            }
            // The dialog opens in the project directory and shows only .PGL files.
            AbrirArq.InitialDirectory = GBL.Prj.Opcoes.DiretorioProjeto;
            AbrirArq.Filter = "Arquivos (*.PGL )|*.PGL";
            AbrirArq.DefaultExt = "*.PGL";

            GBL.Log.Msg = "AbrirArquivo...";
            DialogResult r = AbrirArq.ShowDialog();
            // Any result other than Cancel or Abort counts as a file chosen and is loaded.
            switch (r)
            {
                case DialogResult.Cancel:
                case DialogResult.Abort:
                    GBL.Log.Msg = "ComandoLeProjeto Cancelado";
                    break;

                default:
                    GBL.Log.Msg = "Arquivo : " + AbrirArq.FileName;
                    ComandoLeProjeto(AbrirArq.FileName) ;
                    break;
            }
        }

        //---------------------------------------------------------------------------
        private void ComandoSalvaProjeto()
        {
            // Saves the loaded project. With no project loaded nothing is written.
            if (GBL.Prj.fOK)
            {
                GBL.Log.Msg = "ComandoSalvaProjeto";
                ArqPrj.Salva(true, false);
            }
        }

        //---------------------------------------------------------------------------
        private void ComandoSalvaProjetoComo()
        {
            // Nothing happens without a loaded project or when the dialog is not confirmed with
            // OK.
            if (!GBL.Prj.fOK) return;
            SalvarArq.InitialDirectory = GBL.Prj.Opcoes.DiretorioProjeto;
            SalvarArq.Filter = "Arquivos (*.PGL)|*.PGL";
            SalvarArq.DefaultExt = "*.PGL";

            GBL.Log.Msg = "SalvarProjetoComo";
            if (SalvarArq.ShowDialog() != DialogResult.OK) return;

            // Only the project name changes. The directory stays at DiretorioProjeto, whatever
            // folder was chosen in the dialog.
            GBL.Prj.Nome= cUtil.SeparaNomeArq(SalvarArq.FileName);
            // The save runs after the new name is set, so the file is written under that name.
            ArqPrj.Salva(true, false);
            GBL.Log.Msg = "Novo Nome : " + GBL.Prj.Nome;
            // The new name goes into the title at once.
            EscrNomeVersao(GBL.Prj.Nome);
            VerifHabCmdProj();
        }

        //---------------------------------------------------------------------------
        private bool ComandoIHM()
        {
            // Opens the IHM screen editor for the loaded project. It returns false, so no redraw
            // follows.
            if (GBL.Prj.fOK) 
            {
                GBL.Log.Msg = "ComandoIHM";
                frmIHM frmihm = new frmIHM();
                frmihm.ShowDialog(this);
            }
            return false;
        }

        //---------------------------------------------------------------------------
        private bool ComandoEnviaProjeto()
        {
            if (GBL.Prj.fOK)
            {
                GBL.Log.Msg = "ComandoEnviaProjeto";
                // The three flags change from command to command: all true for the full project,
                // only the first for the ladder, only the second for the IHM, and only the third
                // for the network comm.
                frmEnviaPrgLadder frmenv = new frmEnviaPrgLadder(true, true, true);
                frmenv.ShowDialog(this);
            }
            return false;
        }

        //---------------------------------------------------------------------------
        private bool ComandoEnviaLadder()
        {
            if (GBL.Prj.fOK)
            {
                GBL.Log.Msg = "ComandoEnviaProg";
                frmEnviaPrgLadder frmenv = new frmEnviaPrgLadder(true, false, false);
                frmenv.ShowDialog(this);
            }
            return false;
        }

        //---------------------------------------------------------------------------
        private bool ComandoEnviaIHM()
        {
            if (GBL.Prj.fOK)
            {
                GBL.Log.Msg = "ComandoEnviaIHM";
                frmEnviaPrgLadder frmenv = new frmEnviaPrgLadder(false, true, false);
                frmenv.ShowDialog(this);
            }
            return false;
        }

        //---------------------------------------------------------------------------
        private bool ComandoEnviaCommRede()
        {
            if (GBL.Prj.fOK)
            {
                GBL.Log.Msg = "ComandoEnviaCommRede";
                frmEnviaPrgLadder frmenv = new frmEnviaPrgLadder(false, false, true);
                frmenv.ShowDialog(this);
            }
            return false;
        }

        //---------------------------------------------------------------------------
        private bool ComandoImpressao()
        {
            // Print dialog. It does not check for a loaded project, unlike the send commands.
            GBL.Log.Msg = "ComandoImpressao";
            frmImpressao FRM = new frmImpressao();
            FRM.ShowDialog(this);
            return false;
        }

        //---------------------------------------------------------------------------
        private void VerifCursor()
        {
            // The cursor's Y position is in picture coordinates after the scroll offset. Below the
            // visible area minus one row (46 px) scrolls down; above zero scrolls up.
            int yy = GBL.Prj.Ladder.Cursor.Instr.CursorRect.Y;
            // Worked example: with the 490 px picture the threshold is 444. A cursor at y 460 with
            // the scroll at 0 and a maximum of 202 moves the scroll to 46 and offset_y to -46.
            int yoff = 0;

            if (yy > pctLadder.Height - 46 && scbOffSetY.Value < scbOffSetY.Maximum)
            {
                // Each step is one 46 px row, kept within the scrollbar's range. offset_y is the
                // negative of the scroll value.
                yoff = scbOffSetY.Value + 46;
                if (yoff > scbOffSetY.Maximum) yoff = scbOffSetY.Maximum;
                scbOffSetY.Value = yoff;
                offset_y = -scbOffSetY.Value;
                pctLadder.Refresh();
            }
            else if (yy < 0 && scbOffSetY.Value > 0)
            {
                // Going up: with the scroll at 46 and the cursor at y -10, the scroll drops to 0,
                // and it never goes below Minimum.
                yoff = scbOffSetY.Value - 46;
                if (yoff < scbOffSetY.Minimum) yoff = scbOffSetY.Minimum;
                scbOffSetY.Value = yoff;
                offset_y = -scbOffSetY.Value;
                pctLadder.Refresh();
            }
        }

        //---------------------------------------------------------------------------
        private void VerifBarras(int y_max)
        {
            //Verifica e ajusta scrollbar V 
            int ym = y_max + scbOffSetY.Value;
            // The scrollbar appears only when the drawing is taller than the picture. Its maximum
            // is set just once, with two rows (92 px) of slack, until something hides it again.
            if (ym > pctLadder.Height)
            {
                if (!scbOffSetY.Visible)
                {
                    // For example, a drawing 600 px tall in a 490 px picture gives a maximum of
                    // 600 - 490 + 92 = 202.
                    int m = ym - pctLadder.Height + 92;
                    scbOffSetY.Visible = true;  
                    scbOffSetY.Maximum = m;
                }
            }
            // The raw y_max is shown in the maintenance panel.
            lblYMax.Text = y_max.ToString();
        }

        //---------------------------------------------------------------------------
        private void AtualizaTela()
        {
        }

        //---------------------------------------------------------------------------
        private void VerifTecla(KeyEventArgs e)
        {
            // Ctrl shortcuts call their commands directly, not through ComandosLadder, so they get
            // no line backup and no automatic redraw, and they leave e.Handled unset. Ctrl+O does
            // nothing.
            if (e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.Delete:
                        ComandoDeletaLinha();
                        break;

                    case Keys.A:
                        ComandoLeProjeto();
                        break;

                    case Keys.N:
                        ComandoNovoProjeto();
                        break;

                    case Keys.S:
                        ComandoSalvaProjeto();
                        break;

                    case Keys.F:
                        ComandoProcTrocaEndereco();
                        break;

                    case Keys.P:
                        ComandoImpressao();
                        break;

                    case Keys.O:
                        break;
                }
            }
            else
            {
                switch (e.KeyCode)
                {
                    //CURSOR LAYOUT
                    case Keys.Left:                         //Mover Esquerda
                        // The arrow keys move the cursor, repaint, and then let VerifCursor scroll
                        // and repaint again if the cursor has left the visible area.
                        if (linhaatual >= 0) 
                        {
                            //Move cursor 
                            GBL.Prj.Ladder.Cursor.MoveLeft();

                            //Repinta
                            pctLadder.Refresh();
                            VerifCursor();
                        }
                        break;

                    case Keys.Right:                        //Mover direita
                        if (linhaatual >= 0)
                        {
                            //Move cursor 
                            GBL.Prj.Ladder.Cursor.MoveRight();

                            //Repinta
                            pctLadder.Refresh();
                            VerifCursor();
                        }
                        break;

                    case Keys.Down:                         //Mover Baixo
                        if (linhaatual >= 0)
                        {
                            //Move cursor 
                            GBL.Prj.Ladder.Cursor.MoveDown();

                            //Repinta
                            pctLadder.Refresh();
                            VerifCursor();
                        }
                        break;

                    case Keys.Up:                           //Mover Cima
                        if (linhaatual >= 0)
                        {
                            //Move cursor 
                            GBL.Prj.Ladder.Cursor.MoveUp();

                            //Repinta
                            pctLadder.Refresh();
                            VerifCursor();
                        }
                        break;

                    // Page Down moves to the next line, puts the scroll back at the top and the
                    // cursor at position 0, and sets fDesFimPar, the same reset InitLadder does on
                    // a line change.
                    case Keys.Next:
                        if (linhaatual >= 0)
                        {
                            linhaatual = GBL.Prj.Ladder.LinhaProxima(linhaatual);

                            offset_y = 0;
                            scbOffSetY.Value = 0;
                            scbOffSetY.Visible = false;

                            GBL.Prj.Ladder.Cursor.Move(0);
                            GBL.Prj.Ladder.fDesFimPar = true;

                            // Le instrucoes da proxima linha
                            PreencheListInstr();
                            VerificaLadder();

                            pctLadder.Refresh();
                        }
                        break;

                    // Page Up works the same way as Page Down, towards the previous line.
                    case Keys.Prior:
                        if (linhaatual >= 0)
                        {
                            linhaatual = GBL.Prj.Ladder.LinhaAnterior(linhaatual);

                            offset_y = 0;
                            scbOffSetY.Value = 0;
                            scbOffSetY.Visible = false;

                            GBL.Prj.Ladder.Cursor.Move(0);
                            GBL.Prj.Ladder.fDesFimPar = true;

                            // Le instrucoes da linha anterior
                            PreencheListInstr();
                            VerificaLadder();

                            pctLadder.Refresh();
                        }
                        break;


                    //PROGRAMACAO LADDER EN
                    case Keys.A:                            //Contato NA
                        // The letter keys use the same command tags as the toolbar buttons, so
                        // both paths run the same backup, dispatch and redraw.
                        ComandosLadder("CONTATONA");
                        break;

                    case Keys.F:                            //Contato NF
                        ComandosLadder("CONTATONF");
                        break;

                    case Keys.L:                            //Nova linha
                        ComandosLadder("NEWLINE");
                        break;

                    case Keys.P:                            //Paralelo
                        ComandosLadder("PARALELO");
                        break;

                    case Keys.S:                            //Saida
                        ComandosLadder("SAIDA");
                        break;

                    case Keys.T:                            //Temporizador
                        ComandosLadder("TEMPORIZADOR");
                        break;

                    case Keys.J:                            //JumpCall
                        ComandosLadder("JUMPCALL");
                        break;

                    case Keys.Delete:
                        // Delete without Ctrl removes the instruction under the cursor.
                        // Ctrl+Delete removes the whole line.
                        ComandosLadder("DELETA");
                        break;

                    case Keys.Return:
                        // Enter opens the edit dialog of the instruction under the cursor.
                        ComandosLadder("EDITA");
                        break;

                    case Keys.Escape:
                        if (linhaatual >= 0)
                        {
                            // Escape first cancels a parallel in progress. Only when none is
                            // active does it close the form.
                            if (GBL.Prj.Ladder.Paralelo.fAtivo) 
                            {
                                GBL.Prj.Ladder.Paralelo.Cancela();
                                pctLadder.Refresh();
                            }
                            else Close();
                        }
                        else Close();
                        break;

                    default:
                        // Unmapped keys are marked handled too, so they never reach the focused
                        // control.
                        e.Handled = true;
                        return;
                }
                // The instruction list is resynced after any handled key that may have moved the
                // cursor.
                if (linhaatual >= 0) AtualLstInstrCursor();
                e.Handled = true;
            }
        }

        private void tbrComandos_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The button's Tag is the command name. A button without a Tag gives null, which the
			// dispatcher's default case ignores.
			ComandosLadder((string) e.Button.Tag);
		}

		private void frmPrincipal_Closed(object sender, System.EventArgs e)
		{
		}

		private void frmPrincipal_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
            // Because KeyPreview is set, every key reaches this handler before the focused
            // control.
            VerifTecla(e);
		}

		private void frmPrincipal_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            // Closing is the single exit point, reached from the Sair menu item, from Escape and
            // from the window's close box.
            GBL.Log.MsgD = "Saindo de " + this.Text;
            // GBL.Finaliza decides whether closing may go ahead. If it may, monitoring is stopped
            // first so the thread and the port are shut down.
            if (GBL.Finaliza())
            {
                // This stops polling and closes the port before the form goes away.
                if (fmonit) FinalizaMonitOnLine();
            }
            else e.Cancel = true;
        }

		private void lstInstr_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
            // Typed characters are swallowed so the list's letter search cannot move the selection
            // away from the cursor.
            e.Handled = true;
		}

		private void lstInstr_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            // Runs for every selection change, including the ones made by AtualLstInstrCursor, so
            // the debug labels always follow the selected item.
            PreencheInstr();

            // This returns early when the selection already matches the cursor, which avoids a
            // repaint loop with AtualLstInstrCursor setting SelectedIndex.
            if (lstInstr.SelectedIndex == GBL.Prj.Ladder.Cursor.PosLin) return;
            // A selection made by the user moves the ladder cursor to that instruction and
            // repaints.
            GBL.Prj.Ladder.Cursor.Move(lstInstr.SelectedIndex);
            pctLadder.Refresh();

        }

        private void pctLadder_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Nothing is drawn without a loaded project, without an active ladder, or when the
            // ladder has no lines.
            if (GBL.Prj.fOK && GBL.Prj.Ladder != null) 
            {
                if (GBL.Prj.Ladder.NumLinhas > 0)  
                {
                    // The drawing area is set up again for each paint, using this paint's Graphics
                    // and the picture's current size.
                    InitDesLadder(e.Graphics);

                    int y_max;
                    // The line is drawn twice when fDesFimPar is set, which happens after changing
                    // lines. The first pass sets up the parallel-end layout that the second pass
                    // draws against.
                    GBL.Prj.Ladder.Desenha.DesLinha(linhaatual, GBL.Prj.Ladder, offset_y, out y_max);

                    // Redesenha se fDesFimPar for ativado
                    if (GBL.Prj.Ladder.fDesFimPar) 
                    {
                        GBL.Prj.Ladder.Desenha.DesLinha(linhaatual, GBL.Prj.Ladder, offset_y, out y_max);
                        GBL.Prj.Ladder.fDesFimPar = false;
                    }
                
                    // The cursor is drawn after the line, so it sits on top of it.
                    GBL.Prj.Ladder.Desenha.DesCursor(GBL.Prj.Ladder);

                    // The scrollbar check uses y_max from the last drawing pass.
                    VerifBarras(y_max);

                    // The comment label is refreshed on every paint, so it always matches the
                    // instruction under the cursor.
                    PreencheEndr();
                }
            }
		}

		private void pctLadder_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            // Clicks do nothing when there is no line.
            if (linhaatual < 0) return;

            LinhaLadder lin = GBL.Prj.Ladder.GetLinhaLadder(linhaatual);
            int curpos = GBL.Prj.Ladder.Cursor.PosLin;

            // ProcInstrPos returns the position of the instruction at the click point, or a
            // negative value when nothing was hit. A click on the instruction already under the
            // cursor causes no repaint.
            int newpos = GBL.Prj.Ladder.ProcInstrPos(lin, e.X, e.Y);
            if (newpos >= 0 && newpos != curpos ) 
            {
                GBL.Prj.Ladder.Cursor.Move(newpos);
                pctLadder.Refresh();
                AtualLstInstrCursor();
            }

		}

		private void mnuNovoProjeto_Click(object sender, System.EventArgs e)
		{
			// The menu handlers call the commands directly and ignore their results, so they skip
			// the line backup and redraw that ComandosLadder gives the toolbar path.
			ComandoNovoProjeto();
		}

        private void mnuAbrirProjeto_Click(object sender, System.EventArgs e)
        {
            ComandoLeProjeto();
        }

		private void mnuSalvarProjeto_Click(object sender, System.EventArgs e)
		{
            ComandoSalvaProjeto();
		}

        private void mnuSalvarProjetoComo_Click(object sender, System.EventArgs e)
        {
            ComandoSalvaProjetoComo();
        }

        private void mnuConfigProjeto_Click(object sender, System.EventArgs e)
		{
            // Unlike the CONFIG toolbar button, this path ignores the returned true, so no redraw
            // and no line check follow the dialog.
            ComandoConfiguraProjeto();
		}

		private void mnuComentarios_Click(object sender, System.EventArgs e)
		{
            // The returned redraw request is ignored here as well.
            ComandoComentarios();
		}

		private void mnuCommRede_Click(object sender, System.EventArgs e)
		{
            ComandoCommRede();
		}

		private void mnuEnviaProjeto_Click(object sender, System.EventArgs e)
		{
            this.ComandoEnviaProjeto();
		}
		
        private void mnuEnviaLadder_Click(object sender, System.EventArgs e)
		{
            this.ComandoEnviaLadder();
		}

		private void mnuEnviaIHM_Click(object sender, System.EventArgs e)
		{
            this.ComandoEnviaIHM();
		}

		private void mnuEnviaCommRede_Click(object sender, System.EventArgs e)
		{
            this.ComandoEnviaCommRede();
		}

		private void mnuConfigPortCom_Click(object sender, System.EventArgs e)
		{
            ComandoConfiguraPortaComm();
		}

		private void mnuSalvaEEPROM_Click(object sender, System.EventArgs e)
		{
            ComandoSalvaEEPROM();
		}
		
        private void mnuOpcoes_Click(object sender, System.EventArgs e)
		{
            ComandoOpcoes();
		}

		private void mnuIHM_Click(object sender, System.EventArgs e)
		{
            ComandoIHM();
		}
		
        private void mnuSobre_Click(object sender, System.EventArgs e)
		{
    		// Shows the About dialog, owned by this form.
    		frmSobre frm1 = new frmSobre();
			frm1.ShowDialog(this);
		}

		private void mnuImpressao_Click(object sender, System.EventArgs e)
		{
			ComandoImpressao();
		}

		private void mnuSair_Click(object sender, System.EventArgs e)
		{
            // Close raises frmPrincipal_Closing, which may cancel the exit.
            Close();
		}

		private void cmdMod_Click(object sender, System.EventArgs e)
		{
            // Opens the Modbus test dialog with the project's port, baud rate, timeout and
            // line-turnaround settings. The button sits in the maintenance area that is visible
            // only when the window is widened.
            GBL.Log.MsgD = "Comando ModBus";
            //Info tipo de terminal
            frmModBus frm= new frmModBus(GBL.Prj.Opcoes.nPortComm, GBL.Prj.Opcoes.nBaudRate, GBL.Prj.Opcoes.nTimeout, GBL.Prj.Opcoes.nTempoLinhaMuda);
            frm.ShowDialog(this);

		}

		private void lstSubs_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            // Changing ladders also sets the shared contact and output comments on the new ladder
            // before resetting the editing state.
            GBL.Prj.Ladder = (LADDER.Ladder)GBL.Prj.Ladders[lstLadders.SelectedIndex] ;
            GBL.Prj.Ladder.ComentCTTOUT = GBL.Prj.ListComentCTTOUT;
            InitLadder();
		}

		private void mnuLadders_Click(object sender, System.EventArgs e)
		{
            GBL.Log.Msg= "ComandoDadosLadders";
            // The ladders dialog can add or remove ladders, so the list is rebuilt afterwards and
            // reselects the ladder number the dialog returns.
            frmDadosLadders frm = new frmDadosLadders();
            frm.ShowDialog(this);
            PreencheListLadders(frm.nLad);
		}

		private void cmdModem_Click(object sender, System.EventArgs e)
		{
            // A separate driver instance, as for the EEPROM command, so drvcomm is not touched.
            DrvCommModBus drv = new DrvCommModBus(GBL.Prj.Opcoes.EndrPLCComm, DrvCommModBus.TTipoEqp.PLCPG);

            // The port is opened with the modem flag set to true and then closed straight away.
            // The result is not checked.
            bool r = drv.AbrePortComm(GBL.Prj.Opcoes.nPortComm, GBL.Prj.Opcoes.nBaudRate, true, GBL.Prj.Opcoes.nTimeout, GBL.Prj.Opcoes.nTempoLinhaMuda);
            drv.FechaPortComm();
            drv = null;
		}
		
		private void mnuLoadModBus_Click(object sender, System.EventArgs e)
		{
			// Only a confirmed file choice builds the buffer and opens the load dialog.
			DialogResult r = ofArquivo.ShowDialog();
			if (r == DialogResult.OK) 
			{
				string nome = ofArquivo.FileName;
				// The buffer is built from the chosen file before the load dialog opens and sends
				// it.
				GBL.Prj.Buffer.MontaBufferArq(nome) ;

				// The load dialog is opened with true as its argument, after the buffer has been
				// built from the file.
				frmLoad frm = new frmLoad(true);
				frm.ShowDialog(this);
			}
		}

		private void scbOffSetY_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			// Scrolling down gives a negative offset, which moves the drawing up. For example, a
			// value of 92 draws everything 92 px higher.
			this.offset_y = - scbOffSetY.Value  ;
			pctLadder.Refresh();
		}

		private void tmrAtualiza_Tick(object sender, System.EventArgs e)
		{
			// The timer is stopped during the work so a slow tick cannot overlap the next one.
			tmrAtualiza.Stop();

			// Runs with the timer stopped.
			AtualizaTela() ;
			
			// Restarting here keeps the 200 ms interval between the end of one tick and the start
			// of the next.
			tmrAtualiza.Start();
		}

		/// <summary>
		/// On the first activation the presentation form is shown modally. When it closes and this
		/// form is activated again, the else branch gives the focus to the drawing.
		/// </summary>
		private void frmPrincipal_Activated(object sender, System.EventArgs e)
		{
            // Libera apresentaçao
            if (this.fmostra_apr)
            {
                this.fmostra_apr = false;
                // ShowDialog blocks until the presentation form is closed, and the form is dropped
                // afterwards.
                frmapr.ShowDialog(this);
                frmapr = null;
            }
            else
            {// Seta foco
                // The focus goes to the drawing rather than the instruction list, whose KeyPress
                // handler swallows typed keys.
                pctLadder.Focus();
            }

            // This is set on every activation, so GBL.frmOrig always refers to the main form after
            // it comes back to the front.
            GBL.frmOrig = this;
        }
    }
}
