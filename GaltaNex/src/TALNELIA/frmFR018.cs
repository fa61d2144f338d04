/*
 * Window whose eight key labels show, for each key address kept in the label's Tag, the comment
 * tag from ListComentCTTOUT with its description as a tooltip. Keys without a comment show the hex
 * address instead. Escape closes the window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GaltaNex.UTIL;

namespace GaltaNex.TALNELIA {
	/// <summary>
	/// Frontal FR018 (display 4x20) com um label por tecla; o Tag de cada label guarda o endereço
	/// hexa da tecla (F1 a F8 a partir de 100h).
	/// </summary>
	public class frmFR018 : Form {
		private ToolTip toolTip1;

		private IContainer components;

		public frmFR018() {
			InitializeComponent();
			InicializaFRM();
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The labels are laid out four per row. For example, i = 5 is column 1, row 1, at point
		/// (88, 190) with Tag "105".
		/// </summary>
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmFR018));
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// teclas F1..F8: duas fileiras abaixo do display
			// 
			for (int i = 0; i < 8; i++) {
				Label lbl = new System.Windows.Forms.Label();
				lbl.BackColor = System.Drawing.Color.White;
				lbl.Location = new System.Drawing.Point(22 + (i % 4) * 66, 150 + (i / 4) * 40);
				lbl.Name = "label" + (i + 1);
				lbl.Size = new System.Drawing.Size(60, 14);
				lbl.TabIndex = i;
				lbl.Tag = (0x100 + i).ToString("X3");
				lbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				this.Controls.Add(lbl);
			}
			// 
			// frmFR018
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(291, 240);
			this.Font = new System.Drawing.Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFR018";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Tags FR018";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmFR018_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion
		private void InicializaFRM () {
			GBL.Log.Msg = "Entrou em " + Text;
			PreencheLabels();
		}

		private void PreencheLabels() {
			foreach (Control ctrl in Controls) {
				Label l = ctrl as Label;
				// Every Label on the form is treated as a key, because its Tag is read as a hex
				// address.
				if (l == null) continue;
				string x = (string) l.Tag;
				// The Tag text is converted to its number before lookup, so "100" is looked up as
				// 256.
				Coment c = GBL.Prj.ListComentCTTOUT.GetComent(Conv.CHexVal(x));
				if (c == null) {
					// With no comment, the label falls back to the hex address and its tooltip is
					// cleared.
					l.Text = x;
					toolTip1.SetToolTip(l, "");
				} else {
					l.Text      = c.Tag;
					l.ForeColor = Color.Blue;
					toolTip1.SetToolTip(l, c.Descr);
				}
			}
		}

		private void frmFR018_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode != Keys.Escape) return;
			this.Close();
		}

	}
}
