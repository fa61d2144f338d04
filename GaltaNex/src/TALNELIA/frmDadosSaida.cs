/*
 * Dialog for editing one output instruction of a ladder line. It lets the user pick the output
 * kind (OUTP, OSET, ORST, MOND, MONU, FLIP) with radio options or letter keys, then enter an
 * address, plus a tag and description that are stored as that address's comment. The constructor
 * loads the current Opc_OUT at the given position and the comment for its address. Return moves
 * focus from option to address to tag to description, and Return on the description runs
 * VerifFinaliza. VerifFinaliza checks the address against other output instructions and the PLC's
 * internal range before writing the instruction and the comment.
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
	/// Summary description for frmDadosSaida.
	/// </summary>
	public class frmDadosSaida : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RadioButton opcFLIP;
		private System.Windows.Forms.RadioButton opcMOND;
		private System.Windows.Forms.RadioButton opcMONU;
		private System.Windows.Forms.RadioButton opcORST;
		private System.Windows.Forms.RadioButton opcOSET;
		private System.Windows.Forms.Label lblEndr;
		private System.Windows.Forms.RadioButton opcOUTP;
		private TextEndrHexa txtEndr;
		private System.Windows.Forms.TextBox txtDescr;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtTag;
		private System.Windows.Forms.Label lblTag;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Becomes true once focus leaves an option button. While it is true the form's letter
		/// shortcuts are ignored, so typing an address, tag or description does not change the
		/// chosen kind.
		/// </summary>
		private bool fendr;
		/// <summary>
		/// Position of the edited instruction within linlad, passed to AltInstrOUT on save.
		/// </summary>
		private int pinstrout;
		/// <summary>
		/// Comment found for the address last looked up by ProcComent, or null; VerifFinaliza
		/// updates it in place or adds a new one.
		/// </summary>
		private Coment coment;
		/// <summary>
		/// Number of the line being edited; an address already used by a plain OUT coil is accepted
		/// only when that instruction is on this same line.
		/// </summary>
		private int nlinha;

		LinhaLadder linlad;  // Variavel de controle que guarda a referencia da linha Ladder

		public frmDadosSaida(LinhaLadder LinLad, int posInstr, int nLinha)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			InicializaFRM(LinLad, posInstr, nLinha);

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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmDadosSaida));
			this.opcFLIP = new System.Windows.Forms.RadioButton();
			this.opcMOND = new System.Windows.Forms.RadioButton();
			this.opcMONU = new System.Windows.Forms.RadioButton();
			this.opcORST = new System.Windows.Forms.RadioButton();
			this.opcOSET = new System.Windows.Forms.RadioButton();
			this.lblEndr = new System.Windows.Forms.Label();
			this.opcOUTP = new System.Windows.Forms.RadioButton();
			this.txtEndr = new GaltaNex.TALNELIA.TextEndrHexa(this.components);
			this.txtDescr = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtTag = new System.Windows.Forms.TextBox();
			this.lblTag = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// opcFLIP
			// 
			this.opcFLIP.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.opcFLIP.Image = ((System.Drawing.Image)(resources.GetObject("opcFLIP.Image")));
			this.opcFLIP.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.opcFLIP.Location = new System.Drawing.Point(296, 12);
			this.opcFLIP.Name = "opcFLIP";
			this.opcFLIP.Size = new System.Drawing.Size(78, 20);
			this.opcFLIP.TabIndex = 13;
			this.opcFLIP.Text = "FLIP";
			this.opcFLIP.Enter += new System.EventHandler(this.opcGeral_Enter);
			this.opcFLIP.KeyDown += new System.Windows.Forms.KeyEventHandler(this.opcGeral_KeyDown);
			this.opcFLIP.Leave += new System.EventHandler(this.opcGeral_Leave);
			// 
			// opcMOND
			// 
			this.opcMOND.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.opcMOND.Image = ((System.Drawing.Image)(resources.GetObject("opcMOND.Image")));
			this.opcMOND.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.opcMOND.Location = new System.Drawing.Point(208, 36);
			this.opcMOND.Name = "opcMOND";
			this.opcMOND.Size = new System.Drawing.Size(78, 20);
			this.opcMOND.TabIndex = 12;
			this.opcMOND.Text = "MOND";
			this.opcMOND.Enter += new System.EventHandler(this.opcGeral_Enter);
			this.opcMOND.KeyDown += new System.Windows.Forms.KeyEventHandler(this.opcGeral_KeyDown);
			this.opcMOND.Leave += new System.EventHandler(this.opcGeral_Leave);
			// 
			// opcMONU
			// 
			this.opcMONU.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.opcMONU.Image = ((System.Drawing.Image)(resources.GetObject("opcMONU.Image")));
			this.opcMONU.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.opcMONU.Location = new System.Drawing.Point(208, 12);
			this.opcMONU.Name = "opcMONU";
			this.opcMONU.Size = new System.Drawing.Size(78, 20);
			this.opcMONU.TabIndex = 11;
			this.opcMONU.Text = "MONU";
			this.opcMONU.Enter += new System.EventHandler(this.opcGeral_Enter);
			this.opcMONU.KeyDown += new System.Windows.Forms.KeyEventHandler(this.opcGeral_KeyDown);
			this.opcMONU.Leave += new System.EventHandler(this.opcGeral_Leave);
			// 
			// opcORST
			// 
			this.opcORST.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.opcORST.Image = ((System.Drawing.Image)(resources.GetObject("opcORST.Image")));
			this.opcORST.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.opcORST.Location = new System.Drawing.Point(120, 36);
			this.opcORST.Name = "opcORST";
			this.opcORST.Size = new System.Drawing.Size(78, 20);
			this.opcORST.TabIndex = 10;
			this.opcORST.Text = "RST";
			this.opcORST.Enter += new System.EventHandler(this.opcGeral_Enter);
			this.opcORST.KeyDown += new System.Windows.Forms.KeyEventHandler(this.opcGeral_KeyDown);
			this.opcORST.Leave += new System.EventHandler(this.opcGeral_Leave);
			// 
			// opcOSET
			// 
			this.opcOSET.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.opcOSET.Image = ((System.Drawing.Image)(resources.GetObject("opcOSET.Image")));
			this.opcOSET.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.opcOSET.Location = new System.Drawing.Point(120, 12);
			this.opcOSET.Name = "opcOSET";
			this.opcOSET.Size = new System.Drawing.Size(78, 20);
			this.opcOSET.TabIndex = 9;
			this.opcOSET.Text = "SET";
			this.opcOSET.Enter += new System.EventHandler(this.opcGeral_Enter);
			this.opcOSET.KeyDown += new System.Windows.Forms.KeyEventHandler(this.opcGeral_KeyDown);
			this.opcOSET.Leave += new System.EventHandler(this.opcGeral_Leave);
			// 
			// lblEndr
			// 
			this.lblEndr.Location = new System.Drawing.Point(12, 68);
			this.lblEndr.Name = "lblEndr";
			this.lblEndr.Size = new System.Drawing.Size(72, 20);
			this.lblEndr.TabIndex = 14;
			this.lblEndr.Text = "Endereço:";
			this.lblEndr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// opcOUTP
			// 
			this.opcOUTP.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.opcOUTP.Image = ((System.Drawing.Image)(resources.GetObject("opcOUTP.Image")));
			this.opcOUTP.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.opcOUTP.Location = new System.Drawing.Point(32, 12);
			this.opcOUTP.Name = "opcOUTP";
			this.opcOUTP.Size = new System.Drawing.Size(78, 20);
			this.opcOUTP.TabIndex = 8;
			this.opcOUTP.Text = "OUT";
			this.opcOUTP.Enter += new System.EventHandler(this.opcGeral_Enter);
			this.opcOUTP.KeyDown += new System.Windows.Forms.KeyEventHandler(this.opcGeral_KeyDown);
			this.opcOUTP.Leave += new System.EventHandler(this.opcGeral_Leave);
			// 
			// txtEndr
			// 
			this.txtEndr.fMostraLetra = true;
			this.txtEndr.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtEndr.Location = new System.Drawing.Point(88, 68);
			this.txtEndr.Name = "txtEndr";
			this.txtEndr.Opcode = LADDERDEFS.TOpCode.OUT;
			this.txtEndr.Size = new System.Drawing.Size(52, 22);
			this.txtEndr.TabIndex = 15;
			this.txtEndr.Text = "?000";
			this.txtEndr.ValHex = ((int)(0));
			this.txtEndr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEndr_KeyDown);
			this.txtEndr.Leave += new System.EventHandler(this.txtEndr_Leave);
			this.txtEndr.Enter += new System.EventHandler(this.txtEndr_Enter);
			// 
			// txtDescr
			// 
			this.txtDescr.Location = new System.Drawing.Point(87, 129);
			this.txtDescr.MaxLength = 50;
			this.txtDescr.Name = "txtDescr";
			this.txtDescr.Size = new System.Drawing.Size(388, 21);
			this.txtDescr.TabIndex = 19;
			this.txtDescr.Text = "";
			this.txtDescr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDescr_KeyDown);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(11, 128);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(76, 16);
			this.label1.TabIndex = 18;
			this.label1.Text = "Descrição:";
			// 
			// txtTag
			// 
			this.txtTag.Location = new System.Drawing.Point(87, 101);
			this.txtTag.MaxLength = 6;
			this.txtTag.Name = "txtTag";
			this.txtTag.Size = new System.Drawing.Size(80, 21);
			this.txtTag.TabIndex = 17;
			this.txtTag.Text = "";
			this.txtTag.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTag_KeyDown);
			// 
			// lblTag
			// 
			this.lblTag.Location = new System.Drawing.Point(11, 100);
			this.lblTag.Name = "lblTag";
			this.lblTag.Size = new System.Drawing.Size(68, 16);
			this.lblTag.TabIndex = 16;
			this.lblTag.Text = "Tag:";
			// 
			// frmDadosSaida
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.ClientSize = new System.Drawing.Size(486, 167);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.txtDescr,
																		   this.label1,
																		   this.txtTag,
																		   this.lblTag,
																		   this.txtEndr,
																		   this.opcFLIP,
																		   this.opcMOND,
																		   this.opcMONU,
																		   this.opcORST,
																		   this.opcOSET,
																		   this.lblEndr,
																		   this.opcOUTP});
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDadosSaida";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Entra Dados Saída";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDadosSaida_KeyDown);
			this.Activated += new System.EventHandler(this.frmDadosSaida_Activated);
			this.ResumeLayout(false);

		}
		#endregion

		private void InicializaFRM(LinhaLadder LinLad, int posInstr, int nLinha)
		{
			nlinha = nLinha;

			this.linlad = LinLad;

			// The cast assumes the instruction at posInstr is an Opc_OUT; any other type throws
			// InvalidCastException.
			Opc_OUT objinst = (Opc_OUT)linlad.GetInstr(posInstr);

			// Clears all options first so only the one matching objinst.Tipo ends up checked; a
			// Tipo outside the six cases leaves none checked.
			LimpaOpcoes();
			switch(objinst.Tipo)
			{
				case TTipoOUT.OUTP:
					opcOUTP.Checked = true;
					opcOUTP.Focus();
					break;

				case TTipoOUT.OSET:
					opcOSET.Checked = true;
					opcOSET.Focus();
					break;

				case TTipoOUT.ORST:
					opcORST.Checked = true;
					opcORST.Focus();
					break;

				case TTipoOUT.MOND:
					opcMOND.Checked = true;
					opcMOND.Focus();
					break;

				case TTipoOUT.MONU:
					opcMONU.Checked = true;
					opcMONU.Focus();
					break;

				case TTipoOUT.FLIP:
					opcFLIP.Checked = true;
					opcFLIP.Focus();
					break;
			}
			txtEndr.ValHex = objinst.Endr;
			this.pinstrout = posInstr;

			// Loads tag and description for the address just set.
			ProcComent();

			// Starts with the letter shortcuts enabled.
			fendr = false;
		}
		private void ProcComent()
		{
			// Looks up the comment for the current address; an address with no comment empties
			// both fields, so text shown for a previous address is not saved under the new one.
			coment = GBL.Prj.ListComentCTTOUT.GetComent(txtEndr.ValHex);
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

		private void LimpaOpcoes()
		{
			opcOUTP.Checked = false;
			opcOSET.Checked = false;
			opcORST.Checked = false;
			opcMOND.Checked = false;
			opcMONU.Checked = false;
			opcFLIP.Checked = false;
		}
	
		public bool VerifFinaliza()
		{
			//	Verifica a opcao escolhida
			TTipoOUT tiposOUT = TTipoOUT.OUTP;

			// The checks run in this order and the last checked option wins; with none checked the
			// kind stays OUTP.
			if(opcOUTP.Checked)
				tiposOUT = TTipoOUT.OUTP;
			if(opcOSET.Checked)
				tiposOUT = TTipoOUT.OSET;
			if(opcORST.Checked)
				tiposOUT = TTipoOUT.ORST;
			if(opcMOND.Checked)
				tiposOUT = TTipoOUT.MOND;
			if(opcMONU.Checked)
				tiposOUT = TTipoOUT.MONU;
			if(opcFLIP.Checked)
				tiposOUT = TTipoOUT.FLIP;

			int endrOUT = txtEndr.ValHex;
			//	Aqui efetua as verificacoes sobre o endereco digitado
			//	-	Verifica se o endereco ja esta sendo usado
			int nLinhaExistente;
			// Returns an instruction already using this address and the line it is on, or null
			// when the address is free.
			ObjInstr objExistente = GBL.Prj.Ladder.RefCrz.VerifInstrEndr_CTTOUT(GBL.Prj.Ladder, endrOUT, out nLinhaExistente);

			bool fOK = false;

			if(objExistente == null)
			{
				//	O endereco esta livre
				fOK = true;
			}
			else
			{
				//	O endereco ja esta usado em outra instrucao, entao
				//	considera os diferentes casos
				switch(tiposOUT)
				{
					// For these kinds, an existing OUT is accepted only on the same line and an
					// existing CTT always; any other opcode leaves fOK false.
					case TTipoOUT.OUTP:
					case TTipoOUT.MONU:
					case TTipoOUT.MOND:
					case TTipoOUT.FLIP:

						switch(objExistente.OpCode)
						{
							case TOpCode.OUT:
								if(nLinhaExistente == this.nlinha)
								{
									fOK = true;
								}
								break;

							case TOpCode.CTT:
								fOK = true;
								break;
						}
						break;

					case TTipoOUT.OSET:
					case TTipoOUT.ORST:
						switch(objExistente.OpCode)
						{
							case TOpCode.OUT:
								Opc_OUT objExistente_out = (Opc_OUT)objExistente;
								switch(objExistente_out.Tipo)
								{
									case TTipoOUT.OUTP:
									case TTipoOUT.MONU:
									case TTipoOUT.MOND:
									case TTipoOUT.FLIP:
										fOK = (nLinhaExistente == this.nlinha);	// da erro de endereco ja em uso em outra linha
										break;
									case TTipoOUT.OSET:
									case TTipoOUT.ORST:
										fOK = true;
										break;
								}
								break;
							case TOpCode.CTT:
								fOK = true;
								break;
						}
						break;
				}
			}

			//	Adiciona a instrucao
			if(fOK)
			{
				// Addresses above INTERNO_Fim are rejected even when the conflict check passed.
				if(endrOUT <= GBL.Prj.CfgPLC.INTERNO_Fim)
				{
					GBL.Prj.Ladder.AltInstrOUT(linlad, pinstrout, endrOUT, tiposOUT);

					//	Adiciona o comentario
					//	-	Verifica se o endereco ja existe
					string tag = txtTag.Text.Trim();
					string descr = txtDescr.Text.Trim();
					// With no comment for the address, a new one is created only if the trimmed
					// tag or description is non-empty; an existing comment is overwritten, even
					// with empty text.
					if(coment == null)
					{
						if(tag != "" || descr != "")
						{
							coment = new Coment(endrOUT, tag, descr);
							GBL.Prj.ListComentCTTOUT.AddComent(coment);
						}
					}
					else
					{
						coment.Tag = tag;
						coment.Descr = descr;
					}
				}
				else
				{
					MessageBox.Show(this, "Endereço Incorreto !", "Ladder", MessageBoxButtons.OK, MessageBoxIcon.Error);
					txtEndr.Focus();
					return false;
				}
			}
			else
			{
				MessageBox.Show(this, "Endereço já utilizado em outra instrução de saída !", "Ladder", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				txtEndr.Focus();
				return false;
			}
			// True tells the caller the instruction and comment were written; on false the dialog
			// stays open with focus on the address.
			return true;
		}

		/// <summary>
		/// KeyPreview is on, so these keys reach the form before the focused control. Escape closes
		/// without saving; O, S, R, D, U and F select an output kind only while fendr is false.
		/// </summary>
		private void frmDadosSaida_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case System.Windows.Forms.Keys.Escape:	// Cancela
					this.Close();
					break;

				case System.Windows.Forms.Keys.O:		// OUT
					if(!fendr)
					{
						LimpaOpcoes();
						opcOUTP.Checked = true;
						opcOUTP.Focus();
					}
					break;

				case System.Windows.Forms.Keys.S:		// OSET
					if(!fendr)
					{
						LimpaOpcoes();
						opcOSET.Checked = true;
						opcOSET.Focus();
					}
					break;

				case Keys.R:		// ORST
					if(!fendr)
					{
						LimpaOpcoes();
						opcORST.Checked = true;
						opcORST.Focus();
					}
					break;

				case Keys.D:		// MOND
					if(!fendr)
					{
						LimpaOpcoes();
						opcMOND.Checked = true;
						opcMOND.Focus();
					}
					break;

				case Keys.U:		// MONU
					if(!fendr)
					{
						LimpaOpcoes();
						opcMONU.Checked = true;
						opcMONU.Focus();
					}
					break;

				case Keys.F:		// FLIP
					if(!fendr)
					{
						LimpaOpcoes();
						opcFLIP.Checked = true;
						opcFLIP.Focus();
					}
					break;

				// E, P, Q and T are caught here but take no action.
				case Keys.E:
					//	Memoria especial Ex: M00 e M10
					break;

				case Keys.P:
					//	Contador Rapido
					break;

				case Keys.Q:
					//	Fila
					break;

				case Keys.T:
					//	Temporizador
					break;

			}
		}

		/// <summary>
		/// Return on any option moves on to the address field.
		/// </summary>
		private void opcGeral_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case System.Windows.Forms.Keys.Return:
					txtEndr.Focus();
					break;
			}
		}

		private void opcGeral_Enter(object sender, System.EventArgs e)
		{
			fendr = false;
		}

		private void opcGeral_Leave(object sender, System.EventArgs e)
		{
			fendr = true;
		}

		private void txtEndr_Enter(object sender, System.EventArgs e)
		{
			// Places the caret after the first character of the address text.
			txtEndr.SelectionStart = 1;
		}

		private void txtEndr_Leave(object sender, System.EventArgs e)
		{
			// Reloads tag and description whenever focus leaves the address, so they follow the
			// address that was typed.
			ProcComent();
		}

		private void txtEndr_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case System.Windows.Forms.Keys.Return:
					txtTag.Focus();
					break;
			}
		}

		private void txtTag_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case System.Windows.Forms.Keys.Return:
					txtDescr.Focus();
					break;
			}
		}

		private void txtDescr_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				// Closes only when VerifFinaliza accepted and saved the data; otherwise it has
				// already shown an error and moved focus to the address.
				case System.Windows.Forms.Keys.Return:
					//	Confirma e finaliza
					if(VerifFinaliza())
						Close();
					break;
			}
		}

		private void frmDadosSaida_Activated(object sender, System.EventArgs e)
		{
			// Records this dialog in GBL.frmOrig each time it is activated.
			GBL.frmOrig = this;
		}
	
	}
}
