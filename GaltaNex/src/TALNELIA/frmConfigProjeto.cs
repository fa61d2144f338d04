/*
 * A tabbed dialog that edits the global project GBL.Prj: name, description, CPU model, baud rate,
 * digital address ranges, special counts, ModBus slave address and HMI model. The constructor
 * builds the controls, and InicializaFRM then loads the project into them through PreencheCampos.
 * Avançar steps through the tabs until the last one, where it becomes Finalizar and calls
 * AtualizaDados, which validates the fields and writes them back. The fnovo flag marks a new
 * project: it resets the project on entry, lets CPU model changes overwrite the ranges, and makes
 * closing validate first. A separate button writes the chosen baud rate to the PLC over ModBus.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GaltaNex.COMMDRIVER;
using GaltaNex.LADDERDEFS;
using GaltaNex.UTIL;

namespace GaltaNex.TALNELIA
{
	public class frmConfigProjeto : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabConfig;
		private System.Windows.Forms.TabPage tabGeral;
		private System.Windows.Forms.TextBox txtNomeProj;
		private System.Windows.Forms.Label lblNomeProj;
		private System.Windows.Forms.TabPage tabPLC;
		private System.Windows.Forms.Label lblModCPU;
		private System.Windows.Forms.GroupBox qdrBasicas;
		private GaltaNex.TALNELIA.TextEndrHexa txtInternosFim;
		private GaltaNex.TALNELIA.TextEndrHexa txtInternosIni;
		private GaltaNex.TALNELIA.TextEndrHexa txtSaidaFim;
		private GaltaNex.TALNELIA.TextEndrHexa txtSaidaIni;
		private GaltaNex.TALNELIA.TextEndrHexa txtEntradaFim;
		private GaltaNex.TALNELIA.TextEndrHexa txtEntradaIni;
		private System.Windows.Forms.Label lblFim;
		private System.Windows.Forms.Label lblIni;
		private System.Windows.Forms.Label lblInternos;
		private System.Windows.Forms.Label lblSaidas;
		private System.Windows.Forms.Label lblEntradas;
		private System.Windows.Forms.GroupBox qdrEspeciais;
		private System.Windows.Forms.Label lblSaidaAna;
		private System.Windows.Forms.Label lblEntradaAna;
		private System.Windows.Forms.Label lblSeletoras;
		private System.Windows.Forms.Label lblTimers;
		private GaltaNex.TALNELIA.TextEndrHexa txtSaidaAna;
		private GaltaNex.TALNELIA.TextEndrHexa txtEntradaAna;
		private GaltaNex.TALNELIA.TextEndrHexa txtSeletoras;
		private GaltaNex.TALNELIA.TextEndrHexa txtTimers;
		private System.Windows.Forms.TabPage tabIHM;
		private System.Windows.Forms.Label lblModIHM;

		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdRecuar;
		private System.Windows.Forms.Button cmdAvancar;
		private System.Windows.Forms.Label label4;
		private GaltaNex.TALNELIA.TextEndrHexa txtEndrComm;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblUEndrIHM;
		private System.Windows.Forms.Label lblUEndrProg;
		private System.Windows.Forms.Label lblEndrProg;
		private System.Windows.Forms.Label lblEndrIHM;
		public System.Windows.Forms.ComboBox lstBaudRate;
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.Button cmdEnviaBaudPLC;
		/// <summary>
		/// Re-entry guard for cmdEnviaBaudPLC_Click. It is static, so it is shared by every open
		/// instance of this form.
		/// </summary>
		private static bool fenviab = false;
		private System.Windows.Forms.Button cmdInitTelasCS;
		private GaltaNex.TALNELIA.ListModelosCPU lstModCPU;
		private GaltaNex.TALNELIA.ListModelosIHM lstModIHM;
		private System.Windows.Forms.TextBox txtDescr;
		private System.Windows.Forms.Label lblDescrProj;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// True while the last tab is selected. tabConfig_SelectedIndexChanged keeps it in step,
		/// and it decides whether Avançar finishes or moves to the next tab.
		/// </summary>
		bool ffim;
		/// <summary>
		/// New-project mode. It is cleared by a successful AtualizaDados or by
		/// cmdInitTelasCS_Click, and after that closing no longer validates and model changes no
		/// longer reset the ranges.
		/// </summary>
		bool fnovo;
		/// <summary>
		/// Set by lstModCPU_SelectedIndexChanged, together with fcpumd30, from the selected model
		/// code. They choose which default screen set InitTelas builds.
		/// </summary>
		bool fcpucs;
		bool fcpumd30;

		public frmConfigProjeto(bool fNovo)
		{
			InitializeComponent();
			// Must run after InitializeComponent, because it focuses and fills controls that only
			// exist from then on.
			InicializaFRM(fNovo);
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmConfigProjeto));
			this.tabConfig = new System.Windows.Forms.TabControl();
			this.tabGeral = new System.Windows.Forms.TabPage();
			this.txtNomeProj = new System.Windows.Forms.TextBox();
			this.lblNomeProj = new System.Windows.Forms.Label();
			this.tabPLC = new System.Windows.Forms.TabPage();
			this.lstModCPU = new GaltaNex.TALNELIA.ListModelosCPU(this.components);
			this.cmdEnviaBaudPLC = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.lstBaudRate = new System.Windows.Forms.ComboBox();
			this.lblEndrIHM = new System.Windows.Forms.Label();
			this.lblEndrProg = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lblUEndrIHM = new System.Windows.Forms.Label();
			this.lblUEndrProg = new System.Windows.Forms.Label();
			this.txtEndrComm = new GaltaNex.TALNELIA.TextEndrHexa(this.components);
			this.label4 = new System.Windows.Forms.Label();
			this.lblModCPU = new System.Windows.Forms.Label();
			this.qdrBasicas = new System.Windows.Forms.GroupBox();
			this.txtInternosFim = new GaltaNex.TALNELIA.TextEndrHexa(this.components);
			this.txtInternosIni = new GaltaNex.TALNELIA.TextEndrHexa(this.components);
			this.txtSaidaFim = new GaltaNex.TALNELIA.TextEndrHexa(this.components);
			this.txtSaidaIni = new GaltaNex.TALNELIA.TextEndrHexa(this.components);
			this.txtEntradaFim = new GaltaNex.TALNELIA.TextEndrHexa(this.components);
			this.txtEntradaIni = new GaltaNex.TALNELIA.TextEndrHexa(this.components);
			this.lblFim = new System.Windows.Forms.Label();
			this.lblIni = new System.Windows.Forms.Label();
			this.lblInternos = new System.Windows.Forms.Label();
			this.lblSaidas = new System.Windows.Forms.Label();
			this.lblEntradas = new System.Windows.Forms.Label();
			this.qdrEspeciais = new System.Windows.Forms.GroupBox();
			this.lblSaidaAna = new System.Windows.Forms.Label();
			this.txtSaidaAna = new GaltaNex.TALNELIA.TextEndrHexa(this.components);
			this.txtEntradaAna = new GaltaNex.TALNELIA.TextEndrHexa(this.components);
			this.txtSeletoras = new GaltaNex.TALNELIA.TextEndrHexa(this.components);
			this.txtTimers = new GaltaNex.TALNELIA.TextEndrHexa(this.components);
			this.lblEntradaAna = new System.Windows.Forms.Label();
			this.lblSeletoras = new System.Windows.Forms.Label();
			this.lblTimers = new System.Windows.Forms.Label();
			this.tabIHM = new System.Windows.Forms.TabPage();
			this.lstModIHM = new GaltaNex.TALNELIA.ListModelosIHM(this.components);
			this.cmdInitTelasCS = new System.Windows.Forms.Button();
			this.lblModIHM = new System.Windows.Forms.Label();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdRecuar = new System.Windows.Forms.Button();
			this.cmdAvancar = new System.Windows.Forms.Button();
			this.txtDescr = new System.Windows.Forms.TextBox();
			this.lblDescrProj = new System.Windows.Forms.Label();
			this.tabConfig.SuspendLayout();
			this.tabGeral.SuspendLayout();
			this.tabPLC.SuspendLayout();
			this.qdrBasicas.SuspendLayout();
			this.qdrEspeciais.SuspendLayout();
			this.tabIHM.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabConfig
			// 
			this.tabConfig.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.tabGeral,
																					this.tabPLC,
																					this.tabIHM});
			this.tabConfig.Location = new System.Drawing.Point(20, 16);
			this.tabConfig.Name = "tabConfig";
			this.tabConfig.SelectedIndex = 0;
			this.tabConfig.Size = new System.Drawing.Size(550, 326);
			this.tabConfig.TabIndex = 21;
			this.tabConfig.SelectedIndexChanged += new System.EventHandler(this.tabConfig_SelectedIndexChanged);
			// 
			// tabGeral
			// 
			this.tabGeral.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.lblDescrProj,
																				   this.txtDescr,
																				   this.txtNomeProj,
																				   this.lblNomeProj});
			this.tabGeral.Location = new System.Drawing.Point(4, 22);
			this.tabGeral.Name = "tabGeral";
			this.tabGeral.Size = new System.Drawing.Size(542, 300);
			this.tabGeral.TabIndex = 0;
			this.tabGeral.Text = "Geral";
			// 
			// txtNomeProj
			// 
			this.txtNomeProj.Location = new System.Drawing.Point(12, 44);
			this.txtNomeProj.MaxLength = 20;
			this.txtNomeProj.Name = "txtNomeProj";
			this.txtNomeProj.Size = new System.Drawing.Size(218, 21);
			this.txtNomeProj.TabIndex = 1;
			this.txtNomeProj.Text = "";
			// 
			// lblNomeProj
			// 
			this.lblNomeProj.Location = new System.Drawing.Point(16, 20);
			this.lblNomeProj.Name = "lblNomeProj";
			this.lblNomeProj.Size = new System.Drawing.Size(158, 20);
			this.lblNomeProj.TabIndex = 0;
			this.lblNomeProj.Text = "Nome do Projeto:";
			// 
			// tabPLC
			// 
			this.tabPLC.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.lstModCPU,
																				this.cmdEnviaBaudPLC,
																				this.label1,
																				this.lstBaudRate,
																				this.lblEndrIHM,
																				this.lblEndrProg,
																				this.label3,
																				this.label2,
																				this.lblUEndrIHM,
																				this.lblUEndrProg,
																				this.txtEndrComm,
																				this.label4,
																				this.lblModCPU,
																				this.qdrBasicas,
																				this.qdrEspeciais});
			this.tabPLC.Location = new System.Drawing.Point(4, 22);
			this.tabPLC.Name = "tabPLC";
			this.tabPLC.Size = new System.Drawing.Size(542, 300);
			this.tabPLC.TabIndex = 1;
			this.tabPLC.Text = "CPU";
			this.tabPLC.Visible = false;
			// 
			// lstModCPU
			// 
			this.lstModCPU.BackColor = System.Drawing.Color.White;
			this.lstModCPU.CodSel = GaltaNex.TALNELIA.cModeloCPU.TCodModeloCPU.NULO;
			this.lstModCPU.Cursor = System.Windows.Forms.Cursors.Default;
			this.lstModCPU.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lstModCPU.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(128)));
			this.lstModCPU.Items.AddRange(new object[] {
														   "600",
														   "1200",
														   "2400",
														   "4800",
														   "9600",
														   "19200",
														   "38400",
														   "57600"});
			this.lstModCPU.Location = new System.Drawing.Point(20, 40);
			this.lstModCPU.Name = "lstModCPU";
			this.lstModCPU.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lstModCPU.Size = new System.Drawing.Size(204, 21);
			this.lstModCPU.TabIndex = 36;
			// 
			// cmdEnviaBaudPLC
			// 
			this.cmdEnviaBaudPLC.BackColor = System.Drawing.SystemColors.Control;
			this.cmdEnviaBaudPLC.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdEnviaBaudPLC.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdEnviaBaudPLC.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdEnviaBaudPLC.Location = new System.Drawing.Point(416, 80);
			this.cmdEnviaBaudPLC.Name = "cmdEnviaBaudPLC";
			this.cmdEnviaBaudPLC.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdEnviaBaudPLC.Size = new System.Drawing.Size(104, 20);
			this.cmdEnviaBaudPLC.TabIndex = 35;
			this.cmdEnviaBaudPLC.Text = "Envia p/ PLC";
			this.cmdEnviaBaudPLC.Click += new System.EventHandler(this.cmdEnviaBaudPLC_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(336, 56);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(84, 18);
			this.label1.TabIndex = 34;
			this.label1.Text = "Baud Rate:";
			// 
			// lstBaudRate
			// 
			this.lstBaudRate.BackColor = System.Drawing.Color.White;
			this.lstBaudRate.Cursor = System.Windows.Forms.Cursors.Default;
			this.lstBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.lstBaudRate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lstBaudRate.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(128)));
			this.lstBaudRate.Items.AddRange(new object[] {
															 "600",
															 "1200",
															 "2400",
															 "4800",
															 "9600",
															 "19200",
															 "38400",
															 "57600"});
			this.lstBaudRate.Location = new System.Drawing.Point(428, 52);
			this.lstBaudRate.Name = "lstBaudRate";
			this.lstBaudRate.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lstBaudRate.Size = new System.Drawing.Size(88, 21);
			this.lstBaudRate.TabIndex = 33;
			// 
			// lblEndrIHM
			// 
			this.lblEndrIHM.BackColor = System.Drawing.Color.Aqua;
			this.lblEndrIHM.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblEndrIHM.Location = new System.Drawing.Point(176, 104);
			this.lblEndrIHM.Name = "lblEndrIHM";
			this.lblEndrIHM.Size = new System.Drawing.Size(40, 20);
			this.lblEndrIHM.TabIndex = 32;
			this.lblEndrIHM.Text = "0000";
			this.lblEndrIHM.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblEndrProg
			// 
			this.lblEndrProg.BackColor = System.Drawing.Color.Aqua;
			this.lblEndrProg.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblEndrProg.Location = new System.Drawing.Point(176, 72);
			this.lblEndrProg.Name = "lblEndrProg";
			this.lblEndrProg.Size = new System.Drawing.Size(40, 20);
			this.lblEndrProg.TabIndex = 31;
			this.lblEndrProg.Text = "0000";
			this.lblEndrProg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(216, 108);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(32, 16);
			this.label3.TabIndex = 30;
			this.label3.Text = "h";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(216, 76);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(32, 16);
			this.label2.TabIndex = 28;
			this.label2.Text = "h";
			// 
			// lblUEndrIHM
			// 
			this.lblUEndrIHM.Location = new System.Drawing.Point(24, 108);
			this.lblUEndrIHM.Name = "lblUEndrIHM";
			this.lblUEndrIHM.Size = new System.Drawing.Size(152, 16);
			this.lblUEndrIHM.TabIndex = 26;
			this.lblUEndrIHM.Text = "Endereço Inicial IHM:";
			// 
			// lblUEndrProg
			// 
			this.lblUEndrProg.Location = new System.Drawing.Point(24, 76);
			this.lblUEndrProg.Name = "lblUEndrProg";
			this.lblUEndrProg.Size = new System.Drawing.Size(152, 16);
			this.lblUEndrProg.TabIndex = 25;
			this.lblUEndrProg.Text = "Endereço Inicial Prog:";
			// 
			// txtEndrComm
			// 
			this.txtEndrComm.fMostraLetra = false;
			this.txtEndrComm.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtEndrComm.Location = new System.Drawing.Point(484, 20);
			this.txtEndrComm.MaxLength = 2;
			this.txtEndrComm.Name = "txtEndrComm";
			this.txtEndrComm.Opcode = GaltaNex.LADDERDEFS.TOpCode.TMRCTD;
			this.txtEndrComm.Size = new System.Drawing.Size(32, 21);
			this.txtEndrComm.TabIndex = 24;
			this.txtEndrComm.Text = "00";
			this.txtEndrComm.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtEndrComm.ValHex = 0;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(240, 20);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(236, 18);
			this.label4.TabIndex = 23;
			this.label4.Text = "Endereço da CPU na Rede ModBus:";
			// 
			// lblModCPU
			// 
			this.lblModCPU.Location = new System.Drawing.Point(20, 20);
			this.lblModCPU.Name = "lblModCPU";
			this.lblModCPU.Size = new System.Drawing.Size(138, 18);
			this.lblModCPU.TabIndex = 18;
			this.lblModCPU.Text = "Modelo de CPU";
			// 
			// qdrBasicas
			// 
			this.qdrBasicas.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.txtInternosFim,
																					 this.txtInternosIni,
																					 this.txtSaidaFim,
																					 this.txtSaidaIni,
																					 this.txtEntradaFim,
																					 this.txtEntradaIni,
																					 this.lblFim,
																					 this.lblIni,
																					 this.lblInternos,
																					 this.lblSaidas,
																					 this.lblEntradas});
			this.qdrBasicas.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.qdrBasicas.Location = new System.Drawing.Point(14, 148);
			this.qdrBasicas.Name = "qdrBasicas";
			this.qdrBasicas.Size = new System.Drawing.Size(220, 118);
			this.qdrBasicas.TabIndex = 15;
			this.qdrBasicas.TabStop = false;
			this.qdrBasicas.Text = "Endereços:";
			// 
			// txtInternosFim
			// 
			this.txtInternosFim.fMostraLetra = false;
			this.txtInternosFim.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtInternosFim.Location = new System.Drawing.Point(150, 84);
			this.txtInternosFim.MaxLength = 4;
			this.txtInternosFim.Name = "txtInternosFim";
			this.txtInternosFim.Opcode = GaltaNex.LADDERDEFS.TOpCode.CTT;
			this.txtInternosFim.Size = new System.Drawing.Size(58, 21);
			this.txtInternosFim.TabIndex = 13;
			this.txtInternosFim.Text = "000";
			this.txtInternosFim.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtInternosFim.ValHex = 0;
			this.txtInternosFim.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtInternosFim_KeyDown);
			// 
			// txtInternosIni
			// 
			this.txtInternosIni.fMostraLetra = false;
			this.txtInternosIni.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtInternosIni.Location = new System.Drawing.Point(90, 84);
			this.txtInternosIni.MaxLength = 4;
			this.txtInternosIni.Name = "txtInternosIni";
			this.txtInternosIni.Opcode = GaltaNex.LADDERDEFS.TOpCode.CTT;
			this.txtInternosIni.Size = new System.Drawing.Size(58, 21);
			this.txtInternosIni.TabIndex = 12;
			this.txtInternosIni.Text = "000";
			this.txtInternosIni.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtInternosIni.ValHex = 0;
			this.txtInternosIni.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtInternosIni_KeyDown);
			// 
			// txtSaidaFim
			// 
			this.txtSaidaFim.fMostraLetra = false;
			this.txtSaidaFim.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtSaidaFim.Location = new System.Drawing.Point(150, 60);
			this.txtSaidaFim.MaxLength = 4;
			this.txtSaidaFim.Name = "txtSaidaFim";
			this.txtSaidaFim.Opcode = GaltaNex.LADDERDEFS.TOpCode.OUT;
			this.txtSaidaFim.Size = new System.Drawing.Size(58, 21);
			this.txtSaidaFim.TabIndex = 11;
			this.txtSaidaFim.Text = "000";
			this.txtSaidaFim.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtSaidaFim.ValHex = 0;
			this.txtSaidaFim.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSaidaFim_KeyDown);
			// 
			// txtSaidaIni
			// 
			this.txtSaidaIni.fMostraLetra = false;
			this.txtSaidaIni.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtSaidaIni.Location = new System.Drawing.Point(90, 60);
			this.txtSaidaIni.MaxLength = 4;
			this.txtSaidaIni.Name = "txtSaidaIni";
			this.txtSaidaIni.Opcode = GaltaNex.LADDERDEFS.TOpCode.OUT;
			this.txtSaidaIni.Size = new System.Drawing.Size(58, 21);
			this.txtSaidaIni.TabIndex = 10;
			this.txtSaidaIni.Text = "000";
			this.txtSaidaIni.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtSaidaIni.ValHex = 0;
			this.txtSaidaIni.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSaidaIni_KeyDown);
			// 
			// txtEntradaFim
			// 
			this.txtEntradaFim.fMostraLetra = false;
			this.txtEntradaFim.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtEntradaFim.Location = new System.Drawing.Point(150, 36);
			this.txtEntradaFim.MaxLength = 4;
			this.txtEntradaFim.Name = "txtEntradaFim";
			this.txtEntradaFim.Opcode = GaltaNex.LADDERDEFS.TOpCode.CTT;
			this.txtEntradaFim.Size = new System.Drawing.Size(58, 21);
			this.txtEntradaFim.TabIndex = 9;
			this.txtEntradaFim.Text = "000";
			this.txtEntradaFim.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtEntradaFim.ValHex = 0;
			this.txtEntradaFim.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEntradaFim_KeyDown);
			// 
			// txtEntradaIni
			// 
			this.txtEntradaIni.fMostraLetra = false;
			this.txtEntradaIni.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtEntradaIni.Location = new System.Drawing.Point(90, 36);
			this.txtEntradaIni.MaxLength = 4;
			this.txtEntradaIni.Name = "txtEntradaIni";
			this.txtEntradaIni.Opcode = GaltaNex.LADDERDEFS.TOpCode.CTT;
			this.txtEntradaIni.Size = new System.Drawing.Size(58, 21);
			this.txtEntradaIni.TabIndex = 8;
			this.txtEntradaIni.Text = "000";
			this.txtEntradaIni.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtEntradaIni.ValHex = 0;
			this.txtEntradaIni.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEntradaIni_KeyDown);
			// 
			// lblFim
			// 
			this.lblFim.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblFim.Location = new System.Drawing.Point(156, 16);
			this.lblFim.Name = "lblFim";
			this.lblFim.Size = new System.Drawing.Size(50, 18);
			this.lblFim.TabIndex = 7;
			this.lblFim.Text = "Final";
			// 
			// lblIni
			// 
			this.lblIni.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblIni.Location = new System.Drawing.Point(96, 15);
			this.lblIni.Name = "lblIni";
			this.lblIni.Size = new System.Drawing.Size(50, 18);
			this.lblIni.TabIndex = 6;
			this.lblIni.Text = "Início";
			// 
			// lblInternos
			// 
			this.lblInternos.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblInternos.Location = new System.Drawing.Point(8, 86);
			this.lblInternos.Name = "lblInternos";
			this.lblInternos.Size = new System.Drawing.Size(80, 18);
			this.lblInternos.TabIndex = 5;
			this.lblInternos.Text = "Internos:";
			// 
			// lblSaidas
			// 
			this.lblSaidas.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSaidas.Location = new System.Drawing.Point(8, 62);
			this.lblSaidas.Name = "lblSaidas";
			this.lblSaidas.Size = new System.Drawing.Size(80, 18);
			this.lblSaidas.TabIndex = 4;
			this.lblSaidas.Text = "Saídas:";
			// 
			// lblEntradas
			// 
			this.lblEntradas.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblEntradas.Location = new System.Drawing.Point(8, 38);
			this.lblEntradas.Name = "lblEntradas";
			this.lblEntradas.Size = new System.Drawing.Size(80, 18);
			this.lblEntradas.TabIndex = 3;
			this.lblEntradas.Text = "Entradas:";
			// 
			// qdrEspeciais
			// 
			this.qdrEspeciais.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.lblSaidaAna,
																					   this.txtSaidaAna,
																					   this.txtEntradaAna,
																					   this.txtSeletoras,
																					   this.txtTimers,
																					   this.lblEntradaAna,
																					   this.lblSeletoras,
																					   this.lblTimers});
			this.qdrEspeciais.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.qdrEspeciais.Location = new System.Drawing.Point(250, 148);
			this.qdrEspeciais.Name = "qdrEspeciais";
			this.qdrEspeciais.Size = new System.Drawing.Size(262, 130);
			this.qdrEspeciais.TabIndex = 16;
			this.qdrEspeciais.TabStop = false;
			this.qdrEspeciais.Text = "Especiais:";
			// 
			// lblSaidaAna
			// 
			this.lblSaidaAna.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSaidaAna.Location = new System.Drawing.Point(10, 98);
			this.lblSaidaAna.Name = "lblSaidaAna";
			this.lblSaidaAna.Size = new System.Drawing.Size(178, 18);
			this.lblSaidaAna.TabIndex = 14;
			this.lblSaidaAna.Text = "Saída Analógica:";
			// 
			// txtSaidaAna
			// 
			this.txtSaidaAna.fMostraLetra = false;
			this.txtSaidaAna.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtSaidaAna.Location = new System.Drawing.Point(192, 96);
			this.txtSaidaAna.MaxLength = 2;
			this.txtSaidaAna.Name = "txtSaidaAna";
			this.txtSaidaAna.Opcode = GaltaNex.LADDERDEFS.TOpCode.OUTA;
			this.txtSaidaAna.Size = new System.Drawing.Size(58, 21);
			this.txtSaidaAna.TabIndex = 13;
			this.txtSaidaAna.Text = "00";
			this.txtSaidaAna.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtSaidaAna.ValHex = 0;
			this.txtSaidaAna.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSaidaAna_KeyDown);
			// 
			// txtEntradaAna
			// 
			this.txtEntradaAna.fMostraLetra = false;
			this.txtEntradaAna.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtEntradaAna.Location = new System.Drawing.Point(192, 72);
			this.txtEntradaAna.MaxLength = 2;
			this.txtEntradaAna.Name = "txtEntradaAna";
			this.txtEntradaAna.Opcode = GaltaNex.LADDERDEFS.TOpCode.INA;
			this.txtEntradaAna.Size = new System.Drawing.Size(58, 21);
			this.txtEntradaAna.TabIndex = 12;
			this.txtEntradaAna.Text = "00";
			this.txtEntradaAna.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtEntradaAna.ValHex = 0;
			this.txtEntradaAna.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEntradaAna_KeyDown);
			// 
			// txtSeletoras
			// 
			this.txtSeletoras.fMostraLetra = false;
			this.txtSeletoras.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtSeletoras.Location = new System.Drawing.Point(192, 48);
			this.txtSeletoras.MaxLength = 2;
			this.txtSeletoras.Name = "txtSeletoras";
			this.txtSeletoras.Opcode = GaltaNex.LADDERDEFS.TOpCode.SEL;
			this.txtSeletoras.Size = new System.Drawing.Size(58, 21);
			this.txtSeletoras.TabIndex = 10;
			this.txtSeletoras.Text = "00";
			this.txtSeletoras.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtSeletoras.ValHex = 0;
			this.txtSeletoras.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSeletoras_KeyDown);
			// 
			// txtTimers
			// 
			this.txtTimers.fMostraLetra = false;
			this.txtTimers.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtTimers.Location = new System.Drawing.Point(192, 24);
			this.txtTimers.MaxLength = 2;
			this.txtTimers.Name = "txtTimers";
			this.txtTimers.Opcode = GaltaNex.LADDERDEFS.TOpCode.TMRCTD;
			this.txtTimers.Size = new System.Drawing.Size(58, 21);
			this.txtTimers.TabIndex = 8;
			this.txtTimers.Text = "00";
			this.txtTimers.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtTimers.ValHex = 0;
			this.txtTimers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTimers_KeyDown);
			// 
			// lblEntradaAna
			// 
			this.lblEntradaAna.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblEntradaAna.Location = new System.Drawing.Point(10, 74);
			this.lblEntradaAna.Name = "lblEntradaAna";
			this.lblEntradaAna.Size = new System.Drawing.Size(178, 18);
			this.lblEntradaAna.TabIndex = 5;
			this.lblEntradaAna.Text = "Entrada Analógica:";
			// 
			// lblSeletoras
			// 
			this.lblSeletoras.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSeletoras.Location = new System.Drawing.Point(10, 50);
			this.lblSeletoras.Name = "lblSeletoras";
			this.lblSeletoras.Size = new System.Drawing.Size(178, 18);
			this.lblSeletoras.TabIndex = 4;
			this.lblSeletoras.Text = "Seletoras:";
			// 
			// lblTimers
			// 
			this.lblTimers.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTimers.Location = new System.Drawing.Point(10, 25);
			this.lblTimers.Name = "lblTimers";
			this.lblTimers.Size = new System.Drawing.Size(178, 18);
			this.lblTimers.TabIndex = 3;
			this.lblTimers.Text = "Temporizadores/Contadores:";
			// 
			// tabIHM
			// 
			this.tabIHM.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.lstModIHM,
																				this.cmdInitTelasCS,
																				this.lblModIHM});
			this.tabIHM.Location = new System.Drawing.Point(4, 22);
			this.tabIHM.Name = "tabIHM";
			this.tabIHM.Size = new System.Drawing.Size(542, 300);
			this.tabIHM.TabIndex = 2;
			this.tabIHM.Text = "IHM";
			this.tabIHM.Visible = false;
			// 
			// lstModIHM
			// 
			this.lstModIHM.BackColor = System.Drawing.Color.White;
			this.lstModIHM.CodSel = GaltaNex.TALNELIA.clsModeloIHM.TCodModeloIHM.NULO;
			this.lstModIHM.Cursor = System.Windows.Forms.Cursors.Default;
			this.lstModIHM.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lstModIHM.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(128)));
			this.lstModIHM.Items.AddRange(new object[] {
														   "600",
														   "1200",
														   "2400",
														   "4800",
														   "9600",
														   "19200",
														   "38400",
														   "57600"});
			this.lstModIHM.Location = new System.Drawing.Point(32, 48);
			this.lstModIHM.Name = "lstModIHM";
			this.lstModIHM.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lstModIHM.Size = new System.Drawing.Size(152, 21);
			this.lstModIHM.TabIndex = 37;
			// 
			// cmdInitTelasCS
			// 
			this.cmdInitTelasCS.Location = new System.Drawing.Point(216, 48);
			this.cmdInitTelasCS.Name = "cmdInitTelasCS";
			this.cmdInitTelasCS.Size = new System.Drawing.Size(176, 24);
			this.cmdInitTelasCS.TabIndex = 22;
			this.cmdInitTelasCS.Text = "Inicializa Telas Padrão";
			this.cmdInitTelasCS.Click += new System.EventHandler(this.cmdInitTelasCS_Click);
			// 
			// lblModIHM
			// 
			this.lblModIHM.Location = new System.Drawing.Point(32, 28);
			this.lblModIHM.Name = "lblModIHM";
			this.lblModIHM.Size = new System.Drawing.Size(138, 18);
			this.lblModIHM.TabIndex = 20;
			this.lblModIHM.Text = "Modelo de IHM";
			// 
			// cmdCancel
			// 
			this.cmdCancel.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdCancel.Location = new System.Drawing.Point(472, 348);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(65, 26);
			this.cmdCancel.TabIndex = 20;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdRecuar
			// 
			this.cmdRecuar.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdRecuar.Location = new System.Drawing.Point(204, 348);
			this.cmdRecuar.Name = "cmdRecuar";
			this.cmdRecuar.Size = new System.Drawing.Size(118, 26);
			this.cmdRecuar.TabIndex = 22;
			this.cmdRecuar.Text = "<< Recuar";
			this.cmdRecuar.Click += new System.EventHandler(this.cmdRecuar_Click);
			// 
			// cmdAvancar
			// 
			this.cmdAvancar.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdAvancar.Location = new System.Drawing.Point(340, 348);
			this.cmdAvancar.Name = "cmdAvancar";
			this.cmdAvancar.Size = new System.Drawing.Size(118, 26);
			this.cmdAvancar.TabIndex = 23;
			this.cmdAvancar.Text = "Avançar >>";
			this.cmdAvancar.Click += new System.EventHandler(this.cmdAvancar_Click);
			// 
			// txtDescr
			// 
			this.txtDescr.Location = new System.Drawing.Point(12, 104);
			this.txtDescr.MaxLength = 1024;
			this.txtDescr.Multiline = true;
			this.txtDescr.Name = "txtDescr";
			this.txtDescr.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtDescr.Size = new System.Drawing.Size(520, 188);
			this.txtDescr.TabIndex = 2;
			this.txtDescr.Text = "";
			// 
			// lblDescrProj
			// 
			this.lblDescrProj.Location = new System.Drawing.Point(16, 80);
			this.lblDescrProj.Name = "lblDescrProj";
			this.lblDescrProj.Size = new System.Drawing.Size(158, 20);
			this.lblDescrProj.TabIndex = 3;
			this.lblDescrProj.Text = "Descrição:";
			// 
			// frmConfigProjeto
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.ClientSize = new System.Drawing.Size(594, 383);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tabConfig,
																		  this.cmdCancel,
																		  this.cmdRecuar,
																		  this.cmdAvancar});
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmConfigProjeto";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Configuração do Projeto";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmConfigProjeto_KeyDown);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmConfigProjeto_Closing);
			this.Activated += new System.EventHandler(this.frmConfigProjeto_Activated);
			this.tabConfig.ResumeLayout(false);
			this.tabGeral.ResumeLayout(false);
			this.tabPLC.ResumeLayout(false);
			this.qdrBasicas.ResumeLayout(false);
			this.qdrEspeciais.ResumeLayout(false);
			this.tabIHM.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		public void InicializaFRM(bool fNovo)
		{
			fnovo = fNovo;
			fcpucs = false;
			fcpumd30 = false;
			// A new project is reset before PreencheCampos reads it, so the form opens with the
			// defaults of the freshly initialised project.
			if (fnovo)
			{
				GBL.Prj.Inicializa("NovoProj");
			}
			txtEntradaIni.Focus();
			
			lstModIHM.InicializaList();
			lstModCPU.InicializaList();
			// The handler is attached after both lists are filled, so filling them does not run
			// it.
			lstModCPU.SelectedIndexChanged += new System.EventHandler(this.lstModCPU_SelectedIndexChanged);

			PreencheCampos();
			txtEntradaIni.SelectionStart = 0;
		}

		/// <summary>
		/// Copies a model's default digital ranges into the six start/end boxes. It is called only
		/// when a new project's CPU model changes, and it leaves the special fields untouched.
		/// </summary>
		private void PreencheRangeEndr(RangeEndr rng)
		{
			txtEntradaIni.ValHex = rng.ED_Ini;
			txtEntradaFim.ValHex = rng.ED_Fim;
			txtSaidaIni.ValHex = rng.SD_Ini;
			txtSaidaFim.ValHex = rng.SD_Fim;
			txtInternosIni.ValHex = rng.INTERNO_Ini;
			txtInternosFim.ValHex = rng.INTERNO_Fim;
		}

		/// <summary>
		/// Pushes the current global project into every control. The program and HMI start
		/// addresses are shown read-only, in hex, from the CPU model.
		/// </summary>
		private void PreencheCampos()
		{
			txtNomeProj.Text = GBL.Prj.Nome;
			txtDescr.Text = GBL.Prj.Descr;

			lstModCPU.CodSel = GBL.Prj.Cpu.CodModelo;
			// BaudRate is kept as an index into lstBaudRate, not as a rate in bits per second.
			// Index 4, for example, selects "9600".
			lstBaudRate.SelectedIndex = GBL.Prj.Cpu.BaudRate;
			lblEndrProg.Text = Conv.CHex((short)GBL.Prj.Cpu.Modelo.EndrProg);
			lblEndrIHM.Text  = Conv.CHex((short)GBL.Prj.Cpu.Modelo.EndrIHM);

			txtEntradaIni.ValHex = GBL.Prj.CfgPLC.ED_Ini;
			txtEntradaFim.ValHex = GBL.Prj.CfgPLC.ED_Fim;
			txtSaidaIni.ValHex = GBL.Prj.CfgPLC.SD_Ini;
			txtSaidaFim.ValHex = GBL.Prj.CfgPLC.SD_Fim;
			txtInternosIni.ValHex = GBL.Prj.CfgPLC.INTERNO_Ini;
			txtInternosFim.ValHex = GBL.Prj.CfgPLC.INTERNO_Fim;
			txtTimers.ValHex = GBL.Prj.CfgPLC.TMRCTD;
			txtSeletoras.ValHex = GBL.Prj.CfgPLC.SEL;
			txtEntradaAna.ValHex = GBL.Prj.CfgPLC.EA;
			txtSaidaAna.ValHex = GBL.Prj.CfgPLC.SA;
			txtEndrComm.ValHex = GBL.Prj.CfgPLC.SlaveAddr;
			lstModIHM.CodSel = GBL.Prj.Ihm.CodModelo;
		}
		    
		/// <summary>
		/// Validates the form and commits it to GBL.Prj, returning true on success. On the first
		/// failing check it shows a message, focuses the offending field and returns false. Name,
		/// description, CPU model and baud rate are stored before the range checks, so a later
		/// failure leaves those already written.
		/// </summary>
		private bool AtualizaDados()
		{
			string sNomeProj = txtNomeProj.Text.Trim();
			if (sNomeProj == "")
			{
				MessageBox.Show(this, "Digite o nome do Projeto corretamente !", "Config", MessageBoxButtons.OK, MessageBoxIcon.Information);
		    tabConfig.SelectedIndex = 0;
		    txtNomeProj.Focus();
		    return false;
      }
			else GBL.Prj.Nome = sNomeProj;

			GBL.Prj.Descr = txtDescr.Text.Trim();
			GBL.Prj.Cpu.CodModelo = lstModCPU.CodSel;
      GBL.Prj.Cpu.BaudRate = lstBaudRate.SelectedIndex;
			
			int ed_ini = txtEntradaIni.ValHex;
			int ed_fim = txtEntradaFim.ValHex;
			// Each range must have its start strictly below its end. A range of 010 to 010 is
			// rejected.
			if (ed_ini >= ed_fim)
			{
				MessageBox.Show(this, "Endereço Inicial maior/igual ao Final. Entre com o valor corretamente !", "Projeto", MessageBoxButtons.OK, MessageBoxIcon.Information);
				txtEntradaIni.Focus();
				return false;
			}
			int sd_ini = txtSaidaIni.ValHex;
			int sd_fim = txtSaidaFim.ValHex;
			if (sd_ini >= sd_fim)
			{
				MessageBox.Show(this, "Endereço Inicial maior/igual ao Final. Entre com o valor corretamente !", "Projeto", MessageBoxButtons.OK, MessageBoxIcon.Information);
				txtSaidaIni.Focus();
				return false;
			}
			int int_ini = txtInternosIni.ValHex;
			int int_fim = txtInternosFim.ValHex;
			if (int_ini >= int_fim)
			{
				MessageBox.Show("Endereço Inicial maior/igual ao Final. Entre com o valor corretamente !", "Projeto", MessageBoxButtons.OK, MessageBoxIcon.Information);
				txtInternosIni.Focus();
				return false;
			}
			// The three ranges must run in order, inputs then outputs then internals, with no
			// overlap. For example, 000–0FF, 100–1FF, 200–2FF passes, but an output start of 0FF
			// fails because ed_fim >= sd_ini.
			if (ed_fim >= sd_ini || sd_ini >= int_ini)
			{
				MessageBox.Show(this, "Intervalos com conflitos. Entre com o valor corretamente !", "Projeto", MessageBoxButtons.OK, MessageBoxIcon.Information);
				txtSaidaIni.Focus();
				return false;
			}
			if (int_ini <= sd_fim)
			{
				MessageBox.Show(this, "Intervalos com conflitos. Entre com o valor corretamente !", "Projeto", MessageBoxButtons.OK, MessageBoxIcon.Information);
				txtInternosIni.Focus();
				return false;
			}
      // Nothing is written to CfgPLC until every range check has passed.
      GBL.Prj.CfgPLC.ED_Ini = (short)ed_ini;
			GBL.Prj.CfgPLC.ED_Fim = (short)ed_fim;
			GBL.Prj.CfgPLC.SD_Ini = (short)sd_ini;
			GBL.Prj.CfgPLC.SD_Fim = (short)sd_fim;
			GBL.Prj.CfgPLC.INTERNO_Ini = (short)int_ini;
			GBL.Prj.CfgPLC.INTERNO_Fim = (short)int_fim;
			GBL.Prj.CfgPLC.TMRCTD = (short)txtTimers.ValHex;
			GBL.Prj.CfgPLC.SEL = (short)txtSeletoras.ValHex;
			GBL.Prj.CfgPLC.EA = (short)txtEntradaAna.ValHex;
			GBL.Prj.CfgPLC.SA = (short)txtSaidaAna.ValHex;

			// Makes sure at least one ladder exists, makes the first one current, and
			// reinitialises it with the current CPU model's range.
			if (GBL.Prj.Ladders.Count == 0) GBL.Prj.Ladders.Add(new GaltaNex.LADDER.Ladder(0));
			GBL.Prj.Ladder = (GaltaNex.LADDER.Ladder)GBL.Prj.Ladders[0];
			GBL.Prj.Ladder.Inicializa(GBL.Prj.Cpu.Modelo.Rng);
			
			GBL.Prj.CfgPLC.SlaveAddr  = txtEndrComm.ValHex;
			GBL.Prj.Ihm.CodModelo = lstModIHM.CodSel;

			// Default screens are built only for a new project whose model is one of these two.
			// Clearing fnovo afterwards stops a later close from validating and building them
			// again.
			if (fnovo && fcpucs) PadraoCorteSolda.InitTelas();
			if (fnovo && fcpumd30) PadraoMD30.InitTelas();

	    fnovo = false;
			return true;
		}

		/// <summary>
		/// Stops at the first tab. ComandoAvancaTab needs no upper check, because on the last tab
		/// ffim sends Avançar to AtualizaDados instead.
		/// </summary>
		private void ComandoRecuaTab()
		{
			if (tabConfig.SelectedIndex > 0)
			{
				tabConfig.SelectedIndex -= 1;
			}
		}

		private void ComandoAvancaTab()
		{
			tabConfig.SelectedIndex += 1;
		}

		#region Eventos

		/// <summary>
		/// Together these handlers form an Enter-key chain: input start, input end, output start,
		/// output end, internal start, internal end, then timers. An empty box shows a message and
		/// keeps the focus there.
		/// </summary>
		private void txtEntradaIni_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys key = e.KeyCode;
			if (key == Keys.Return)
			{
				if (txtEntradaIni.Text == "")
				{
					MessageBox.Show(this, "Entre com o Endereço Inicial p/ Entrada Digital Corretamente !", "Projeto", MessageBoxButtons.OK, MessageBoxIcon.Information);
					txtEntradaIni.Focus();
				}
				else txtEntradaFim.Focus();
			}
		}

		private void txtEntradaFim_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys key = e.KeyCode;
			if (key == Keys.Return)
			{
				if (txtEntradaFim.Text == "")
				{
					MessageBox.Show(this, "Entre com o Endereço Inicial p/ Entrada Digital Corretamente !", "Projeto", MessageBoxButtons.OK, MessageBoxIcon.Information);
					txtEntradaFim.Focus();
				}
				else txtSaidaIni.Focus();
			}
		}

		private void txtSaidaIni_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys key = e.KeyCode;
			if (key == Keys.Return)
			{
				if (txtSaidaIni.Text == "")
				{
					MessageBox.Show(this, "Entre com o Endereço Inicial p/ Entrada Digital Corretamente !", "Projeto", MessageBoxButtons.OK, MessageBoxIcon.Information);
					txtSaidaIni.Focus();
				}
				else txtSaidaFim.Focus();
			}
		}

		private void txtSaidaFim_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys key = e.KeyCode;
			if (key == Keys.Return)
			{
				if (txtSaidaFim.Text == "")
				{
					MessageBox.Show(this, "Entre com o Endereço Inicial p/ Entrada Digital Corretamente !", "Projeto", MessageBoxButtons.OK, MessageBoxIcon.Information);
					txtSaidaFim.Focus();
				}
				else txtInternosIni.Focus();
			}
		}

		private void txtInternosIni_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys key = e.KeyCode;
			if (key == Keys.Return)
			{
				if (txtInternosIni.Text == "")
				{
					MessageBox.Show(this, "Entre com o Endereço Inicial p/ Entrada Digital Corretamente !", "Projeto", MessageBoxButtons.OK, MessageBoxIcon.Information);
					txtInternosIni.Focus();
				}
				else txtInternosFim.Focus();
			}
		}

		private void txtInternosFim_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys key = e.KeyCode;
			if (key == Keys.Return)
			{
				if (txtInternosFim.Text == "")
				{
					MessageBox.Show(this, "Entre com o Endereço Inicial p/ Entrada Digital Corretamente !", "Projeto", MessageBoxButtons.OK, MessageBoxIcon.Information);
					txtInternosFim.Focus();
				}
				else txtTimers.Focus();
			}
		}

		/// <summary>
		/// Unlike the range handlers, this chain checks the next box: if it is empty it is filled
		/// with "0" before receiving focus. The chain runs timers, selectors, analog input, analog
		/// output.
		/// </summary>
		private void txtTimers_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				if (txtSeletoras.Text == "")
				{
					txtSeletoras.Text = "0";
				}
				txtSeletoras.Focus();
			}
		}

		private void txtSeletoras_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				if (txtEntradaAna.Text == "")
				{
					txtEntradaAna.Text = "0";
				}
				txtEntradaAna.Focus();
			}
		}

		private void txtEntradaAna_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				if (txtSaidaAna.Text == "")
				{
					txtSaidaAna.Text = "0";
				}
				txtSaidaAna.Focus();
			}
		}

		private void txtSaidaAna_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				// Enter on the last field jumps to the last tab. The tab change also sets ffim
				// through tabConfig_SelectedIndexChanged, so the next Avançar finishes.
				tabConfig.SelectedIndex = tabConfig.TabCount-1;
				cmdAvancar.Text = "Finalizar";
				cmdAvancar.Focus();
			}
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// KeyPreview is on, so Escape reaches this handler from any focused control. Closing still
		/// passes through frmConfigProjeto_Closing.
		/// </summary>
		private void frmConfigProjeto_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys key = e.KeyCode;
			if (key == Keys.Escape) 
			{
				Close();
			}
		}

		private void cmdRecuar_Click(object sender, System.EventArgs e)
		{
			ComandoRecuaTab();
		}

		private void cmdAvancar_Click(object sender, System.EventArgs e)
		{
			if (ffim)
			{
				if (AtualizaDados()) Close();
			}
			else
			{
				ComandoAvancaTab();
			}
		}

		/// <summary>
		/// Keeps the button caption and ffim consistent for every way the tab can change: the
		/// buttons, Enter on the last field, or clicking a tab.
		/// </summary>
		private void tabConfig_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (tabConfig.SelectedIndex == tabConfig.TabCount - 1)
			{
				cmdAvancar.Text = "Finalizar";
				ffim = true;
			}
			else
			{
				cmdAvancar.Text = "Avançar >>";
				ffim = false;
			}
		}

		/// <summary>
		/// Looks up the selected model and refreshes the hex address labels. Only for a new
		/// project, it overwrites the digital ranges with the model's defaults. The init-screens
		/// button is shown only for the two models that have default screens.
		/// </summary>
		private void lstModCPU_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			cModeloCPU modCPU = (cModeloCPU)Projeto.ModelosCPU.GetModelo(lstModCPU.CodSel);
			lblEndrProg.Text = Conv.CHex((short)modCPU.EndrProg);
			lblEndrIHM.Text  = Conv.CHex((short)modCPU.EndrIHM);
			if (fnovo) PreencheRangeEndr(modCPU.Rng);
			fcpucs = modCPU.Codigo == cModeloCPU.TCodModeloCPU.CORTESOLDA;
			fcpumd30 = modCPU.Codigo == cModeloCPU.TCodModeloCPU.MD30;
			cmdInitTelasCS.Visible = fcpucs || fcpumd30;
		}

		private void cmdEnviaBaudPLC_Click(object sender, System.EventArgs e)
		{
			if (fenviab) return;
			
			// The chosen index is stored in the project even if the send then fails.
			GBL.Prj.Cpu.BaudRate = lstBaudRate.SelectedIndex;

			// The port is opened with the baud rate from the communication options, which is the
			// one the PLC currently uses. The new rate goes out as a register value, not as a port
			// setting.
			DrvCommModBus m_DrvModBus = new DrvCommModBus(GBL.Prj.Opcoes.EndrPLCComm, DrvCommModBus.TTipoEqp.PLCPG);
			if (!m_DrvModBus.AbrePortComm(GBL.Prj.Opcoes.nPortComm, GBL.Prj.Opcoes.nBaudRate,
																		false, GBL.Prj.Opcoes.nTimeout,
																		GBL.Prj.Opcoes.nTempoLinhaMuda))
			{
				MessageBox.Show(m_DrvModBus.MsgErr);
			}
			else
			{
				fenviab = true;
				int indBR = Array.IndexOf(CommDefs.KBaudRate, GBL.Prj.Opcoes.nBaudRate);
				// The written value is the combo index, not the rate in bits per second, and it
				// goes to the register address that the CPU model's range defines.
				if (m_DrvModBus.WriteSingleRegister(GBL.Prj.Cpu.Modelo.Rng.EndrBaudRate, GBL.Prj.Cpu.BaudRate))
				{
					MessageBox.Show(this, "Baud Rate Alterado no PLC !");
				}
				else MessageBox.Show(m_DrvModBus.MsgErr);
				m_DrvModBus.FechaPortComm();
				fenviab = false;
			}
		}

		private void cmdInitTelasCS_Click(object sender, System.EventArgs e)
		{
			// Building the screens by hand clears fnovo. From then on AtualizaDados will not build
			// them again, closing no longer validates, and model changes keep the typed ranges.
			fnovo = false;
			if (fcpucs) PadraoCorteSolda.InitTelas();
			if (fcpumd30) PadraoMD30.InitTelas();
		}

		private void frmConfigProjeto_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only a new project is validated on close, so Cancel or Escape keeps it open until
			// the data passes. For an existing project, closing this way commits nothing.
			if (fnovo)
			{
				if (AtualizaDados()) e.Cancel = false;
				else e.Cancel = true;
			}
		}

		private void frmConfigProjeto_Activated(object sender, System.EventArgs e)
		{
		}
		#endregion
	}
}
