/*
 * Drives a Hayes-style modem through DrvCommModBus's TxModem, RxModem and ClearRxModem: Conectar
 * dials out, Aguardar waits to answer, and both report their progress as text through the Msg
 * event. Both poll the received text at fixed intervals and clear it after each non-empty read, so
 * the next read holds only new text. Each runs until a CONNECT reply arrives or fCancel is set
 * from outside. Waiting is done by Delay, which pumps Windows Forms messages while a
 * System.Timers.Timer runs, so UI events, including one that sets fCancel, are still handled
 * during a call.
 */
using System;
using System.Timers;

namespace GaltaNex.COMMDRIVER
{
    public class Modem
    {
        public const char vbCR = '\r';
        public const char vbLF = '\n';
        /// <summary>
        /// KCMD_DISCAR ends with the dial command, so Conectar completes it by appending the phone
        /// number and a CR.
        /// </summary>
        public const string KCMD_INITMODEM = "AT E1 S7=100 S11=100 V1 X1 Q0 S0=0";
        private const string KCMD_ATIVO = "ATV1Q0";
        public const string KCMD_DISCAR = "ATS7=100S11=150DTW";

        public delegate void MsgHandler(string msg);
        public event Modem.MsgHandler Msg;

        private DrvCommModBus drvmodbus;
        private System.Timers.Timer tmrDelay;
        private bool fconectado;
        private bool fcancel;
        /// <summary>
        /// Returns fconectado, which becomes true only after a CONNECT reply and is false while a
        /// call is being set up or after it is cancelled.
        /// </summary>
        public bool fConectando
        {
            get { return fconectado; }
        }
        /// <summary>
        /// Setting this while Conectar or Aguardar is looping ends the loop at its next check. Both
        /// methods reset it to false on entry, so it must be set after the call has started.
        /// </summary>
        public bool fCancel
        {
            get { return fcancel; }
            set { fcancel = value; }
        }

        //Evento de Mensagem !
        private void OnMsg(string msg)
        {
            if (Msg != null)
                Msg(msg);
        }

        public Modem(DrvCommModBus drvCommModBus)
        {
            tmrDelay = new System.Timers.Timer();
            tmrDelay.Enabled = false;
            tmrDelay.Elapsed += new ElapsedEventHandler(tmrDelay_Elapsed);

            drvmodbus = drvCommModBus;
            fconectado = false;
            fcancel = false;
        }

        /// <summary>
        /// Sends KCMD_ATIVO followed by a CR, waits 500 ms, and succeeds when "OK" is found past
        /// the first character of the received text.
        /// </summary>
        private bool InitModem()
        {
            string bt = "";
            string str = KCMD_ATIVO + Modem.vbCR;
            drvmodbus.TxModem(str);
            OnMsg("Inicializando Modem...");
            Delay(500);
            bt = drvmodbus.RxModem;
            if (bt.IndexOf("OK") > 0)
            {
                OnMsg("Modem Inicializado !");
                return true;
            }
            else
            {
                OnMsg("Modem Não Inicializou...");
                return false;
            }
        }

        /// <summary>
        /// Enviar uma String !
        /// </summary>
        public void Envia(byte[] strtx)
        {
            drvmodbus.TxModem(strtx);
            OnMsg("Enviando teste...");
        }

        /// <summary>
        /// Enviar uma String !
        /// </summary>
        public void Envia(string strtx)
        {
            drvmodbus.TxModem(strtx);
            OnMsg("Enviando teste...");
        }

