/*
 * Acts as a Modbus-style master on a serial port, sending one request at a time to a slave and
 * checking the reply. Each request method builds a frame in ADU_Tx: big-endian fields, then a CRC
 * stored low byte first. It also sets how many reply bytes to expect in ADU_Rx.nBytesResp, then
 * calls TransmiteADU, which writes the frame and pumps UI events until the reply is complete, the
 * response timer expires, or the caller cancels, retrying up to ntentcomm times. Incoming bytes
 * are collected into ADU_Rx.Buff by the serial receive handler, and a silence timer decides when
 * the reply has ended. DecodModBus then validates the reply. AbrePortComm must succeed before any
 * request, because TransmiteADU refuses to send while fcommok is false.
 */
using System;
using System.Text;
using System.IO.Ports;
using System.Windows.Forms;

using GaltaNex.UTIL;

namespace GaltaNex.COMMDRIVER 
{
    public class DrvCommModBus
    {
        public const string KVERSAO = "1.1.0";
        /// <summary>
        /// Raised by OnFinalComm on every exit path of TransmiteADU, failures included, on the
        /// thread that made the request.
        /// </summary>
        public delegate void FinalCommHandler();
        public event FinalCommHandler FinalComm;        

        /// <summary>
        /// Each value is written as byte 1 of the request. DecodModBus accepts a reply only if it
        /// carries the request's own code or ERROR_ANSWER, and it treats ERROR_ANSWER as a failure.
        /// </summary>
        public enum TFunction
        {
            ERROR_ANSWER = 0x00,
            READ_MULTIPLE_REGISTERS = 0x03,
            WRITE_SINGLE_REGISTER = 0x06,
            WRITE_MULTIPLE_REGISTERS = 0x10,
            READ_STATUS_OP = 110
        }
        public enum TException
        {
            ILLEGAL_FUNCTION = 0x01,
            ILLEGAL_DATA_ADDRESS = 0x02,
            ILLEGAL_DATA_VALUE = 0x03,
            SLAVE_DEVICE_FAILURE = 0x04,
            ACKNOWLEDGE = 0x05,
            SLAVE_DEVICE_BUSY = 0x06,
            MEMORY_PARITY_ERROR = 0x08,
            GATEWAY_PATH_UNAVAILABLE = 0x0A,
            GATEWAY_TARGET_DEVICE_FAILED_TO_RESPOND = 0x0B
        }
        public enum TTipoEqp
        {
            COLETOR = 0,
            PLCPG =1,
            IHM = 2
        }

        /// <summary>
        /// ADU_Tx holds the outgoing frame and the address, quantity and value that the reply
        /// parsers compare against. ADU_Rx collects the received bytes and, after a successful
        /// call, holds the decoded values in Val_Regs.
        /// </summary>
        public ADU ADU_Tx, ADU_Rx;

        /// <summary>
        /// slaveaddr is copied into byte 0 of every request. conterr is incremented on each attempt
        /// and wraps to 0 when it reaches 20.
        /// </summary>
        private int slaveaddr, conterr = 0;
        /// <summary>
        /// fcommon is true only while a transaction is in flight, and the receive handler ignores
        /// bytes outside that window. fcommok is set by a successful AbrePortComm and cleared by
        /// FechaPortComm. fcommerr reports the last failure. freinicia is set when an exception
        /// escapes a transmission.
        /// </summary>
        private bool fbroadcast, fcommok, fcommon, fcommerr, freinicia, frunning;
        private String nomedrv="", msgerr = "", nome_dev="";
        private bool fcancelcomm;
        /// <summary>
        /// ntimeout is the wait in ms for each attempt. ntempo_linha_muda is the quiet gap in ms
        /// after the last received byte before the reply is judged to have ended.
        /// </summary>
        private int ntimeout = 300, nportcomm, ntempo_linha_muda = 100, qtderegs;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on thread-pool threads. Their handlers therefore only
        /// set flags, which the busy loops in Delay and TransmiteADU poll.
        /// </summary>
        private System.Timers.Timer tmrDelay, tmrCommTimeout, tmrTimeoutRx, tmrPollRx;
        /// <summary>
        /// These are the two normal ways out of the wait loop in TransmiteADU. Both are reset at
        /// the start of every attempt.
        /// </summary>
        private bool ftimeout, ffimrx;
        /// <summary>
        /// Maximum number of send attempts per request. The do-while in TransmiteADU always makes
        /// at least one, even if this is 0 or negative.
        /// </summary>
        private int ntentcomm;
        
