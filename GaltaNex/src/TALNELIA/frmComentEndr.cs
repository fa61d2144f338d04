/*
 * Edits the tag and description attached to addresses of several kinds, one kind per tab, each
 * kept in its own list on GBL.Prj. The selected tab's Tag picks the list, the opcode and the
 * prefix length (VerifSelTabComent). The list view is rebuilt from that list. A selected row or F2
 * fills the entry fields, which AtualizaComentario writes back when Enter is pressed in the
 * comment box. fnovo and fedit record whether the fields hold a new comment or a selected one, and
 * key handling and saving branch on them. The contacts list can be imported from and exported to
 * CSV, and on closing each changed list is sorted.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using GaltaNex.UTIL;
using GaltaNex.COMMDRIVER;
using GaltaNex.LADDER;
using GaltaNex.LADDERDEFS;
using GaltaNex.TALNELIA;

namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Summary description for frmComentEndr.
	/// </summary>
	internal class frmComentEndr : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button cmdNovo;
		private System.Windows.Forms.ColumnHeader ColumnHeader10;
		private System.Windows.Forms.Label lblComent;
		private System.Windows.Forms.Label lblTag;
		private System.Windows.Forms.Label lblEndr;
		private System.Windows.Forms.ListView lstComentarios;
		private System.Windows.Forms.ColumnHeader ColumnHeader1;
		private System.Windows.Forms.ColumnHeader ColumnHeader2;
		private System.Windows.Forms.ColumnHeader ColumnHeader3;
		private System.Windows.Forms.ColumnHeader ColumnHeader11;
		private System.Windows.Forms.TabControl tabComents;
		private System.Windows.Forms.TabPage tabCTTOUT;
		private System.Windows.Forms.TabPage tabOUTA;
		private System.Windows.Forms.TabPage tabINA;
		private System.Windows.Forms.TabPage tabSEL;
		private System.Windows.Forms.TabPage tabTMRCTD;
		private System.Windows.Forms.ColumnHeader ColumnHeader12;
		private System.Windows.Forms.TextBox txtTag;
		private System.Windows.Forms.Button cmdCancela;
		private System.Windows.Forms.Button cmdRemove;
		private System.Windows.Forms.TextBox txtComent;
		/// <summary>
		/// Address box for every kind but COMWW; its Opcode is set to the tab's opcode, and its
		/// value is read and written as a number through ValHex.
		/// </summary>
		private TextEndrHexa txtEndr;
		private System.Windows.Forms.Button cmdImportar;
		private System.Windows.Forms.OpenFileDialog ImportarArq;
		private System.Windows.Forms.SaveFileDialog ExportarArq;
		private System.Windows.Forms.Button cmdExportar;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		//atributos
		private ListComentarios ListComentAtual;
		/// <summary>
		/// fnovo is set while the fields hold a new comment, fedit while they hold a selected one;
		/// InitCampos clears both.
		/// </summary>
		private bool fnovo = false;
		private bool fedit = false;
		/// <summary>
		/// Opcode of the shown tab; COMWW switches address handling to a node number plus the plain
		/// text address box.
		/// </summary>
		private TOpCode t_tipo;
		/// <summary>
		/// Count of leading characters of a row's address text that VerifEndrListComent skips
		/// before reading hex digits: 1 for CTTOUT and TMRCTD, 2 for the others.
		/// </summary>
		private short numletra;

		private System.Windows.Forms.TabPage tabREG;
		private System.Windows.Forms.TabPage tabMEMCOM;
		private System.Windows.Forms.TextBox txtEndrMemCom;
		private System.Windows.Forms.TextBox txtNumNo;
		private System.Windows.Forms.Label label1;

		public frmComentEndr()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InicializaFRM();
		}

		private void InicializaFRM()
		{
			tabComents.SelectedIndex = 0;
			// The memory/communication address box is placed over txtEndr, so the two share one
			// spot and VerifSelTabComent shows only one of them.
			txtEndrMemCom.Left = txtEndr.Left;
			txtEndrMemCom.Top = txtEndr.Top;
			// Loads the first tab's list and sets t_tipo and numletra before anything reads them.
			VerifSelTabComent();
			InitCampos();
			lstComentarios.Select();
			lstComentarios.Focus();
		}

		private void HabCampos(bool fhab)
		{
			txtNumNo.Enabled = fhab;
			txtEndrMemCom.Enabled = fhab;
			txtEndr.Enabled = fhab;
			txtTag.Enabled = fhab;
			txtComent.Enabled = fhab;
		}
		
		private void LimpaCampos()
		{
			txtNumNo.Text = "";
			txtEndrMemCom.Text = "";
			txtEndr.Text = "";
			txtTag.Text = "";
			txtComent.Text = "";
		}

		/// <summary>
		/// Back to browse state: fields empty and locked, neither new nor edit mode.
		/// </summary>
		private void InitCampos()
		{
			LimpaCampos();
			HabCampos(false);
			fnovo = false;
			fedit = false;
		}

		private void FinalizaFRM()
		{
			// Runs on closing: each of the seven project lists whose fAlterado flag is set is
			// sorted by address, so lists changed here are left in ascending order.
			if(GBL.Prj.ListComentCTTOUT.fAlterado)
				GBL.Prj.ListComentCTTOUT.OrdenaCresc();
			if(GBL.Prj.ListComentINA.fAlterado)
				GBL.Prj.ListComentINA.OrdenaCresc();
			if(GBL.Prj.ListComentOUTA.fAlterado)
				GBL.Prj.ListComentOUTA.OrdenaCresc();
			if(GBL.Prj.ListComentSEL.fAlterado)
				GBL.Prj.ListComentSEL.OrdenaCresc();
			if(GBL.Prj.ListComentTMRCTD.fAlterado)
				GBL.Prj.ListComentTMRCTD.OrdenaCresc();
			if(GBL.Prj.ListComentREG.fAlterado)
				GBL.Prj.ListComentREG.OrdenaCresc();
			if(GBL.Prj.ListComentMEMCOM.fAlterado)
				GBL.Prj.ListComentMEMCOM.OrdenaCresc();
		}

		/// <summary>
		/// Address shown in row nlin. For COMWW it comes from the Coment itself, since that row
		/// text starts with the node number. For other kinds the row text is parsed as hex after
		/// numletra prefix characters. Rows and list items share one order, so nlin indexes both.
		/// </summary>
		private int VerifEndrListComent(int nlin)
		{
			int endr;
			if(t_tipo == TOpCode.COMWW)
			{
				Coment c = ListComentAtual.Item(nlin);
				endr = c.Endr;
			}
			else
				endr = Conv.CHexVal(lstComentarios.Items[nlin].Text.Substring(numletra));
			return endr;
		}

		/// <summary>
		/// Proposes a free address and opens the fields for a new comment, relying on the ascending
		/// order PreencheListComentarios sets. For addresses 0,1,2,5, endr follows 0,1,2, then
		/// 5-2=3&gt;1 gives 3. With no gap, e.g. 0,1,2, it gives 3, one past the last.
		/// </summary>
		private void NovoComentario()
		{
			// A comment being edited is not replaced by a new one.
			if(fedit) return;

			int endr = 0;
			int num_lin = ListComentAtual.NumComents;
			// With zero or one comment the loop is skipped and the proposal stays 0.
			if(num_lin > 1)
			{
				bool endr_livre = false;
				int endr_lido = 0;
				for(int i = 0; i<num_lin; i++)
				{
					endr_lido = VerifEndrListComent(i);
					if((endr_lido - endr) > 1)
					{
						endr++;
						endr_livre = true;
						break;
					}
					endr = endr_lido;
				}
				if(!endr_livre)
				{
					endr = endr_lido + 1;
				}
			}

			LimpaCampos();
			HabCampos(true);
			fnovo = true;
			// COMWW shows the proposal as a decimal number in the plain text box; other kinds hand
			// it to txtEndr as a number.
			if(t_tipo == TOpCode.COMWW)
			{
				txtEndrMemCom.Text = endr.ToString();
				txtEndrMemCom.Focus();
			}
			else
			{
				txtEndr.ValHex = endr;
				txtEndr.Focus();
			}
		}

		/// <summary>
		/// The selected row index is passed straight to the list as its index: the rows are in
		/// the list's order (PreencheListComentarios).
		/// </summary>
		private void DeletaComentario()
		{
			// Nothing is deleted on an empty list or with no row selected.
			if(ListComentAtual.NumComents == 0) return;
			int indice = IndiceSelComent();
			if(indice < 0) return;

			ListComentAtual.DelComentario(indice);
			PreencheListComentarios();
			InitCampos();
		}

		/// <summary>
		/// Rebuilds the rows from the current list, sorted by address first. The Coment order is
		/// kept in the ListView, and row indices are later used as list indices, so both orders agree.
		/// </summary>
		private void PreencheListComentarios()
		{
			ListComentAtual.OrdenaCresc();
			lstComentarios.Items.Clear();
			string str;
			foreach (Coment c in ListComentAtual)
			{
				// COMWW rows show the node number in hex, two spaces, then the address in the
				// comment's data type. Other rows show the address as formatted for the opcode,
				// which VerifEndrListComent later parses back.
				if (t_tipo == TOpCode.COMWW)
					str = Conv.CHex((byte)c.NumNo) + "  " + InstrGeral.VerifStrTipoDado(c.Endr, c.TipoDado);
				else
					str = InstrGeral.StrLetraEndr(c.Endr, t_tipo);

				ListViewItem lvi = new ListViewItem(str);
				lvi.SubItems.Add(c.Tag);
				lvi.SubItems.Add(c.Descr);
				lstComentarios.Items.Add(lvi);
			}
		}

		/// <summary>
		/// MultiSelect is off, so the first selected index is the only one; -1 means none.
		/// </summary>
		private int IndiceSelComent()
		{
			ListView.SelectedIndexCollection lvic = lstComentarios.SelectedIndices;
			if(lvic.Count > 0)
			{
				return lvic[0];
			}
			return -1;
		}

		/// <summary>
		/// Copies the selected comment into the fields and enters edit mode. COMWW takes node and
		/// address from the Coment; others parse the address back from the row; tag and description
		/// come from the row's second and third columns. With no selection only fedit is cleared,
		/// and the fields keep their text.
		/// </summary>
		private void VerifComentSel()
		{
			int sel = IndiceSelComent();
			if(sel >= 0)
			{
				if (t_tipo == TOpCode.COMWW)
				{
					Coment c = ListComentAtual.Item(sel);
					txtNumNo.Text = Conv.CHex((byte)c.NumNo);
					txtEndrMemCom.Text = InstrGeral.VerifStrTipoDado(c.Endr, c.TipoDado);
					txtNumNo.Focus();
				}
				else
				{
					int endr = VerifEndrListComent(sel);
					txtEndr.ValHex = endr;
					txtEndr.Focus();
				}

				txtTag.Text = lstComentarios.Items[sel].SubItems[1].Text;
				txtComent.Text = lstComentarios.Items[sel].SubItems[2].Text;
				fedit = true;
				fnovo = false;
				HabCampos(true);
			}
			else
			{
				fedit = false;
			}
		}

		private void VerifSelTabComent()
		{
			// Rebinds the form to the tab's kind by the TabPage Tag string. An unknown tag returns
			// before anything changes, leaving the previous list and opcode in place.
			switch((string)tabComents.SelectedTab.Tag)
			{
				case "CTTOUT":
					ListComentAtual = GBL.Prj.ListComentCTTOUT;
					t_tipo = TOpCode.CTT;
					numletra = 1;
					break;
				case "TMRCTD":
					ListComentAtual = GBL.Prj.ListComentTMRCTD;
					t_tipo = TOpCode.TMRCTD;
					numletra = 1;
					break;
				case "SEL":
					ListComentAtual = GBL.Prj.ListComentSEL;
					t_tipo = TOpCode.SEL;
					numletra = 2;
					break;
				case "INA":
					ListComentAtual = GBL.Prj.ListComentINA;
					t_tipo = TOpCode.INA;
					numletra = 2;
					break;
				case "OUTA":
					ListComentAtual = GBL.Prj.ListComentOUTA;
					t_tipo = TOpCode.OUTA;
					numletra = 2;
					break;
				case "REG":
					ListComentAtual = GBL.Prj.ListComentREG;
					t_tipo = TOpCode.MOV;
					numletra = 2;
					break;
				case "MEMCOM":
					ListComentAtual = GBL.Prj.ListComentMEMCOM;
					t_tipo = TOpCode.COMWW;
					numletra = 2;
					break;

				default:
					return;
			}
			
			// COMWW uses the node box and the plain address box. Other kinds hide that box, lock
			// the node box, and give txtEndr the opcode so it formats addresses for that kind.
			switch (t_tipo)
			{
				case TOpCode.COMWW:
					txtEndrMemCom.Visible = true;
					txtNumNo.Enabled = true;
					txtEndr.Visible = false;
					break;
				default:
					txtEndr.Visible = true;
					txtNumNo.Enabled = false;
					txtEndrMemCom.Visible = false;
					txtEndr.Opcode = t_tipo;
					break;
			}
			// The list is reloaded and the fields reset on every tab change, dropping any unsaved
			// entry.
			PreencheListComentarios();
			InitCampos();
		}



		/// <summary>
		/// Saves the fields into the current list, finding the comment by node number and address.
		/// For kinds other than COMWW the node number stays 0 and the data type DEC. fmsg is true
		/// for typed saves, which ask before overwriting and refresh the list. Import passes false,
		/// so duplicates are overwritten silently and the list is refreshed once at the end.
		/// </summary>
		private void AtualizaComentario(bool fmsg)
		{
			short endr = 0;
			int numno = 0;
			TTipoDado t_dado = TTipoDado.DEC;
			if (t_tipo == TOpCode.COMWW)
			{
				numno = Conv.CHexVal(txtNumNo.Text);
				InstrGeral.VerifValTipoDado(txtEndrMemCom.Text, out endr, out t_dado);
			}
			else
				endr = (short)txtEndr.ValHex;

			Coment c = null;
			// GetComent is only called when the list has entries.
			if (ListComentAtual.Count > 0)
				c = ListComentAtual.GetComent(numno, endr);

			// No comment at this key: a new one is added, whichever mode the fields were in.
			if(c == null)
			{
				ListComentAtual.AddComent(new Coment(numno, t_dado, endr, txtTag.Text.Trim(), txtComent.Text.Trim()));
			}
			else
			{
				if(fnovo)
				{
					if(fmsg)
					{
						// Yes overwrites. No returns to the address box with the fields kept, so
						// another address can be typed. Cancel discards the entry.
						switch ( MessageBox.Show(this,"Endereço já tem comentário. Deseja substituí-lo ?","Edição de Comentários", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) ) 
						{
							case DialogResult.Yes:
								c.Tag = txtTag.Text.Trim();
								c.Descr = txtComent.Text.Trim();
								break;
							case DialogResult.No:
								if (t_tipo == TOpCode.COMWW)
									txtEndrMemCom.Focus();
								else
									txtEndr.Focus();
								return;
							case DialogResult.Cancel:
								InitCampos();
								return;
						}
					}
					else
					{
						c.Tag = txtTag.Text.Trim();
						c.Descr = txtComent.Text.Trim();
					}
				}
				else
				{
					// Editing a selected comment overwrites it and resets the fields; with neither
					// mode set the fields are just reset and nothing is saved.
					if(fedit)
					{
						c.Tag = txtTag.Text.Trim();
						c.Descr = txtComent.Text.Trim();
						InitCampos();
					}
					else
					{
						InitCampos();
						return;
					}
				}
			}

			// After a typed save in new mode, NovoComentario opens the next free address at once,
			// so entries can be typed one after another.
			if(fmsg)
			{
				PreencheListComentarios();
				if(fnovo)
				{
					NovoComentario();
				}
			}
		}

		/// <summary>
		/// Imports a CSV into the contact list only: the contacts tab is shown first, so the
		/// fields and the list follow that kind whatever tab was shown. Each data line is
		/// address,tag,description. Everything after the second comma is the description, so
		/// "1A,PB1,Start, main" gives address 0x1A, tag "PB1" and description "Start, main".
		/// </summary>
		private void Importar()
		{
			ImportarArq.InitialDirectory = GBL.Prj.Opcoes.DiretorioProjeto;
			ImportarArq.Filter = "Arquivos (*.CSV )|*.CSV";
			ImportarArq.DefaultExt="*.PGL";
			GBL.Log.Msg = "Abrir Arquivo...";
			switch( ImportarArq.ShowDialog() ) 
			{
				case DialogResult.Cancel:
				case DialogResult.Abort:
					GBL.Log.Msg = "ComandoLeProjeto Cancelado";
					break;
				default:
					GBL.Log.Msg = "Arquivo : " + ImportarArq.FileName;
					string strFile = ImportarArq.FileName;
					tabComents.SelectedTab = tabCTTOUT;
					ListComentAtual = GBL.Prj.ListComentCTTOUT;
					try
					{
						FileStream fileStream = new FileStream(strFile, System.IO.FileMode.Open);
						StreamReader linhaLer = new StreamReader(fileStream);
						string linha = linhaLer.ReadLine();
						//----------------------------------
						while(linha != null)
						{
							int vg1 = linha.IndexOf(',', 0);
							int len_linha = linha.Length;
							// Lines without a comma, lines starting with one, and lines starting
							// with an apostrophe are skipped.
							if(vg1 > 0)
							{
								if(linha[0] != 0x27)
								{
									string strendr = linha.Substring(0, vg1);
									string strtag = "";
									string strdescr = "";
									int vg2 = linha.IndexOf(',', vg1+1);
									// With no second comma the rest of the line is the tag and the
									// description stays empty.
									if(vg2 > 0)
									{
										strtag = linha.Substring(vg1+1, vg2-vg1-1);
										strdescr = linha.Substring(vg2+1, len_linha-vg2-1);
									}
									else
										strtag = linha.Substring(vg1+1, len_linha-vg1-1);
									// Each line passes through the entry fields and
									// AtualizaComentario with fnovo set, so the lookup rules of
									// typed entry apply.
									txtEndr.ValHex = Conv.CHexVal(strendr);
									txtTag.Text = strtag;
									txtComent.Text = strdescr;
									fnovo = true;
									AtualizaComentario(false);
								}
							}
							linha = linhaLer.ReadLine();
						}
						linhaLer.Close();
						fileStream.Close();
						// The view is rebuilt once here because the saves with fmsg false do not
						// refresh it.
						PreencheListComentarios();
						Application.DoEvents();
						GBL.Msg.MostraMsgOk("Importação concluída!");
					}
					catch (System.IO.FileNotFoundException exprg)
					{
						GBL.Log.MsgD = exprg.Message;
						GBL.Msg.MostraMsgOk("Arquivo comentários não Encontrado.");
					}
					catch(Exception ex)
					{
						GBL.Msg.MostraErro("Importa Arq. comentários", ex);
					}
					break;
			}
		}

		/// <summary>
		/// Writes the contacts list, whatever tab is shown, in its current order as
		/// address,tag,description lines with no header, the form Importar reads.
		/// </summary>
		private void Exportar()
		{
			ExportarArq.InitialDirectory = GBL.Prj.Opcoes.DiretorioProjeto;
			ExportarArq.Filter = "Arquivos (*.CSV)|*.CSV";
			ExportarArq.DefaultExt="*.CSV";
			GBL.Log.Msg = "Exportar comentários";
			// Any result other than OK ends without writing.
			if(ExportarArq.ShowDialog() != DialogResult.OK)
				return;
			string strFile = ExportarArq.FileName;
			try
			{
				// FileMode.Create replaces an existing file.
				FileStream fileStream = new FileStream(strFile, System.IO.FileMode.Create);
				StreamWriter lnsw = new StreamWriter(fileStream);
				string st_write;
				foreach (Coment c in GBL.Prj.ListComentCTTOUT)
				{
					st_write = Conv.CHex((short)c.Endr) + "," + c.Tag + "," + c.Descr;
					lnsw.WriteLine(st_write);
				}
				lnsw.Close();
				fileStream.Close();
				GBL.Msg.MostraMsgOk("Exportação concluída!");
			}
			catch(Exception ex)
			{
				GBL.Msg.MostraErro("Erro exporta tags", ex);
			}
		}

		/// <summary>
		/// KeyPreview is on, so these keys reach the form before the focused control.
		/// </summary>
		private void frmComentEndr_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.Alt)
			{
				switch(e.KeyCode)
				{
					case Keys.Delete:
						// Alt+Del deletes only in browse state, and returns so the key is not
						// handled again below.
						if((!fedit) && (!fnovo))
							DeletaComentario();
						return;
				}
			}

			switch(e.KeyCode)
			{
				case Keys.F2:
					NovoComentario();
					break;
				case Keys.Escape:
					// Esc first cancels an open entry; a second Esc closes the form.
					if((fedit)||(fnovo))
					{
						InitCampos();
					}
					else
					{
						this.Close();
					}
					break;
			}
		}

		/// <summary>
		/// Lists are sorted here whether the form closes by Esc, the exit button or the window
		/// frame.
		/// </summary>
		private void frmComentEndr_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			FinalizaFRM();
		}

		private void lstComentarios_Click(object sender, System.EventArgs e)
		{
			VerifComentSel();
		}

		private void lstComentarios_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Same call as Click; a repeated call just refills the fields from the same row.
			VerifComentSel();
		}

		private void lstComentarios_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Return:
					VerifComentSel();
					break;
			}
		}

		private void txtEndr_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Return:
					txtTag.Focus();
					break;
			}
		}

		/// <summary>
		/// Enter moves focus from node number to address, then tag, then comment.
		/// </summary>
		private void txtNumNo_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Return:
					txtEndrMemCom.Focus();
					break;
			}
		}

		private void txtEndrMemCom_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Return:
					txtTag.Focus();
					break;
			}
		}

		private void txtTag_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Return:
					txtComent.Focus();
					break;
			}
		}

		/// <summary>
		/// Enter here is the save action; the other fields' Enter handlers only move focus towards
		/// this box.
		/// </summary>
		private void txtComent_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Return:
					AtualizaComentario(true);
					break;
			}
		}

		private void tabComents_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			VerifSelTabComent();
		}

		private void cmdNovo_Click(object sender, System.EventArgs e)
		{
			NovoComentario();
		}

		private void cmdCancela_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void cmdRemove_Click(object sender, System.EventArgs e)
		{
			DeletaComentario();
		}

		private void frmComentEndr_Activated(object sender, System.EventArgs e)
		{
			// GBL.frmOrig is set to this form whenever it becomes active.
			GBL.frmOrig = this;
		}

		private void cmdImportar_Click(object sender, System.EventArgs e)
		{
			Importar();
		}

		private void cmdExportar_Click(object sender, System.EventArgs e)
		{
			Exportar();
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
			this.components = new System.ComponentModel.Container();
			this.cmdNovo = new System.Windows.Forms.Button();
			this.ColumnHeader10 = new System.Windows.Forms.ColumnHeader();
			this.lblComent = new System.Windows.Forms.Label();
			this.lblTag = new System.Windows.Forms.Label();
			this.lblEndr = new System.Windows.Forms.Label();
			this.lstComentarios = new System.Windows.Forms.ListView();
			this.ColumnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeader11 = new System.Windows.Forms.ColumnHeader();
			this.tabComents = new System.Windows.Forms.TabControl();
			this.tabCTTOUT = new System.Windows.Forms.TabPage();
			this.tabOUTA = new System.Windows.Forms.TabPage();
			this.tabINA = new System.Windows.Forms.TabPage();
			this.tabSEL = new System.Windows.Forms.TabPage();
			this.tabTMRCTD = new System.Windows.Forms.TabPage();
			this.tabREG = new System.Windows.Forms.TabPage();
			this.tabMEMCOM = new System.Windows.Forms.TabPage();
			this.ColumnHeader12 = new System.Windows.Forms.ColumnHeader();
			this.txtTag = new System.Windows.Forms.TextBox();
			this.cmdCancela = new System.Windows.Forms.Button();
			this.cmdRemove = new System.Windows.Forms.Button();
			this.txtComent = new System.Windows.Forms.TextBox();
			this.cmdImportar = new System.Windows.Forms.Button();
			this.ImportarArq = new System.Windows.Forms.OpenFileDialog();
			this.ExportarArq = new System.Windows.Forms.SaveFileDialog();
			this.cmdExportar = new System.Windows.Forms.Button();
			this.txtEndr = new GaltaNex.TALNELIA.TextEndrHexa(this.components);
			this.txtEndrMemCom = new System.Windows.Forms.TextBox();
			this.txtNumNo = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tabComents.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdNovo
			// 
			this.cmdNovo.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdNovo.Location = new System.Drawing.Point(20, 352);
			this.cmdNovo.Name = "cmdNovo";
			this.cmdNovo.Size = new System.Drawing.Size(104, 32);
			this.cmdNovo.TabIndex = 25;
			this.cmdNovo.Text = "F2-Novo";
			this.cmdNovo.Click += new System.EventHandler(this.cmdNovo_Click);
			// 
			// ColumnHeader10
			// 
			this.ColumnHeader10.Text = "Endr";
			this.ColumnHeader10.Width = 50;
			// 
			// lblComent
			// 
			this.lblComent.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblComent.Location = new System.Drawing.Point(234, 300);
			this.lblComent.Name = "lblComent";
			this.lblComent.Size = new System.Drawing.Size(458, 16);
			this.lblComent.TabIndex = 22;
			this.lblComent.Text = "Comentário";
			this.lblComent.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblTag
			// 
			this.lblTag.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTag.Location = new System.Drawing.Point(139, 300);
			this.lblTag.Name = "lblTag";
			this.lblTag.Size = new System.Drawing.Size(68, 16);
			this.lblTag.TabIndex = 21;
			this.lblTag.Text = "TAG";
			this.lblTag.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblEndr
			// 
			this.lblEndr.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblEndr.Location = new System.Drawing.Point(65, 300);
			this.lblEndr.Name = "lblEndr";
			this.lblEndr.Size = new System.Drawing.Size(68, 16);
			this.lblEndr.TabIndex = 20;
			this.lblEndr.Text = "Endereço";
			this.lblEndr.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lstComentarios
			// 
			this.lstComentarios.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							  this.ColumnHeader1,
																							  this.ColumnHeader2,
																							  this.ColumnHeader3});
			this.lstComentarios.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lstComentarios.FullRowSelect = true;
			this.lstComentarios.GridLines = true;
			this.lstComentarios.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lstComentarios.HideSelection = false;
			this.lstComentarios.Location = new System.Drawing.Point(20, 36);
			this.lstComentarios.MultiSelect = false;
			this.lstComentarios.Name = "lstComentarios";
			this.lstComentarios.Size = new System.Drawing.Size(702, 250);
			this.lstComentarios.TabIndex = 24;
			this.lstComentarios.UseCompatibleStateImageBehavior = false;
			this.lstComentarios.View = System.Windows.Forms.View.Details;
			this.lstComentarios.SelectedIndexChanged += new System.EventHandler(this.lstComentarios_SelectedIndexChanged);
			this.lstComentarios.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstComentarios_KeyDown);
			this.lstComentarios.Click += new System.EventHandler(this.lstComentarios_Click);
			// 
			// ColumnHeader1
			// 
			this.ColumnHeader1.Text = "ENDR";
			this.ColumnHeader1.Width = 80;
			// 
			// ColumnHeader2
			// 
			this.ColumnHeader2.Text = "TAG";
			this.ColumnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.ColumnHeader2.Width = 80;
			// 
			// ColumnHeader3
			// 
			this.ColumnHeader3.Text = "Comentário";
			this.ColumnHeader3.Width = 500;
			// 
			// ColumnHeader11
			// 
			this.ColumnHeader11.Text = "TAG";
			this.ColumnHeader11.Width = 80;
			// 
			// tabComents
			// 
			this.tabComents.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.tabCTTOUT,
																					 this.tabOUTA,
																					 this.tabINA,
																					 this.tabSEL,
																					 this.tabTMRCTD,
																					 this.tabREG,
																					 this.tabMEMCOM});
			this.tabComents.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabComents.Location = new System.Drawing.Point(12, 8);
			this.tabComents.Name = "tabComents";
			this.tabComents.SelectedIndex = 0;
			this.tabComents.Size = new System.Drawing.Size(717, 288);
			this.tabComents.TabIndex = 23;
			this.tabComents.Tag = "";
			this.tabComents.SelectedIndexChanged += new System.EventHandler(this.tabComents_SelectedIndexChanged);
			// 
			// tabCTTOUT
			// 
			this.tabCTTOUT.Location = new System.Drawing.Point(4, 25);
			this.tabCTTOUT.Name = "tabCTTOUT";
			this.tabCTTOUT.Size = new System.Drawing.Size(709, 259);
			this.tabCTTOUT.TabIndex = 0;
			this.tabCTTOUT.Tag = "CTTOUT";
			this.tabCTTOUT.Text = "Contatos";
			this.tabCTTOUT.UseVisualStyleBackColor = true;
			// 
			// tabOUTA
			// 
			this.tabOUTA.Location = new System.Drawing.Point(4, 25);
			this.tabOUTA.Name = "tabOUTA";
			this.tabOUTA.Size = new System.Drawing.Size(709, 259);
			this.tabOUTA.TabIndex = 4;
			this.tabOUTA.Tag = "OUTA";
			this.tabOUTA.Text = "Saída Analog.";
			this.tabOUTA.UseVisualStyleBackColor = true;
			this.tabOUTA.Visible = false;
			// 
			// tabINA
			// 
			this.tabINA.Location = new System.Drawing.Point(4, 25);
			this.tabINA.Name = "tabINA";
			this.tabINA.Size = new System.Drawing.Size(709, 259);
			this.tabINA.TabIndex = 3;
			this.tabINA.Tag = "INA";
			this.tabINA.Text = "Entr.Analog";
			this.tabINA.UseVisualStyleBackColor = true;
			this.tabINA.Visible = false;
			// 
			// tabSEL
			// 
			this.tabSEL.Location = new System.Drawing.Point(4, 25);
			this.tabSEL.Name = "tabSEL";
			this.tabSEL.Size = new System.Drawing.Size(709, 259);
			this.tabSEL.TabIndex = 2;
			this.tabSEL.Tag = "SEL";
			this.tabSEL.Text = "Seletoras";
			this.tabSEL.UseVisualStyleBackColor = true;
			this.tabSEL.Visible = false;
			// 
			// tabTMRCTD
			// 
			this.tabTMRCTD.Location = new System.Drawing.Point(4, 25);
			this.tabTMRCTD.Name = "tabTMRCTD";
			this.tabTMRCTD.Size = new System.Drawing.Size(709, 259);
			this.tabTMRCTD.TabIndex = 1;
			this.tabTMRCTD.Tag = "TMRCTD";
			this.tabTMRCTD.Text = "Temp/Cont";
			this.tabTMRCTD.UseVisualStyleBackColor = true;
			this.tabTMRCTD.Visible = false;
			// 
			// tabREG
			// 
			this.tabREG.Location = new System.Drawing.Point(4, 25);
			this.tabREG.Name = "tabREG";
			this.tabREG.Size = new System.Drawing.Size(709, 259);
			this.tabREG.TabIndex = 5;
			this.tabREG.Tag = "REG";
			this.tabREG.Text = "Registros";
			this.tabREG.UseVisualStyleBackColor = true;
			// 
			// tabMEMCOM
			// 
			this.tabMEMCOM.Location = new System.Drawing.Point(4, 25);
			this.tabMEMCOM.Name = "tabMEMCOM";
			this.tabMEMCOM.Size = new System.Drawing.Size(709, 259);
			this.tabMEMCOM.TabIndex = 6;
			this.tabMEMCOM.Tag = "MEMCOM";
			this.tabMEMCOM.Text = "Mem/Com";
			this.tabMEMCOM.UseVisualStyleBackColor = true;
			// 
			// ColumnHeader12
			// 
			this.ColumnHeader12.Text = "Comentário";
			this.ColumnHeader12.Width = 500;
			// 
			// txtTag
			// 
			this.txtTag.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtTag.Location = new System.Drawing.Point(138, 320);
			this.txtTag.MaxLength = 6;
			this.txtTag.Name = "txtTag";
			this.txtTag.Size = new System.Drawing.Size(80, 23);
			this.txtTag.TabIndex = 16;
			this.txtTag.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTag_KeyDown);
			// 
			// cmdCancela
			// 
			this.cmdCancela.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdCancela.Location = new System.Drawing.Point(280, 352);
			this.cmdCancela.Name = "cmdCancela";
			this.cmdCancela.Size = new System.Drawing.Size(104, 32);
			this.cmdCancela.TabIndex = 19;
			this.cmdCancela.Text = "Esc-Sair";
			this.cmdCancela.Click += new System.EventHandler(this.cmdCancela_Click);
			// 
			// cmdRemove
			// 
			this.cmdRemove.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdRemove.Location = new System.Drawing.Point(132, 352);
			this.cmdRemove.Name = "cmdRemove";
			this.cmdRemove.Size = new System.Drawing.Size(140, 32);
			this.cmdRemove.TabIndex = 18;
			this.cmdRemove.Text = "Alt+Del  Remove";
			this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
			// 
			// txtComent
			// 
			this.txtComent.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtComent.Location = new System.Drawing.Point(221, 320);
			this.txtComent.MaxLength = 50;
			this.txtComent.Name = "txtComent";
			this.txtComent.Size = new System.Drawing.Size(510, 23);
			this.txtComent.TabIndex = 17;
			this.txtComent.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtComent_KeyDown);
			// 
			// cmdImportar
			// 
			this.cmdImportar.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdImportar.Location = new System.Drawing.Point(448, 352);
			this.cmdImportar.Name = "cmdImportar";
			this.cmdImportar.Size = new System.Drawing.Size(104, 32);
			this.cmdImportar.TabIndex = 27;
			this.cmdImportar.Text = "Importar";
			this.cmdImportar.Click += new System.EventHandler(this.cmdImportar_Click);
			// 
			// ExportarArq
			// 
			this.ExportarArq.FileName = "doc1";
			// 
			// cmdExportar
			// 
			this.cmdExportar.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdExportar.Location = new System.Drawing.Point(556, 352);
			this.cmdExportar.Name = "cmdExportar";
			this.cmdExportar.Size = new System.Drawing.Size(104, 32);
			this.cmdExportar.TabIndex = 28;
			this.cmdExportar.Text = "Exportar";
			this.cmdExportar.Click += new System.EventHandler(this.cmdExportar_Click);
			// 
			// txtEndr
			// 
			this.txtEndr.fMostraLetra = true;
			this.txtEndr.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtEndr.Location = new System.Drawing.Point(63, 320);
			this.txtEndr.MaxLength = 6;
			this.txtEndr.Name = "txtEndr";
			this.txtEndr.Opcode = GaltaNex.LADDERDEFS.TOpCode.CTT;
			this.txtEndr.Size = new System.Drawing.Size(69, 23);
			this.txtEndr.TabIndex = 26;
			this.txtEndr.Text = "I000";
			this.txtEndr.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtEndr.ValHex = 0;
			this.txtEndr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEndr_KeyDown);
			// 
			// txtEndrMemCom
			// 
			this.txtEndrMemCom.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtEndrMemCom.Location = new System.Drawing.Point(79, 323);
			this.txtEndrMemCom.MaxLength = 6;
			this.txtEndrMemCom.Name = "txtEndrMemCom";
			this.txtEndrMemCom.Size = new System.Drawing.Size(70, 23);
			this.txtEndrMemCom.TabIndex = 29;
			this.txtEndrMemCom.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEndrMemCom_KeyDown);
			// 
			// txtNumNo
			// 
			this.txtNumNo.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtNumNo.Location = new System.Drawing.Point(21, 320);
			this.txtNumNo.MaxLength = 2;
			this.txtNumNo.Name = "txtNumNo";
			this.txtNumNo.Size = new System.Drawing.Size(33, 23);
			this.txtNumNo.TabIndex = 31;
			this.txtNumNo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNumNo_KeyDown);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(17, 300);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(34, 16);
			this.label1.TabIndex = 30;
			this.label1.Text = "Nó";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// frmComentEndr
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.ClientSize = new System.Drawing.Size(741, 393);
			this.Controls.Add(this.txtNumNo);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtEndrMemCom);
			this.Controls.Add(this.cmdExportar);
			this.Controls.Add(this.cmdImportar);
			this.Controls.Add(this.txtEndr);
			this.Controls.Add(this.cmdNovo);
			this.Controls.Add(this.lblComent);
			this.Controls.Add(this.lblTag);
			this.Controls.Add(this.lblEndr);
			this.Controls.Add(this.lstComentarios);
			this.Controls.Add(this.tabComents);
			this.Controls.Add(this.txtTag);
			this.Controls.Add(this.cmdCancela);
			this.Controls.Add(this.cmdRemove);
			this.Controls.Add(this.txtComent);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmComentEndr";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Comentários dos Endereços";
			this.Activated += new System.EventHandler(this.frmComentEndr_Activated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmComentEndr_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmComentEndr_KeyDown);
			this.tabComents.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
