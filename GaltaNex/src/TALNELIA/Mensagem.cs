/*
 * Shows text to the user through a frmMensagem dialog, created anew on each call with the logger
 * given to the constructor. Each method stores the text in GBL.Log.Msg before showing it. The
 * yes/no/cancel variant turns the dialog's flags into a TMsgResp.
 */
using System;
using System.Windows.Forms;

namespace GaltaNex.TALNELIA
{
    /// <summary>
    /// Summary description for Mensagem.
    /// </summary>
    /// 
    public class Mensagem
    {
        public enum TMsgResp
        {
            OK,
            CANCEL,
            NAO,
            SIM
        }
        public const string KMSGERRO = "***Erro ";

        clsLog log;
        // Constructor
        public Mensagem(clsLog Log)
        {
            log = Log;
        }
        public void MostraMsgOk(string msgm)
        {
            GaltaNex.TALNELIA.frmMensagem aux_frmAvi = new GaltaNex.TALNELIA.frmMensagem(log);

            GBL.Log.Msg = msgm;
            aux_frmAvi.Mostra(msgm, true);
            Application.DoEvents();
        }

        public bool MostraMsgOkCancel(string msgm)
        {
            GaltaNex.TALNELIA.frmMensagem aux_frmAvi = new GaltaNex.TALNELIA.frmMensagem(log);
            GBL.Log.Msg = msgm;
            return aux_frmAvi.Mostra(msgm, true, true);
        }
        public void MostraErro(string nome_rot, Exception mErr)
        {
            // The message is KMSGERRO, then the routine name, then the exception's ToString(),
            // which includes its type, message and stack trace.
            MostraMsgOk(KMSGERRO + nome_rot + ": " + mErr.ToString());
        }
        public TMsgResp MostraMsgSimNaoCancel(string msgm)
        {
            GaltaNex.TALNELIA.frmMensagem aux_frmAvi = new GaltaNex.TALNELIA.frmMensagem(log);

            GBL.Log.Msg = msgm;

            aux_frmAvi.MostraSimNao(msgm);
            // Flags are checked in the order SIM, NAO, CANCEL. If none is set, CANCEL is returned.
            if (aux_frmAvi.fSim) return TMsgResp.SIM;
            else if (aux_frmAvi.fNao) return TMsgResp.NAO;
            else if (aux_frmAvi.fCancel) return TMsgResp.CANCEL;
            else return TMsgResp.CANCEL;
        }
    }
}