        private TTipoEqp tipoeqp;
        //Modem
        Modem modem;
        /// <summary>
        /// While finitmodem is true, the receive handler appends incoming bytes as characters to
        /// rxmodem instead of filling ADU_Rx.
        /// </summary>
        private bool fmodem,finitmodem;
        private String rxmodem;
        System.IO.Ports.SerialPort comm;
        private int nbaudrate;

        /// <summary>
        /// Inicia nome do dispositivo, ex: Coletor, PLCPG, IHM
        /// </summary>
        public string NomeDev
        {
            set {
                nome_dev = value;
            }
        }

        public int SlaveAddr
        {
            get { return slaveaddr; }
            set
            {
                // Only 1 to 255 is accepted here, although the constructor stores whatever it is
                // given. Setting a new address blocks the caller for about 10 ms in Delay; setting
                // the same address does nothing.
                if (value >= 1 && value <= 255)
                {
                    if (value != slaveaddr) { slaveaddr = value; Delay(10); }
                }
                else throw new Exception("Endereço " + nome_dev + "fora da faixa de 01h a ffh.");
            }
        }

        public String MsgErr
        {
            get { return msgerr; }
        }

        public int nTimeout
        {
            // Takes effect on the next attempt, because TransmiteADU reloads
            // tmrCommTimeout.Interval from ntimeout before each send.
            set { ntimeout = value; }          
        }

        public bool fTimeout
        {
            get 
            {
                return ftimeout;
            }
        }

        public bool fCancelComm
        {
            get { return fcancelcomm; }
            // Can be set from a UI event handled during the DoEvents loop, which then ends the
            // wait. The flag stays set until it is written again or AbrePortComm clears it.
            set { fcancelcomm = value; }
        }

        public bool fCommOn
        {
            get { return fcommon; }
        }

        public bool fCommOk
        {
            get { return fcommok; }
        }

        public bool fCommErr
        {
            get { return fcommerr; }
        }

        public bool fReinicia
        {
            get { return freinicia; }
        }

        public String NomeDrv
        {
            get { return nomedrv; }
        }

        public string RxModem
        {
            get { return rxmodem;}
        }

        public int nTentComm
        {
            get { return ntentcomm; }
            set { ntentcomm = value; }
        }

        public int nBaudRate
        {
            get { return nbaudrate; }
        }

        public int nPortComm
        {
            get { return nportcomm; }
        }
        public TTipoEqp TipoEqp
        {
            get { return tipoeqp; }
        }

        /// <summary>
        /// Only bits 8 to 15 survive the byte cast. For example, Msb(0x1234) is 0x12 and
        /// Lsb(0x1234) is 0x34.
        /// </summary>
        private byte Msb(int wrd)
        {
            return (byte)(wrd >> 8);
        }

        private byte Lsb(int wrd)
        {
            return (byte)(wrd & 0xff);
        }

