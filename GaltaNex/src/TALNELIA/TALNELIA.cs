/*
 * Program entry: shows a splash form, builds the global state in GBL with the project path from
 * the first argument, checks for other running copies and the configuration file, then opens the
 * main form modally. When the main form closes, Finalizacao saves the configuration and closes the
 * log. Any exception in this path is shown through GBL.Msg.
 */
using System;
using System.Windows.Forms;

using GaltaNex.UTIL;
using GaltaNex.TALNELIA;
using GaltaNex.COMMDRIVER;


namespace GaltaNex.TALNELIA {
    //---------------------------------------------------------------
    // [Descrição]
    //    Class TalneLia
    //    Classe que trata do programa PG_Ladder
    // [Data & Hora]
    //    13/03/2005   12:00
    //---------------------------------------------------------------
    public class TalneLia
    {
        internal static frmApresentacao frmapr = null;

        internal static bool Inicializacao(string arqprj)
        {
            frmapr = new frmApresentacao(false);
            frmapr.Show();

			// Inicialização
			GBL.Inicializa(arqprj);

            // DoEvents lets the splash form and its status text paint before the slower steps that
            // follow.
            Application.DoEvents();
			System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.WaitCursor;

            // Verificar se a aplicação está rodando 
            frmapr.Msg = "Verificando Processos...";
            Application.DoEvents();
            System.Diagnostics.Process pc = System.Diagnostics.Process.GetCurrentProcess();
            string nomeproc = pc.ProcessName;
            System.Diagnostics.Process[] aProc = System.Diagnostics.Process.GetProcessesByName(nomeproc);
            // Another process with the same name is running, so logging is switched off for this
            // instance.
            if (aProc.Length > 1)
            {
                string wnd = aProc[1].MainWindowTitle;
                GBL.Log.fHab = false;
            }

			// Indicar Início
			GBL.Log.MsgD = "Entrou no BRAVIREX Versão: " + GBL.Cfg.VersaoApp + "." + GBL.Cfg.VersaoRev;

			// Verificar ArqCFG
            frmapr.Msg = "Verificando ArqCFG...";
            Application.DoEvents();
			ArqCFG.Verifica();

			// OK
			return true;
		}

		private static void Finalizacao()
		{
			// Finalizar
			GBL.DrvComm = null;
			// The configuration is saved before the log is closed, so the exit message is written
			// last.
			ArqCFG.Salva();

			// Indicar Saída
			GBL.Log.MsgD = "Saiu do BRAVIREX";
			GBL.Log.Finaliza();
		}

		[STAThread]
		internal static void Main(string[] args) 
		{
			try
			{
                // Habilitar estilos visuais
                Application.EnableVisualStyles();
                string arquivoprojeto = "";
                if (args.Length > 0)
                    arquivoprojeto = args[0];
                // The splash form closes only after the main form is built, so it stays visible
                // during that construction; Finalizacao runs whether or not the main form was
                // shown.
                if (Inicializacao(arquivoprojeto) == true)
				{
					frmPrincipal oFrm = new frmPrincipal();
                    frmapr.Close();
                    frmapr = null;
                    oFrm.ShowDialog();
                }
                Finalizacao();
            }
			catch(Exception e)
			{
				GBL.Msg.MostraErro("Main",e);
			}
		}
    }
}
