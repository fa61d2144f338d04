/*
 * Plays the far end of a serial link in software. A subclass feeds outgoing bytes in through Send
 * and receives the simulated reply byte by byte through its OnRxChar override. With
 * CommBaseSettings.fInitModem set, the bytes are read as modem command lines and answered with an
 * echo, CONNECT or ERROR. Otherwise they are parsed as Modbus RTU requests for the slave number
 * given to Open. A complete frame with a valid CRC sets fhabresp, and the reply is built and sent
 * on the tmrTimeoutCommOn timer thread once 100 ms pass without a new byte. Open must run before
 * Send, because Send and CommResp both read cs.
 */
using System;
using System.Timers;

namespace GaltaNex.COMMDRIVER.SIMULA
{
    public class SimCommModBus
    {
        #region CommBaseSettings
        /// <summary>
        /// These are the default link settings that CommSettings returns. fInitModem makes Send and
        /// CommResp use modem-line handling instead of Modbus framing.
        /// </summary>
        public class CommBaseSettings
        {
            public string port = "COM1:";
            public int baudRate = 9600;
            public int dataBits = 8;
            public bool txFlowCTS = false;
            public bool txFlowDSR = false;
            public bool txFlowX = false;
            public bool txWhenRxXoff = true;
            public bool rxGateDSR = false;
            public bool rxFlowX = false;
            public ASCII XonChar = ASCII.DC1;
            public ASCII XoffChar = ASCII.DC3;
            public int rxHighWater = 0;
            public int rxLowWater = 0;
            public uint sendTimeoutMultiplier = 0;
            public uint sendTimeoutConstant = 0;
            public int rxQueue = 0;
            public int txQueue = 0;
            public bool autoReopen = false;
            public bool checkAllSends = true;
            public bool fInitModem = false;
        }
        #endregion
        #region TException
        /// <summary>
        /// Standard Modbus exception codes, each at its protocol value.
        /// </summary>
        private enum TException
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
        };
        #endregion
        #region TFunction
        /// <summary>
        /// Modbus read (0x03), write single (0x06) and write multiple (0x10) register function
        /// codes, plus 0x00 for an error answer.
        /// </summary>
        private enum TFunction
        {
            ERROR_ANSWER = 0x00,
            READ_MULTIPLE_REGISTERS =0x03,
            WRITE_SINGLE_REGISTER =0x06,
            WRITE_MULTIPLE_REGISTERS = 0x10
        };
        #endregion
        #region PortStatus
        public enum PortStatus
        {
            unavailable = 0,
            available = 1,
            absent = -1
        }
        #endregion
        #region ASCII
        /// <summary>
        /// ASCII control codes by value. DC1 and DC3 are the usual XON and XOFF characters, and
        /// CommBaseSettings uses them as its defaults.
        /// </summary>
        public enum ASCII : byte
        {
            NULL = 0,
            SOH = 1,
            STX = 2,
            ETX = 3,
            EOT = 4,
            ENQ = 5,
            ACK = 6,
            BELL = 7,
            BS = 8,
            HT = 9,
            LF = 10,
            VT = 11,
            FF = 12,
            CR = 13,
            SO = 14,
            SI = 15,
            DC1 = 17,
            DC2 = 18,
            DC3 = 19,
            DC4 = 20,
            NAK = 21,
            SYN = 22,
            ETB = 23,
            CAN = 24,
            EM = 25,
            SUB = 26,
            ESC = 27,
            FS = 28,
            GS = 29,
            RS = 30,
            US = 31,
            SP = 32,
            DEL = 127
        }
        #endregion

        /// <summary>
        /// Supplies the register bytes returned for read requests.
        /// </summary>
        SimCPUPLC simdev = new SimCPUPLC();

        /// <summary>
        /// Initial interval of tmrCommResp in ms. InitTmrTx replaces it for each modem reply.
        /// </summary>
        const int KTIMEOUT = 3000;

