/*
 * Shows a fixed-size about dialog. InitializeComponent builds the controls, then InicializaFRM
 * fills in the texts, the link targets and the project-file version. The Ok button, Return or
 * Escape closes it. Each link label starts an external process with its stored link data.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using AL = GaltaNex.TALNELIA;
using GBL = GaltaNex.TALNELIA.GBL;

namespace GaltaNex.TALNELIA
{
    /// <summary>
    /// Summary description for frmSobre.
    /// </summary>
    public class frmSobre : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblVerArqPrj;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Label lblVersao;
        private System.Windows.Forms.Label Label2;
        private System.Windows.Forms.Label lblDescr;
        private System.Windows.Forms.LinkLabel lnkAL;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.LinkLabel lnkCli;
        private System.Windows.Forms.Label lblNomeCli;
        private System.Windows.Forms.Label lblVersaoDrvComm;
        private System.ComponentModel.Container components = null;

        public frmSobre()
        {
            InitializeComponent();

            // This must run after InitializeComponent, because it writes into the controls created
            // there.
            InicializaFRM();
        }

        /// <summary>
        /// Clean up any resources being used.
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

        private void InitializeComponent()
        {
            this.lblVerArqPrj = new System.Windows.Forms.Label();
            this.cmdOK = new System.Windows.Forms.Button();
            this.lblVersao = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            this.lblNomeCli = new System.Windows.Forms.Label();
            this.lblDescr = new System.Windows.Forms.Label();
            this.lnkAL = new System.Windows.Forms.LinkLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.lnkCli = new System.Windows.Forms.LinkLabel();
            this.lblVersaoDrvComm = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblVerArqPrj
            // 
            this.lblVerArqPrj.Location = new System.Drawing.Point(68, 204);
            this.lblVerArqPrj.Name = "lblVerArqPrj";
            this.lblVerArqPrj.Size = new System.Drawing.Size(164, 16);
            this.lblVerArqPrj.TabIndex = 11;
            this.lblVerArqPrj.Text = "Versão";
            this.lblVerArqPrj.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(121, 224);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(58, 22);
            this.cmdOK.TabIndex = 10;
            this.cmdOK.Text = "Ok";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // lblVersao
            // 
            this.lblVersao.Location = new System.Drawing.Point(68, 168);
            this.lblVersao.Name = "lblVersao";
            this.lblVersao.Size = new System.Drawing.Size(164, 16);
            this.lblVersao.TabIndex = 9;
            this.lblVersao.Text = "Versão";
            this.lblVersao.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Label2
            // 
            this.Label2.Location = new System.Drawing.Point(68, 56);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(164, 28);
            this.Label2.TabIndex = 8;
            this.Label2.Text = "(c) 2003-2009";
            this.Label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNomeCli
            // 
            this.lblNomeCli.Location = new System.Drawing.Point(56, 84);
            this.lblNomeCli.Name = "lblNomeCli";
            this.lblNomeCli.Size = new System.Drawing.Size(188, 16);
            this.lblNomeCli.TabIndex = 7;
            this.lblNomeCli.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDescr
            // 
            this.lblDescr.Location = new System.Drawing.Point(68, 12);
            this.lblDescr.Name = "lblDescr";
            this.lblDescr.Size = new System.Drawing.Size(164, 44);
            this.lblDescr.TabIndex = 6;
            this.lblDescr.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lnkAL
            // 
            this.lnkAL.Location = new System.Drawing.Point(68, 140);
            this.lnkAL.Name = "lnkAL";
            this.lnkAL.Size = new System.Drawing.Size(164, 20);
            this.lnkAL.TabIndex = 12;
            this.lnkAL.TabStop = true;
            this.lnkAL.Text = "www.vendor01.example";
            this.lnkAL.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lnkAL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkAL_LinkClicked);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(38, 124);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(225, 16);
            this.label3.TabIndex = 13;
            this.label3.Text = "Fornecedor Exemplo Ltda";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lnkCli
            // 
            this.lnkCli.Location = new System.Drawing.Point(60, 100);
            this.lnkCli.Name = "lnkCli";
            this.lnkCli.Size = new System.Drawing.Size(180, 20);
            this.lnkCli.TabIndex = 14;
            this.lnkCli.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lnkCli.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCli_LinkClicked);
            // 
            // lblVersaoDrvComm
            // 
            this.lblVersaoDrvComm.Location = new System.Drawing.Point(68, 184);
            this.lblVersaoDrvComm.Name = "lblVersaoDrvComm";
            this.lblVersaoDrvComm.Size = new System.Drawing.Size(164, 16);
            this.lblVersaoDrvComm.TabIndex = 15;
            this.lblVersaoDrvComm.Text = "Versão";
            this.lblVersaoDrvComm.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frmSobre
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
            this.ClientSize = new System.Drawing.Size(290, 251);
            this.Controls.Add(this.lblVersaoDrvComm);
            this.Controls.Add(this.lnkCli);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lnkAL);
            this.Controls.Add(this.lblVerArqPrj);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.lblVersao);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.lblNomeCli);
            this.Controls.Add(this.lblDescr);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSobre";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSobre_KeyDown);
            this.ResumeLayout(false);

        }

        public void InicializaFRM()
        {
            lblNomeCli.Text = " Cliente Exemplo";
            // The link region starts at character 0 of the label text, and the target string is
            // kept as LinkData for the click handler.
            lnkCli.Links.Add(0, 23, "http://www.customer01.example");
            lnkCli.Text = "www.customer01.example";
            lblVersao.Text = "Versão: 1.6.1.000";

            lblVersaoDrvComm.Text = "DrvComm: 1.1.0";
            this.Text = "Sobre BRAVIREX";
            lblDescr.Text = "BRAVIREX - Sistema de Configuração e Programação de CLP";
            // The project-file version label is shown only when the open project's VerArqPrj is
            // above 0; otherwise the label is hidden.
            if (GBL.Prj.HdrPrj.VerArqPrj > 0)
                lblVerArqPrj.Text = "Versão Arq. PGL:" + GBL.Prj.HdrPrj.VerArqPrj.ToString();
            else
                lblVerArqPrj.Visible = false;
            lnkAL.Links.Add(0, 20, "http://www.vendor01.example");
        }

        private void cmdOK_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so the form sees Return and Escape even while
        /// another control has focus.
        /// </summary>
        private void frmSobre_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                case Keys.Escape:
                    this.Close();
                    break;
            }
        }

        private void lnkAL_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // The clicked link is marked visited before the process starts, so it is marked even
            // if starting the process throws.
            this.lnkAL.Links[lnkAL.Links.IndexOf(e.Link)].Visited = true;
            System.Diagnostics.Process.Start("IExplore", e.Link.LinkData.ToString());
        }

        private void lnkCli_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            lnkCli.Links[lnkCli.Links.IndexOf(e.Link)].Visited = true;
            // Same handling as lnkAL_LinkClicked, using the link data registered on lnkCli in
            // InicializaFRM.
            System.Diagnostics.Process.Start("IExplore", e.Link.LinkData.ToString());
        }
    }
}
