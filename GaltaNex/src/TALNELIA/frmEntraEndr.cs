/*
 * Small dialog that edits the address of an INA or OUTA instruction at a given position of a
 * ladder line. The constructor reads the instruction, gives the address box the instruction's
 * opcode and shows its current address. Return writes the new address through AltInstrINA or
 * AltInstrOUTA and closes, while Escape closes without writing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GaltaNex.LADDERDEFS;
using GaltaNex.LADDER;

namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Summary description for frmEntraEndr.
	/// </summary>
	public class frmEntraEndr : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblEndr;
		private TextEndrHexa txtEndr;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Instruction being edited; its OpCode selects which Alt method VerifFinaliza calls.
		/// </summary>
		private ObjInstr instr;
		private int posInstr;
		LinhaLadder linlad;

		public frmEntraEndr(LinhaLadder LinLad, int posInstr)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			InicializaFRM(LinLad, posInstr);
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
			this.lblEndr = new System.Windows.Forms.Label();
			this.txtEndr = new GaltaNex.TALNELIA.TextEndrHexa(this.components);
			this.SuspendLayout();
			// 
			// lblEndr
			// 
			this.lblEndr.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblEndr.Location = new System.Drawing.Point(16, 16);
			this.lblEndr.Name = "lblEndr";
			this.lblEndr.Size = new System.Drawing.Size(80, 20);
			this.lblEndr.TabIndex = 3;
			this.lblEndr.Text = "Endereço:";
			this.lblEndr.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtEndr
			// 
			this.txtEndr.fMostraLetra = false;
			this.txtEndr.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtEndr.Location = new System.Drawing.Point(40, 48);
			this.txtEndr.Name = "txtEndr";
			this.txtEndr.Opcode = LADDERDEFS.TOpCode.CTT;
			this.txtEndr.Size = new System.Drawing.Size(40, 21);
			this.txtEndr.TabIndex = 4;
			this.txtEndr.Text = "000";
			this.txtEndr.ValHex = ((int)(0));
			this.txtEndr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEndr_KeyDown);
			this.txtEndr.Leave += new System.EventHandler(this.txtEndr_Leave);
			this.txtEndr.Enter += new System.EventHandler(this.txtEndr_Enter);
			// 
			// frmEntraEndr
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(114, 93);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.txtEndr,
																		   this.lblEndr});
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.Name = "frmEntraEndr";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Entra Endereço";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmEntraEndr_KeyDown);
			this.Activated += new System.EventHandler(this.frmEntraEndr_Activated);
			this.ResumeLayout(false);

		}
		#endregion

		private void InicializaFRM(LinhaLadder LinLad, int posInstr)
		{
			this.linlad = LinLad;

			this.instr = (ObjInstr)linlad.GetInstr(posInstr);

			// Replaces the CTT opcode set by the designer with the edited instruction's own
			// opcode.
			txtEndr.Opcode = instr.OpCode; 

			switch (instr.OpCode)
			{
				case TOpCode.INA:
					Opc_INA opc_ina = (Opc_INA)instr;
					txtEndr.ValHex = opc_ina.Endr;
					break;

				case TOpCode.OUTA:
					Opc_OUTA opc_outa = (Opc_OUTA)instr;
					txtEndr.ValHex = opc_outa.Endr;
					break;

				// Any other opcode shows address 0, and VerifFinaliza then writes nothing for it.
				default:
					txtEndr.ValHex = 0;
					break;
			}

			this.posInstr = posInstr;
		}
	
		/// <summary>
		/// Updates only INA and OUTA instructions and reports no result, so the caller closes the
		/// dialog in every case.
		/// </summary>
		public void VerifFinaliza()
		{
			int endr = txtEndr.ValHex;
			switch(instr.OpCode)
			{
				case TOpCode.INA:
					GBL.Prj.Ladder.AltInstrINA(linlad, posInstr, endr);
					break;

				case TOpCode.OUTA:
					GBL.Prj.Ladder.AltInstrOUTA(linlad, posInstr, endr);
					break;
			}

		}

		private void frmEntraEndr_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case System.Windows.Forms.Keys.Escape:	// Cancela
					this.Close();
					break;
			}
		}


		private void txtEndr_Enter(object sender, System.EventArgs e)
		{
			// Caret starts at the beginning of the text, unlike frmDadosSaida, which starts it
			// after the first character.
			txtEndr.SelectionStart = 0;
		}

		private void txtEndr_Leave(object sender, System.EventArgs e)
		{
		}

		private void txtEndr_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				// Return saves and closes in one step.
				case System.Windows.Forms.Keys.Return:
					VerifFinaliza();
					this.Close();
					break;
			}
		}

		private void frmEntraEndr_Activated(object sender, System.EventArgs e)
		{
			// Records this dialog in GBL.frmOrig each time it is activated.
			GBL.frmOrig = this;
		}


	
	}
}