        /// <summary>
        /// The constructor stores the address without the 1 to 255 check done by the SlaveAddr
        /// setter. It creates the timers disabled; they are only started by requests, the receive
        /// handler and AbrePortComm.
        /// </summary>
        public DrvCommModBus(int SlaveAddr, TTipoEqp tipoeqp)
        {
            nomedrv = "ModBus";
            nome_dev = "Dipositivo";
            this.tipoeqp = tipoeqp;
            ntimeout = 300;
            ntempo_linha_muda = 100;
            ADU_Tx = new ADU();
            ADU_Rx = new ADU();

            //cria tmr de timeout de resposta
            tmrCommTimeout = new System.Timers.Timer();
            // AutoReset stays on, but CommTimeout disables the timer itself, so it fires once per
            // attempt.
            tmrCommTimeout.AutoReset = true;
            tmrCommTimeout.Enabled = false;
            tmrCommTimeout.Interval = ntimeout;
            tmrCommTimeout.Elapsed += new System.Timers.ElapsedEventHandler(CommTimeout);

            tmrDelay = new System.Timers.Timer();
            tmrDelay.Elapsed += new System.Timers.ElapsedEventHandler(tmrDelay_Elapsed);
            tmrDelay.Enabled = false;
            // tmrDelay keeps the default AutoReset; its handler switches it off, and that ends the
            // busy-wait in Delay.
            tmrDelay.Interval = 2;

            tmrTimeoutRx = new System.Timers.Timer();
            tmrTimeoutRx.AutoReset = true;
            tmrTimeoutRx.Enabled = false;
            tmrTimeoutRx.Interval = ntempo_linha_muda;
            tmrTimeoutRx.Elapsed += new System.Timers.ElapsedEventHandler(tmrTimeoutRx_Elapsed);
            ffimrx = false;

            fcommerr = false;
            freinicia = false;
            slaveaddr = SlaveAddr;
            fbroadcast = false;
            fcommok = false;
            fcommon = false;
            //cria modem
            modem = new Modem(this);
            fmodem = false;
            finitmodem = false;
            rxmodem = "";
            msgerr = "";
            ntentcomm = 3; //3x tentativa de reconexao máxima
            comm = new System.IO.Ports.SerialPort();
            comm.DataReceived += new SerialDataReceivedEventHandler(comm_DataReceived);
            // O Mono nunca gera DataReceived: lá, com a porta aberta, a recepção é verificada por
            // timer e entregue ao mesmo tratador.
            if (Type.GetType("Mono.Runtime") != null)
            {
                tmrPollRx = new System.Timers.Timer(10);
                tmrPollRx.AutoReset = false;
                tmrPollRx.Elapsed += delegate
                {
                    // The handler is passed null event args, which it never reads. The finally
                    // re-arms this one-shot timer only while the port is open, so closing the port
                    // stops polling until AbrePortComm starts it again.
                    try { if (comm.IsOpen && comm.BytesToRead > 0) comm_DataReceived(comm, null); }
                    finally { if (comm.IsOpen) tmrPollRx.Start(); }
                };
            }
        }

        /// <summary>
        /// Runs on the serial port's event thread, or on the Mono poll timer. Every batch of bytes
        /// stops the silence timer and then restarts it, so the end of a reply is judged
        /// ntempo_linha_muda ms after the last byte. Bytes beyond ADU_Rx.Buff.Length are dropped
        /// without error.
        /// </summary>
        void comm_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (fcommon || finitmodem)
            {
                tmrTimeoutRx.Enabled = false;
                int nBytesToRead = comm.BytesToRead;
                var buff = new byte[nBytesToRead];
                comm.Read(buff, 0, nBytesToRead);
                for (int i = 0; i < nBytesToRead; i++)
                {
                    if (finitmodem)
                        rxmodem += Convert.ToChar(buff[i]);
                    else if (ADU_Rx.cBytesBuff < ADU_Rx.Buff.Length)
                        ADU_Rx.Buff[ADU_Rx.cBytesBuff++] = buff[i];
                }
                // The interval is reloaded because AbrePortComm may have changed ntempo_linha_muda
                // since the timer was created.
                tmrTimeoutRx.Interval = ntempo_linha_muda;
                tmrTimeoutRx.Enabled = true;
            }
        }

        public void SetTimeout(int vlms)
        {
            ntimeout = vlms;
        }

        public void SetTipoEqp(TTipoEqp tipoeqp)
        {
            this.tipoeqp = tipoeqp;
        }

        /// <summary>
        /// Only the open port is changed, so nBaudRate still returns the value stored by
        /// AbrePortComm.
        /// </summary>
        public void SetBaudRate(int nbaudrate)
        {
            comm.BaudRate = nbaudrate;
        }

        /// <summary>
        /// The reply is address, function, byte count, data words, then CRC low and high. For 2
        /// registers the byte count is 4 and lenmsg is 4. The CRC is then read from Buff[7] (low)
        /// and Buff[8] (high), and nBytesBuff becomes 9 before CRCOk is read.
        /// </summary>
        private bool RxReadMultipleRegisters()
        {
            //Valida NRegs de ADU recebido
            ADU_Rx.nRegs = ADU_Rx.Buff[2]/2;
            if (ADU_Rx.nRegs != ADU_Tx.nRegs) 
            {
                msgerr = "Erro Slave não Respondeu nRegs!";
                fcommerr = true; return false;
            }
            //CRC recebido
            int lenmsg = ADU_Rx.nRegs*2;
            ADU_Rx.CRC = (  ADU_Rx.Buff[4+lenmsg] <<8) +
                            ADU_Rx.Buff[3+lenmsg];
            ADU_Rx.nBytesBuff = lenmsg + 5;
            //Valida CRC
            if (!ADU_Rx.CRCOk)
            {
                msgerr = "Erro CRC Slave!";
                fcommerr = true; return false; 
            }
            //Extrai os regs recebidos
            for (int i=0; i<ADU_Rx.nRegs; i++)
            {
                // Registers are big-endian; for example, Buff[3]=0x01 and Buff[4]=0x02 give
                // 0x0102.
                ADU_Rx.Val_Regs[i] = (ADU_Rx.Buff[2 * i + 3] <<8) 
                    +ADU_Rx.Buff[2 * i + 4];
            }
            return true;
        }