        /// <summary>
        /// The Rx* parsers fill ADU_Rx byte by byte. ADU_Tx holds the reply being built, and its
        /// Address is the slave number that incoming frames must match.
        /// </summary>
        ADU ADU_Tx;
        ADU ADU_Rx;
        int slaveaddr;
        /// <summary>
        /// tmrCommResp delays replies until CommResp sends them. tmrTimeoutCommOn detects the end
        /// of an incoming frame as a gap between bytes.
        /// </summary>
        System.Timers.Timer tmrCommResp;
        System.Timers.Timer tmrTimeoutCommOn;
        /// <summary>
        /// fcommon means the current frame matches this slave and is still being parsed. fhabresp
        /// means a frame passed its CRC check and awaits a reply. fcommerr means the frame was
        /// malformed or failed the CRC check.
        /// </summary>
        bool fcommon;
        bool fcommerr;
        bool fhabresp;
        int ntimeresp;
        /// <summary>
        /// rxmodem collects a modem command line until CR arrives. txmodem holds the next text that
        /// TxModem sends.
        /// </summary>
        string rxmodem;
        string txmodem;
        CommBaseSettings cs;
        byte btrx;
        /// <summary>
        /// nbtrx counts the bytes accepted in the current frame. bth and btl hold the high and low
        /// byte of the 16-bit field being assembled. cregread and fbtl track the data bytes and the
        /// CRC low byte of write-multiple frames.
        /// </summary>
        int nbtrx;
        byte btl;
        byte bth;
        int cregread;
        bool fbtl;

        private int stateDTR = 0;
        byte[] bufrx = new byte[256];



        #region Construtor
        /// <summary>
        /// Construtor
        /// </summary>
        public SimCommModBus()
        {
            ADU_Tx = new ADU();
            ADU_Rx = new ADU();
            tmrCommResp = new System.Timers.Timer();
            // AutoReset is true, so CommResp disables the timer itself to make each reply fire
            // only once.
            tmrCommResp.AutoReset = true;
            tmrCommResp.Enabled = false;            
            ntimeresp = KTIMEOUT; 
            tmrCommResp.Interval = ntimeresp;
            tmrCommResp.Elapsed += new ElapsedEventHandler(CommResp);
            
            // The 2 ms interval set here is replaced by 100 ms the first time DecodModBus runs.
            tmrTimeoutCommOn = new System.Timers.Timer();
            tmrTimeoutCommOn.Elapsed += new ElapsedEventHandler(tmrTimeoutCommOn_Elapsed);
            tmrTimeoutCommOn.Enabled = false;
            tmrTimeoutCommOn.Interval = 2; //mSeg.
            fcommerr = false;
            fcommon = false;
            fhabresp = false;
            rxmodem = "";

        }
        #endregion

        #region OnFinalComm
        /// <summary>
        /// Called when a frame is complete or rejected. Clearing fcommon means bytes arriving
        /// before the gap timer expires are neither counted nor parsed.
        /// </summary>
        private void OnFinalComm()
        {
            //Desabilita Detecção de Timeout ...Final da Transmissão !
            tmrCommResp.Enabled = false;
            //Final do Processamento...
            fcommon = false;
        }

        #endregion

        #region OnRxChar
        /// <summary>
        /// Every simulated reply byte passes through here. The base version does nothing, so a
        /// subclass overrides it to collect the response.
        /// </summary>
        protected virtual void OnRxChar(byte ch) {}
        #endregion

        #region Funções de Auxilio
        /// <summary>
        /// Msb keeps bits 8 to 15 and Lsb keeps bits 0 to 7, so 0x7FFE gives 0x7F and 0xFE.
        /// </summary>
        private byte Msb(int wrd)
        {
            return (byte)(wrd >> 8);
        }
        private byte Lsb(int wrd)
        {
            return (byte)(wrd & 0x00FF);
        }
        #endregion

