/*
 * Stores a ladder line in a tagged binary project stream and rebuilds it from one. SalvaPrj writes
 * an Int16 tag before each piece of data: the description, the label, then an INSTR tag plus one
 * record per instruction, and finally ENDCMDPRJ. LePrj reads tags in a loop until ENDCMDPRJ. For
 * each INSTR tag it calls LePrjInstrLinLad, which reads the opcode, creates the matching opcode
 * object, lets it read its own fields and appends it to the line. The two opcode switches have to
 * list the same opcodes, or a saved line cannot be read back.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using LDEFS = GaltaNex.LADDERDEFS;

namespace GaltaNex.LADDER
{
    public partial class LinhaLadder : CollectionBase
    {
        /// <summary>
        /// Record tags in the project file. Their numeric values are stored on disk, so changing
        /// them breaks existing files.
        /// </summary>
        private enum TCmdPrj : short
        {
            /// <summary>
            /// LePrj rejects any tag value not listed here and stops the load, so a new tag needs a
            /// case in its switch.
            /// </summary>
            INSTR = 1, DESCR = 2, LABEL = 3, ENDCMDPRJ = 999
        }

        /// <summary>
        /// Each opcode class writes its own record; LePrjInstrLinLad reads a leading Int16 size and
        /// then the opcode, so SalvaPrj here is expected to write both.
        /// </summary>
        private void SalvaPrjInstrLinLad(ObjInstr instr, BinaryWriter wr)
        {
            // Each case casts to the class that belongs to the opcode, so an object whose OpCode
            // does not match its real class throws InvalidCastException here.
            switch (instr.OpCode)
            {
                case LDEFS.TOpCode.NULL:
                    Opc_NULL nopc = (Opc_NULL)instr;
                    nopc.SalvaPrj(wr);
                    break;
                case LDEFS.TOpCode.CTT:
                    Opc_CTT copc = (Opc_CTT)instr;
                    copc.SalvaPrj(wr);
                    break;
                case LDEFS.TOpCode.OUT:
                    Opc_OUT oopc = (Opc_OUT)instr;
                    oopc.SalvaPrj(wr);
                    break;
                case LDEFS.TOpCode.IPAR:
                    Opc_IPAR iopc = (Opc_IPAR)instr;
                    iopc.SalvaPrj(wr);
                    break;
                case LDEFS.TOpCode.PPAR:
                    Opc_PPAR popc = (Opc_PPAR)instr;
                    popc.SalvaPrj(wr);
                    break;
                case LDEFS.TOpCode.FPAR:
                    Opc_FPAR fopc = (Opc_FPAR)instr;
                    fopc.SalvaPrj(wr);
                    break;
                case LDEFS.TOpCode.TMRCTD:
                    Opc_TMRCTD topc = (Opc_TMRCTD)instr;
                    topc.SalvaPrj(wr);
                    break;
                case LDEFS.TOpCode.SEL:
                    Opc_SEL sopc = (Opc_SEL)instr;
                    sopc.SalvaPrj(wr);
                    break;
                case LDEFS.TOpCode.INA:
                    Opc_INA ianopc = (Opc_INA)instr;
                    ianopc.SalvaPrj(wr);
                    break;
                case LDEFS.TOpCode.OUTA:
                    Opc_OUTA oanopc = (Opc_OUTA)instr;
                    oanopc.SalvaPrj(wr);
                    break;
                case LDEFS.TOpCode.JMPCALL:
                    Opc_JMPCALL ccopc = (Opc_JMPCALL)instr;
                    ccopc.SalvaPrj(wr);
                    break;
                case LDEFS.TOpCode.MOVKW:
                    Opc_MOVKW kwopc = (Opc_MOVKW)instr;
                    kwopc.SalvaPrj(wr);
                    break;
                case LDEFS.TOpCode.MOVKB:
                    Opc_MOVKB kbopc = (Opc_MOVKB)instr;
                    kbopc.SalvaPrj(wr);
                    break;
                // The reader tells these three opcodes apart only by the opcode value in the
                // record, which it passes to the Opc_2Reg constructor.
                case LDEFS.TOpCode.MOV:
                case LDEFS.TOpCode.HEXBCD:
                case LDEFS.TOpCode.BCDHEX:
                    Opc_2Reg mvopc = (Opc_2Reg)instr;
                    mvopc.SalvaPrj(wr);
                    break;
                case LDEFS.TOpCode.MUL:
                    Opc_MUL mulopc = (Opc_MUL)instr;
                    mulopc.SalvaPrj(wr);
                    break;
                // An unknown opcode writes nothing after the INSTR tag already written, which
                // leaves the file out of step.
                default:
                    MessageBox.Show("Instrução OPC desconhecida...",
                    "SalvaPrjInstrLinLad", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
            return;
        }

        /// <summary>
        /// Writes the layout DESCR, LABEL, then one INSTR per instruction and finally ENDCMDPRJ.
        /// LePrj accepts these tags in any order.
        /// </summary>
        public bool SalvaPrj(ref BinaryWriter wr)
        {
            // Write(string) stores a length prefix that ReadString in LePrj expects. A null Descr
            // would throw, which is why the constructor sets it to an empty string.
            wr.Write((Int16)TCmdPrj.DESCR);
            wr.Write(this.Descr);

            wr.Write((Int16)TCmdPrj.LABEL);
            // nLabel is truncated to Int16 on disk.
            wr.Write((Int16)nLabel);

            // Salva Instruções da Linha de Ladder
            foreach (ObjInstr instr in this.List)
            {
                // No instruction count is written. The reader knows the list has ended only when
                // it reaches ENDCMDPRJ.
                wr.Write((Int16)TCmdPrj.INSTR);
                SalvaPrjInstrLinLad(instr, wr);
            }

            // Fim Instruções Linha de Ladder
            wr.Write((Int16)TCmdPrj.ENDCMDPRJ);
            // Returns true in every case. Errors from the writer come out as exceptions.
            return true;
        }

        /// <summary>
        /// Reads one instruction record after its INSTR tag and appends it with AddInstr, so
        /// instructions keep their file order. The order matters because stored positions such as
        /// PosFPAR and PosPPAR are used as indices into this list.
        /// </summary>
        private bool LePrjInstrLinLad(BinaryReader rd)
        {
            // The size is read but not used, so the opcode class has to consume exactly its own
            // bytes.
            Int16 nBytes = rd.ReadInt16();
            // The Int16 is cast straight to TOpCode. Any value without a case below goes to the
            // default branch.
            LDEFS.TOpCode opcode = (LDEFS.TOpCode)rd.ReadInt16();
            switch (opcode)
            {
                case LDEFS.TOpCode.NULL:
                    Opc_NULL nopc = new Opc_NULL();
                    nopc.LePrj(rd);
                    AddInstr(nopc);
                    break;
                case LDEFS.TOpCode.CTT:
                    Opc_CTT copc = new Opc_CTT();
                    copc.LePrj(rd);
                    AddInstr(copc);
                    break;
                case LDEFS.TOpCode.OUT:
                    Opc_OUT oopc = new Opc_OUT();
                    oopc.LePrj(rd);
                    AddInstr(oopc);
                    break;
                case LDEFS.TOpCode.IPAR:
                    Opc_IPAR iopc = new Opc_IPAR();
                    iopc.LePrj(rd);
                    AddInstr(iopc);
                    break;
                case LDEFS.TOpCode.PPAR:
                    Opc_PPAR popc = new Opc_PPAR();
                    popc.LePrj(rd);
                    AddInstr(popc);
                    break;
                case LDEFS.TOpCode.FPAR:
                    Opc_FPAR fopc = new Opc_FPAR();
                    fopc.LePrj(rd);
                    AddInstr(fopc);
                    break;
                case LDEFS.TOpCode.TMRCTD:
                    Opc_TMRCTD topc = new Opc_TMRCTD();
                    topc.LePrj(rd);
                    AddInstr(topc);
                    break;
                case LDEFS.TOpCode.SEL:
                    Opc_SEL sopc = new Opc_SEL();
                    sopc.LePrj(rd);
                    AddInstr(sopc);
                    break;
                case LDEFS.TOpCode.INA:
                    Opc_INA ianopc = new Opc_INA();
                    ianopc.LePrj(rd);
                    AddInstr(ianopc);
                    break;
                case LDEFS.TOpCode.OUTA:
                    Opc_OUTA oanopc = new Opc_OUTA();
                    oanopc.LePrj(rd);
                    AddInstr(oanopc);
                    break;
                case LDEFS.TOpCode.JMPCALL:
                    Opc_JMPCALL ccopc = new Opc_JMPCALL();
                    ccopc.LePrj(rd);
                    AddInstr(ccopc);
                    break;
                case LDEFS.TOpCode.MOVKW:
                    Opc_MOVKW kwopc = new Opc_MOVKW();
                    kwopc.LePrj(rd);
                    AddInstr(kwopc);
                    break;
                case LDEFS.TOpCode.MOVKB:
                    Opc_MOVKB kbopc = new Opc_MOVKB();
                    kbopc.LePrj(rd);
                    AddInstr(kbopc);
                    break;
                case LDEFS.TOpCode.MOV:
                case LDEFS.TOpCode.HEXBCD:
                case LDEFS.TOpCode.BCDHEX:
                    // These three opcodes share one class, which keeps the opcode it was built
                    // with.
                    Opc_2Reg mvopc = new Opc_2Reg(opcode);
                    mvopc.LePrj(rd);
                    AddInstr(mvopc);
                    break;
                case LDEFS.TOpCode.MUL:
                    Opc_MUL mulopc = new Opc_MUL();
                    mulopc.LePrj(rd);
                    AddInstr(mulopc);
                    break;
                default:
                    MessageBox.Show("Instrução OPC desconhecida...",
                    "AddInstrLinLad", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // The rest of the record is left unread, so the stream stops in the middle of
                    // a record. LePrj then returns false as well.
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the line from a stream written by SalvaPrj, reading one tag per pass. Returns
        /// false on an unknown tag or on an instruction that fails to load.
        /// </summary>
        public bool LePrj(BinaryReader rd)
        {
            // Clears the instructions only; Descr and nLabel keep their previous values until
            // their tags are read.
            this.Clear();
            bool fim = false;
            // The loop ends only at ENDCMDPRJ or on a failure. If the stream runs out first, the
            // reader throws EndOfStreamException.
            do
                switch ((TCmdPrj)rd.ReadInt16())
                {
                    case TCmdPrj.DESCR:
                        Descr = rd.ReadString();
                        break;
                    case TCmdPrj.LABEL:
                        // The Int16 is sign-extended back to int, so the default -1, saved as
                        // 0xFFFF, loads as -1 again.
                        nLabel = rd.ReadInt16();
                        break;
                    case TCmdPrj.INSTR:
                        // A failed instruction stops the whole line load. Instructions already
                        // read stay in the list.
                        if (!LePrjInstrLinLad(rd))
                            return false;
                        break;
                    case TCmdPrj.ENDCMDPRJ:
                        fim = true;
                        break;
                    default:
                        // Reached for any tag other than DESCR, LABEL, INSTR or ENDCMDPRJ. Unlike
                        // the instruction reader, it reports through the shared message helper
                        // rather than MessageBox.
                        GaltaNex.TALNELIA.GBL.Msg.MostraMsgOk("Comando ARQPRJ desconhecido em LinhaLadder.LePrj");
                        return false;
                }
            while (!fim);
            // Reached only after ENDCMDPRJ has been read.
            return true;
        }
    }
}