        /// <summary>
        /// A write-multiple reply is a fixed 8 bytes that echo the start address and the quantity.
        /// The CRC is in bytes 6 (low) and 7 (high).
        /// </summary>
        private bool RxWriteMultipleRegisters()
        {
            //Valida Regs address de ADU recebido
            ADU_Rx.Reg_Addr = (ADU_Rx.Buff[2] << 8) + ADU_Rx.Buff[3];
            if (ADU_Rx.Reg_Addr != ADU_Tx.Reg_Addr)
            {
                msgerr = "Erro Slave não Respondeu Reg_Addr!";
                fcommerr = true; return false;
            }
            //nRegs recebido
            ADU_Rx.nRegs = (ADU_Rx.Buff[4] << 8) + ADU_Rx.Buff[5];
            if (ADU_Rx.nRegs != ADU_Tx.nRegs)
            {
                msgerr = "Erro Slave não Respondeu nRegs!";
                fcommerr = true; return false;
            }            
            ADU_Rx.CRC = (ADU_Rx.Buff[7] << 8) + ADU_Rx.Buff[6];
            ADU_Rx.nBytesBuff = 8;
            //Valida CRC
            if (!ADU_Rx.CRCOk)
            {
                msgerr = "Erro CRC!";
                fcommerr = true; return false;
            }
            return true;
        }
        /// <summary>
        /// A write-single reply echoes the address and the written value. Both must match ADU_Tx
        /// before the CRC is checked.
        /// </summary>
        private bool RxWriteSingleRegister()
        {
            //Valida Regs address de ADU recebido
            ADU_Rx.Reg_Addr = (ADU_Rx.Buff[2] << 8) + ADU_Rx.Buff[3];
            if (ADU_Rx.Reg_Addr != ADU_Tx.Reg_Addr)
            {
                msgerr = "Erro Slave não Respondeu Reg_Addr!";
                fcommerr = true; return false;
            }

            //Valor do registro recebido
            ADU_Rx.Val_Regs[0] = (ADU_Rx.Buff[4] << 8) + ADU_Rx.Buff[5];
            if (ADU_Rx.Val_Regs[0] != ADU_Tx.Val_Regs[0])
            {
                msgerr = "Erro Slave não Respondeu ValReg0!";
                fcommerr = true; return false;
            }
            ADU_Rx.CRC = (ADU_Rx.Buff[7] << 8) + ADU_Rx.Buff[6];
            ADU_Rx.nBytesBuff = 8;
            //Valida CRC
            if (!ADU_Rx.CRCOk)
            {
                msgerr = "Erro CRC!";
                fcommerr = true; return false;
            }
            return true;
        }

        /// <summary>
        /// The byte count in Buff[2] must be 8 or 25, and each value is one byte, not a word. For
        /// 8, the CRC sits in Buff[11] and Buff[12], and nBytesBuff is 13, matching the nBytesResp
        /// set by ReadStatusOP.
        /// </summary>
        private bool RxReadStatusOP()
        {
            //Valida NRegs de ADU recebido
            ADU_Rx.nRegs = ADU_Rx.Buff[2];
            // A 25-byte reply is longer than nBytesResp. It is still collected whole if no gap of
            // ntempo_linha_muda ms interrupts it, since the end test only needs at least
            // nBytesResp bytes when the silence timer fires.
            if (ADU_Rx.nRegs != 8 &&
                ADU_Rx.nRegs != 25)
            {
                msgerr = "Erro Slave não Respondeu nRegs!";
                fcommerr = true; return false;
            }
            //CRC recebido
            int lenmsg = ADU_Rx.nRegs;
            ADU_Rx.CRC = (ADU_Rx.Buff[4 + lenmsg] << 8) +
                            ADU_Rx.Buff[3 + lenmsg];
            ADU_Rx.nBytesBuff = lenmsg + 5;
            //Valida CRC
            if (!ADU_Rx.CRCOk)
            {
                msgerr = "Erro CRC Slave!";
                fcommerr = true; return false;
            }
            //Extrai os regs recebidos
            for (int i = 0; i < ADU_Rx.nRegs; i++)
            {
                ADU_Rx.Val_Regs[i] = ADU_Rx.Buff[i + 3];
            }
            return true;
        }

