/*
 * Folder picker. MostraDir lists the subfolders of the current directory, plus ".." when a parent
 * exists. Double click or Enter on an entry re-lists from that entry. Ok returns the directory
 * being shown, not the selected entry, and Cancel leaves NomeDir as "".
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Escolhe um diretório a partir de dir: duplo clique (ou Enter) entra na pasta, ".." sobe.
	/// NomeDir fica "" quando cancelado.
	/// </summary>
	public class frmDirList : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblDir;
		private System.Windows.Forms.ListBox lstDir;
		private System.Windows.Forms.Button cmdOk;
		private System.Windows.Forms.Button cmdCancela;

		private string diratual;
		private string nomedir = "";

		public string NomeDir
		{
			get { return nomedir; }
		}

		public frmDirList(string dir)
		{
			InitializeComponent();

			// A path that does not exist falls back to the process's current directory, so the
			// listing always starts from an existing folder.
			MostraDir(Directory.Exists(dir) ? Path.GetFullPath(dir) : Directory.GetCurrentDirectory());
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblDir = new System.Windows.Forms.Label();
			this.lstDir = new System.Windows.Forms.ListBox();
			this.cmdOk = new System.Windows.Forms.Button();
			this.cmdCancela = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblDir
			// 
			this.lblDir.Location = new System.Drawing.Point(8, 8);
			this.lblDir.Name = "lblDir";
			this.lblDir.Size = new System.Drawing.Size(336, 20);
			// 
			// lstDir
			// 
			this.lstDir.Location = new System.Drawing.Point(8, 32);
			this.lstDir.Name = "lstDir";
			this.lstDir.Size = new System.Drawing.Size(336, 212);
			this.lstDir.TabIndex = 0;
			this.lstDir.DoubleClick += new System.EventHandler(this.lstDir_DoubleClick);
			this.lstDir.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstDir_KeyDown);
			// 
			// cmdOk
			// 
			this.cmdOk.Location = new System.Drawing.Point(172, 252);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new System.Drawing.Size(80, 24);
			this.cmdOk.TabIndex = 1;
			this.cmdOk.Text = "Ok";
			this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
			// 
			// cmdCancela
			// 
			this.cmdCancela.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancela.Location = new System.Drawing.Point(264, 252);
			this.cmdCancela.Name = "cmdCancela";
			this.cmdCancela.Size = new System.Drawing.Size(80, 24);
			this.cmdCancela.TabIndex = 2;
			this.cmdCancela.Text = "Cancela";
			// 
			// frmDirList
			// 
			this.CancelButton = this.cmdCancela;
			this.ClientSize = new System.Drawing.Size(352, 284);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.lblDir,
																		   this.lstDir,
																		   this.cmdOk,
																		   this.cmdCancela});
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDirList";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Diretório";
			this.ResumeLayout(false);

		}
		#endregion

		private void MostraDir(string dir)
		{
			diratual = dir;
			lblDir.Text = dir;
			lstDir.Items.Clear();
			if (Directory.GetParent(dir) != null) lstDir.Items.Add("..");
			foreach (string sub in Directory.GetDirectories(dir))
				lstDir.Items.Add(Path.GetFileName(sub));
		}

		private void EntraDir()
		{
			if (lstDir.SelectedItem == null) return;
			string sel = (string)lstDir.SelectedItem;
			// ".." is only listed when GetParent is not null, so the parent lookup here has a
			// value.
			MostraDir(sel == ".." ? Directory.GetParent(diratual).FullName : Path.Combine(diratual, sel));
		}

		private void lstDir_DoubleClick(object sender, System.EventArgs e)
		{
			EntraDir();
		}

		private void lstDir_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return) EntraDir();
		}

		private void cmdOk_Click(object sender, System.EventArgs e)
		{
			// The result is the folder currently listed; selecting an entry without entering it
			// does not choose it.
			nomedir = diratual;
			Close();
		}
	}
}
