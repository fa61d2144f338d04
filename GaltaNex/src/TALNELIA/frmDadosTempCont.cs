/*
 * Dialog that edits the timer/counter instruction at one position of a ladder line, along with the
 * tag and description comment tied to its address. InicializaFRM reads the Opc_TMRCTD and fills
 * the type options, address and preset. ProcComent loads the comment for whatever address is in
 * the field, both at start and whenever that field loses focus. Enter steps from field to field;
 * on the description field it runs VerifFinaliza, which validates, writes the instruction through
 * the project ladder and then saves the comment. Escape closes without saving.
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
	/// Entra dados do Temporizador/Contador: tipo, endereço, preset e comentário.
	/// </summary>
	public class frmDadosTempCont : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RadioButton opcTMRUP10;
		private System.Windows.Forms.RadioButton opcTMRDN10;
		private System.Windows.Forms.RadioButton opcTMRUP100;
		private System.Windows.Forms.RadioButton opcTMRDN100;
		private System.Windows.Forms.RadioButton opcCTDUP;
		private System.Windows.Forms.RadioButton opcCTDDN;
		private System.Windows.Forms.Label lblEndr;
		private TextEndrHexa txtEndr;
		private System.Windows.Forms.Label lblPreset;
		private System.Windows.Forms.TextBox txtPreset;
		private System.Windows.Forms.TextBox txtDescr;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtTag;
		private System.Windows.Forms.Label lblTag;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Index of the instruction inside linlad; it is handed back to AltInstrTMRCTD so the
		/// change lands on the same slot.
		/// </summary>
		private int pinstrtmr;
		private Opc_TMRCTD instrtmr;
		/// <summary>
		/// Comment found for the current address by the last ProcComent call, or null.
		/// VerifFinaliza edits it or, if null, creates one.
		/// </summary>
		private Coment coment;

		LinhaLadder linlad;  // Variavel de controle que guarda a referencia da linha Ladder

		public frmDadosTempCont(LinhaLadder LinLad, int posInstr, int nLinha)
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
		private RadioButton NovaOpcao(string texto, int x, int y, int tab)
		{
			RadioButton opc = new System.Windows.Forms.RadioButton();
			opc.Location = new System.Drawing.Point(x, y);
			opc.Size = new System.Drawing.Size(110, 20);
			opc.TabIndex = tab;
			opc.Text = texto;
			// All six type options share this handler, so Enter on any of them moves to the
			// address.
			opc.KeyDown += new System.Windows.Forms.KeyEventHandler(this.opcGeral_KeyDown);
			return opc;
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.opcTMRUP10 = NovaOpcao("TMRUP10", 12, 12, 0);
			this.opcTMRDN10 = NovaOpcao("TMRDN10", 12, 36, 1);
			this.opcTMRUP100 = NovaOpcao("TMRUP100", 130, 12, 2);
			this.opcTMRDN100 = NovaOpcao("TMRDN100", 130, 36, 3);
			this.opcCTDUP = NovaOpcao("CTDUP", 248, 12, 4);
			this.opcCTDDN = NovaOpcao("CTDDN", 248, 36, 5);
			this.lblEndr = new System.Windows.Forms.Label();
			this.txtEndr = new GaltaNex.TALNELIA.TextEndrHexa(this.components);
			this.lblPreset = new System.Windows.Forms.Label();
			this.txtPreset = new System.Windows.Forms.TextBox();
			this.txtDescr = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtTag = new System.Windows.Forms.TextBox();
			this.lblTag = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblEndr
			// 
			this.lblEndr.Location = new System.Drawing.Point(12, 68);
			this.lblEndr.Name = "lblEndr";
			this.lblEndr.Size = new System.Drawing.Size(72, 20);
			this.lblEndr.Text = "Endereço:";
			this.lblEndr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtEndr
			// 
			this.txtEndr.fMostraLetra = true;
			this.txtEndr.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtEndr.Location = new System.Drawing.Point(88, 68);
			this.txtEndr.Name = "txtEndr";
			this.txtEndr.Opcode = LADDERDEFS.TOpCode.TMRCTD;
			this.txtEndr.Size = new System.Drawing.Size(52, 22);
			this.txtEndr.TabIndex = 6;
			this.txtEndr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEndr_KeyDown);
			this.txtEndr.Leave += new System.EventHandler(this.txtEndr_Leave);
			// 
			// lblPreset
			// 
			this.lblPreset.Location = new System.Drawing.Point(160, 68);
			this.lblPreset.Name = "lblPreset";
			this.lblPreset.Size = new System.Drawing.Size(60, 20);
			this.lblPreset.Text = "Preset:";
			this.lblPreset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtPreset
			// 
			this.txtPreset.Location = new System.Drawing.Point(224, 68);
			this.txtPreset.MaxLength = 4;
			this.txtPreset.Name = "txtPreset";
			this.txtPreset.Size = new System.Drawing.Size(60, 21);
			this.txtPreset.TabIndex = 7;
			this.txtPreset.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPreset_KeyDown);
			// 
			// txtDescr
			// 
			this.txtDescr.Location = new System.Drawing.Point(87, 129);
			this.txtDescr.MaxLength = 50;
			this.txtDescr.Name = "txtDescr";
			this.txtDescr.Size = new System.Drawing.Size(388, 21);
			this.txtDescr.TabIndex = 9;
			this.txtDescr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDescr_KeyDown);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(11, 128);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(76, 16);
			this.label1.Text = "Descrição:";
			// 
			// txtTag
			// 
			this.txtTag.Location = new System.Drawing.Point(87, 101);
			this.txtTag.MaxLength = 6;
			this.txtTag.Name = "txtTag";
			this.txtTag.Size = new System.Drawing.Size(80, 21);
			this.txtTag.TabIndex = 8;
			this.txtTag.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTag_KeyDown);
			// 
			// lblTag
			// 
			this.lblTag.Location = new System.Drawing.Point(11, 100);
			this.lblTag.Name = "lblTag";
			this.lblTag.Size = new System.Drawing.Size(68, 16);
			this.lblTag.Text = "Tag:";
			// 
			// frmDadosTempCont
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.ClientSize = new System.Drawing.Size(486, 167);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.txtDescr,
																		   this.label1,
																		   this.txtTag,
																		   this.lblTag,
																		   this.txtPreset,
																		   this.lblPreset,
																		   this.txtEndr,
																		   this.lblEndr,
																		   this.opcTMRUP10,
																		   this.opcTMRDN10,
																		   this.opcTMRUP100,
																		   this.opcTMRDN100,
																		   this.opcCTDUP,
																		   this.opcCTDDN});
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDadosTempCont";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Dados do Temporizador/Contador";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDadosTempCont_KeyDown);
			this.Activated += new System.EventHandler(this.frmDadosTempCont_Activated);
			this.ResumeLayout(false);

		}
		#endregion

		private void InicializaFRM(LinhaLadder LinLad, int posInstr)
		{
			this.linlad = LinLad;
			this.pinstrtmr = posInstr;
			// Precondition: the instruction at posInstr must be an Opc_TMRCTD, or the cast throws
			// InvalidCastException.
			instrtmr = (Opc_TMRCTD)linlad.GetInstr(posInstr);

			opcTMRUP10.Checked = instrtmr.Tipo == TTmrCtd.TMRUP10;
			opcTMRDN10.Checked = instrtmr.Tipo == TTmrCtd.TMRDN10;
			opcTMRUP100.Checked = instrtmr.Tipo == TTmrCtd.TMRUP100;
			opcTMRDN100.Checked = instrtmr.Tipo == TTmrCtd.TMRDN100;
			opcCTDUP.Checked = instrtmr.Tipo == TTmrCtd.CTDUP;
			opcCTDDN.Checked = instrtmr.Tipo == TTmrCtd.CTDDN;

			txtEndr.ValHex = instrtmr.Endr;
			txtPreset.Text = instrtmr.Preset.ToString();

			ProcComent();
		}

		/// <summary>
		/// Carrega tag e descrição do endereço que está no campo.
		/// </summary>
		private void ProcComent()
		{
			// Because this runs again when the address field is left, the tag and description
			// shown, and the coment later saved, follow the typed address rather than the original
			// one. Any text already typed in them is replaced.
			coment = GBL.Prj.ListComentTMRCTD.GetComent(txtEndr.ValHex);
			if(coment != null)
			{
				txtTag.Text = coment.Tag;
				txtDescr.Text = coment.Descr;
			}
			else
			{
				txtTag.Text = "";
				txtDescr.Text = "";
			}
		}

		public bool VerifFinaliza()
		{
			//	Verifica a opcao escolhida
			TTmrCtd tipo = TTmrCtd.TMRUP100;
			// TMRUP100 is the default when none of the other options is checked.
			if(opcTMRUP10.Checked)
				tipo = TTmrCtd.TMRUP10;
			if(opcTMRDN10.Checked)
				tipo = TTmrCtd.TMRDN10;
			if(opcTMRDN100.Checked)
				tipo = TTmrCtd.TMRDN100;
			if(opcCTDUP.Checked)
				tipo = TTmrCtd.CTDUP;
			if(opcCTDDN.Checked)
				tipo = TTmrCtd.CTDDN;

			int endr = txtEndr.ValHex;
			//	-	Verifica se o endereco ja esta sendo usado por outro temporizador/contador
			int nlin, poslin;
			// Finding an instruction on this address is a conflict only when it is a different
			// instruction; keeping the instruction's own address passes.
			ObjInstr objExistente = GBL.Prj.Ladder.RefCrz.VerifInstrEndr_TMRCTD(GBL.Prj.Ladder, endr, -1, out nlin, out poslin);
			if(objExistente != null && objExistente != instrtmr)
			{
				MessageBox.Show(this, "Endereço já utilizado em outro temporizador/contador !", "Ladder", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				txtEndr.Focus();
				return false;
			}

			//	-	Preset de 0 a 9999 (BCD no PLC)
			int preset;
			// Parse failures, negatives and values above 9999 are rejected, so "abc" and "-1" fail
			// while "9999" passes. MaxLength 4 already limits the typed length.
			if(!int.TryParse(txtPreset.Text.Trim(), out preset) || preset < 0 || preset > 9999)
			{
				MessageBox.Show(this, "Preset Incorreto !", "Ladder", MessageBoxButtons.OK, MessageBoxIcon.Error);
				txtPreset.Focus();
				return false;
			}

			// The instruction is written before the comment is touched, and its Efetivo value is
			// passed through unchanged.
			GBL.Prj.Ladder.AltInstrTMRCTD(linlad, pinstrtmr, endr, tipo, preset, instrtmr.Efetivo);

			//	Adiciona o comentario
			string tag = txtTag.Text.Trim();
			string descr = txtDescr.Text.Trim();
			// A new comment is created only when tag or description is non-empty. An existing one
			// is overwritten, even with empty strings, and stays in the list.
			if(coment == null)
			{
				if(tag != "" || descr != "")
				{
					coment = new Coment(endr, tag, descr);
					GBL.Prj.ListComentTMRCTD.AddComent(coment);
				}
			}
			else
			{
				coment.Tag = tag;
				coment.Descr = descr;
			}
			return true;
		}

		private void frmDadosTempCont_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyPreview lets the form see Escape first; closing here skips VerifFinaliza, so
			// nothing is saved.
			if(e.KeyCode == System.Windows.Forms.Keys.Escape)	// Cancela
				this.Close();
		}

		private void opcGeral_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == System.Windows.Forms.Keys.Return)
				txtEndr.Focus();
		}

		private void txtEndr_Leave(object sender, System.EventArgs e)
		{
			ProcComent();
		}

		private void txtEndr_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == System.Windows.Forms.Keys.Return)
				txtPreset.Focus();
		}

		private void txtPreset_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == System.Windows.Forms.Keys.Return)
				txtTag.Focus();
		}

		private void txtTag_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == System.Windows.Forms.Keys.Return)
				txtDescr.Focus();
		}

		private void txtDescr_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == System.Windows.Forms.Keys.Return)
			{
				//	Confirma e finaliza
				if(VerifFinaliza())
					Close();
			}
		}

		private void frmDadosTempCont_Activated(object sender, System.EventArgs e)
		{
			GBL.frmOrig = this;
		}
	}
}