        /// <summary>
        /// Transmite comando para Modem
        /// </summary>
        /// <param name="txmodem">Comando a transmitir</param>
        public bool TxModem(String txmodem)
        {             

            //Transmitindo mensagem pela porta serial:
            try
            {
                // rxmodem is cleared before writing, so it holds only what arrives after this
                // command.
                ClearRxModem();
                comm.Write(txmodem);
            }
            catch (Exception E)
            {
                fcommon = false;
                msgerr = "Erro Transmite Modem: " + E.Message;
                return false;
            }            
            return true;
        }

        /// <summary>
        /// Builds a string from the bytes with StringBuilder.Append and sends it through the string
        /// overload.
        /// </summary>
        public bool TxModem(Byte[] txmodem)
        {
            StringBuilder tx = new StringBuilder();
            foreach(Byte b in txmodem) tx.Append(b);
            return TxModem(tx.ToString());
        }

        public void ClearRxModem()
        {
            rxmodem = "";
        }

        /// <summary>
        /// Checks run in order: slave address, then function code, then the function-specific
        /// parser. ADU_Tx.FunctionCode is always one of the four request codes, so every reply that
        /// passes the function check reaches a case, and ERROR_ANSWER returns false.
        /// </summary>
        private bool DecodModBus()
        {
            ADU_Rx.Address = ADU_Rx.Buff[0];
            if (ADU_Rx.Address != ADU_Tx.Address)
            {
                msgerr = "Erro Resposta de CPU diferente:[" + ADU_Rx.Address + "] !";
                fcommerr = true; return false;
            }
            ADU_Rx.FunctionCode = (TFunction)ADU_Rx.Buff[1];
            if (ADU_Rx.FunctionCode != ADU_Tx.FunctionCode
                && ADU_Rx.FunctionCode != TFunction.ERROR_ANSWER)
            {
                msgerr = "Erro Slave não respondeu FunctionCode !";
                fcommerr = true; return false;
            }
            bool fresult=false; 
            switch (ADU_Rx.FunctionCode)
            {
                case TFunction.ERROR_ANSWER:
                    msgerr = "Erro Slave não Entendeu a Mensagem !"; 
                    fcommerr = true; 
                    break; 
                case TFunction.WRITE_MULTIPLE_REGISTERS: 
                    fresult = RxWriteMultipleRegisters(); 
                    break; 
                case TFunction.WRITE_SINGLE_REGISTER:
                    fresult = RxWriteSingleRegister();
                    break;
                case TFunction.READ_MULTIPLE_REGISTERS: 
                    fresult = RxReadMultipleRegisters(); 
                    break;
                case TFunction.READ_STATUS_OP:
                    fresult = RxReadStatusOP();
                    break;
            }

            return fresult;
        }

        private void tmrDelay_Elapsed(Object obj, System.Timers.ElapsedEventArgs e)
        {
            tmrDelay.Enabled = false;
        }
        
        /// <summary>
        /// Spins on the calling thread without pumping messages until tmrDelay's Elapsed handler,
        /// on another thread, switches the timer off.
        /// </summary>
        private void Delay(int tmrdelay)
        {
            //Fazer um Delay em ms
            tmrDelay.Interval = tmrdelay;
            tmrDelay.Enabled = true;
            while (tmrDelay.Enabled) { } ;
        }

        /// <summary>
        /// finitmodem is raised only for the life of the modal dialog, so modem replies go to
        /// rxmodem while it is open. The result is the dialog's fModemOk.
        /// </summary>
        private bool ConectaModem()
        {
            finitmodem = true;
            frmModem f = new frmModem(modem, nportcomm, true);
            f.ShowDialog();
            finitmodem = false;
            return f.fModemOk;
        }