        #region Funções de Transmissão
        /// <summary>
        /// Builds the function 0x03 reply: address, function, byte count, 2 * nRegs data bytes from
        /// simdev, then the CRC low and high bytes. For slave 1 reading one register at 0x7FFE, the
        /// frame is 01 03 02 03 00 followed by the two CRC bytes, 7 bytes in all, which matches
        /// nBytesBuff = n + 5 with n = 2.
        /// </summary>
        private bool TxReadMultipleRegisters()
        {
            //Resposta de Leitura...
            int[] regsvalue;
            simdev.ReadMem(ADU_Rx.Reg_Addr, ADU_Rx.nRegs, out regsvalue);

            //monta resposta...
            ADU_Tx.Address = slaveaddr;
            ADU_Tx.FunctionCode = ADU_Rx.FunctionCode;
            ADU_Tx.Reg_Addr = ADU_Rx.Reg_Addr;
            ADU_Tx.nRegs = ADU_Rx.nRegs;
            ADU_Tx.Buff[0] = (byte)slaveaddr;
            ADU_Tx.Buff[1] = (byte)ADU_Tx.FunctionCode;
            ADU_Tx.Buff[2] = (byte)(2 * ADU_Rx.nRegs);
            int i = 0;
            int n = ADU_Rx.nRegs * 2;
            for (; i < n; i++)
            {
                // Each int from ReadMem is cut to its low byte when stored.
                ADU_Tx.Buff[i + 3] = (byte)regsvalue[i];
            }
            ADU_Tx.nBytesBuff = n + 5;
            ADU_Tx.CRC = ADU_Tx.CalcCRC();
            ADU_Tx.Buff[3 + n] = Lsb(ADU_Tx.CRC);
            ADU_Tx.Buff[4 + n] = Msb(ADU_Tx.CRC);

            return TransmiteADU();
        }
        /// <summary>
        /// Echoes the slave, the function, the start address and the register count in a fixed
        /// 8-byte frame. The count echoed is nRegs after RxWriteMultipleRegisters replaced it with
        /// the byte count over 2.
        /// </summary>
        private bool TxWriteMultipleRegisters()
        {
            //monta resposta...
            ADU_Tx.Address = slaveaddr;
            ADU_Tx.FunctionCode = ADU_Rx.FunctionCode;
            ADU_Tx.Reg_Addr = ADU_Rx.Reg_Addr;
            ADU_Tx.nRegs = ADU_Rx.nRegs;
            ADU_Tx.Buff[0] = (byte)slaveaddr;
            ADU_Tx.Buff[1] = (byte)ADU_Tx.FunctionCode;
            ADU_Tx.Buff[2] = Msb(ADU_Tx.Reg_Addr);
            ADU_Tx.Buff[3] = Lsb(ADU_Tx.Reg_Addr);
            ADU_Tx.Buff[4] = Msb(ADU_Rx.nRegs);
            ADU_Tx.Buff[5] = Lsb(ADU_Rx.nRegs);
            ADU_Tx.nBytesBuff = 8;
            ADU_Tx.CRC = ADU_Tx.CalcCRC();
            ADU_Tx.Buff[6] = Lsb(ADU_Tx.CRC);
            ADU_Tx.Buff[7] = Msb(ADU_Tx.CRC);

            return TransmiteADU();
        }
        /// <summary>
        /// Echoes the register address and the value received in Val_Regs[0], again in 8 bytes with
        /// the CRC low byte first.
        /// </summary>
        private bool TxWriteSingleRegister()
        {
            //monta resposta...
            ADU_Tx.Address = slaveaddr;
            ADU_Tx.FunctionCode = ADU_Rx.FunctionCode;
            ADU_Tx.Reg_Addr = ADU_Rx.Reg_Addr;
            ADU_Tx.nRegs = ADU_Rx.nRegs;
            ADU_Tx.Buff[0] = (byte)slaveaddr;
            ADU_Tx.Buff[1] = (byte)ADU_Tx.FunctionCode;
            ADU_Tx.Buff[2] = Msb(ADU_Tx.Reg_Addr);
            ADU_Tx.Buff[3] = Lsb(ADU_Tx.Reg_Addr);
            ADU_Tx.Buff[4] = Msb(ADU_Rx.Val_Regs[0]);
            ADU_Tx.Buff[5] = Lsb(ADU_Rx.Val_Regs[0]);
            ADU_Tx.nBytesBuff = 8;
            ADU_Tx.CRC = ADU_Tx.CalcCRC();
            ADU_Tx.Buff[6] = Lsb(ADU_Tx.CRC);
            ADU_Tx.Buff[7] = Msb(ADU_Tx.CRC);

            return TransmiteADU();
        }
        /// <summary>
        /// Clears the received command line, sends txmodem, then sends a CR byte so the receiver
        /// sees a complete line.
        /// </summary>
        private bool TxModem()
        {
            ClearRxModem();
            Tx(txmodem);
            OnRxChar((byte)Modem.vbCR);
            return true;
        }
        #endregion

