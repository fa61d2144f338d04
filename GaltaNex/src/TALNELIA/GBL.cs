using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.IO;

using GaltaNex.UTIL;
using GaltaNex.LADDER;
using GaltaNex.TALNELIA;
using GaltaNex.COMMDRIVER;


namespace GaltaNex.TALNELIA
{
	//---------------------------------------------------------------
	//   Classe que trata de constantes e variáveis globais da aplicação
	//---------------------------------------------------------------
	internal class GBL
	{
		//---------------------------------------------------------------
		// [Descrição]
		//   Declaração de Constantes
		//---------------------------------------------------------------
		//Informações da Aplicação
        internal const string   NomApp       = "BRAVIREX";  // Nome da Aplicação
        internal const string   KVERSAO      = "1.6.1.000"; // Revisão da Aplicação (X.Y.Z.W)
		internal const string   KVERSAOBETA  = "";          // Beta da Aplicação (Revisão Alpha ou Beta)

		// Constantes e Varáveis Globais gerais
        internal const int      KTIMEOUT       = 300;    // Timeout de resposta do módulo em 300 ms
        internal const int      KTEMPOLINHAMUDA = 100;    // Tempo de espera após linha mudar

		internal const short    KC256        = 256;
		internal const int      KLADDERWIDTH = 750;
		internal const short    KCZERO       = 0;
		internal const byte     KBZERO       = 0;
		internal const byte     KBLIVRE      = 255;
		
		// Constantes e Varáveis Globais gerais
        internal const string KEXTARQPRJ = "PGL";
        internal const string KNOMEARQINI = "BRAVIREX.INI";
		internal const string KNOMEARQCFG = "BRAVIREX.CFG";
		
		internal const int    KMAXPONTOS   = 16;

        /// <summary>
        /// These markers go with ladder and panel data; keep them unchanged for existing data to
        /// stay readable.
        /// </summary>
        internal const int    KENDLADPLC   = 0xAA3F;
        internal const int    KINITELIHM   = 0xAACC;
        internal const int    KENDTELIHM   = 0xAA55;
        internal const int    KENDTELALRM  = 0xAAAA;
		
		//---------------------------------------------------------------
		// [Descrição]
		//   Instanciação de atributos e classes
		//---------------------------------------------------------------
		internal static clsLog                   Log;
		internal static Mensagem                 Msg;
		internal static Projeto                  Prj;
		internal static DrvCommModBus            DrvComm;
		internal static string                   ArqProjIni;
		internal static Form                     frmOrig;

		//---------------------------------------------------------------
		// [Descrição]
		//   Procedimento que trata a Inicializacao
		//---------------------------------------------------------------
		internal static void Inicializa(string arqprojini)
		{
			// Order matters: Msg takes the Log, and Projeto's constructor may use Cfg, so Log and
			// Cfg come first.
			Log = new clsLog();
			Msg = new Mensagem(Log);
            Cfg.Inicializa();
            Prj = new Projeto();
			// Driver is created with address 1 for the CPU equipment type; Finalizacao releases it
			// by setting it to null.
			DrvComm   = new DrvCommModBus(1, DrvCommModBus.TTipoEqp.PLCPG);
            ArqProjIni = arqprojini;
		}

		// Finalizar aplicação e fazer checagens de segurança
		internal static bool Finaliza()
		{
			// Verificar se o projeto foi alterado
			if (Prj.fOK)
				if (Projeto.VerifAlterado() == true) return false;
			
			ArqCFG.Salva();

			return true;
		}

		//---------------------------------------------------------------
		// [Descrição]
		//   Classe que guarda os dados de configuração
		//---------------------------------------------------------------
		internal class Cfg
		{
            internal static string PathTalneLia;
			internal static FileVersionInfo vrsTalneLia;
            internal static string VersaoRev;
            internal static string VersaoApp;
            internal static string DiretorioProjeto;

			//---------------------------------------------------------------
			// [Descrição]
			//   Procedimento que trata da Inicialização dos campos
			//---------------------------------------------------------------
			internal static void Inicializa()
            {
                // Built from the working directory, not the executable folder, so it depends on
                // how the program was launched.
                PathTalneLia = Directory.GetCurrentDirectory() + '\\';
				VersaoApp = "";
                // Verificar versão de Ladder
                vrsTalneLia = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);
                VersaoApp = vrsTalneLia.FileMajorPart + "." + vrsTalneLia.FileMinorPart;
                VersaoRev = vrsTalneLia.FileBuildPart.ToString();
            }
		}
	}
}