        /// <summary>
        /// The port name is built from the number; for example, 3 gives "COM3". Both timer
        /// intervals are refreshed here, and fcancelcomm is cleared, so a cancel from an earlier
        /// session no longer applies. If the modem connection fails, the port is closed again and
        /// false is returned.
        /// </summary>
        public bool AbrePortComm(int portcomm, int baudrate, bool fModem, int timeout, int tempolinhamuda)
        {
            nportcomm = portcomm;
            nbaudrate = baudrate;
            ntimeout = timeout;
            ntempo_linha_muda = tempolinhamuda;
            tmrCommTimeout.Interval = ntimeout;
            tmrTimeoutRx.Interval = ntempo_linha_muda;
            
            freinicia = false;
            comm.PortName = "COM" + nportcomm;
            comm.BaudRate = nBaudRate;
            //Abre Porta COMM
            fmodem = fModem;
            try
            {
                comm.Open();
                // tmrPollRx exists only under Mono. Starting it here pairs with its re-arm rule,
                // which stops when the port closes.
                if (tmrPollRx != null) tmrPollRx.Start();
                fcommok = true;
                if (fcommok)
                {
                    fcancelcomm = false;
                    frunning = false;
                    if (fmodem)
                    {
                        fcommok = ConectaModem();
                        if (!fcommok)
                        {
                            msgerr = "Conexão com Modem não Concluída...";
                            FechaPortComm();
                            return false;
                        }
                    }
                }
                else 
                {
                    msgerr = "Não foi possível abrir COM" + nportcomm + "! ";
                    return false; 
                }
            }
            catch (Exception E)
            {
                fcommok = false;
                msgerr = "Erro Abre Porta de Comunicação COMM" + portcomm;
                msgerr = msgerr + ": " + E.Message;
                msgerr = msgerr + "!";
                return false;
            }
            return true;
        }
        public void FechaPortComm()
        {
            // Clearing fcommok makes TransmiteADU reject requests until AbrePortComm succeeds
            // again.
            comm.Close();
            fcommok = false;
        }

        /// <summary>
        /// The request is 8 bytes. The expected reply length is 5 plus 2 per register; for example,
        /// 10 registers expect 25 bytes. The limit of 125 registers keeps the reply within 250 data
        /// bytes.
        /// </summary>
        public bool ReadMultipleRegisters(int reg_address, int qtde_regs)
        {
            qtderegs = qtde_regs;
            if (reg_address < 0 || reg_address > 0xFFFF) return false;
            if (qtderegs < 1 || qtderegs > 125) return false; //Legal é 125, ou 250 bytes!
            ADU_Tx.Address = slaveaddr;
            ADU_Tx.FunctionCode = TFunction.READ_MULTIPLE_REGISTERS;
            ADU_Tx.Reg_Addr = reg_address;
            ADU_Tx.nRegs = qtderegs;
            ADU_Tx.Buff[0] = (byte) slaveaddr;
            ADU_Tx.Buff[1] = (byte) ADU_Tx.FunctionCode;
            ADU_Tx.Buff[2] = Msb(reg_address);
            ADU_Tx.Buff[3] = Lsb(reg_address);
            ADU_Tx.Buff[4] = Msb(qtderegs);
            ADU_Tx.Buff[5] = Lsb(qtderegs);
            ADU_Tx.nBytesBuff = 8;
            // nBytesBuff is set to the full frame length before CalcCRC, and the CRC is stored low
            // byte first in bytes 6 and 7.
            ADU_Tx.CRC = ADU_Tx.CalcCRC();
            ADU_Tx.Buff[6] = Lsb(ADU_Tx.CRC);
            ADU_Tx.Buff[7] = Msb(ADU_Tx.CRC);
            ADU_Rx.nBytesResp = 5+qtderegs*2;
            return TransmiteADU();
        }

        /// <summary>
        /// codctb is sent as four big-endian bytes in positions 2 to 5, and 0 is rejected. The
        /// expected reply is 13 bytes: 5 of framing plus 8 one-byte values.
        /// </summary>
        public bool ReadStatusOP(int codctb)
        {
            if (codctb == 0) return false;
            ADU_Tx.Address = slaveaddr;
            ADU_Tx.FunctionCode = TFunction.READ_STATUS_OP;
            ADU_Tx.Reg_Addr = 0;
            ADU_Tx.nRegs =0;
            ADU_Tx.Buff[0] = (byte)slaveaddr;
            ADU_Tx.Buff[1] = (byte)ADU_Tx.FunctionCode;
            ADU_Tx.Buff[2] = (byte)(codctb >> 24);
            ADU_Tx.Buff[3] = (byte)(codctb >> 16);
            ADU_Tx.Buff[4] = (byte)(codctb >> 8);
            ADU_Tx.Buff[5] = (byte)(codctb & 0xff);
            ADU_Tx.nBytesBuff = 8;
            ADU_Tx.CRC = ADU_Tx.CalcCRC();
            ADU_Tx.Buff[6] = Lsb(ADU_Tx.CRC);
            ADU_Tx.Buff[7] = Msb(ADU_Tx.CRC);
            ADU_Rx.nBytesResp = 13;
            return TransmiteADU();
        }