        #region ClearRxModem
        private void ClearRxModem()
        {
            rxmodem = "";
        }
        #endregion

        #region Tx
        /// <summary>
        /// Delivers the bytes through OnRxChar in array order.
        /// </summary>
        private void Tx(byte[] bttx)
        {
            for (int n = 0; n < bttx.Length; n++)
                OnRxChar(bttx[n]);
        }
        private void Tx(string strtx)
        {
            byte[] bttx = new byte[strtx.Length];
            for (int n = 0; n < strtx.Length; n++)
                OnRxChar((byte)txmodem[n]);
        }
        #endregion

        #region Timers
        /// <summary>
        /// Starts tmrCommResp so that CommResp fires after ntmr ms. With faguarda true, the method
        /// blocks and pumps Windows Forms messages until CommResp has disabled the timer, which
        /// happens when that reply has gone out.
        /// </summary>
        private void InitTmrTx(int ntmr,bool faguarda)
        {
            ntimeresp = ntmr;
            //Inicia Timer de Timeout da COMM
            tmrCommResp.Interval = ntimeresp;
            tmrCommResp.Enabled = true;
            while (faguarda && tmrCommResp.Enabled)
                System.Windows.Forms.Application.DoEvents();
        }
        #endregion

        #region DecodModem
        /// <summary>
        /// Collects characters until CR, then answers the whole line. Only the exact line "ATD"
        /// gets the dial sequence: after a blocking 500 ms wait "ATD" is echoed back, and 2 s later
        /// " CONNECT 2400" is sent. Any other line, including "ATD" followed by a number, gets
        /// ERROR after 500 ms. rxmodem is cleared by TxModem when the reply goes out.
        /// </summary>
        private void DecodModem(byte BtRx)
        {
            if (BtRx == Modem.vbCR)
            {
                switch (rxmodem)
                {
                    case "ATD":
                        txmodem = rxmodem;
                        InitTmrTx(500, true);
                        // The leading space puts CONNECT at index 1 of the line.
                        txmodem = " CONNECT 2400";
                        InitTmrTx(2000, false);
                        break;
                    default:
                        txmodem = "ERROR";
                        InitTmrTx(500, false);
                        break;
                }

            }
            else
            {
                rxmodem += (char)BtRx;
            }
        }
        #endregion

