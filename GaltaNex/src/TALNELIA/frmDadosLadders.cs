/*
 * Lets the user add and remove the ladders in GBL.Prj.Ladders through a dialog. The list box
 * mirrors that collection in order, and selecting an entry stores the matching ladder in lad and
 * shows its number in the text box. Adding uses the number typed in the text box, and removing
 * asks for confirmation. Both then rebuild the list, which selects the first entry again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// frmDadosLadders - Dados dos Ladders do projeto
	/// </summary>
	public class frmDadosLadders : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox lstLadders;
		private System.Windows.Forms.Button cmdAdiciona;
		private System.Windows.Forms.Button cmdRetira;
		private System.Windows.Forms.TextBox txtNLad;
		private System.Windows.Forms.Label lblNLad;
		/// <summary>
		/// The ladder currently selected in the list, set only by lstLadders_SelectedIndexChanged;
		/// nLad and the removal prompt read it.
		/// </summary>
		private GaltaNex.LADDER.Ladder lad;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmDadosLadders()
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
				if(components != null)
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
			this.lstLadders = new System.Windows.Forms.ListBox();
			this.cmdAdiciona = new System.Windows.Forms.Button();
			this.cmdRetira = new System.Windows.Forms.Button();
			this.txtNLad = new System.Windows.Forms.TextBox();
			this.lblNLad = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lstLadders
			// 
			this.lstLadders.Location = new System.Drawing.Point(200, 28);
			this.lstLadders.Name = "lstLadders";
			this.lstLadders.Size = new System.Drawing.Size(228, 199);
			this.lstLadders.TabIndex = 0;
			this.lstLadders.SelectedIndexChanged += new System.EventHandler(this.lstLadders_SelectedIndexChanged);
			// 
			// cmdAdiciona
			// 
			this.cmdAdiciona.Location = new System.Drawing.Point(60, 120);
			this.cmdAdiciona.Name = "cmdAdiciona";
			this.cmdAdiciona.Size = new System.Drawing.Size(76, 28);
			this.cmdAdiciona.TabIndex = 1;
			this.cmdAdiciona.Text = ">>";
			this.cmdAdiciona.Click += new System.EventHandler(this.cmdAdiciona_Click);
			// 
			// cmdRetira
			// 
			this.cmdRetira.Location = new System.Drawing.Point(60, 164);
			this.cmdRetira.Name = "cmdRetira";
			this.cmdRetira.Size = new System.Drawing.Size(76, 28);
			this.cmdRetira.TabIndex = 2;
			this.cmdRetira.Text = "<<";
			this.cmdRetira.Click += new System.EventHandler(this.cmdRetira_Click);
			// 
			// txtNLad
			// 
			this.txtNLad.Location = new System.Drawing.Point(112, 76);
			this.txtNLad.Name = "txtNLad";
			this.txtNLad.Size = new System.Drawing.Size(36, 21);
			this.txtNLad.TabIndex = 3;
			this.txtNLad.Text = "000";
			// 
			// lblNLad
			// 
			this.lblNLad.Location = new System.Drawing.Point(44, 80);
			this.lblNLad.Name = "lblNLad";
			this.lblNLad.Size = new System.Drawing.Size(60, 16);
			this.lblNLad.TabIndex = 4;
			this.lblNLad.Text = "Ladder:";
			// 
			// frmDadosLadders
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.ClientSize = new System.Drawing.Size(464, 273);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblNLad,
																		  this.txtNLad,
																		  this.cmdRetira,
																		  this.cmdAdiciona,
																		  this.lstLadders});
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDadosLadders";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Dados dos Ladders";
			this.Activated += new System.EventHandler(this.frmDadosLadders_Activated);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Number of the selected ladder; lad is already set during construction, when
		/// PreencheListLadders selects the first entry.
		/// </summary>
		public int nLad
		{
			get {return lad.nLad;}
		}
		private void InicializaFRM()
		{
			PreencheListLadders();
			lstLadders.Focus();
		}
		private void PreencheListLadders()
		{
			// The list is rebuilt in collection order, so a list index is also the index into
			// GBL.Prj.Ladders; the selection handler and RemoveAt depend on this.
			lstLadders.Items.Clear();
			foreach (GaltaNex.LADDER.Ladder ladder in GBL.Prj.Ladders)
			{
				lstLadders.Items.Add("LAD " + ladder.nLad);
			}
			// Selecting index 0 raises SelectedIndexChanged, which sets lad, so lad is set before
			// either button is used. Assumes the project has at least one ladder.
			lstLadders.SelectedIndex = 0;
		}
		private void lstLadders_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Skips the update when nothing is selected, which leaves lad and the text box as they
			// were.
			if (lstLadders.SelectedIndex < 0) return;
			lad = (GaltaNex.LADDER.Ladder)GBL.Prj.Ladders[lstLadders.SelectedIndex];
			txtNLad.Text = lad.nLad.ToString();
		}
		private void cmdAdiciona_Click(object sender, System.EventArgs e)
		{
			int nlad = GaltaNex.UTIL.Conv.CInt(txtNLad.Text.Trim());
			// Rejects a ladder number that is already used.
			foreach (GaltaNex.LADDER.Ladder ladder in GBL.Prj.Ladders)
			{
				if (ladder.nLad == nlad)
				{
					MessageBox.Show(this, "Este Ladder já Existe, selecione outro...", "Ladders", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					txtNLad.Focus();
					return;
				}
			}
			// The rebuild that follows selects the first ladder again, not the one just added.
			GBL.Prj.Ladders.Add(new GaltaNex.LADDER.Ladder(nlad));
			PreencheListLadders();
			lstLadders.Focus();
		}
		private void cmdRetira_Click(object sender, System.EventArgs e)
		{
			// The first ladder in the list can never be removed.
			if (lstLadders.SelectedIndex == 0)
			{
				MessageBox.Show(this, "Não é Possível Excluir Ladder 0 ! Selecione outro...", "Ladders", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				lstLadders.Focus();
			}
			else
			{
				DialogResult res = MessageBox.Show(this, "Atenção ! O Ladder " + lad.nLad + " será Excluído... Deseja continuar ?", "Ladders", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
				if (res == DialogResult.Yes)
				{
					// Removes by list index, which matches the collection index because the list
					// mirrors the collection order.
					GBL.Prj.Ladders.RemoveAt(lstLadders.SelectedIndex);
					PreencheListLadders();
				}
				lstLadders.Focus();
			}
		}
		private void frmDadosLadders_Activated(object sender, System.EventArgs e)
		{
			// Records this form as GBL.frmOrig whenever it gains focus.
			GBL.frmOrig = this;
		}
	}
}