        /// <summary>
        /// One byte is copied from regs_value.Buf per entry, starting at byte 7. With 4 entries,
        /// the data fills bytes 7 to 10, the CRC goes to bytes 11 and 12, and nBytesBuff is 13. The
        /// quantity field is the entry count, and the reply must echo it.
        /// </summary>
        public bool WriteMultipleRegisters(int reg_address, BtBuffer regs_value)
        {
            qtderegs = regs_value.Buf.Length;
            if (reg_address < 0 || reg_address > 0xFFFF) return false;
            if (qtderegs < 1 || qtderegs > 120) return false; //Legal é 120
            ADU_Tx.Address = slaveaddr;
            ADU_Tx.FunctionCode = TFunction.WRITE_MULTIPLE_REGISTERS;
            ADU_Tx.Reg_Addr = reg_address;
            ADU_Tx.nRegs = qtderegs;
            ADU_Tx.Buff[0] = (byte)slaveaddr;
            ADU_Tx.Buff[1] = (byte)ADU_Tx.FunctionCode;
            ADU_Tx.Buff[2] = Msb(reg_address);
            ADU_Tx.Buff[3] = Lsb(reg_address);
            ADU_Tx.Buff[4] = Msb(qtderegs);
            ADU_Tx.Buff[5] = Lsb(qtderegs);
            ADU_Tx.Buff[6] = (byte)(2*qtderegs);
            for (int i = 0; i < qtderegs; i++)
            { ADU_Tx.Buff[i + 7] = regs_value.Buf[i]; }
            ADU_Tx.nBytesBuff = qtderegs + 9;
            ADU_Tx.CRC = ADU_Tx.CalcCRC();
            ADU_Tx.Buff[7+qtderegs] = Lsb(ADU_Tx.CRC);
            ADU_Tx.Buff[8+qtderegs] = Msb(ADU_Tx.CRC);
            ADU_Rx.nBytesResp = 8;
            return TransmiteADU();
        }

        public bool WriteSingleRegister(int reg_address, int reg_value)
        {
            qtderegs = 1;
            if (reg_address < 0 || reg_address > 0xFFFF) return false;
            // Values outside 0 to 0xFFFF are rejected because only two bytes are sent.
            if (reg_value < 0 || reg_value > 0xFFFF) return false; 
            ADU_Tx.Address = slaveaddr;
            ADU_Tx.FunctionCode = TFunction.WRITE_SINGLE_REGISTER;
            ADU_Tx.Reg_Addr = reg_address;
            ADU_Tx.Val_Regs[0] = reg_value;
            ADU_Tx.Buff[0] = (byte)slaveaddr;
            ADU_Tx.Buff[1] = (byte)ADU_Tx.FunctionCode;
            ADU_Tx.Buff[2] = Msb(reg_address);
            ADU_Tx.Buff[3] = Lsb(reg_address);
            ADU_Tx.Buff[4] = Msb(reg_value);
            ADU_Tx.Buff[5] = Lsb(reg_value);
            ADU_Tx.nBytesBuff = 8;
            ADU_Tx.CRC = ADU_Tx.CalcCRC();
            ADU_Tx.Buff[6] = Lsb(ADU_Tx.CRC);
            ADU_Tx.Buff[7] = Msb(ADU_Tx.CRC);
            // The reply echoes the 8-byte request.
            ADU_Rx.nBytesResp = 8;
            return TransmiteADU();
        }