        /// <summary>
        /// Conexão iniciada apartir do PC !
        /// </summary>
        public bool Conectar(string cmddiscar,string numtel)
        {
            // The sequence is: initialize the modem, wait 200 ms, send cmddiscar + numtel + CR,
            // wait for that exact string to come back, then poll for the call result. It returns
            // false if initialization fails or the call is cancelled, and true only once CONNECT
            // sets fconectado.
            fconectado = false;
            fcancel = false;

            //Inicializa Modem !
            if (!InitModem())
                return false;

            Delay(200);
            string strdiscando = cmddiscar + numtel + Modem.vbCR;
            drvmodbus.TxModem(strdiscando);
            OnMsg("Discando Tel.: " + numtel);

            // This wait has no timeout of its own. If the received text never equals the dial
            // string exactly, only fCancel ends it.
            do
            {
                System.Windows.Forms.Application.DoEvents();
            } while ((drvmodbus.RxModem != strdiscando) && !fcancel);

            // Clears the matched dial string so that the result loop starts from an empty buffer.
            drvmodbus.ClearRxModem();

            // A cancel at this stage also closes the port. A cancel in the result loop below
            // leaves the port open.
            if (fcancel)
            {
                OnMsg("Chamada Cancelada!");
                fconectado = false;
                drvmodbus.FechaPortComm();
                return false;
            }
            else
            {
                OnMsg("Chamando Tel.: " + numtel);
                // Espera Resposta do Modem !
                int nring=0;
                // Polls every 200 ms; BUSY, NO CARRIER and the like are reported and end the call
                // with false, otherwise the loop keeps going until CONNECT arrives or fCancel is set.
                do
                {
                    Delay(200);
                    string smsg = drvmodbus.RxModem;
                    if (smsg != "")
                    {
                        if (smsg.IndexOf("BUSY") > 0)
                        {
                            OnMsg("Linha Ocupada !!!");
                            return false;
                        }
                        else
                            if (smsg.IndexOf("RING") > 0)
                            {
                                nring++;
                                OnMsg("Chamando Destino[" + nring + "]");                                    
                            }
                            else
                                if (smsg.IndexOf("NO DIALTONE") > 0)
                                {
                                    OnMsg("Sem Sinal de Linha");
                                    return false;
                                }
                                else
                                    if (smsg.IndexOf("NO CARRIER") > 0)
                                    {
                                        OnMsg("Sem Portadora");
                                        return false;
                                    }
                                    else
                                        if (smsg.IndexOf("NO ANSWER") > 0)
                                        {
                                            OnMsg("Sem Resposta !!");
                                            return false;
                                        }
                                        else
                                            if (smsg.IndexOf("CONNECT") > 0)
                                            {
                                                OnMsg("Confirmando Conexão...");
                                                // Any text that arrives during these 4 s of waits is
                                                // thrown away by the ClearRxModem that follows the
                                                // branch.
                                                Delay(3000);
                                                OnMsg("Conexão Efetuada !!!");
                                                Delay(500);
                                                Delay(500);
                                                fconectado = true;
                                            }
                                            else
                                                OnMsg("Resposta: " + smsg);
                        drvmodbus.ClearRxModem();
                    }
                } while (!fcancel && !fconectado);
                if (fcancel)
                {
                    OnMsg("Conexão Cancelada!");
                    fconectado = false;
                }

                return fconectado;

            }  //Fim do IF fCancel

        }

        /// <summary>
        /// Aguarda para receber Chamada !
        /// </summary>
        public bool Aguardar(int nport)
        {
            // ATS0=2 sets the modem's auto-answer register to two rings. The immediate reply to
            // that command is read after 500 ms and discarded. The loop then polls every 500 ms
            // and counts RING lines. No reply is treated as a failure, so the method returns false
            // only when cancelled.
            string s = "";
            fconectado = false;
            fcancel = false;

            OnMsg("Aguardando... ");
            drvmodbus.ClearRxModem();
            int n = 0;
            drvmodbus.TxModem("ATS0=2" + Modem.vbCR);
            Delay(500);
            s = drvmodbus.RxModem ;
            drvmodbus.ClearRxModem();
            // Espera Resposta do Modem !
            do
            {
                Delay(500);
                s = drvmodbus.RxModem;
                if (s != "")
                {
                    if (s.IndexOf("RING") > 0)
                    {
                        n++;
                        OnMsg("Recebendo Chamada[" + n + "]");
                        Delay(100);
                    }
                    else
                        if (s.IndexOf("CONNECT") > 0)
                        {
                            // The whole CONNECT line is passed on unchanged as the message.
                            OnMsg(s);
                            fconectado = true;
                        }
                        else
                            OnMsg("Resposta: " + s);
                    drvmodbus.ClearRxModem();
                }
            } while (!fcancel && !fconectado);
            if (fcancel)
            {
                OnMsg("Conexão Cancelada!");
                fconectado = false;
            }

            return fconectado;
        }

        /// <summary>
        /// Busy-waits with DoEvents until tmrDelay_Elapsed disables the timer, so the method
        /// returns after about tmr milliseconds while the UI thread keeps processing messages.
        /// </summary>
        private void Delay(int tmr)
        {
            tmrDelay.Interval = tmr;
            tmrDelay.Enabled = true;
            while (tmrDelay.Enabled)
                System.Windows.Forms.Application.DoEvents();
            tmrDelay.Enabled = false;
        }
        /// <summary>
        /// Runs on a thread-pool thread, since no SynchronizingObject is set. Disabling the timer
        /// is the signal Delay's loop waits for, and it also stops further ticks.
        /// </summary>
        private void tmrDelay_Elapsed(object obj, ElapsedEventArgs e)
        {
            tmrDelay.Enabled = false;
        }
    }
}