        #region DecodModBus
        /// <summary>
        /// Parses one Modbus byte. The byte is stored at Buff[nbtrx], and byte 0 is compared with
        /// the slave address. On a mismatch nbtrx stays 0, so each following byte is tried again as
        /// a frame start until one matches. After a match nbtrx is incremented before the Rx*
        /// parsers run, so the third byte, the register address high byte, arrives with nbtrx 3.
        /// </summary>
        private void DecodModBus(byte BtRx)
        {
            tmrTimeoutCommOn.Enabled = false;
            btrx = BtRx;
            ADU_Rx.Buff[nbtrx] = btrx;
            switch (nbtrx)
            {
                case 0:
                    ADU_Rx.Address = btrx;
                    if (ADU_Rx.Address == ADU_Tx.Address)
                    {
                        fcommon = true;
                    }
                    else
                    {
                        fcommon = false;
                    }
                    break;
                case 1:
                    ADU_Rx.FunctionCode = (DrvCommModBus.TFunction)btrx;
                    break;
            }

            if (fcommon)
            {
                nbtrx++;
                if (nbtrx > 2)
                {
                    switch (ADU_Rx.FunctionCode)
                    {
                        // An error answer is counted up to six bytes, then flagged in fcommerr and
                        // the frame ends.
                        case DrvCommModBus.TFunction.ERROR_ANSWER:
                            if (nbtrx == 6)
                            {
                                fcommerr = true;
                                OnFinalComm();
                            }
                            break;
                        case DrvCommModBus.TFunction.WRITE_MULTIPLE_REGISTERS:
                            {
                                RxWriteMultipleRegisters();
                            }
                            break;
                        case DrvCommModBus.TFunction.WRITE_SINGLE_REGISTER:
                            {
                                RxWriteSingleRegister();
                            }
                            break;
                        case DrvCommModBus.TFunction.READ_MULTIPLE_REGISTERS:
                            {
                                RxReadMultipleRegisters();
                            }
                            break;
                    }
                }
            }
            // Because the timer restarts on every byte, tmrTimeoutCommOn_Elapsed runs only after
            // 100 ms with no byte, and that silence marks the end of the frame.
            tmrTimeoutCommOn.Interval = 100;
            tmrTimeoutCommOn.Enabled = true;
        }
        #endregion

        #region ExecutaResposta
        /// <summary>
        /// Picks the reply builder from the function code of the last accepted frame. Any other
        /// code sends nothing.
        /// </summary>
        private void ExecutaResposta()
        {
            switch (ADU_Rx.FunctionCode)
            {
                case DrvCommModBus.TFunction.READ_MULTIPLE_REGISTERS:
                    TxReadMultipleRegisters();
                    break;
                case DrvCommModBus.TFunction.WRITE_MULTIPLE_REGISTERS:
                    TxWriteMultipleRegisters();
                    break;
                case DrvCommModBus.TFunction.WRITE_SINGLE_REGISTER:
                    TxWriteSingleRegister();
                    break;
            }
        }
        #endregion

        #region RespondeErro
        private void RespondeErro()
        {
        }
        #endregion

        #region tmr_Elapsed
        /// <summary>
        /// Runs on a timer thread after the gap between bytes. It resets the parser for the next
        /// frame, then replies if the frame passed its CRC check. fhabresp is cleared after the
        /// reply so that each frame gets one answer.
        /// </summary>
        private void  tmrTimeoutCommOn_Elapsed(object obj , ElapsedEventArgs e)
        {
            fcommon = false;
            nbtrx = 0;
            tmrTimeoutCommOn.Enabled = false;
            //Se foi habilitado responder...
            if (fhabresp)
            {
                ExecutaResposta();
                fhabresp = false;
            }
            //Devido a erro...
            if (fcommerr)
            {
                RespondeErro();
                fcommerr = false;
            }
        }
        #endregion

        #region Close
        public bool Close()
        {
            return true;
        }

        #endregion

        #region Open
        /// <summary>
        /// Sets the slave number that DecodModBus matches in byte 0 and that replies carry, and
        /// loads cs from CommSettings. The parameterless overload uses slave 1.
        /// </summary>
        public  bool Open(int SlaveAddr)
        {
            slaveaddr = SlaveAddr;
            ADU_Tx.Address = slaveaddr;
            cs = CommSettings();
            return true;
        }

        public bool Open()
        {
            return Open(1);
        }

        #endregion