        /// <summary>
        /// Every return path calls OnFinalComm, so FinalComm fires exactly once per call. While it
        /// waits, the calling thread handles UI events through Application.DoEvents, so other UI
        /// code can run in the middle of a transaction.
        /// </summary>
        private bool TransmiteADU()
        {
            int cont = 0; msgerr = "";
            if (slaveaddr < 0)
            {
                msgerr = "Endereço Slave não Inicializado!";
                fcommerr = true; OnFinalComm();
                return false;
            }
            if (!fcommok) 
            {
                msgerr = "Porta de Comunicação não Inicializada!";
                fcommerr = true; OnFinalComm();
                return false;
            }
            try
            {
                byte crc_tx;
                do
                {
                    // Byte 6 is saved before each attempt and written back after it.
                    crc_tx = ADU_Tx.Buff[6];
                    if (++conterr >= 20) { conterr = 0; }
                    fbroadcast = ADU_Tx.Address == 0;
                    fcommon = true;
                    // The receive count is reset so that each attempt's reply fills ADU_Rx.Buff
                    // from index 0.
                    fcommerr = false; ADU_Rx.cBytesBuff = 0;
                    ftimeout = false; ffimrx = false;
                    var buff = new byte[ADU_Tx.nBytesBuff];
                    // Only the first nBytesBuff bytes of ADU_Tx.Buff are sent.
                    Array.Copy(ADU_Tx.Buff, buff, ADU_Tx.nBytesBuff);
                    comm.Write(buff, 0, ADU_Tx.nBytesBuff);
                    tmrCommTimeout.Interval = ntimeout;
                    tmrCommTimeout.Enabled = true;
                    // Ends when the silence timer marks the reply complete, the response timer
                    // sets ftimeout, or the caller sets fCancelComm. For example, with 3 attempts
                    // and 300 ms, a silent slave holds the caller for roughly 900 ms.
                    while (!ffimrx && !ftimeout && !fcancelcomm)
                    {
                        Application.DoEvents();
                    }
                    tmrCommTimeout.Enabled = false;
                    tmrTimeoutRx.Enabled = false;
                    ADU_Tx.Buff[6] = crc_tx;
                    cont++;
                }while(!ffimrx && !fcancelcomm && cont < ntentcomm);
                // Cancel is checked first, so a cancelled call reports cancellation even if a
                // timeout also occurred.
                if (fcancelcomm)
                {
                    msgerr = "Comunicação Cancelada !";
                    OnFinalComm();
                    return false;
                }
                if (ftimeout)
                {
                    // frunning only selects the wording: "lost communication" when true, "no
                    // answer" when false.
                    if (frunning)
                        msgerr = "Perda de Comunicação com o " + nome_dev;
                    else msgerr = "Não há Resposta do " + nome_dev;
                    msgerr += "(Timeout) !";
                    fcommerr = true; OnFinalComm(); return false;
                }
                bool fok = DecodModBus(); OnFinalComm(); return fok;
            }
            catch (Exception E)
            {
                // A failed write, for example on a closed or removed port, sets freinicia.
                fcommerr = true; freinicia = true;
                msgerr = "Erro Transmite ADU: " + E.Message;
                OnFinalComm(); return false;
            }
        }

        /// <summary>
        /// Fires on a thread-pool thread. It stops the silence timer as well, so a partial reply
        /// cannot be marked complete after the attempt has timed out.
        /// </summary>
        private void CommTimeout(Object source, System.Timers.ElapsedEventArgs e)
        {
            tmrCommTimeout.Enabled = false;
            tmrTimeoutRx.Enabled = false; ftimeout = true;
        }

        private void tmrTimeoutRx_Elapsed(Object source, System.Timers.ElapsedEventArgs e)
        {
            tmrTimeoutRx.Enabled = false;

            // The reply is complete once at least nBytesResp bytes have arrived, or when exactly 4
            // have. A 4-byte reply is then rejected by DecodModBus's address, function or parser
            // checks. Otherwise the timer re-arms and keeps waiting until more bytes arrive or the
            // response timeout ends the attempt.
            if (ADU_Rx.cBytesBuff >= ADU_Rx.nBytesResp || ADU_Rx.cBytesBuff == 4)
            {
                ffimrx = true;
            }
            else { tmrTimeoutRx.Enabled = true; }
        }

        /// <summary>
        /// Stops both timers and clears fcommon, so bytes arriving after the transaction are
        /// ignored. It then raises FinalComm synchronously on the calling thread.
        /// </summary>
        private void OnFinalComm()
        {
            tmrCommTimeout.Enabled = false;
            tmrTimeoutRx.Enabled = false;
            fcommon = false;
            if (FinalComm != null) FinalComm();
        }
    }
}
