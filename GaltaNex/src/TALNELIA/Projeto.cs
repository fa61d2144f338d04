/*
 * Holds one project in memory: CPU, HMI, PLC configuration, the ladder list plus the current
 * ladder, one comment list per instruction kind, and header and options. The constructor only
 * builds empty parts and leaves fOK false. Inicializa must then run to reset every part for a new
 * project and set fOK true. Nome and Descr mark edits through falterado. VerifAlterado, reached
 * through GBL.Prj, combines the change flags of all parts, asks the user whether to save, and
 * tells the caller whether to stop closing.
 */
using System;
using System.Windows.Forms;

using GaltaNex.UTIL;
using GaltaNex.LADDER;
using GaltaNex.TALNELIA;

namespace GaltaNex.TALNELIA
{
	//---------------------------------------------------------------
	// [Descrição]
	//   Classe que trata do Projeto
	//---------------------------------------------------------------
	internal class Projeto
	{
		//---------------------------------------------------------------
		// [Descrição]
		//   Atributos e Instanciação de Classes
		//---------------------------------------------------------------
		internal Buffer                                       Buffer;
        internal Cpu                                          Cpu;
        internal cIhm                                         Ihm;
        internal ConfigPLC                                    CfgPLC;

		private string nome;
		private string descr;
		private bool falterado;
		private bool fok;

        internal GaltaNex.TALNELIA.PROJETO.CPU.ListCommRede  ListCommRede;

        internal Ladder                                       Ladder;                 // Ladder corrente
        internal System.Collections.ArrayList                 Ladders;                // Ladders do projeto
        internal ListComentCTTOUT                             ListComentCTTOUT;       // Coils do Ladder Corrente
        internal ListComentTMRCTD                             ListComentTMRCTD;       // Temporizadores do Ladder Corrente
        internal ListComentSEL                                ListComentSEL;          // SELECT do Ladder Corrente
        internal ListComentINA                                ListComentINA;          // Entradas do Ladder Corrente
        internal ListComentOUTA                               ListComentOUTA;         // Saídas do Ladder Corrente
        internal ListComentJMPCALL                            ListComentJMPCALL;      // JMP/CALL do Ladder Corrente
        internal ListComentREG                                ListComentREG;          // REG do Ladder Corrente
        internal ListComentMEMCOM                             ListComentMEMCOM;       // MEMCOM do Ladder Corrente

        internal Header                                       HdrPrj;
        internal Opcoes                                       Opcoes;

        /// <summary>
        /// These three are static, so building a new Projeto replaces the instances that every
        /// project shares.
        /// </summary>
        internal static clsFuncoesCampo                       FuncoesCampos;
        internal static clsModelosIHM                         ModelosIHM;
        internal static clsModelosCPU                         ModelosCPU;

        internal Projeto()
        {
            Buffer = new Buffer();

            HdrPrj  = new Header();
            CfgPLC = new ConfigPLC();

            Ladders = new System.Collections.ArrayList();

            Ihm = new cIhm();
            Cpu = new Cpu();

            ListComentCTTOUT = new ListComentCTTOUT();
            ListComentTMRCTD = new ListComentTMRCTD();
            ListComentSEL    = new ListComentSEL();
            ListComentINA    = new ListComentINA();
            ListComentOUTA   = new ListComentOUTA();
            ListComentJMPCALL= new ListComentJMPCALL();
            ListComentREG    = new ListComentREG();
            ListComentMEMCOM = new ListComentMEMCOM();

            Opcoes = new Opcoes(1, 1, 9600, 300, 100, System.Windows.Forms.Application.StartupPath);

            ModelosCPU = new clsModelosCPU();
            ModelosIHM = new clsModelosIHM();

            FuncoesCampos = new clsFuncoesCampo();

            ListCommRede = new GaltaNex.TALNELIA.PROJETO.CPU.ListCommRede();

            // fok stays false until Inicializa runs; while it is false, VerifAlterado and
            // GBL.Finaliza skip the change check entirely.
            fok = false;
        }

        internal bool fAlterado
        {
            get { return falterado; }
            set { falterado = value; }
        }