        #region Send
        /// <summary>
        /// Passes each byte, one at a time, to the modem-line decoder or to the Modbus parser, as
        /// cs.fInitModem selects.
        /// </summary>
        protected void Send(byte[] tosend)
        {
            for (int n = 0; n < tosend.Length; n++)
            {
                byte BtRx = tosend[n];
                if (cs.fInitModem)
                    DecodModem(BtRx);
                else
                    DecodModBus(BtRx);
            }
        }
        #endregion


        #region Recepção
        /// <summary>
        /// Recebimento de Poll mais Endereço de Escrita e dados
        /// </summary>
        private void RxReadMultipleRegisters()
        {
            // After the address and function, a read request holds the start address (nbtrx 3-4),
            // the register count (5-6), and the CRC low (7) and high (8) bytes. At byte 8 the CRC
            // is checked over an 8-byte frame and the frame ends. For 01 03 7F FE 00 01 plus CRC,
            // Reg_Addr becomes 0x7FFE and nRegs becomes 1.
            switch (nbtrx)
            {
                case 3:
                    {
                        bth = btrx;
                    }
                    break;
                case 4:
                    {
                        btl = btrx;
                        ADU_Rx.Reg_Addr = (bth << 8) + btl;
                    }
                    break;
                case 5:
                    {
                        bth = btrx;
                    }
                    break;
                case 6:
                    {
                        btl = btrx;
                        ADU_Rx.nRegs = (bth << 8) + btl;
                    }
                    break;
                case 7:
                    {
                        btl = btrx;
                    }
                    break;
                case 8:
                    {
                        bth = btrx;
                        // The CRC arrives low byte first, so the later byte is shifted up: low
                        // 0x12 then high 0x34 gives 0x3412.
                        ADU_Rx.CRC = (bth << 8) + btl;
                        ADU_Rx.nBytesBuff = 8;
                        if (ADU_Rx.CRCOk)
                        {
                            fhabresp = true;
                            fcommerr = false;
                        }
                        else
                        {
                            fcommerr = true;
                        }
                        OnFinalComm();
                    }
                    break;
                default:
                    {
                        fcommerr = true;
                        OnFinalComm();
                    }
                    break;

            }
        }

        private void RxWriteMultipleRegisters()
        {
            // The frame holds the start address (nbtrx 3-4), the register count (5-6), the byte
            // count (7), nRegs data bytes, then the CRC low and high bytes. With a byte count of
            // 4, nRegs becomes 2, the data arrives at nbtrx 8 and 9, the CRC at 10 and 11, and
            // nBytesBuff is 11, the length of the whole frame.
            switch (nbtrx)
            {
                case 3:
                    {
                        bth = btrx;
                    }
                    break;
                case 4:
                    {
                        btl = btrx;
                        ADU_Rx.Reg_Addr = (bth << 8) + btl;
                    }
                    break;
                case 5:
                    {
                        bth = btrx;
                    }
                    break;
                case 6:
                    {
                        btl = btrx;
                        ADU_Rx.nRegs = (bth << 8) + btl;
                    }
                    break;
                case 7:
                    {
                        // nRegs is replaced by the byte count over 2. DrvCommModBus sends one
                        // data byte per register after a count of 2 per register, so this is the
                        // number of data bytes, and each is stored as its own Val_Regs entry.
                        ADU_Rx.nRegs = btrx / 2;
                        // Resets the data counter and the CRC-low flag before this frame's data
                        // section begins.
                        cregread = 0;
                        fbtl = false;
                    }
                    break;
            }
            // Past the header, data bytes come first. After them, fbtl tells whether the CRC low
            // byte has already been taken, so that the next byte is the high byte that completes
            // and checks the frame.
            if (nbtrx > 7)
            {
                if (cregread < ADU_Rx.nRegs)
                {
                    // Each data byte fills one whole Val_Regs slot, and cregread counts these
                    // slots against nRegs.
                    ADU_Rx.Val_Regs[cregread++] = btrx;
                }
                else 
                {
                    if (fbtl)
                    {
                        bth = btrx;
                        ADU_Rx.CRC = (bth << 8) + btl;
                        ADU_Rx.nBytesBuff = nbtrx;
                        if (ADU_Rx.CRCOk)
                        {
                            fhabresp = true;
                            fcommerr = false;
                        }
                        else
                        {
                            fcommerr = true;
                        }
                        OnFinalComm();
                    }
                    else
                    {
                        btl = btrx;
                        fbtl = true;
                    }
                }    
            }
        }
        private void RxWriteSingleRegister()
        {
            // Same layout as a read request, except that bytes 5-6 are the value to write. That
            // value is kept in Val_Regs[0] for the echo in TxWriteSingleRegister.
            switch (nbtrx)
            {
                case 3:
                    {
                        bth = btrx;
                    }
                    break;
                case 4:
                    {
                        btl = btrx;
                        ADU_Rx.Reg_Addr = (bth << 8) + btl;
                    }
                    break;
                case 5:
                    {
                        bth = btrx;
                    }
                    break;
                case 6:
                    {
                        btl = btrx;
                        ADU_Rx.Val_Regs[0] = (bth << 8) + btl;
                    }
                    break;
                case 7:
                    {
                        btl = btrx;
                    }
                    break;
                case 8:
                    {
                        bth = btrx;
                        ADU_Rx.CRC = (bth << 8) + btl;
                        ADU_Rx.nBytesBuff = 8;
                        if (ADU_Rx.CRCOk)
                        {
                            fhabresp = true;
                            fcommerr = false;
                        }
                        else
                        {
                            fcommerr = true;
                        }
                        OnFinalComm();
                    }
                    break;
                default:
                    {
                        fcommerr = true;
                        OnFinalComm();
                    }
                    break;

            }
        }
        #endregion


