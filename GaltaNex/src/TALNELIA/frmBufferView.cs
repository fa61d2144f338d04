/*
 * Shows the shared project buffer GBL.Prj.Buffer as a hex dump of one 256-byte page: 16 rows of 16
 * bytes starting at endr_base. InicializaFRM clears the buffer and refills it from the project
 * only when GBL.Prj.fOK is set. It then shows the program, HMI and network byte counts and draws
 * the first page with Preenche. Paging keys and the address box move endr_base and redraw. The
 * open button rebuilds the buffer from a chosen file, Alt+S saves it under the project name, and
 * the send button opens frmLoad with the ModBus checkbox state.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GaltaNex.UTIL;
using GaltaNex.LADDERDEFS;

namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Summary description for Buffer_View.
	/// </summary>
	public class frmBufferView : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button cmdSalva;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imgBotao;
		private System.Windows.Forms.TextBox txtBuffer;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtEndr;
		private System.Windows.Forms.Button cmdArquivo;
		private System.Windows.Forms.Button cmdEnviaPrj;
		private System.Windows.Forms.Label lblSNumBytesProg;
		private System.Windows.Forms.Label lblSNumBytesIHM;
		private System.Windows.Forms.Label lblNumBytesProg;
		private System.Windows.Forms.Label lblNumBytesIHM;
		private System.Windows.Forms.OpenFileDialog ofArquivo;

		/// <summary>
		/// Offset into Buff of the first byte shown; each redraw shows 256 bytes from here.
		/// </summary>
		private int endr_base;
		private System.Windows.Forms.CheckBox opcModBus;
		private System.Windows.Forms.Label lblNumBytesCommRede;
		private System.Windows.Forms.Label label4;

		public frmBufferView()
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBufferView));
			this.cmdSalva = new System.Windows.Forms.Button();
			this.imgBotao = new System.Windows.Forms.ImageList(this.components);
			this.txtBuffer = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtEndr = new System.Windows.Forms.TextBox();
			this.lblSNumBytesProg = new System.Windows.Forms.Label();
			this.lblSNumBytesIHM = new System.Windows.Forms.Label();
			this.cmdArquivo = new System.Windows.Forms.Button();
			this.cmdEnviaPrj = new System.Windows.Forms.Button();
			this.lblNumBytesProg = new System.Windows.Forms.Label();
			this.lblNumBytesIHM = new System.Windows.Forms.Label();
			this.ofArquivo = new System.Windows.Forms.OpenFileDialog();
			this.opcModBus = new System.Windows.Forms.CheckBox();
			this.lblNumBytesCommRede = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// cmdSalva
			// 
			this.cmdSalva.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdSalva.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.cmdSalva.ImageIndex = 0;
			this.cmdSalva.ImageList = this.imgBotao;
			this.cmdSalva.Location = new System.Drawing.Point(324, 300);
			this.cmdSalva.Name = "cmdSalva";
			this.cmdSalva.Size = new System.Drawing.Size(68, 52);
			this.cmdSalva.TabIndex = 4;
			this.cmdSalva.Text = "Ctr+S Salva";
			this.cmdSalva.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdSalva.Click += new System.EventHandler(this.cmdSalva_Click);
			// 
			// imgBotao
			// 
			this.imgBotao.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgBotao.ImageStream")));
			this.imgBotao.TransparentColor = System.Drawing.Color.Transparent;
			this.imgBotao.Images.SetKeyName(0, "");
			// 
			// txtBuffer
			// 
			this.txtBuffer.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtBuffer.Location = new System.Drawing.Point(21, 24);
			this.txtBuffer.Multiline = true;
			this.txtBuffer.Name = "txtBuffer";
			this.txtBuffer.ReadOnly = true;
			this.txtBuffer.Size = new System.Drawing.Size(579, 270);
			this.txtBuffer.TabIndex = 3;
			this.txtBuffer.Text = "00 00";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(24, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(576, 16);
			this.label1.TabIndex = 5;
			this.label1.Text = "ENDR   00 01 02 03 04 05 06 07 08 09 0A 0B 0C 0D 0E 0F";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(216, 304);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(108, 20);
			this.label2.TabIndex = 6;
			this.label2.Text = "Endereço(Hex):";
			// 
			// txtEndr
			// 
			this.txtEndr.Location = new System.Drawing.Point(244, 324);
			this.txtEndr.MaxLength = 4;
			this.txtEndr.Name = "txtEndr";
			this.txtEndr.Size = new System.Drawing.Size(40, 21);
			this.txtEndr.TabIndex = 7;
			this.txtEndr.Text = "0000";
			this.txtEndr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEndr_KeyDown);
			// 
			// lblSNumBytesProg
			// 
			this.lblSNumBytesProg.Location = new System.Drawing.Point(24, 307);
			this.lblSNumBytesProg.Name = "lblSNumBytesProg";
			this.lblSNumBytesProg.Size = new System.Drawing.Size(119, 16);
			this.lblSNumBytesProg.TabIndex = 8;
			this.lblSNumBytesProg.Text = "Num. Bytes Prog: ";
			this.lblSNumBytesProg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSNumBytesIHM
			// 
			this.lblSNumBytesIHM.Location = new System.Drawing.Point(24, 328);
			this.lblSNumBytesIHM.Name = "lblSNumBytesIHM";
			this.lblSNumBytesIHM.Size = new System.Drawing.Size(116, 16);
			this.lblSNumBytesIHM.TabIndex = 9;
			this.lblSNumBytesIHM.Text = "Num. Bytes IHM: ";
			this.lblSNumBytesIHM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmdArquivo
			// 
			this.cmdArquivo.Image = ((System.Drawing.Image)(resources.GetObject("cmdArquivo.Image")));
			this.cmdArquivo.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.cmdArquivo.Location = new System.Drawing.Point(396, 300);
			this.cmdArquivo.Name = "cmdArquivo";
			this.cmdArquivo.Size = new System.Drawing.Size(64, 52);
			this.cmdArquivo.TabIndex = 10;
			this.cmdArquivo.Text = "Ctr+A Abre";
			this.cmdArquivo.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdArquivo.Click += new System.EventHandler(this.cmdArquivo_Click);
			// 
			// cmdEnviaPrj
			// 
			this.cmdEnviaPrj.Image = ((System.Drawing.Image)(resources.GetObject("cmdEnviaPrj.Image")));
			this.cmdEnviaPrj.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.cmdEnviaPrj.Location = new System.Drawing.Point(464, 300);
			this.cmdEnviaPrj.Name = "cmdEnviaPrj";
			this.cmdEnviaPrj.Size = new System.Drawing.Size(64, 52);
			this.cmdEnviaPrj.TabIndex = 11;
			this.cmdEnviaPrj.Text = "Ctr+E Envia";
			this.cmdEnviaPrj.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdEnviaPrj.Click += new System.EventHandler(this.cmdEnviaPrj_Click);
			// 
			// lblNumBytesProg
			// 
			this.lblNumBytesProg.BackColor = System.Drawing.Color.Aqua;
			this.lblNumBytesProg.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblNumBytesProg.Location = new System.Drawing.Point(140, 307);
			this.lblNumBytesProg.Name = "lblNumBytesProg";
			this.lblNumBytesProg.Size = new System.Drawing.Size(52, 20);
			this.lblNumBytesProg.TabIndex = 12;
			this.lblNumBytesProg.Text = "00000";
			this.lblNumBytesProg.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblNumBytesIHM
			// 
			this.lblNumBytesIHM.BackColor = System.Drawing.Color.Aqua;
			this.lblNumBytesIHM.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblNumBytesIHM.Location = new System.Drawing.Point(140, 328);
			this.lblNumBytesIHM.Name = "lblNumBytesIHM";
			this.lblNumBytesIHM.Size = new System.Drawing.Size(52, 20);
			this.lblNumBytesIHM.TabIndex = 13;
			this.lblNumBytesIHM.Text = "00000";
			this.lblNumBytesIHM.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// opcModBus
			// 
			this.opcModBus.Checked = true;
			this.opcModBus.CheckState = System.Windows.Forms.CheckState.Checked;
			this.opcModBus.Location = new System.Drawing.Point(532, 304);
			this.opcModBus.Name = "opcModBus";
			this.opcModBus.Size = new System.Drawing.Size(80, 16);
			this.opcModBus.TabIndex = 14;
			this.opcModBus.Text = "ModBus";
			// 
			// lblNumBytesCommRede
			// 
			this.lblNumBytesCommRede.BackColor = System.Drawing.Color.Aqua;
			this.lblNumBytesCommRede.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblNumBytesCommRede.Location = new System.Drawing.Point(140, 349);
			this.lblNumBytesCommRede.Name = "lblNumBytesCommRede";
			this.lblNumBytesCommRede.Size = new System.Drawing.Size(52, 20);
			this.lblNumBytesCommRede.TabIndex = 16;
			this.lblNumBytesCommRede.Text = "00000";
			this.lblNumBytesCommRede.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(24, 349);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(116, 16);
			this.label4.TabIndex = 15;
			this.label4.Text = "Num. Bytes RDE: ";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// frmBufferView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.ClientSize = new System.Drawing.Size(622, 377);
			this.Controls.Add(this.lblNumBytesCommRede);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.opcModBus);
			this.Controls.Add(this.lblNumBytesIHM);
			this.Controls.Add(this.lblNumBytesProg);
			this.Controls.Add(this.cmdEnviaPrj);
			this.Controls.Add(this.cmdArquivo);
			this.Controls.Add(this.lblSNumBytesIHM);
			this.Controls.Add(this.lblSNumBytesProg);
			this.Controls.Add(this.txtEndr);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtBuffer);
			this.Controls.Add(this.cmdSalva);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmBufferView";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Visualiza Buffer de Instruções";
			this.Activated += new System.EventHandler(this.frmBufferView_Activated);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmBufferView_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		public void InicializaFRM()
		{
			GBL.Prj.Buffer.Limpa();
			if (GBL.Prj.fOK)
				GBL.Prj.Buffer.Preenche();
			lblNumBytesProg.Text = GBL.Prj.Buffer.NumBytesProg.ToString();
			lblNumBytesIHM.Text = GBL.Prj.Buffer.NumBytesIHM.ToString();
			lblNumBytesCommRede.Text = GBL.Prj.Buffer.NumBytesCommRede.ToString();

			endr_base = 0;
			Preenche();
		}

		private void Preenche()
		{
			txtBuffer.Text = "";
			// GetByte reads sequentially from Pos, so the buffer must be positioned before the 256
			// reads below.
			GBL.Prj.Buffer.Pos = endr_base;
			for(int i = 0; i < 256; i+= 0x10)
			{
				// The row label is the model's EndrProg plus the buffer offset; i steps 0x00, 0x10
				// up to 0xF0, giving 16 rows.
				txtBuffer.Text = txtBuffer.Text + Conv.CHex(GBL.Prj.Cpu.Modelo.EndrProg + endr_base + i).Substring(4) + "   ";
				for(int j = 0; j <= 0xF; j++)
				{
					txtBuffer.Text = txtBuffer.Text + Conv.CHex(GBL.Prj.Buffer.GetByte()) + " ";
				}
				// No line break follows the last row (i = 0xF0), so the text ends on its final
				// byte.
				if (i < 0xF0)
					txtBuffer.Text += "\r\n";
			}
		}

		private void cmdSalva_Click(object sender, System.EventArgs e)
		{
			GBL.Prj.Buffer.SalvaArq(GBL.Prj.Nome);
		}

		private void frmBufferView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.Alt)
			{
				switch(e.KeyCode)
				{
					case Keys.S:
						cmdSalva_Click(cmdSalva , new System.EventArgs());
						break;
				}
				return;
			}

			if (e.Control)
			{
				switch(e.KeyCode)
				{
					case Keys.A:
						cmdArquivo_Click(sender , new System.EventArgs());
						break;
					case Keys.Escape:
						this.Close();
						break;
					case Keys.End: case Keys.Next:
						// Jumps to the last full page; with a 4096-byte buffer, endr_base becomes
						// 3840 (0xF00).
						if (endr_base < GBL.Prj.Buffer.Buff.Length - 256)
						{
							endr_base = GBL.Prj.Buffer.Buff.Length - 256;
							Preenche();
						}
						break;
					case Keys.Home: case Keys.Prior:
						if (endr_base > 0)
						{
							endr_base = 0;
							Preenche();
						}
						break;
				}
				return;
			}

			switch(e.KeyCode)
			{
				case Keys.Escape:
					this.Close();
					break;
				case Keys.Prior:
					if (endr_base >= 256)
					{
						endr_base -= 256;
						Preenche();
					}
					break;
				case Keys.Next:
					if (endr_base < GBL.Prj.Buffer.Buff.Length - 256)
					{
						endr_base += 256;
						Preenche();
					}
					break;
				case Keys.Up:
					if (endr_base >= 16)
					{
						endr_base -= 16;
						Preenche();
					}
					break;
				case Keys.Right:
				{
					return;
				}
				case Keys.Down:
					if (endr_base < GBL.Prj.Buffer.Buff.Length - 256)
					{
						endr_base += 16;
						Preenche();
					}
					break;
			}
		}

		private void txtEndr_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				int ld = Conv.CHexVal(txtEndr.Text.Trim());
				// Clearing the low four bits aligns the address to a 16-byte row and keeps it
				// within 16 bits, so typing 1234 gives 0x1230. Addresses past the last full page
				// are ignored.
				ld &= 0xFFF0;
				if (ld <= GBL.Prj.Buffer.Buff.Length - 256)
				{
					endr_base = ld;
					Preenche();
				}
			}
		}

		private void cmdArquivo_Click(object sender, System.EventArgs e)
		{
			DialogResult dr = ofArquivo.ShowDialog();
			if (dr == DialogResult.OK)
			{
				string nome = ofArquivo.FileName;
				GBL.Prj.Buffer.MontaBufferArq(nome);
				// After a file load, the program count is taken from the last filled address and
				// the HMI count is shown as zero.
				lblNumBytesProg.Text = (GBL.Prj.Buffer.EndrLast + 1).ToString();
				lblNumBytesIHM.Text = "0";
				Preenche();
			}
		}

		private void cmdEnviaPrj_Click(object sender, System.EventArgs e)
		{
			frmLoad frml = new frmLoad(opcModBus.Checked);
			frml.ShowDialog(this);
		}

		private void frmBufferView_Activated(object sender, System.EventArgs e)
		{
			// Registers this form as GBL.frmOrig whenever it becomes active.
			GBL.frmOrig = this;
		}
	}
}
