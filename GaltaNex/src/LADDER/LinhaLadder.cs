/*
 * Holds one ladder line as an ordered list of instruction objects and provides routines to search
 * and adjust that list. Instructions of kinds IPAR, FPAR and PPAR store each other's positions in
 * PosFPAR and PosPPAR. Verif_PSP_IPAR follows those positions to raise nPSP counters, call
 * IncrANDP and turn LDC contacts into ANDC. The Proc* helpers scan forward or backward from an
 * index for a line-start NULL marker, an LDC contact or a given opcode. Most walks step two
 * positions at a time between examined instructions.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using LDEFS = GaltaNex.LADDERDEFS;

namespace GaltaNex.LADDER
{
    public partial class LinhaLadder : CollectionBase
    {
        // NOTA: NÃO acrescentar campos nesta Classe
        //       Perde compatibilidade com PRJs salvos anteriormente
        // Inicio II
        public int nLabel;

        public string Descr; // Descrição
        // Fim Inicio II

        public LinhaLadder()
        {
            // Both fields start with fixed values here, so a freshly built line has nLabel -1 and
            // an empty description until a caller sets them.
            nLabel = -1;
            Descr = "";
        }

        // Métodos

        public void InsertInstr(object instr, int IndexInstr)
        {
            // CollectionBase.List accepts any object, so nothing here checks the type, and
            // IndexInstr must be between 0 and Count.
            List.Insert(IndexInstr, instr);
        }

        public void AddInstr(object instr)
        {
            List.Add(instr);
        }

        public void RemoveInstr(int IndexInstr)
        {
            List.RemoveAt(IndexInstr);
        }

        public object GetInstr(int IndexInstr)
        {
            // The element is cast to ObjInstr before being returned as object, so a stored element
            // of another type fails here with InvalidCastException. Callers cast the result back
            // to ObjInstr or to a concrete Opc_ type.
            return (ObjInstr)List[IndexInstr];
        }

        public void Verif_PSP_IPAR(int posIPAR, LinhaLadder ll)
        {
            Opc_CTT opcctt;
            // The IPAR at posIPAR must be an Opc_IPAR whose PosFPAR points at an Opc_FPAR;
            // otherwise these casts throw.
            Opc_IPAR opcipar = (Opc_IPAR)(ObjInstr)GetInstr(posIPAR);
            Opc_PPAR opcppar;
            Opc_FPAR opcfpar = (Opc_FPAR)(ObjInstr)GetInstr(opcipar.PosFPAR);
            int posFPAR = opcipar.PosFPAR;
            int posPPAR = opcipar.PosPPAR;
            int posaux = posFPAR - 2;
            // The instruction examined is two positions before the PosPPAR stored in the FPAR, not
            // in the IPAR, and its opcode picks the case below.
            ObjInstr objinstr = (ObjInstr)GetInstr(opcfpar.PosPPAR - 2);
            bool xPSP = false;
            int pi;
            ObjInstr instrPI;
            int pos;

            // Verifica se instr antes IPAR
            LDEFS.TOpCode ldop = objinstr.OpCode;
            switch (ldop)
            {
                case LDEFS.TOpCode.IPAR:
                    opcipar.IncrANDP(ll);
                    break;
                case LDEFS.TOpCode.CTT:
                    // A CTT in that slot triggers IncrANDP only when the IPAR is beyond position
                    // 1.
                    if (posIPAR > 1)
                        opcipar.IncrANDP(ll);
                    break;
                case LDEFS.TOpCode.OUT:
                    // Analise posteior se preciso
                    pi = posIPAR + 2; // next pos
                    // For OUT, the instruction two positions after the IPAR decides whether nPSP
                    // must grow; an LDC contact there is rewritten to ANDC as a side effect.
                    instrPI = (ObjInstr)GetInstr(pi);
                    ldop = instrPI.OpCode;
                    switch (ldop)
                    {
                        case LDEFS.TOpCode.CTT:
                            opcctt = (Opc_CTT)instrPI;
                            switch (opcctt.Tipo)
                            {
                                case LDEFS.TTipoCTT.LDC:
                                    opcctt.Tipo = LDEFS.TTipoCTT.ANDC; // O próximo pode ser LD
                                    xPSP = true;
                                    break;
                                case LDEFS.TTipoCTT.ANDC:
                                    break;
                            }
                            break;
                        case LDEFS.TOpCode.OUT:
                            xPSP = true;
                            break;
                        case LDEFS.TOpCode.IPAR:
                            if (posIPAR == 1) xPSP = true; // Primeiro IPAR da Linha deve aumentar PSP da linha
                            break;
                        default:
                            throw new Exception("INSTR APOS IPAR??...");
                    }
                    break;
                case LDEFS.TOpCode.FPAR:
                    break;
                default:
                    // Any opcode other than IPAR, CTT, OUT or FPAR aborts with an exception, and
                    // the line may already have been changed by IncrANDP.
                    throw new Exception("INSTR ANTES FPAR??...");
            }
            // Incrementa PSP IPAR
            if (xPSP)
            {
                // The loop walks the chain of PPAR entries starting at the IPAR's PosPPAR,
                // checking the instruction two positions after each PPAR.
                opcipar.nPSP++;
                while (xPSP)
                {
                    int ct;
                    // Procura IPAR/CTT/PPAR, entra dentro do conjunto e
                    // verifica se tem CONTATO (seja OR,LD ou ANDC) e incrementa PAR
                    pos = 0;
                    pi = posPPAR + 2;
                    objinstr = (ObjInstr)GetInstr(pi);
                    ldop = objinstr.OpCode;
                    switch (ldop)
                    {
                        case LDEFS.TOpCode.CTT:
                            opcctt = (Opc_CTT)objinstr;
                            switch (opcctt.Tipo)
                            {
                                case LDEFS.TTipoCTT.LDC:
                                    opcctt.Tipo = LDEFS.TTipoCTT.ANDC; // O próximo pode ser LD
                                    // pos is 1 only when an LDC was converted in this step;
                                    // otherwise it stays 0 and the later nPSP update adds nothing.
                                    pos = 1;
                                    break;
                                case LDEFS.TTipoCTT.ANDC:
                                    break;
                                case LDEFS.TTipoCTT.ORC:
                                    break;
                            }
                            break;
                        case LDEFS.TOpCode.OUT:
                            break;
                        case LDEFS.TOpCode.IPAR:
                            // A nested IPAR right after the PPAR must be followed by a CTT; an LDC
                            // there calls IncrANDP on that nested IPAR, and anything other than a
                            // CTT throws.
                            Opc_IPAR opcpar = (Opc_IPAR)objinstr;
                            pi = pi + 2;
                            instrPI = (ObjInstr)GetInstr(pi);
                            ldop = instrPI.OpCode;
                            switch (ldop)
                            {
                                case LDEFS.TOpCode.CTT:
                                    opcctt = (Opc_CTT)instrPI;
                                    switch (opcctt.Tipo)
                                    {
                                        case LDEFS.TTipoCTT.LDC:
                                            opcpar.IncrANDP(ll);
                                            break;
                                        case LDEFS.TTipoCTT.ANDC: // Não acontece nunca???
                                            break;
                                    }
                                    break;
                                default:
                                    throw new Exception("INSTR APOS IPAR??...");
                            }
                            break;
                        default:
                            throw new Exception("INSTR APOS PPAR??...");
                    }

                    // Verifica se tem PPAR posterior
                    // Para verificar se há incremento de PSP posterior
                    // Verifica se tem PPAR posterior, verif. se tem CTT e se é LD, incrementa PSP, sai do While
                    opcppar = (Opc_PPAR)(ObjInstr)GetInstr(posPPAR);
                    xPSP = false;
                    // The walk advances to the next link. For example, if the chain is 10 → 18 →
                    // 0, the first pass adds pos to the PPAR at 10 because its link 18 is above 0.
                    // The second pass reads the PPAR at 18, finds link 0 and stops without
                    // updating it.
                    posPPAR = opcppar.PosPPAR;
                    if (posPPAR > 0)
                    {
                        // The addition is narrowed to Int16.
                        opcppar.nPSP = (Int16)(opcppar.nPSP + pos);
                        xPSP = true;
                    }
                }
            }
        }

        /// <summary>
        /// Scans forward from pi, skipping IPARs two positions at a time, until it reaches a CTT or
        /// an OUT. It returns the index where it stopped, and fxldc is true only if that
        /// instruction is an LDC contact. Other opcodes throw.
        /// </summary>
        public int ProcAposIPAR_PPAR(int pi, ref bool fxldc)
        {
            bool fim = false;
            while (!fim)
            {
                ObjInstr obji = (ObjInstr)GetInstr(pi);
                switch (obji.OpCode)
                {
                    case LDEFS.TOpCode.CTT:
                        Opc_CTT ctt = (Opc_CTT)obji;
                        switch (ctt.Tipo)
                        {
                            case LDEFS.TTipoCTT.ANDC:
                            case LDEFS.TTipoCTT.ORC:
                                fxldc = false;
                                fim = true;
                                break;
                            case LDEFS.TTipoCTT.LDC:
                                fxldc = true;
                                fim = true;
                                break;
                        }
                        break;
                    case LDEFS.TOpCode.IPAR:
                        pi += 2;
                        break;
                    case LDEFS.TOpCode.OUT:
                        fxldc = false;
                        fim = true;
                        break;
                    default:
                        throw new Exception("INSTR APOS SEQ IPAR??...");
                }
            }
            return pi;
        }

        /// <summary>
        /// This is the backward mirror of ProcAposIPAR_PPAR, and it also stops on FPAR. If pi falls
        /// to 0 or below before a stop, the loop ends with fxldc unchanged and that index is
        /// returned.
        /// </summary>
        public int ProcAntesIPAR_PPAR(int pi, ref bool fxldc)
        {
            bool fim = false;
            while (!fim && pi > 0)
            {
                ObjInstr obji = (ObjInstr)GetInstr(pi);
                switch (obji.OpCode)
                {
                    case LDEFS.TOpCode.CTT:
                        Opc_CTT ctt = (Opc_CTT)obji;
                        switch (ctt.Tipo)
                        {
                            case LDEFS.TTipoCTT.ANDC:
                            case LDEFS.TTipoCTT.ORC:
                                fxldc = false;
                                fim = true;
                                break;
                            case LDEFS.TTipoCTT.LDC:
                                fxldc = true;
                                fim = true;
                                break;
                        }
                        break;
                    case LDEFS.TOpCode.IPAR:
                        pi -= 2;
                        break;
                    case LDEFS.TOpCode.FPAR:
                        fxldc = false;
                        fim = true;
                        break;
                    case LDEFS.TOpCode.OUT:
                        fxldc = false;
                        fim = true;
                        break;
                    default:
                        throw new Exception("INSTR ANTES SEQ IPAR??...");
                }
            }
            return pi;
        }

        /// <summary>
        /// The search starts one position before pos and goes down to index 0. For example, pos 5
        /// checks 4, 3, 2, 1 and 0. The first NULL of type INILIN found is returned, or pos itself
        /// if there is none.
        /// </summary>
        public int ProcIniLinAntes(int pos)
        {
            // Procura inicio da linha, aqui ou antes
            int i = pos;
            ObjInstr obji;
            Opc_NULL instrnull;
            while (pos > 0)
            {
                pos--;
                obji = (ObjInstr)GetInstr(pos);
                if (obji.OpCode == LDEFS.TOpCode.NULL)
                {
                    instrnull = (Opc_NULL)obji;
                    if (instrnull.Tipo == LDEFS.TTipoNull.INILIN)
                        return pos;
                }
            }
            return i;
        }

        public int ProcIniLinApos(int pos, LinhaLadder linlad)
        {
            // Procura inicio da linha, depois de pos
            int i = pos;
            ObjInstr obji;
            Opc_NULL instrnull;
            // The upper bound comes from linlad, while the elements are read from this list.
            int lc = linlad.Count - 1;
            // Because pos is incremented here and again at the top of the loop, the first index
            // checked is pos+2. For example, pos 3 with a Count of 10 checks indices 5 through 9,
            // and pos 3 is returned if no INILIN is found.
            pos++;
            while (pos < lc)
            {
                pos++;
                obji = (ObjInstr)GetInstr(pos);
                if (obji.OpCode == LDEFS.TOpCode.NULL)
                {
                    instrnull = (Opc_NULL)obji;
                    if (instrnull.Tipo == LDEFS.TTipoNull.INILIN)
                        return pos;
                }
            }
            return i;
        }

        /// <summary>
        /// Scans backward from pos-1 to 0 for the nearest CTT of type LDC and returns -1 when none
        /// exists.
        /// </summary>
        public int ProcXLDCAntes(int pos)
        {
            while (pos > 0)
            {
                pos--;
                ObjInstr obji = (ObjInstr)GetInstr(pos);
                if (obji.OpCode == LDEFS.TOpCode.CTT)
                {
                    Opc_CTT ctt = (Opc_CTT)obji;
                    if (ctt.Tipo == LDEFS.TTipoCTT.LDC)
                        return pos;
                }
            }
            return -1;
        }

        /// <summary>
        /// Scans backward from pos-1 to 0 for the nearest instruction with the given opcode, and
        /// returns -1 if there is none.
        /// </summary>
        public int ProcInstrAntes(LDEFS.TOpCode iopcode, int pos)
        {
            while (pos > 0)
            {
                pos--;
                ObjInstr obji = (ObjInstr)GetInstr(pos);
                if (obji.OpCode == iopcode)
                    return pos;
            }
            return -1;
        }

        /// <summary>
        /// Scans forward from pos+1 to Count-1 for the given opcode, and returns -1 if there is
        /// none or if pos is already the last index.
        /// </summary>
        public int ProcInstrApos(LDEFS.TOpCode iopcode, int pos)
        {
            ObjInstr obji;
            int lc = Count - 1;
            while (pos < lc)
            {
                pos++;
                obji = (ObjInstr)GetInstr(pos);
                if (obji.OpCode == iopcode)
                    return pos;
            }
            return -1;
        }
    }
}
