/*
 * Wraps a System.IO.Ports.SerialPort that sends single bytes or strings and keeps status flags for
 * the caller to poll. AbrePortComm must succeed before Tx works, because Tx checks fcommok, which
 * only AbrePortComm sets true and only FechaPortComm clears. Each failed Tx leaves a text in
 * MsgErr and sets fCommErr, and fCommOn is true only while a byte write runs. Rx and nBytesRx
 * expose the first nbtrx bytes of a 256-byte buffer that ClearRx zeroes.
 */
using System;
using System.IO.Ports;

namespace GaltaNex.COMMDRIVER
{
    public class DrvComm
    {
        #region Private Attributes
        //tratamento de Erro
        private bool fcommok;
        public bool fCommOk
        {
            get { return fcommok; }
        }
        private string msgerr;
        public string MsgErr
        {
            get { return msgerr; }
        }
        //Flage de Comunicação
        private bool fcommon;
        public bool fCommOn
        {
            get { return fcommon; }
        }
        //Botote do protocolo de erro...
        private bool fcommerr;
        public bool fCommErr
        {
            get { return fcommerr; }
        }
        byte btrx;
        int nbtrx;
        SerialPort comm;
        byte[] bufrx = new byte[256];
        #endregion

        #region "rx" Received
        /// <summary>
        /// Each of the first nbtrx bytes becomes the char with the same code, so 0x41 gives 'A' and
        /// bytes above 0x7F give U+0080 to U+00FF.
        /// </summary>
        public string Rx
        {
            get 
            {
                string smsg = "";
                for( int i=0 ; i< nbtrx ; i++)
                    smsg += (char)bufrx[i];
                return smsg; 
            }
        }
        public int nBytesRx
        {
            get { return nbtrx; }
        }
        #endregion

        #region Construtor
        public DrvComm()
        {
            msgerr="";
            comm = new SerialPort();
            fcommok = false;
            fcommerr = false;
            fcommon = false;
        }
        #endregion

        #region Open Port
        /// <summary>
        /// The port name is "COM" plus the number, so nPort 3 gives "COM3". On success fcommok
        /// mirrors IsOpen and the method returns true. On any exception MsgErr gets the port number
        /// and the exception text, fcommok keeps its previous value, and the method returns false.
        /// </summary>
        public bool AbrePortComm( int nPort , int nBaudRate )
        {
            //Configurando porta de Comunicação
            comm.PortName = "COM" + nPort.ToString();
            comm.BaudRate = nBaudRate;
            try
            {
                // open them now
                comm.Open();
                // get info on them
                fcommok = comm.IsOpen;
            }
            catch (Exception e)
            {
                msgerr = "Erro Abre Porta de Comunicação COMM" + nPort.ToString()  + ": " + e.Message + " !";
                return false;
            }
            
            return true;
        }

        #endregion

        #region Close Port
        /// <summary>
        /// With fcommok cleared, later Tx calls fail with the not-initialized message until the
        /// port is opened again.
        /// </summary>
        public void FechaPortComm()
        {
            comm.Close();
            fcommok = false;
        }
        #endregion

        #region Tx
        /// <summary>
        /// Writes the byte as a one-element array. fCommErr is reset only when a write is attempted
        /// on an open port, so an earlier failure stays visible until then.
        /// </summary>
        public bool Tx(byte bt)
        {
            msgerr = "";
            if (!fcommok)
            {
                msgerr = "Porta de Comunicação não Inicializada!";
                fcommerr = true;
                return false;
            }
            try
            {
                fcommon = true;
                fcommerr = false;
                byte[] bttx = new byte[1];
                bttx[0] = bt;
                comm.Write(bttx, 0, 1);
                fcommon = false;
                return true;
            }
            catch (Exception e)
            {
                fcommon = false;
                fcommerr = true;
                msgerr = "Erro Transmite Byte: " + e.Message;
                return false;
            }
        }
        /// <summary>
        /// Empties the receive buffer first, then sends the low 8 bits of each character in order
        /// and stops at the first byte that fails. An empty string sends nothing and returns true.
        /// </summary>
        public bool Tx(string st)
        {
            ClearRx();
            bool ftx = true;
            int n = 0;
            while ((n < st.Length) && ftx)
            {
                byte btx = (byte)st[n++];
                ftx = Tx(btx);
            }
            return ftx;
        }
        #endregion

        #region ClearRx
        public void ClearRx()
        {
            for( int n= 0 ; n < 256 ; n++)
                bufrx[n]=0;
            nbtrx = 0;
        }
        #endregion

            
    }
}