        #region TransmiteADU
        /// <summary>
        /// Copies exactly nBytesBuff bytes of ADU_Tx.Buff, so bytes left over from a longer earlier
        /// reply are not sent.
        /// </summary>
        private bool TransmiteADU()
        {
            //Transmite o Buffer...
            byte[] arrbtx = new byte[ADU_Tx.nBytesBuff];
            Array.Copy(ADU_Tx.Buff, arrbtx, ADU_Tx.nBytesBuff);
            Tx(arrbtx);
            return true;
        }                
        #endregion

        #region CommResp
        /// <summary>
        /// Disabling the timer first turns it into a one-shot and ends InitTmrTx's blocking wait.
        /// In modem mode the method sends txmodem, and otherwise it transmits the current ADU_Tx
        /// frame.
        /// </summary>
        private void CommResp(object source, ElapsedEventArgs e)
        {
            tmrCommResp.Enabled = false;
            if (cs.fInitModem)
                TxModem();
            else
                TransmiteADU();
        }
        #endregion

        #region AltName
        /// <summary>
        /// Turns a port name into a Windows device path: "COM1:" loses its colon and becomes
        /// "\\.\COM1", while a name that already starts with a backslash is returned unchanged.
        /// </summary>
        private string AltName(string s)
        {
            string sTrim = s.Trim();

            // accept the canonical name w/ or w/o the colon
            if (s.EndsWith(":")) s = s.Substring(0, s.Length - 1);

            if (s.StartsWith(@"\")) return s;
            return @"\\.\" + s;
        }

        #endregion

        #region Overridables
        /// <summary>
        /// A subclass overrides this to supply other settings. Open calls it and keeps the result
        /// in cs.
        /// </summary>
        protected virtual CommBaseSettings CommSettings()
        {
            return new CommBaseSettings();
        }
        #endregion

        #region DTR (Data Terminal Ready)
        /// <summary>
        /// Stores DTR as 1 or 0 in stateDTR.
        /// </summary>
        protected bool DTR
        {
            get { return (stateDTR == 1); }
            set { stateDTR = (value) ? 1 : 0; }
        }
        #endregion
    }
}
