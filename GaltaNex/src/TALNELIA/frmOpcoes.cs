/*
 * Options dialog that edits only the project directory held in GBL.Prj.Opcoes.DiretorioProjeto.
 * The box is filled from the options on construction. OK refuses empty text and otherwise writes
 * the text back and closes; Enter in the box acts as OK, while Cancel and Escape close without
 * writing. The browse button opens frmDirList and copies its chosen directory into the box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GaltaNex.UTIL;
namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Summary description for frmOpcoes.
	/// </summary>
	public class frmOpcoes : System.Windows.Forms.Form
	{
		internal System.Windows.Forms.Button cmdProcuraDirProj;
		internal System.Windows.Forms.TextBox txtDirProjetos;
		internal System.Windows.Forms.Label lblDirProjetos;
		internal System.Windows.Forms.Button cmdCancel;
		internal System.Windows.Forms.Button cmdOK;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmOpcoes()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InicializaFRM();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		private void InitializeComponent()
		{
			this.cmdProcuraDirProj = new System.Windows.Forms.Button();
			this.txtDirProjetos = new System.Windows.Forms.TextBox();
			this.lblDirProjetos = new System.Windows.Forms.Label();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// cmdProcuraDirProj
			// 
			this.cmdProcuraDirProj.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdProcuraDirProj.Location = new System.Drawing.Point(450, 44);
			this.cmdProcuraDirProj.Name = "cmdProcuraDirProj";
			this.cmdProcuraDirProj.Size = new System.Drawing.Size(86, 30);
			this.cmdProcuraDirProj.TabIndex = 24;
			this.cmdProcuraDirProj.Text = "Procura...";
			this.cmdProcuraDirProj.Click += new System.EventHandler(this.cmdProcuraDirProj_Click);
			// 
			// txtDirProjetos
			// 
			this.txtDirProjetos.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtDirProjetos.Location = new System.Drawing.Point(8, 48);
			this.txtDirProjetos.MaxLength = 255;
			this.txtDirProjetos.Name = "txtDirProjetos";
			this.txtDirProjetos.Size = new System.Drawing.Size(438, 21);
			this.txtDirProjetos.TabIndex = 23;
			this.txtDirProjetos.Text = "";
			this.txtDirProjetos.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDirProjetos_KeyDown);
			// 
			// lblDirProjetos
			// 
			this.lblDirProjetos.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDirProjetos.Location = new System.Drawing.Point(18, 24);
			this.lblDirProjetos.Name = "lblDirProjetos";
			this.lblDirProjetos.Size = new System.Drawing.Size(188, 18);
			this.lblDirProjetos.TabIndex = 22;
			this.lblDirProjetos.Text = "Diretório para Projetos:";
			// 
			// cmdCancel
			// 
			this.cmdCancel.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdCancel.Location = new System.Drawing.Point(300, 232);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(65, 24);
			this.cmdCancel.TabIndex = 21;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdOK.Location = new System.Drawing.Point(188, 232);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(65, 24);
			this.cmdOK.TabIndex = 20;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// frmOpcoes
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(544, 275);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cmdProcuraDirProj,
																		  this.txtDirProjetos,
																		  this.lblDirProjetos,
																		  this.cmdCancel,
																		  this.cmdOK});
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmOpcoes";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Opções";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmOpcoes_KeyDown);
			this.Activated += new System.EventHandler(this.frmOpcoes_Activated);
			this.ResumeLayout(false);

		}
		#endregion
		private void InicializaFRM()
		{
			// Focus is asked for before the form is shown.
			txtDirProjetos.Focus();
			PreencheCampos();
		}
		private void PreencheCampos()
		{
			txtDirProjetos.Text = GBL.Prj.Opcoes.DiretorioProjeto;
		}

		private void txtDirProjetos_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
			{
				cmdOK_Click(cmdOK,new EventArgs());
			}
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// Only empty text is refused; whitespace or a directory that does not exist is
			// accepted here.
			if(txtDirProjetos.Text == "")
			{
				MessageBox.Show(this,"Entre com o diretório do Projeto!","Opções",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				txtDirProjetos.Focus();
			}
			else 
			{
				// The text is stored untrimmed.
				GBL.Prj.Opcoes.DiretorioProjeto = txtDirProjetos.Text;
				Close();
			}
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void frmOpcoes_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Escape:
					Close();
					break;
			}		
		}

		private void cmdProcuraDirProj_Click(object sender, System.EventArgs e)
		{
			frmDirList frmdir = new frmDirList(txtDirProjetos.Text);
			frmdir.ShowDialog(this);
			// An empty NomeDir leaves the box as it was.
			if(frmdir.NomeDir != "")
			{
				txtDirProjetos.Text = frmdir.NomeDir.Trim();
			}
		}

		private void frmOpcoes_Activated(object sender, System.EventArgs e)
		{
			// Records this form in GBL.frmOrig whenever it gains focus.
			GBL.frmOrig = this;		
		}
	}
}
