/*
 * Edits the project's network communication entries held in GBL.Prj.ListCommRede, together with
 * the tag and description comments stored for their local, remote and flag addresses. Choosing a
 * row in lstCommRede copies that entry into the fields. Changing a field while fpreenche is false
 * calls InitEdit, which switches the form into edit mode. Salva then builds a new cCommRede from
 * the fields, adds or updates comments in ListComentREG, ListComentCTTOUT or ListComentMEMCOM, and
 * either appends the entry or replaces the one at rsel. The selected type decides whether the
 * local address is a MOV or OUT operand and which address group boxes are enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
//
using System.Windows.Forms;
//
using GaltaNex.LADDERDEFS;
using GaltaNex.TALNELIA.PROJETO.CPU;
using GaltaNex.UTIL;

namespace GaltaNex.TALNELIA {
    public class frmCommRede : Form {
        /// <summary>
        /// Holds the same types as lstTipo in the same order, so a combo index maps straight to its
        /// enum value. Both lists must be filled in matching order.
        /// </summary>
        List<cCommRede.TTipo> arl_tipocommrede = new List<cCommRede.TTipo>();
        Coment coment_local;
        Coment coment_remoto;
        Coment coment_flag;

        /// <summary>
        /// The entry at rsel in GBL.Prj.ListCommRede, or null when no row is selected. Salva writes
        /// back at rsel and Deleta removes at rsel.
        /// </summary>
        cCommRede a_commrede_sel = null;
        int rsel;
        /// <summary>
        /// fedit is set by InitEdit once the user changes a field. fnovo is set by Novo and makes
        /// Salva append instead of replace.
        /// </summary>
        bool fedit, fnovo;
        /// <summary>
        /// Raised while code fills the fields, so the TextChanged and SelectedIndexChanged handlers
        /// do not treat programmatic changes as user edits.
        /// </summary>
        bool fpreenche;

        IContainer components = null;
        ListBox lstCommRede;
        Button cmdNovo;
        Button cmdSalva;
        Button cmdDeleta;
        Button cmdSair;
        Label label1;
        TextBox txtNumNo;
        Label label2;
        TextEndrHexa txtEndrLocal;
        TextBox txtDescrLocal;
        Label lblDescrO;
        TextBox txtTagLocal;
        Label lblTagO;
        TextBox txtEndrRemoto;
        TextBox txtDescrRemoto;
        Label lblDescrD;
        TextBox txtTagRemoto;
        Label lblTagD;
        GroupBox qdrendrlocal;
        GroupBox qdrendrremoto;
        ComboBox lstTipo;
        GroupBox qdrendrflag;
        TextBox txtEndrFlag;
        TextBox txtTagFlag;
        TextBox txtDescrFlag;
        Label label3;
        Label label4;

        public frmCommRede() {
            InitializeComponent();
            InicializaFRM();
        }

        /// <summary>
        /// The lists are filled under fpreenche because PreencheListTipo sets
        /// lstTipo.SelectedIndex, which raises lstTipo_SelectedIndexChanged. Without the flag,
        /// opening the form would already start an edit.
        /// </summary>
        void InicializaFRM() {
            GBL.Log.MsgD = "Entrou em " + this;
            Inicializacao();
            fpreenche = true;
            PreencheListTipo();
            PreencheListCommRede();
            fpreenche = false;
            lstCommRede.Focus();
        }

        #region [ INICIALIZACAO ]
        void Inicializacao() {
            fedit = false;
            fnovo = false;
            cmdSalva.Enabled = false;
            cmdDeleta.Enabled = false;
        }

        /// <summary>
        /// Skipped during fills. Otherwise New and Delete are disabled, leaving only save or close
        /// until Salva calls FimEdit.
        /// </summary>
        void InitEdit() {
            if (fpreenche) return;
            fedit = true;
            cmdNovo.Enabled = false;
            cmdDeleta.Enabled = false;
            cmdSalva.Enabled = true;
        }

        void FimEdit() {
            fedit = false;
            fnovo = false;
            cmdNovo.Enabled = true;
            cmdDeleta.Enabled = true;
            cmdSalva.Enabled = false;
        }
        #endregion

        #region [ PREENCHE CAMPOS ]
        /// <summary>
        /// The display strings and arl_tipocommrede are added in the same order, so the index of a
        /// string equals the index of its enum value.
        /// </summary>
        void PreencheListTipo() {
            lstTipo.Items.Clear();
            lstTipo.Items.Add(cCommRede.TTipo.RD_1_WORD.ToString());
            lstTipo.Items.Add(cCommRede.TTipo.RD_2_WORD.ToString());
            lstTipo.Items.Add(cCommRede.TTipo.WR_1_WORD.ToString());
            lstTipo.Items.Add(cCommRede.TTipo.WR_ONOFF_CFW08.ToString());
            lstTipo.Items.Add(cCommRede.TTipo.WR_REVFWR_CFW08.ToString());
            //
            arl_tipocommrede.Clear();
            arl_tipocommrede.Add(cCommRede.TTipo.RD_1_WORD);
            arl_tipocommrede.Add(cCommRede.TTipo.RD_2_WORD);
            arl_tipocommrede.Add(cCommRede.TTipo.WR_1_WORD);
            arl_tipocommrede.Add(cCommRede.TTipo.WR_ONOFF_CFW08);
            arl_tipocommrede.Add(cCommRede.TTipo.WR_REVFWR_CFW08);
            //
            int rt = 0;
            if (a_commrede_sel != null) {
                foreach (var v in arl_tipocommrede) {
                    if (v == a_commrede_sel.Tipo) break;
                    rt++;
                }
            }
            lstTipo.SelectedIndex = rt;
        }

        /// <summary>
        /// Runs on every list selection change. The list index is used directly on
        /// GBL.Prj.ListCommRede because PreencheListCommRede adds exactly one row per entry, in
        /// list order.
        /// </summary>
        void AltSelCommRede() {
            a_commrede_sel = null;
            rsel = lstCommRede.SelectedIndex;
            if (rsel < 0) {
                fpreenche = true;
                LimpaCampos();
                fpreenche = false;
            } else {
                a_commrede_sel = GBL.Prj.ListCommRede[rsel];
                fpreenche = true;
                PreencheCampos();
                fpreenche = false;
                cmdDeleta.Enabled = true;
            }
        }

        void PreencheListCommRede() {
            lstCommRede.Items.Clear();
            //
            Coment c;
            // Word-transfer types look up the comment by node and remote address in
            // ListComentMEMCOM. CFW08 types look it up by local address in ListComentCTTOUT. When
            // no comment is found, the "<??>" placeholder keeps Tag and Descr non-null for the
            // formatting below.
            foreach (var v in GBL.Prj.ListCommRede) {
                c = null;
                switch (v.Tipo) {
                    case cCommRede.TTipo.WR_1_WORD:
                    case cCommRede.TTipo.RD_1_WORD:
                    case cCommRede.TTipo.RD_2_WORD:
                        c = GBL.Prj.ListComentMEMCOM.GetComent(v.NumNo, v.EndrRemoto);
                        break;
                    case cCommRede.TTipo.WR_ONOFF_CFW08:
                    case cCommRede.TTipo.WR_REVFWR_CFW08:
                        c = GBL.Prj.ListComentCTTOUT.GetComent(v.EndrLocal);
                        break;
                    default:
                        throw new Exception("Tipo CommRede " + v.Tipo.ToString() + " em PreencheListCommRede");
                }
                if (c == null) c = new Coment(v.NumNo, v.TipoEndrRemoto, v.EndrRemoto, "<??>", "<??>");
                // The type and tag are padded and then cut to exactly 10 characters, keeping the
                // columns aligned. For example, "RD_1_WORD" becomes "RD_1_WORD " and
                // "WR_REVFWR_CFW08" becomes "WR_REVFWR_".
                lstCommRede.Items.Add(Conv.CHex((byte)v.NumNo)
                                    + "  -  "
                                    + v.Tipo.ToString().PadRight(10).Substring(0, 10)
                                    + " - "
                                    + c.Tag.PadRight(10).Substring(0, 10)
                                    + "  -  "
                                    + c.Descr);
            }
        }

        /// <summary>
        /// Always called with fpreenche raised. The type is set before the local address because a
        /// type change that switches the opcode resets ValHex to -1. Setting the address afterwards
        /// keeps the stored value, and VerifComentLocal then looks it up under the right opcode.
        /// </summary>
        void PreencheCampos() {
            txtNumNo.Text = Conv.CHex((byte)a_commrede_sel.NumNo);
            PreencheListTipo();
            //
            txtEndrLocal.ValHex = a_commrede_sel.EndrLocal;
            VerifComentLocal();
            PreencheComentLocal();
            //
            txtEndrRemoto.Text = a_commrede_sel.strEndrRemoto;
            coment_remoto = GBL.Prj.ListComentMEMCOM.GetComent(a_commrede_sel.NumNo, a_commrede_sel.EndrRemoto);
            PreencheComentRemoto();
            //
            txtEndrFlag.Text = a_commrede_sel.strEndrFlag;
            coment_flag = GBL.Prj.ListComentMEMCOM.GetComent(a_commrede_sel.NumNo, a_commrede_sel.EndrFlag);
            PreencheComentFlag();
        }

        /// <summary>
        /// Leaves txtNumNo, lstTipo and the coment_* fields untouched; Novo clears the comment
        /// references itself.
        /// </summary>
        void LimpaCampos() {
            txtEndrLocal.ValHex = 0;
            txtTagLocal.Text = "";
            txtDescrLocal.Text = "";
            //
            txtEndrRemoto.Text = "";
            txtTagRemoto.Text = "";
            txtDescrRemoto.Text = "";
            //
            txtEndrFlag.Text = "";
            txtTagFlag.Text = "";
            txtDescrFlag.Text = "";
        }

        /// <summary>
        /// Only MOV and OUT are accepted; lstTipo_SelectedIndexChanged sets one of them whenever a
        /// type is chosen. MOV addresses are looked up in ListComentREG and OUT addresses in
        /// ListComentCTTOUT.
        /// </summary>
        void VerifComentLocal() {
            coment_local = null;
            switch (txtEndrLocal.Opcode) {
                case TOpCode.MOV:
                    coment_local = GBL.Prj.ListComentREG.GetComent(txtEndrLocal.ValHex);
                    break;
                case TOpCode.OUT:
                    coment_local = GBL.Prj.ListComentCTTOUT.GetComent(txtEndrLocal.ValHex);
                    break;
                default:
                    throw new Exception("Opcode " + txtEndrLocal.Opcode.ToString()+" do Endr Local desconhecido...");
            }
        }
        /// <summary>
        /// Copies the found comment into the tag and description boxes, or empties them when there
        /// is none. The remote and flag versions below follow the same pattern.
        /// </summary>
        void PreencheComentLocal() {
            if (coment_local != null) {
                txtTagLocal.Text = coment_local.Tag;
                txtDescrLocal.Text = coment_local.Descr;
            } else {
                txtTagLocal.Text = "";
                txtDescrLocal.Text = "";
            }
        }
        void PreencheComentRemoto() {
            if (coment_remoto != null) {
                txtTagRemoto.Text = coment_remoto.Tag;
                txtDescrRemoto.Text = coment_remoto.Descr;
            } else {
                txtTagRemoto.Text = "";
                txtDescrRemoto.Text = "";
            }
        }
        void PreencheComentFlag() {
            if (coment_flag != null) {
                txtTagFlag.Text = coment_flag.Tag;
                txtDescrFlag.Text = coment_flag.Descr;
            } else {
                txtTagFlag.Text = "";
                txtDescrFlag.Text = "";
            }
        }
        #endregion

        #region [ NOVO, SALVA e DELETA ]
        /// <summary>
        /// Does nothing while cmdNovo is disabled, which also blocks F1 during an edit. It does not
        /// set fedit, so Salva stays disabled until the user changes a field and InitEdit runs.
        /// </summary>
        void Novo() {
            if (!cmdNovo.Enabled) return;
            fpreenche = true;
            LimpaCampos();
            coment_local = null;
            coment_remoto = null;
            coment_flag = null;
            cmdNovo.Enabled = false;
            fnovo = true;
            txtNumNo.Focus();
            fpreenche = false;
        }

        void Salva() {
            // Returns quietly unless a field has been edited, which also blocks F2 when the form
            // is idle.
            if (!cmdSalva.Enabled || !fedit) return;
            //
            if (!fnovo && a_commrede_sel == null) fnovo = true;
            //
            cCommRede comm = new cCommRede();
            // The node number is read as hexadecimal text, matching how PreencheCampos writes it
            // with Conv.CHex.
            comm.NumNo = Conv.CHexVal(txtNumNo.Text);
            comm.Tipo = arl_tipocommrede[lstTipo.SelectedIndex];
            comm.EndrLocal = txtEndrLocal.ValHex;
            comm.strEndrRemoto = txtEndrRemoto.Text;
            comm.strEndrFlag = txtEndrFlag.Text;
            //
            bool fcoment;
            // Word-transfer types require a remote tag and description. CFW08 types require a
            // local tag and description instead.
            switch (comm.Tipo) {
                case cCommRede.TTipo.WR_1_WORD:
                case cCommRede.TTipo.RD_1_WORD:
                case cCommRede.TTipo.RD_2_WORD:
                    fcoment = true;
                    break;
                case cCommRede.TTipo.WR_ONOFF_CFW08:
                case cCommRede.TTipo.WR_REVFWR_CFW08:
                    fcoment = false;
                    break;
                default:
                    throw new Exception("Tipo CommRede " + comm.Tipo.ToString() + " desconhecido em Salva");
            }
            string ttl = txtTagLocal.Text.Trim();
            string dsl = txtDescrLocal.Text.Trim();
            // Each validation return leaves fedit set, so the form stays in edit mode with focus
            // on the missing field.
            if (!fcoment) {
                if (ttl == "") {
                    GBL.Msg.MostraMsgOk("Entre com o tag local");
                    txtTagLocal.Focus();
                    return;
                }
                if (dsl == "") {
                    GBL.Msg.MostraMsgOk("Entre com a descricao do tag local");
                    txtDescrLocal.Focus();
                    return;
                }
            }
            // A local comment is stored whenever either box has text. A new comment goes to the
            // list that matches the local opcode. A comment already found by VerifComentLocal is
            // updated in place.
            if (ttl != "" || dsl != "") {
                if (coment_local == null) {
                    coment_local = new Coment(comm.EndrLocal, ttl, dsl);
                    switch (txtEndrLocal.Opcode) {
                        case TOpCode.MOV:
                            GBL.Prj.ListComentREG.AddComent(coment_local);
                            break;
                        case TOpCode.OUT:
                            GBL.Prj.ListComentCTTOUT.AddComent(coment_local);
                            break;
                        default:
                            throw new Exception("Opcode " + txtEndrLocal.Opcode.ToString() + " do Endr Local desconhecido...");
                    }
                } else {
                    coment_local.Tag = ttl;
                    coment_local.Descr = dsl;
                }
            }
            //
            // VERIFICA O ENDR REMOTO
            string tagr = txtTagRemoto.Text.Trim();
            string descrr = txtDescrRemoto.Text.Trim();
            if (fcoment) {
                if (tagr == "") {
                    GBL.Msg.MostraMsgOk("Entre com o tag do remoto");
                    txtTagRemoto.Focus();
                    return;
                }
                if (descrr == "") {
                    GBL.Msg.MostraMsgOk("Entre com o descricao do remoto");
                    txtDescrRemoto.Focus();
                    return;
                }
                // coment_remoto is null when the last lookup for this node and remote address
                // found nothing. In that case a new comment keyed by node, data type and address
                // is added. Otherwise the found comment's node, data type, tag and description are
                // overwritten.
                if (coment_remoto == null) {
                    coment_remoto = new Coment(comm.NumNo, comm.TipoEndrRemoto, comm.EndrRemoto, tagr, descrr);
                    GBL.Prj.ListComentMEMCOM.AddComent(coment_remoto);
                } else {
                    coment_remoto.NumNo = comm.NumNo;
                    coment_remoto.TipoDado = comm.TipoEndrRemoto;
                    coment_remoto.Tag = tagr;
                    coment_remoto.Descr = descrr;
                }
            }
            //
            // VERIFICA O ENDR FLAG REMOTO
            string tagf = txtTagFlag.Text.Trim();
            string descrf = txtDescrFlag.Text.Trim();
            // The flag comment is optional for every type and is written only when its tag or
            // description has text.
            if (tagf != "" || descrf != "") {
                if (coment_flag == null) {
                    coment_flag = new Coment(comm.NumNo, comm.TipoEndrFlag, comm.EndrFlag, tagf, descrf);
                    GBL.Prj.ListComentMEMCOM.AddComent(coment_flag);
                } else {
                    coment_flag.NumNo = comm.NumNo;
                    coment_flag.TipoDado = comm.TipoEndrFlag;
                    coment_flag.Tag = tagf;
                    coment_flag.Descr = descrf;
                }
            }
            //
            //SE FOR NOVO COMANDO
            if (fnovo) GBL.Prj.ListCommRede.Add(comm);
            else GBL.Prj.ListCommRede[rsel] = comm;
            //
            FimEdit();
            // The refill runs under fpreenche so clearing the fields does not start a new edit.
            fpreenche = true;
            LimpaCampos();
            PreencheListCommRede();
            cmdNovo.Focus();
            fpreenche = false;
        }

        void Deleta() {
            // Requires a selected row; rsel is -1 when lstCommRede has no selection.
            if (!cmdDeleta.Enabled || rsel < 0) return;
            if (GBL.Msg.MostraMsgOkCancel("Tem certeza de deletar a Comunicação Rede ?")) {
                GBL.Prj.ListCommRede.RemoveAt(rsel);
                PreencheListCommRede();
                lstCommRede.SelectedIndex = -1;
                // Called directly so a_commrede_sel, rsel and the fields return to the
                // no-selection state after the row is gone.
                AltSelCommRede();
            }
        }
        #endregion

        #region [ INTERFACE ]
        void frmCommRede_Activated(object sender, EventArgs e) {
        }
        /// <summary>
        /// KeyPreview is on, so these keys work whichever control has focus: F1 for New, F2 for
        /// Save and Esc to close.
        /// </summary>
        void frmCommRede_KeyDown(object sender, KeyEventArgs e) {
            switch (e.KeyCode) {
                case Keys.F1:
                    Novo();
                    break;
                case Keys.F2:
                    Salva();
                    break;
                case Keys.Escape:
                    Close();
                    break;
            }
        }
        void frmCommRede_FormClosing(object sender, FormClosingEventArgs e) {
            // Saving from here can stop at a validation message. The form then stays open, so
            // that edit is kept.
            if (fedit) {
                // Both OK and SIM save. NAO lets the form close and drops the edit, while CANCEL
                // keeps the form open.
                switch (GBL.Msg.MostraMsgSimNaoCancel("Deseja salvar as alterações efetuadas no projeto ?")) {
                    case Mensagem.TMsgResp.OK:
                    case Mensagem.TMsgResp.SIM:
                        Salva();
                        if (fedit) e.Cancel = true;
                        break;
                    case Mensagem.TMsgResp.CANCEL:
                        e.Cancel = true;
                        break;
                    case Mensagem.TMsgResp.NAO:
                        break;
                }
            }
        }

        void cmdNovo_Click(object sender, EventArgs e) { Novo(); }
        void cmdSalva_Click(object sender, EventArgs e) { Salva(); }
        void cmdDeleta_Click(object sender, EventArgs e) { Deleta(); }
        void cmdSair_Click(object sender, EventArgs e) { Close(); }


        /// <summary>
        /// Enter moves focus to the next field in the entry order; the other KeyDown handlers below
        /// do the same.
        /// </summary>
        void txtNumNo_KeyDown(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) lstTipo.Focus(); }
        /// <summary>
        /// The fpreenche check here repeats InitEdit's own guard.
        /// </summary>
        void txtNumNo_TextChanged(object sender, EventArgs e) { if (fpreenche) return; InitEdit();}

        void lstTipo_KeyDown(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) txtEndrLocal.Focus(); }
        /// <summary>
        /// The combo index is mapped to its type through arl_tipocommrede. RD types enable both the
        /// remote and flag groups. WR_1_WORD disables the flag group and writes "-1" as its
        /// address. CFW08 types disable both groups, write "-1" to each, and use an OUT local
        /// address.
        /// </summary>
        void lstTipo_SelectedIndexChanged(object sender, EventArgs e) {
            TOpCode antigo = txtEndrLocal.Opcode;
            cCommRede.TTipo tipo = arl_tipocommrede[lstTipo.SelectedIndex];
            switch (tipo) {
                case cCommRede.TTipo.RD_1_WORD:
                case cCommRede.TTipo.RD_2_WORD:
                    txtEndrLocal.Opcode = TOpCode.MOV;
                    qdrendrremoto.Enabled = true;
                    qdrendrflag.Enabled = true;
                    break;
                case cCommRede.TTipo.WR_1_WORD:
                    txtEndrLocal.Opcode = TOpCode.MOV;
                    qdrendrremoto.Enabled = true;
                    qdrendrflag.Enabled = false;
                    txtEndrFlag.Text = "-1";
                    break;
                case cCommRede.TTipo.WR_ONOFF_CFW08:
                case cCommRede.TTipo.WR_REVFWR_CFW08:
                    txtEndrLocal.Opcode = TOpCode.OUT;
                    qdrendrremoto.Enabled = false;
                    txtEndrRemoto.Text = "-1";
                    qdrendrflag.Enabled = false;
                    txtEndrFlag.Text = "-1";
                    break;
                default:
                    throw new Exception("Tipo de comunicação " + tipo.ToString() + " desconhecido.");
            }
            // The local address is cleared to -1 only when the opcode changes. For example,
            // RD_1_WORD to WR_ONOFF_CFW08 switches MOV to OUT and clears the address, while
            // RD_1_WORD to WR_1_WORD keeps it.
            if (txtEndrLocal.Opcode != antigo) txtEndrLocal.ValHex = -1;
            // The field changes above still happen during fills; only the switch into edit mode is
            // skipped.
            if (fpreenche) return;
            InitEdit();
        }

        void txtEndrLocal_KeyDown(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) txtTagLocal.Focus(); }
        void txtEndrLocal_TextChanged(object sender, EventArgs e) { if (fpreenche) return; InitEdit(); }
        void txtTagLocal_KeyDown(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) txtDescrLocal.Focus(); }
        void txtTagLocal_TextChanged(object sender, EventArgs e) { if (fpreenche) return; InitEdit(); }
        /// <summary>
        /// When the remote group is disabled for the chosen type, Enter jumps straight to the Save
        /// button.
        /// </summary>
        void txtDescrLocal_KeyDown(object sender, KeyEventArgs e) { 
            if (e.KeyCode == Keys.Enter)
                if (qdrendrremoto.Enabled) txtEndrRemoto.Focus(); else cmdSalva.Focus();
        }
        void txtDescrLocal_TextChanged(object sender, EventArgs e) { if (fpreenche) return; InitEdit(); }

        void txtEndrRemoto_KeyDown(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) txtTagRemoto.Focus(); }
        void txtEndrRemoto_TextChanged(object sender, EventArgs e) { if (fpreenche) return; InitEdit(); }
        void txtTagRemoto_KeyDown(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) txtDescrRemoto.Focus(); }
        void txtTagRemoto_TextChanged(object sender, EventArgs e) { if (fpreenche) return; InitEdit(); }
        void txtDescrRemoto_KeyDown(object sender, KeyEventArgs e) { 
            if(e.KeyCode == Keys.Enter)
                if (qdrendrflag.Enabled)
                    txtEndrFlag.Focus();
                else
                    cmdSalva.Focus();
        }
        void txtDescrRemoto_TextChanged(object sender, EventArgs e) { if (fpreenche) return; InitEdit(); }

        void txtEndrFlag_KeyDown(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) txtTagFlag.Focus(); }
        void txtEndrFlag_TextChanged(object sender, EventArgs e) { if (fpreenche) return; InitEdit(); }
        void txtTagFlag_KeyDown(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) txtDescrFlag.Focus(); }
        void txtTagFlag_TextChanged(object sender, EventArgs e) { if (fpreenche) return; InitEdit(); }
        void txtDescrFlag_KeyDown(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) cmdSalva.Focus(); }
        void txtDescrFlag_TextChanged(object sender, EventArgs e) { if (fpreenche) return; InitEdit(); }

        void lstCommRede_SelectedIndexChanged(object sender, EventArgs e) { AltSelCommRede(); }

        /// <summary>
        /// Places the caret at the start of the address text when the field gains focus.
        /// </summary>
        void txtEndrLocal_Enter(object sender, EventArgs e) { txtEndrLocal.SelectionStart = 0; }
        /// <summary>
        /// Looks up the comment for the address and opcode now in the field. Whatever is in the tag
        /// and description boxes is replaced by the stored comment, or emptied when there is none.
        /// </summary>
        void txtEndrLocal_Leave(object sender, EventArgs e) {
            fpreenche = true;
            VerifComentLocal();
            PreencheComentLocal();
            fpreenche = false;
        }
        void txtEndrRemoto_Enter(object sender, EventArgs e) { txtEndrRemoto.SelectionStart = 0; }
        /// <summary>
        /// A temporary cCommRede converts the node and remote address text the same way Salva does.
        /// The lookup therefore uses the key a saved comment would have.
        /// </summary>
        void txtEndrRemoto_Leave(object sender, EventArgs e) {
            fpreenche = true;
            cCommRede comm = new cCommRede();
            comm.NumNo = Conv.CHexVal(txtNumNo.Text);
            comm.strEndrRemoto = txtEndrRemoto.Text;
            coment_remoto = GBL.Prj.ListComentMEMCOM.GetComent(comm.NumNo, comm.EndrRemoto);
            PreencheComentRemoto();
            fpreenche = false;
        }
        void txtEndrFlag_Enter(object sender, EventArgs e) { txtEndrFlag.SelectionStart = 0; }
        /// <summary>
        /// Same as the remote lookup, but for the flag address. It fills coment_flag, which Salva
        /// then updates or creates.
        /// </summary>
        void txtEndrFlag_Leave(object sender, EventArgs e) {
            fpreenche = true;
            cCommRede comm = new cCommRede();
            comm.NumNo = Conv.CHexVal(txtNumNo.Text);
            comm.strEndrFlag = txtEndrFlag.Text;
            coment_flag = GBL.Prj.ListComentMEMCOM.GetComent(comm.NumNo, comm.EndrFlag);
            PreencheComentFlag();
            fpreenche = false;
        }

        #endregion

        #region [ DESIGNER ]
        /// <summary>
        /// Disposes the designer container, which owns txtEndrLocal, before the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires their handlers. txtEndrLocal starts with opcode COMWW. The
        /// type selection made in InicializaFRM replaces it with MOV or OUT before any comment
        /// lookup needs it.
        /// </summary>
        void InitializeComponent() {
            components = new Container();
            lstCommRede = new ListBox();
            cmdNovo = new Button();
            cmdSalva = new Button();
            cmdDeleta = new Button();
            cmdSair = new Button();
            label1 = new Label();
            txtNumNo = new TextBox();
            label2 = new Label();
            txtEndrLocal = new TextEndrHexa(components);
            txtDescrLocal = new TextBox();
            lblDescrO = new Label();
            txtTagLocal = new TextBox();
            lblTagO = new Label();
            txtEndrRemoto = new TextBox();
            txtDescrRemoto = new TextBox();
            lblDescrD = new Label();
            txtTagRemoto = new TextBox();
            lblTagD = new Label();
            qdrendrlocal = new GroupBox();
            qdrendrremoto = new GroupBox();
            lstTipo = new ComboBox();
            qdrendrflag = new GroupBox();
            txtEndrFlag = new TextBox();
            txtTagFlag = new TextBox();
            txtDescrFlag = new TextBox();
            label3 = new Label();
            label4 = new Label();
            qdrendrlocal.SuspendLayout();
            qdrendrremoto.SuspendLayout();
            qdrendrflag.SuspendLayout();
            SuspendLayout();
            //
            // lstCommRede
            //
            lstCommRede.FormattingEnabled = true;
            lstCommRede.Location = new Point(9, 331);
            lstCommRede.MultiColumn = true;
            lstCommRede.Name = "lstCommRede";
            lstCommRede.Size = new Size(592, 329);
            lstCommRede.TabIndex = 0;
            lstCommRede.SelectedIndexChanged += lstCommRede_SelectedIndexChanged;
            //
            // cmdNovo
            //
            cmdNovo.Location = new Point(5, 2);
            cmdNovo.Name = "cmdNovo";
            cmdNovo.Size = new Size(75, 23);
            cmdNovo.TabIndex = 0;
            cmdNovo.Text = "Novo";
            cmdNovo.UseVisualStyleBackColor = true;
            cmdNovo.Click += cmdNovo_Click;
            //
            // cmdSalva
            //
            cmdSalva.Location = new Point(82, 2);
            cmdSalva.Name = "cmdSalva";
            cmdSalva.Size = new Size(75, 23);
            cmdSalva.TabIndex = 1;
            cmdSalva.Text = "Salva";
            cmdSalva.UseVisualStyleBackColor = true;
            cmdSalva.Click += cmdSalva_Click;
            //
            // cmdDeleta
            //
            cmdDeleta.Location = new Point(160, 2);
            cmdDeleta.Name = "cmdDeleta";
            cmdDeleta.Size = new Size(75, 23);
            cmdDeleta.TabIndex = 2;
            cmdDeleta.Text = "Deleta";
            cmdDeleta.UseVisualStyleBackColor = true;
            cmdDeleta.Click += cmdDeleta_Click;
            //
            // cmdSair
            //
            cmdSair.Location = new Point(237, 2);
            cmdSair.Name = "cmdSair";
            cmdSair.Size = new Size(75, 23);
            cmdSair.TabIndex = 3;
            cmdSair.Text = "Sair";
            cmdSair.UseVisualStyleBackColor = true;
            cmdSair.Click += cmdSair_Click;
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Location = new Point(9, 38);
            label1.Name = "label1";
            label1.Size = new Size(28, 13);
            label1.TabIndex = 5;
            label1.Text = "Nó:";
            //
            // txtNumNo
            //
            txtNumNo.Location = new Point(39, 35);
            txtNumNo.MaxLength = 3;
            txtNumNo.Name = "txtNumNo";
            txtNumNo.Size = new Size(37, 21);
            txtNumNo.TabIndex = 4;
            txtNumNo.TextChanged += txtNumNo_TextChanged;
            txtNumNo.KeyDown += txtNumNo_KeyDown;
            //
            // label2
            //
            label2.AutoSize = true;
            label2.Location = new Point(86, 39);
            label2.Name = "label2";
            label2.Size = new Size(129, 13);
            label2.TabIndex = 7;
            label2.Text = "Tipo Comunicação:";
            //
            // txtEndrLocal
            //
            txtEndrLocal.fMostraLetra = true;
            txtEndrLocal.Location = new Point(8, 17);
            txtEndrLocal.MaxLength = 6;
            txtEndrLocal.Name = "txtEndrLocal";
            txtEndrLocal.Opcode = TOpCode.COMWW;
            txtEndrLocal.Size = new Size(48, 21);
            txtEndrLocal.TabIndex = 0;
            txtEndrLocal.Text = "R0000";
            txtEndrLocal.ValHex = 0;
            txtEndrLocal.TextChanged += txtEndrLocal_TextChanged;
            txtEndrLocal.KeyDown += txtEndrLocal_KeyDown;
            txtEndrLocal.Leave += txtEndrLocal_Leave;
            txtEndrLocal.Enter += txtEndrLocal_Enter;
            //
            // txtDescrLocal
            //
            txtDescrLocal.Location = new Point(93, 42);
            txtDescrLocal.MaxLength = 50;
            txtDescrLocal.Name = "txtDescrLocal";
            txtDescrLocal.Size = new Size(493, 21);
            txtDescrLocal.TabIndex = 3;
            txtDescrLocal.TextChanged += txtDescrLocal_TextChanged;
            txtDescrLocal.KeyDown += txtDescrLocal_KeyDown;
            //
            // lblDescrO
            //
            lblDescrO.Location = new Point(6, 45);
            lblDescrO.Name = "lblDescrO";
            lblDescrO.Size = new Size(76, 16);
            lblDescrO.TabIndex = 2;
            lblDescrO.Text = "Descrição:";
            //
            // txtTagLocal
            //
            txtTagLocal.Location = new Point(93, 17);
            txtTagLocal.MaxLength = 6;
            txtTagLocal.Name = "txtTagLocal";
            txtTagLocal.Size = new Size(80, 21);
            txtTagLocal.TabIndex = 1;
            txtTagLocal.TextChanged += txtTagLocal_TextChanged;
            txtTagLocal.KeyDown += txtTagLocal_KeyDown;
            //
            // lblTagO
            //
            lblTagO.Location = new Point(60, 20);
            lblTagO.Name = "lblTagO";
            lblTagO.Size = new Size(46, 16);
            lblTagO.TabIndex = 22;
            lblTagO.Text = "Tag:";
            //
            // txtEndrRemoto
            //
            txtEndrRemoto.Location = new Point(9, 20);
            txtEndrRemoto.MaxLength = 5;
            txtEndrRemoto.Name = "txtEndrRemoto";
            txtEndrRemoto.Size = new Size(58, 21);
            txtEndrRemoto.TabIndex = 0;
            txtEndrRemoto.Text = "00000";
            txtEndrRemoto.TextAlign = HorizontalAlignment.Center;
            txtEndrRemoto.TextChanged += txtEndrRemoto_TextChanged;
            txtEndrRemoto.KeyDown += txtEndrRemoto_KeyDown;
            txtEndrRemoto.Leave += txtEndrRemoto_Leave;
            txtEndrRemoto.Enter += txtEndrRemoto_Enter;
            //
            // txtDescrRemoto
            //
            txtDescrRemoto.Location = new Point(107, 44);
            txtDescrRemoto.MaxLength = 50;
            txtDescrRemoto.Name = "txtDescrRemoto";
            txtDescrRemoto.Size = new Size(479, 21);
            txtDescrRemoto.TabIndex = 2;
            txtDescrRemoto.TextChanged += txtDescrRemoto_TextChanged;
            txtDescrRemoto.KeyDown += txtDescrRemoto_KeyDown;
            //
            // lblDescrD
            //
            lblDescrD.Location = new Point(6, 47);
            lblDescrD.Name = "lblDescrD";
            lblDescrD.Size = new Size(76, 16);
            lblDescrD.TabIndex = 40;
            lblDescrD.Text = "Descrição:";
            //
            // txtTagRemoto
            //
            txtTagRemoto.Location = new Point(107, 20);
            txtTagRemoto.MaxLength = 6;
            txtTagRemoto.Name = "txtTagRemoto";
            txtTagRemoto.Size = new Size(80, 21);
            txtTagRemoto.TabIndex = 1;
            txtTagRemoto.TextChanged += txtTagRemoto_TextChanged;
            txtTagRemoto.KeyDown += txtTagRemoto_KeyDown;
            //
            // lblTagD
            //
            lblTagD.Location = new Point(70, 22);
            lblTagD.Name = "lblTagD";
            lblTagD.Size = new Size(41, 16);
            lblTagD.TabIndex = 39;
            lblTagD.Text = "Tag:";
            //
            // qdrendrlocal
            //
            qdrendrlocal.Controls.Add(txtEndrLocal);
            qdrendrlocal.Controls.Add(txtTagLocal);
            qdrendrlocal.Controls.Add(lblDescrO);
            qdrendrlocal.Controls.Add(txtDescrLocal);
            qdrendrlocal.Controls.Add(lblTagO);
            qdrendrlocal.Location = new Point(9, 61);
            qdrendrlocal.Name = "qdrendrlocal";
            qdrendrlocal.Size = new Size(592, 71);
            qdrendrlocal.TabIndex = 6;
            qdrendrlocal.TabStop = false;
            qdrendrlocal.Text = "Endereço Local:";
            //
            // qdrendrremoto
            //
            qdrendrremoto.Controls.Add(txtEndrRemoto);
            qdrendrremoto.Controls.Add(txtTagRemoto);
            qdrendrremoto.Controls.Add(txtDescrRemoto);
            qdrendrremoto.Controls.Add(lblTagD);
            qdrendrremoto.Controls.Add(lblDescrD);
            qdrendrremoto.Location = new Point(9, 148);
            qdrendrremoto.Name = "qdrendrremoto";
            qdrendrremoto.Size = new Size(592, 73);
            qdrendrremoto.TabIndex = 7;
            qdrendrremoto.TabStop = false;
            qdrendrremoto.Text = "Endereço Remoto:";
            //
            // lstTipo
            //
            lstTipo.FormattingEnabled = true;
            lstTipo.Location = new Point(218, 36);
            lstTipo.Name = "lstTipo";
            lstTipo.Size = new Size(215, 21);
            lstTipo.TabIndex = 5;
            lstTipo.SelectedIndexChanged += lstTipo_SelectedIndexChanged;
            lstTipo.KeyDown += lstTipo_KeyDown;
            //
            // qdrendrflag
            //
            qdrendrflag.Controls.Add(txtEndrFlag);
            qdrendrflag.Controls.Add(txtTagFlag);
            qdrendrflag.Controls.Add(txtDescrFlag);
            qdrendrflag.Controls.Add(label3);
            qdrendrflag.Controls.Add(label4);
            qdrendrflag.Location = new Point(9, 236);
            qdrendrflag.Name = "qdrendrflag";
            qdrendrflag.Size = new Size(592, 73);
            qdrendrflag.TabIndex = 8;
            qdrendrflag.TabStop = false;
            qdrendrflag.Text = "Endereço Flag Read Remoto:";
            //
            // txtEndrFlag
            //
            txtEndrFlag.Location = new Point(9, 20);
            txtEndrFlag.MaxLength = 5;
            txtEndrFlag.Name = "txtEndrFlag";
            txtEndrFlag.Size = new Size(58, 21);
            txtEndrFlag.TabIndex = 0;
            txtEndrFlag.Text = "00000";
            txtEndrFlag.TextAlign = HorizontalAlignment.Center;
            txtEndrFlag.TextChanged += txtEndrFlag_TextChanged;
            txtEndrFlag.KeyDown += txtEndrFlag_KeyDown;
            txtEndrFlag.Leave += txtEndrFlag_Leave;
            txtEndrFlag.Enter += txtEndrFlag_Enter;
            //
            // txtTagFlag
            //
            txtTagFlag.Location = new Point(107, 20);
            txtTagFlag.MaxLength = 6;
            txtTagFlag.Name = "txtTagFlag";
            txtTagFlag.Size = new Size(80, 21);
            txtTagFlag.TabIndex = 1;
            txtTagFlag.TextChanged += txtTagFlag_TextChanged;
            txtTagFlag.KeyDown += txtTagFlag_KeyDown;
            //
            // txtDescrFlag
            //
            txtDescrFlag.Location = new Point(107, 44);
            txtDescrFlag.MaxLength = 50;
            txtDescrFlag.Name = "txtDescrFlag";
            txtDescrFlag.Size = new Size(479, 21);
            txtDescrFlag.TabIndex = 2;
            txtDescrFlag.TextChanged += txtDescrFlag_TextChanged;
            txtDescrFlag.KeyDown += txtDescrFlag_KeyDown;
            //
            // label3
            //
            label3.Location = new Point(70, 22);
            label3.Name = "label3";
            label3.Size = new Size(41, 16);
            label3.TabIndex = 39;
            label3.Text = "Tag:";
            //
            // label4
            //
            label4.Location = new Point(6, 47);
            label4.Name = "label4";
            label4.Size = new Size(76, 16);
            label4.TabIndex = 40;
            label4.Text = "Descrição:";
            //
            // frmCommRede
            //
            AutoScaleDimensions = new SizeF(8F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(608, 668);
            Controls.Add(qdrendrflag);
            Controls.Add(lstTipo);
            Controls.Add(qdrendrremoto);
            Controls.Add(qdrendrlocal);
            Controls.Add(label2);
            Controls.Add(txtNumNo);
            Controls.Add(label1);
            Controls.Add(cmdSair);
            Controls.Add(cmdDeleta);
            Controls.Add(cmdSalva);
            Controls.Add(cmdNovo);
            Controls.Add(lstCommRede);
            Font = new Font("Verdana", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            KeyPreview = true;
            Margin = new Padding(4, 3, 4, 3);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmCommRede";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Configuração da Comunição em Rede";
            Activated += frmCommRede_Activated;
            FormClosing += frmCommRede_FormClosing;
            KeyDown += frmCommRede_KeyDown;
            qdrendrlocal.ResumeLayout(false);
            qdrendrlocal.PerformLayout();
            qdrendrremoto.ResumeLayout(false);
            qdrendrremoto.PerformLayout();
            qdrendrflag.ResumeLayout(false);
            qdrendrflag.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
