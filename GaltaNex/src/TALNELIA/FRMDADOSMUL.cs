/*
 * Edits a MUL instruction on a ladder line. The dialog loads the two source register addresses and
 * the result address from the instruction at a given position, and fills each address's tag and
 * description boxes from the project's register comment list. Leaving an address box reloads the
 * comment for that address, so each cached Coment field matches the address last left. Return
 * moves focus through the nine fields in tab order. Return in the last description box writes the
 * addresses back to the project ladder, then creates or updates the three comments and closes;
 * Escape closes without saving.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GaltaNex.LADDER;

namespace GaltaNex.TALNELIA
{
	public class frmDadosMul : Form
    {
        private TextBox txtDescrOrig1;
        private TextBox txtTagOrig1;
        private Label lblEndrOrig;
        internal Label lblEndrDest;
        private TextBox txtTagDest;
        private Label lblDescrO;
        private Label lblTagO;
        private TextBox txtDescrDest;
        private Label lblDescrD;
        private Label lblTagD;
        private TextEndrHexa txtEndrOrig1;
        private TextEndrHexa txtEndrDest;
		private TextEndrHexa txtEndrOrig2;
		private TextBox txtDescrOrig2;
		private Label label1;
		private TextBox txtTagOrig2;
		private Label label2;
		private Label label3;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Index of the edited instruction within linlad. It is set once in InicializaFRM and
        /// passed back unchanged to AltInstrMUL on save.
        /// </summary>
        private int pInstrMUL;
		/// <summary>
		/// Comment found for txtEndrOrig1's address at the last lookup, or null when none exists.
		/// VerifFinaliza either edits it in place or, when null, may create and register a new one.
		/// </summary>
		private Coment coment_orig1 = null;
		private Coment coment_orig2 = null;
		private Coment coment_dest = null;
        /// <summary>
        /// Ladder line that holds the instruction being edited.
        /// </summary>
        private LinhaLadder linlad;

        public frmDadosMul(LinhaLadder LinLad, int posInstr)
		{
			// InitializeComponent must run first, because InicializaFRM writes to the controls it
			// creates.
			InitializeComponent();
            this.InicializaFRM(LinLad, posInstr);
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblEndrOrig = new System.Windows.Forms.Label();
            this.txtDescrOrig1 = new System.Windows.Forms.TextBox();
            this.lblDescrO = new System.Windows.Forms.Label();
            this.txtTagOrig1 = new System.Windows.Forms.TextBox();
            this.lblTagO = new System.Windows.Forms.Label();
            this.lblEndrDest = new System.Windows.Forms.Label();
            this.txtDescrDest = new System.Windows.Forms.TextBox();
            this.lblDescrD = new System.Windows.Forms.Label();
            this.txtTagDest = new System.Windows.Forms.TextBox();
            this.lblTagD = new System.Windows.Forms.Label();
            this.txtEndrOrig1 = new GaltaNex.TALNELIA.TextEndrHexa(this.components);
            this.txtEndrDest = new GaltaNex.TALNELIA.TextEndrHexa(this.components);
            this.txtEndrOrig2 = new GaltaNex.TALNELIA.TextEndrHexa(this.components);
            this.txtDescrOrig2 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtTagOrig2 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblEndrOrig
            // 
            this.lblEndrOrig.Location = new System.Drawing.Point(-2, 13);
            this.lblEndrOrig.Name = "lblEndrOrig";
            this.lblEndrOrig.Size = new System.Drawing.Size(83, 20);
            this.lblEndrOrig.TabIndex = 14;
            this.lblEndrOrig.Text = "Endereco:";
            // 
            // txtDescrOrig1
            // 
            this.txtDescrOrig1.Location = new System.Drawing.Point(191, 32);
            this.txtDescrOrig1.MaxLength = 50;
            this.txtDescrOrig1.Name = "txtDescrOrig1";
            this.txtDescrOrig1.Size = new System.Drawing.Size(336, 21);
            this.txtDescrOrig1.TabIndex = 2;
            this.txtDescrOrig1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDescrOrig1_KeyDown);
            // 
            // lblDescrO
            // 
            this.lblDescrO.Location = new System.Drawing.Point(119, 36);
            this.lblDescrO.Name = "lblDescrO";
            this.lblDescrO.Size = new System.Drawing.Size(76, 16);
            this.lblDescrO.TabIndex = 18;
            this.lblDescrO.Text = "Descrição:";
            // 
            // txtTagOrig1
            // 
            this.txtTagOrig1.Location = new System.Drawing.Point(191, 4);
            this.txtTagOrig1.MaxLength = 6;
            this.txtTagOrig1.Name = "txtTagOrig1";
            this.txtTagOrig1.Size = new System.Drawing.Size(80, 21);
            this.txtTagOrig1.TabIndex = 1;
            this.txtTagOrig1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTagOrig1_KeyDown);
            // 
            // lblTagO
            // 
            this.lblTagO.Location = new System.Drawing.Point(119, 8);
            this.lblTagO.Name = "lblTagO";
            this.lblTagO.Size = new System.Drawing.Size(68, 16);
            this.lblTagO.TabIndex = 16;
            this.lblTagO.Text = "Tag:";
            // 
            // lblEndrDest
            // 
            this.lblEndrDest.Location = new System.Drawing.Point(0, 170);
            this.lblEndrDest.Name = "lblEndrDest";
            this.lblEndrDest.Size = new System.Drawing.Size(76, 20);
            this.lblEndrDest.TabIndex = 20;
            this.lblEndrDest.Text = "Resultado:";
            // 
            // txtDescrDest
            // 
            this.txtDescrDest.Location = new System.Drawing.Point(194, 184);
            this.txtDescrDest.MaxLength = 50;
            this.txtDescrDest.Name = "txtDescrDest";
            this.txtDescrDest.Size = new System.Drawing.Size(336, 21);
            this.txtDescrDest.TabIndex = 8;
            this.txtDescrDest.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDescrDest_KeyDown);
            // 
            // lblDescrD
            // 
            this.lblDescrD.Location = new System.Drawing.Point(122, 188);
            this.lblDescrD.Name = "lblDescrD";
            this.lblDescrD.Size = new System.Drawing.Size(76, 16);
            this.lblDescrD.TabIndex = 33;
            this.lblDescrD.Text = "Descrição:";
            // 
            // txtTagDest
            // 
            this.txtTagDest.Location = new System.Drawing.Point(194, 156);
            this.txtTagDest.MaxLength = 6;
            this.txtTagDest.Name = "txtTagDest";
            this.txtTagDest.Size = new System.Drawing.Size(80, 21);
            this.txtTagDest.TabIndex = 7;
            this.txtTagDest.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTagDest_KeyDown);
            // 
            // lblTagD
            // 
            this.lblTagD.Location = new System.Drawing.Point(122, 160);
            this.lblTagD.Name = "lblTagD";
            this.lblTagD.Size = new System.Drawing.Size(68, 16);
            this.lblTagD.TabIndex = 32;
            this.lblTagD.Text = "Tag:";
            // 
            // txtEndrOrig1
            // 
            this.txtEndrOrig1.fMostraLetra = true;
            this.txtEndrOrig1.Location = new System.Drawing.Point(72, 10);
            this.txtEndrOrig1.MaxLength = 6;
            this.txtEndrOrig1.Name = "txtEndrOrig1";
            this.txtEndrOrig1.Opcode = GaltaNex.LADDERDEFS.TOpCode.MOV;
            this.txtEndrOrig1.Size = new System.Drawing.Size(48, 21);
            this.txtEndrOrig1.TabIndex = 0;
            this.txtEndrOrig1.Text = "R0000";
            this.txtEndrOrig1.ValHex = 0;
            this.txtEndrOrig1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEndrOrig1_KeyDown);
            this.txtEndrOrig1.Leave += new System.EventHandler(this.txtEndrOrig1_Leave);
            this.txtEndrOrig1.Enter += new System.EventHandler(this.txtEndrOrig1_Enter);
            // 
            // txtEndrDest
            // 
            this.txtEndrDest.fMostraLetra = true;
            this.txtEndrDest.Location = new System.Drawing.Point(72, 167);
            this.txtEndrDest.MaxLength = 6;
            this.txtEndrDest.Name = "txtEndrDest";
            this.txtEndrDest.Opcode = GaltaNex.LADDERDEFS.TOpCode.MOV;
            this.txtEndrDest.Size = new System.Drawing.Size(48, 21);
            this.txtEndrDest.TabIndex = 6;
            this.txtEndrDest.Text = "R0000";
            this.txtEndrDest.ValHex = 0;
            this.txtEndrDest.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEndrDest_KeyDown);
            this.txtEndrDest.Leave += new System.EventHandler(this.txtEndrDest_Leave);
            this.txtEndrDest.Enter += new System.EventHandler(this.txtEndrDest_Enter);
            // 
            // txtEndrOrig2
            // 
            this.txtEndrOrig2.fMostraLetra = true;
            this.txtEndrOrig2.Location = new System.Drawing.Point(72, 89);
            this.txtEndrOrig2.MaxLength = 6;
            this.txtEndrOrig2.Name = "txtEndrOrig2";
            this.txtEndrOrig2.Opcode = GaltaNex.LADDERDEFS.TOpCode.MOV;
            this.txtEndrOrig2.Size = new System.Drawing.Size(48, 21);
            this.txtEndrOrig2.TabIndex = 3;
            this.txtEndrOrig2.Text = "R0000";
            this.txtEndrOrig2.ValHex = 0;
            this.txtEndrOrig2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEndrOrig2_KeyDown);
            this.txtEndrOrig2.Leave += new System.EventHandler(this.txtEndrOrig2_Leave);
            this.txtEndrOrig2.Enter += new System.EventHandler(this.txtEndrOrig2_Enter);
            // 
            // txtDescrOrig2
            // 
            this.txtDescrOrig2.Location = new System.Drawing.Point(193, 107);
            this.txtDescrOrig2.MaxLength = 50;
            this.txtDescrOrig2.Name = "txtDescrOrig2";
            this.txtDescrOrig2.Size = new System.Drawing.Size(336, 21);
            this.txtDescrOrig2.TabIndex = 5;
            this.txtDescrOrig2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDescrOrig2_KeyDown);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(121, 111);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 16);
            this.label1.TabIndex = 39;
            this.label1.Text = "Descrição:";
            // 
            // txtTagOrig2
            // 
            this.txtTagOrig2.Location = new System.Drawing.Point(193, 79);
            this.txtTagOrig2.MaxLength = 6;
            this.txtTagOrig2.Name = "txtTagOrig2";
            this.txtTagOrig2.Size = new System.Drawing.Size(80, 21);
            this.txtTagOrig2.TabIndex = 4;
            this.txtTagOrig2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTagOrig2_KeyDown);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(121, 83);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(68, 16);
            this.label2.TabIndex = 38;
            this.label2.Text = "Tag:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(-1, 92);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(82, 20);
            this.label3.TabIndex = 37;
            this.label3.Text = "Fator:";
            // 
            // frmDadosMul
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
            this.ClientSize = new System.Drawing.Size(533, 229);
            this.ControlBox = false;
            this.Controls.Add(this.txtEndrOrig2);
            this.Controls.Add(this.txtDescrOrig2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtTagOrig2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtEndrDest);
            this.Controls.Add(this.txtEndrOrig1);
            this.Controls.Add(this.txtDescrDest);
            this.Controls.Add(this.lblDescrD);
            this.Controls.Add(this.txtTagDest);
            this.Controls.Add(this.lblTagD);
            this.Controls.Add(this.lblEndrDest);
            this.Controls.Add(this.txtDescrOrig1);
            this.Controls.Add(this.lblDescrO);
            this.Controls.Add(this.txtTagOrig1);
            this.Controls.Add(this.lblTagO);
            this.Controls.Add(this.lblEndrOrig);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.Name = "frmDadosMul";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Multiplicacao de Registros";
            this.Activated += new System.EventHandler(this.frmDadosMul_Activated);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDadosContato_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Metodos Proprios

        public void InicializaFRM(LinhaLadder LinLad, int posInstr)
        {
			this.linlad = LinLad;
			// The instruction at posInstr is cast to Opc_MUL, so an instruction of any other type
			// here throws InvalidCastException.
			Opc_MUL op = (Opc_MUL)linlad.GetInstr(posInstr);
			pInstrMUL = posInstr;

			txtEndrOrig1.ValHex = op.EndrOrig1;
			txtEndrOrig2.ValHex = op.EndrOrig2;
			txtEndrDest.ValHex = op.EndrDest;

			// The lookups read each box's ValHex, so they must come after the three addresses are
			// loaded above.
			this.ProcComentOrig1();
			this.ProcComentOrig2();
			this.ProcComentDest();

			this.txtEndrOrig1.Focus();
        }

        private void VerifFinaliza()
        {
			// Values are read from the boxes as they stand now, so an address edited in the dialog
			// replaces the one stored in the instruction.
			int endrOrig1 = txtEndrOrig1.ValHex;
			int endrOrig2 = txtEndrOrig2.ValHex;
			int endrDest = txtEndrDest.ValHex;
			
			//>> atualiza a instrucao MUL
			GBL.Prj.Ladder.AltInstrMUL(linlad, pInstrMUL, endrOrig1, endrOrig2, endrDest);

			//>> atualiza a lista de coment´rios
			string tag   = txtTagOrig1.Text.Trim();
			string descr = txtDescrOrig1.Text.Trim();

			// A new Coment is added only when the trimmed tag or description is non-empty. An
			// existing one is overwritten even with empty strings, so clearing both boxes leaves a
			// blank comment in the list instead of removing it.
			if (coment_orig1 == null)
			{
				if (tag != "" || descr != "")
				{
					// The new comment is keyed by the address just written to the instruction, and
					// the field keeps it for any later save.
					coment_orig1 = new Coment(endrOrig1, tag, descr);
					GBL.Prj.ListComentREG.AddComent(coment_orig1);
				}
			}
			else
			{
				coment_orig1.Tag = tag;
				coment_orig1.Descr = descr;
			}


			// Same create-or-update rule for the second source, reusing the tag and descr
			// variables.
			tag   = txtTagOrig2.Text.Trim();
			descr = txtDescrOrig2.Text.Trim();

			if (coment_orig2 == null)
			{
				if (tag != "" || descr != "")
				{
					coment_orig2 = new Coment(endrOrig2, tag, descr);
					GBL.Prj.ListComentREG.AddComent(coment_orig2);
				}
			}
			else
			{
				coment_orig2.Tag = tag;
				coment_orig2.Descr = descr;
			}

			// Same create-or-update rule for the result address.
			string tagDest   = txtTagDest.Text.Trim();
			string descrDest = txtDescrDest.Text.Trim();

			if (coment_dest == null)
			{
				if (tagDest != "" || descrDest != "")
				{
					coment_dest = new Coment(endrDest, tagDest, descrDest);
					GBL.Prj.ListComentREG.AddComent(coment_dest);
				}
			}
			else
			{
				coment_dest.Tag = tagDest;
				coment_dest.Descr = descrDest;
			}

		}

		/// <summary>
		/// Looks up the comment for the current address and shows it, or clears both boxes when
		/// none exists. Either way, text typed before the lookup is discarded. For example, if the
		/// address is changed to one with no stored comment, the boxes empty and coment_orig1
		/// becomes null, so a later save adds a fresh comment only if something is typed again.
		/// </summary>
		private void ProcComentOrig1()
		{
			coment_orig1 = GBL.Prj.ListComentREG.GetComent(txtEndrOrig1.ValHex);
			if (coment_orig1 != null)
			{
				txtTagOrig1.Text = coment_orig1.Tag;
				txtDescrOrig1.Text = coment_orig1.Descr;
			}
			else
			{
				txtTagOrig1.Text = "";
				txtDescrOrig1.Text = "";
			}
		}

		private void ProcComentOrig2()
		{
			coment_orig2 = GBL.Prj.ListComentREG.GetComent(txtEndrOrig2.ValHex);
			if (coment_orig2 != null)
			{
				txtTagOrig2.Text = coment_orig2.Tag;
				txtDescrOrig2.Text = coment_orig2.Descr;
			}
			else
			{
				txtTagOrig2.Text = "";
				txtDescrOrig2.Text = "";
			}
		}

		private void ProcComentDest()
		{
			coment_dest = GBL.Prj.ListComentREG.GetComent(txtEndrDest.ValHex);
			if (coment_dest != null)
			{
				txtTagDest.Text = coment_dest.Tag;
				txtDescrDest.Text = coment_dest.Descr;
			}
			else
			{
				txtTagDest.Text = "";
				txtDescrDest.Text = "";
			}
		}

        #endregion

        #region Eventos do Form

        private void frmDadosMul_Activated(object sender, EventArgs e)
        {
            // Runs on every activation, so GBL.frmOrig points to this dialog whenever it is the
            // active form.
            GBL.frmOrig = this;
        }

        private void frmDadosContato_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				// KeyPreview is set, so the form sees Escape from any field. It closes without
				// calling VerifFinaliza, which leaves the instruction and the comments untouched.
				case Keys.Escape:

					this.Close();
					break;

			}
        }

        //>> txtEndrOrig1 >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>
        private void txtEndrOrig1_Enter(object sender, EventArgs e)
        {
			// Puts the caret at the start of the address when the box gains focus.
			txtEndrOrig1.SelectionStart = 0;
        }

        private void txtEndrOrig1_Leave(object sender, EventArgs e)
        {
			// Refreshes the comment boxes for whatever address was typed, keeping coment_orig1 in
			// step with txtEndrOrig1.
			ProcComentOrig1();
        }
    
        private void txtEndrOrig1_KeyDown(object sender, KeyEventArgs e)
        {
			switch(e.KeyCode)
			{
				case Keys.Return:
					// Return steps to the next field rather than closing the dialog.
					txtTagOrig1.Focus();
					break;

			}

        }
        //<< txtEndrOrig1 <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<

        //>> txtTagOrig1 >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>
        private void txtTagOrig1_KeyDown(object sender, KeyEventArgs e)
        {
			switch(e.KeyCode)
			{
				case Keys.Return:
					txtDescrOrig1.Focus();
					break;

			}

        }
        //<< txtTagOrig1 <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<

        //>> txtDescrOrig1 >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>
        private void txtDescrOrig1_KeyDown(object sender, KeyEventArgs e)
        {
			switch(e.KeyCode)
			{
				case Keys.Return:
					// Return chains to the second source address, whose Enter and Leave handlers
					// then apply.
					txtEndrOrig2.Focus();
					break;

			}

        }
        //<< txtDescrOrig1 <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<

        //>> txtEndrOrig2 >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>
        private void txtEndrOrig2_Enter(object sender, EventArgs e)
        {
            txtEndrOrig2.SelectionStart = 0;
        }

        private void txtEndrOrig2_Leave(object sender, EventArgs e)
        {
            // Keeps coment_orig2 in step with the address typed in txtEndrOrig2.
            ProcComentOrig2();
        }

        private void txtEndrOrig2_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    txtTagOrig2.Focus();
                    break;

            }

        }
        //<< txtEndrOrig2 <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<

        //>> txtTagOrig2 >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>
        private void txtTagOrig2_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    txtDescrOrig2.Focus();
                    break;

            }

        }
        //<< txtTagOrig2 <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<

        //>> txtDescrOrig2 >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>
        private void txtDescrOrig2_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    // Return moves on to the result address.
                    txtEndrDest.Focus();
                    break;

            }

        }
        //<< txtDescrOrig2 <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<

        //>> txtEndrDest >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>
        private void txtEndrDest_Enter(object sender, EventArgs e)
        {
            txtEndrDest.SelectionStart = 0;
        }

        private void txtEndrDest_Leave(object sender, EventArgs e)
        {
            // Keeps coment_dest in step with the address typed in txtEndrDest.
            ProcComentDest();
        }

        private void txtEndrDest_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    txtTagDest.Focus();
                    break;

            }

        }
        //<< txtEndrDest <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<

        //>> txtTagDest >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>
        private void txtTagDest_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    txtDescrDest.Focus();
                    break;

            }

        }
        //<< txtTagDest <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<

        //>> txtDescrDest >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>
        private void txtDescrDest_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    // Saving must come before Close so that the boxes are still readable. This is
                    // the only path that commits the dialog's edits.
                    this.VerifFinaliza();
                    this.Close();
                    break;

            }

        }
        //<< txtDescrDest <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<
        #endregion
    }
}