        internal string Nome
        {
            get { return nome; }
            set
            {
                // Assigning the same text leaves falterado untouched, so only a real change marks
                // the project as altered; setting Nome from "A" to "A" keeps the flag false, while
                // "A" to "B" sets it true.
                if (value != nome)
                {
                    nome = value;
                    falterado = true;
                }
            }
        }

        internal string Descr
        {
            get { return descr; }
            set
            {
                // Same rule as Nome: only a different value sets the change flag.
                if (value != descr)
                {
                    descr = value;
                    falterado = true;
                }
            }
        }

        internal bool fOK
        {
            get { return fok; }
            set { fok = value; }
        }

        //---------------------------------------------------------------
        // [Descrição]
        //   Procedimento que trata da Inicialização da Classe
        //---------------------------------------------------------------
        internal void Inicializa(string nomeproj)
        {
            // Existing objects are cleared and reset in place rather than replaced, so the same
            // instances carry over to the new project.
            Ladders.Clear();

            ListComentCTTOUT.Inicializa();
            ListComentINA.Inicializa();
            ListComentOUTA.Inicializa();
            ListComentSEL.Inicializa();
            ListComentTMRCTD.Inicializa();
            ListComentJMPCALL.Inicializa();
            ListComentREG.Inicializa();
            ListComentMEMCOM.Inicializa();

            ListCommRede.Clear();
            Cpu.Inicializa();

            // This runs after Cpu.Inicializa, so the range given to ConfigPLC comes from the CPU
            // model as it stands after that reset.
            ConfigPLC.Inicializa(Cpu.Modelo.Rng);

            Ihm.Inicializa();

            // The fields are written directly rather than through Nome and Descr, so the reset
            // does not mark the project as altered; fok true then enables the change check.
            nome = nomeproj;
            descr = "";
            falterado = false;
            fok = true;
        }

        internal Ladder GetLadder(int nlad)
        {
            // nlad is a zero-based index into Ladders; an index outside 0..Count-1 throws, and the
            // cast expects the entry to be a Ladder.
            return (Ladder)Ladders[nlad];
        }

        /// <summary>
        /// Returns true only when the user picks Cancel, which GBL.Finaliza uses to stop the exit;
        /// Yes and No both return false, and an unloaded project returns false without asking.
        /// </summary>
        internal static bool VerifAlterado()
        {
            // Verificar se o projeto foi alterado
            if (GBL.Prj.fOK == false) return false;

            // The project flag is recomputed from each part's own flag with the non-short-circuit
            // |, so every flag is read; for ladders it reads the Ladder field, the current one.
            GBL.Prj.fAlterado = (GBL.Prj.CfgPLC.fAlterado | GBL.Prj.Ladder.fAlterado | 
                                 GBL.Prj.ListComentCTTOUT.fAlterado | GBL.Prj.ListComentSEL.fAlterado | GBL.Prj.ListComentTMRCTD.fAlterado | 
                                 GBL.Prj.ListComentINA.fAlterado | GBL.Prj.ListComentOUTA.fAlterado | GBL.Prj.ListComentJMPCALL.fAlterado | 
                                 GBL.Prj.ListComentREG.fAlterado | GBL.Prj.ListComentMEMCOM.fAlterado | 
                                 GBL.Prj.Ihm.fAlterado | GBL.Prj.Cpu.fAlterado |
                                 GBL.Prj.ListCommRede.fAlterado);
            if (GBL.Prj.fAlterado == true)
            {
                Mensagem.TMsgResp resp = GBL.Msg.MostraMsgSimNaoCancel("O Projeto " + GBL.Prj.Nome + " foi alterado. Deseja Salvá-lo ? ");
                switch (resp)
                {
                    case Mensagem.TMsgResp.CANCEL:
                        return true;

                    case Mensagem.TMsgResp.SIM:
                        // After saving, the flag is cleared so a later check in the same session
                        // does not ask again.
                        ArqPrj.Salva(false, false);
                        GBL.Prj.fAlterado = false;
                        return false;

                    case Mensagem.TMsgResp.NAO:
                        return false;
                }
            }
            return false;
        }
    }
}
