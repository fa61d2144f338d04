/*
 * Shows a fixed background image with labels placed over it. Each Label's Tag holds a code;
 * PreencheLabels converts it with Conv.CHexVal and looks up a comment in ListComentCTTOUT. If one
 * is found, the label shows its tag in blue with the description as a tooltip; if not, it shows
 * the raw Tag text. Escape closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GaltaNex.UTIL;

namespace GaltaNex.TALNELIA {
	public class frmFR022 : Form {
		private ToolTip toolTip1;
		private Label label1;

		private IContainer components;

		public frmFR022() {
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
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmFR022));
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.White;
			this.label1.Location = new System.Drawing.Point(22, 26);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 10);
			this.label1.TabIndex = 1;
			this.label1.Tag = "128";
			this.label1.Text = "XXXXXX";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// frmFR022
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(291, 508);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1});
			this.Font = new System.Drawing.Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFR022";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Tags FR022";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmFR022_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion
		private void InicializaFRM () {
			GBL.Log.Msg = "Entrou em " + Text;
			PreencheLabels();
		}

		private void PreencheLabels() {
			Label l = label1;
			foreach (Control ctrl	in Controls) {
				Type t = ctrl.GetType();
				string s = t.Name;
				// The test compares the exact type name, so controls derived from Label do not
				// match and keep their designer text.
				switch (s) {
					case "Label":
						l = (Label) ctrl;
						// Every matched Label needs a string Tag, or this cast fails.
						string x = (string) l.Tag;
						int n = Conv.CHexVal(x);
						Coment c = GBL.Prj.ListComentCTTOUT.GetComent(n);
						if (c == null) {
							l.Text = x;
							toolTip1.SetToolTip(l, "");
						} else {
							l.Text      = c.Tag;
							l.ForeColor = Color.Blue;
							toolTip1.SetToolTip(l, c.Descr);
						}
						break;
				}
			}

		}

		private void frmFR022_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode != Keys.Escape) return;
			this.Close();
		}

	}
}
