/*
 * Keeps one ladder program as an ordered list of lines and edits the current line in place.
 * Navigation methods call InitLinha to make a line current, building a fresh Cursor and Paralelo
 * for it; the editing methods read the cursor position and then rely on those two objects. Each
 * single-instruction insert reads the instruction under the cursor and its neighbours. From these
 * it picks where to insert and, for contacts, whether the new one is LDC or ANDC. It may also
 * retype nearby contacts and change counters on the parallel markers. It then inserts the
 * instruction followed by a NULL, passes a +2 shift to Paralelo.AcertaIndices, moves the cursor
 * and sets the modified flag. Deletion removes an instruction with its NULL and passes -2.
 * SalvaPrj and LePrj write and read the ladder as a stream of Int16 command codes.
 */
using System;
using System.Collections;
using static GaltaNex.TALNELIA.GBL;
using GaltaNex.TALNELIA;
using GaltaNex.LADDERDEFS;
using GaltaNex.LADDER.DESENHA;

namespace GaltaNex.LADDER
{
  /// <summary>
  /// The lines live in CollectionBase's inner List, so a line's index is its line number. The
  /// falterado flag is set by every method that changes the lines and cleared only by SalvaPrj and
  /// by a successful LePrj.
  /// </summary>
  internal class Ladder : System.Collections.CollectionBase 
  {
    /// <summary>
    /// Codes written as Int16 by SalvaPrj and read back by LePrj. NLAD comes before the ladder
    /// number, LINHA comes before each line's own data, and ENDCMDPRJ ends the ladder's block.
    /// These values are stored in project files, so changing one stops existing files from loading.
    /// </summary>
    internal enum TCmdPrj: System.Int16
    {
      LINHA     =     1, //Linha
      NLAD      =     2, //N鷑ero do ladder
      ENDCMDPRJ =   999  //Final Comando de Projeto
    }

    internal const int KHLIN = 46;

    /// <summary>
    /// Set by the constructor and replaced by LePrj when it reads an NLAD command. SalvaPrj writes
    /// it as a 16-bit value.
    /// </summary>
    internal int nLad;
    internal RefCruzada     RefCrz;
    /// <summary>
    /// Its PIniLinDes is handed to every Cursor that InitLinha creates.
    /// </summary>
    internal DesLadder      Desenha;
    /// <summary>
    /// Null until InitLinha runs. The insert and delete methods read PosLin and Instr from it, so
    /// one of the navigation or line-insert methods must run first.
    /// </summary>
    internal Cursor         Cursor;
    /// <summary>
    /// Rebuilt for each current line by InitLinha. The insert methods pass +2 and Del1Instr passes
    /// -2 to its AcertaIndices; InsereParalelo and VerifDeletaInstrucao call it to open, close or
    /// remove a parallel.
    /// </summary>
    internal Paralelo       Paralelo;
    internal ListComentCTTOUT ComentCTTOUT;

    /// <summary>
    /// Modified flag behind fAlterado: raised by inserts, deletes and any Alt* call that really
    /// changes a value, and lowered after a save or a full load.
    /// </summary>
    bool falterado;
    /// <summary>
    /// Raised when a parallel has just been closed (InsereParalelo) or removed
    /// (VerifDeletaInstrucao after Paralelo.Remove). Inside this class it is only written; callers
    /// read and reset it through fDesFimPar.
    /// </summary>
    bool fdesfimpar;

    /// <summary>
    /// Static, so all Ladder instances share one range; Inicializa on any instance replaces it for
    /// all of them.
    /// </summary>
    internal static RangeEndr Range;

    /// <summary>
    /// Cursor, Paralelo and ComentCTTOUT are left null here. InitLinha must run before any insert
    /// or delete method, or those methods fail on the null Cursor.
    /// </summary>
    internal Ladder(int nlad)
    {
      nLad     = nlad;
      RefCrz   = new RefCruzada();
      Desenha  = new DesLadder();
      falterado   = false;
      fdesfimpar  = false;
    }

    /// <summary>
    /// Read-only. SalvaPrj and a successful LePrj are the only places that reset it.
    /// </summary>
    internal bool fAlterado {get {return falterado;}}

    /// <summary>
    /// Same as Count, so valid line indices run from 0 to NumLinhas-1.
    /// </summary>
    internal int NumLinhas 
    {
      get{return Count;}
    }

    internal bool fDesFimPar
    {
      get{return fdesfimpar;}
      set{fdesfimpar = value;}
    }

    // Range de Endere鏾s 
    internal void Inicializa(RangeEndr range)
    {
      // Assigns the shared static range, then resets the cross-reference data of this instance
      // only.
      Range = range;
      RefCrz.Incializa();
    }

    /// <summary>
    /// A plain cast of the list item. An index outside 0..Count-1 makes the inner list throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    internal LinhaLadder GetLinhaLadder(int nlin)
    {
       return (LinhaLadder) List[nlin];
    }

    /// <summary>
    /// poslin may run from 0 to Count, where Count appends. The flag is raised even when LePrj is
    /// the caller; LePrj lowers it again when it finishes.
    /// </summary>
    internal void InsereLinha(LinhaLadder linlad,int poslin)
    {
      List.Insert(poslin, linlad);
      falterado=true;
    }

    internal int InsereLinhaApos(int nlin)
    {
      // Cria uma nova linha vazia e insere ap髎 a linha atual
      LinhaLadder nlinlad = new LinhaLadder();
      // A line holding only its INILIN NULL is the smallest form a line takes.
      // VerifDeletaInstrucao deletes the whole line when the cursor is on a NULL and the line has
      // exactly one entry.
      nlinlad.AddInstr(new Opc_NULL(TTipoNull.INILIN));

      int npos;
      // When nlin is at or past the end, the new line is appended after the last one. Example
      // with 3 lines and nlin = 3: the new line goes in at index 3.
      if (nlin>=NumLinhas)
      {
        // Coloca no final
        npos = NumLinhas;
      }
      else
      {
        // Otherwise the line goes right after nlin. Example: with 5 lines and nlin = 1, npos = 2.
        // A negative nlin such as -1 gives npos = 0, so the line goes in first.
        npos = nlin + 1;
      }

      // Insere
      InsereLinha(nlinlad,npos);
      // The new line becomes current, so Cursor and Paralelo now point into it rather than into
      // the previous line.
      InitLinha(nlinlad);

      // The caller uses this index as its new current line number.
      return npos;
    }

    // Inicializa dados do Cursor, Paralelo e Isolados
    internal void InitLinha(LinhaLadder linlad)
    {
      // Linha atual
      Cursor    = new Cursor(linlad,Desenha.PIniLinDes);
      // Both objects are rebuilt from linlad. Any Cursor or Paralelo state held for the previous
      // line is dropped, so every navigation method calls this after changing the current index.
      Paralelo  = new Paralelo(linlad);
    }

    // Guarda uma linha ladder de backup
    internal void BackLinha(LinhaLadder linlad,LinhaLadder linbak)
    {
      // Clearing first makes linbak end up with exactly linlad's instruction sequence, in order,
      // as passed to AddInstr one by one. Neither this method nor RestoreLinha raises the modified
      // flag or rebuilds Cursor and Paralelo.
      linbak.Clear();
      foreach(ObjInstr obji in linlad)
      {
        linbak.AddInstr(obji);
      }
    }

    // Recupera linha ladder salvo do backup
    internal void RestoreLinha(LinhaLadder linlad, LinhaLadder linbak)
    {
      // The reverse of BackLinha. Any Cursor or Paralelo built on linlad still holds positions
      // from before the restore until InitLinha runs again.
      linlad.Clear();
      foreach(ObjInstr obji in linbak)
      {
        linlad.AddInstr(obji);
      }
    }

    //Verifica linha correta ladder
    internal bool VerifLinha(LinhaLadder linlad)
    {
      // The running counter nPPAR must end at zero for the line to pass. IPAR and PPAR add their
      // positive nPSP, FPAR subtracts its positive nANDP and nORP, and an LDC contact adds 1. OUT
      // and each single-block instruction subtract 1, SEL and INA add their numPontos, and OUTA
      // subtracts its numPontos. Example: INILIN NULL, LDC, NULL, OUT, NULL gives +1 then -1,
      // which is 0, so true. LDC, NULL, LDC, NULL, OUT gives 1 and fails. The walk also retypes
      // jump instructions as it goes.
      Opc_IPAR      ipar;
      Opc_PPAR      ppar;
      Opc_FPAR      fpar;
      Opc_NULL      nulo;
      Opc_CTT       ctt;
      Opc_JMPCALL   jmpcall;
      InstrAvancMultiplas avc;

      // pos only feeds the message of the exception for an unknown opcode.
      int nPPAR = 0;
      int pos = 0;
      foreach(ObjInstr obji in linlad)
      {
        switch (obji.OpCode)
        {
          // NULL entries, ANDC and ORC contacts and TMRCTD leave the counter unchanged.
          case TOpCode.NULL:    nulo   = (Opc_NULL)  obji; break;
          case TOpCode.IPAR:    ipar   = (Opc_IPAR)  obji; if (ipar.nPSP > 0) nPPAR += ipar.nPSP; break;
          case TOpCode.PPAR:    ppar   = (Opc_PPAR)  obji; if (ppar.nPSP > 0) nPPAR += ppar.nPSP; break;
          case TOpCode.FPAR:    fpar   = (Opc_FPAR)  obji; if (fpar.nANDP > 0) nPPAR -= fpar.nANDP; 
                                                           if (fpar.nORP > 0)  nPPAR -= fpar.nORP;
                                                           break;

          case TOpCode.CTT:     ctt    = (Opc_CTT)   obji;
                                switch (ctt.Tipo)
                                {
                                  // Only LDC starts a new term in the count. ANDC and ORC extend
                                  // an existing one.
                                  case TTipoCTT.LDC: nPPAR++; break;
                                  case TTipoCTT.ANDC: break;
                                  case TTipoCTT.ORC: break;
                                }
                                break;
          case TOpCode.OUT:     nPPAR--; break;
          case TOpCode.TMRCTD:                           break;
          case TOpCode.JMPCALL:
            jmpcall = (Opc_JMPCALL)  obji;
            // A positive counter here means an open condition feeds this jump. The unconditional
            // form is then turned into its conditional twin and consumes one unit. Example: LDC,
            // NULL, JMP gives counter 1, so JMP becomes JMPC and the counter drops to 0. The
            // method therefore changes the line while it checks it.
            if (nPPAR>0)
            {
              switch(jmpcall.Tipo)
              {
                case TJmpCall.CALL:  jmpcall.Tipo = TJmpCall.CALLC; break;
                case TJmpCall.JMP:   jmpcall.Tipo = TJmpCall.JMPC;  break;
                case TJmpCall.RET:   jmpcall.Tipo = TJmpCall.RETC;  break;
                case TJmpCall.JMPC:  case TJmpCall.CALLC: case TJmpCall.RETC: break;
                default : throw (new System.Exception("TIPO INSTR JMP/CALL/RET ?..."));
              }
              --nPPAR;
            }
            else
            {
              // With no open condition, conditional forms go back to plain CALL/JMP/RET and the
              // counter is left unchanged.
              switch(jmpcall.Tipo)
              {
                case TJmpCall.CALLC: jmpcall.Tipo = TJmpCall.CALL; break;
                case TJmpCall.JMPC:  jmpcall.Tipo = TJmpCall.JMP;  break;
                case TJmpCall.RETC:  jmpcall.Tipo = TJmpCall.RET;  break;
                case TJmpCall.JMP:   case TJmpCall.CALL:   case TJmpCall.RET: break;
                default : throw (new System.Exception("TIPO INSTR JMPC/CALLC/RETC ?..."));
              }
            }
            break;
          // Each of these consumes one open condition, like OUT.
          case TOpCode.MOVKW:  --nPPAR; break;
          case TOpCode.MOVKB:  --nPPAR; break;
          case TOpCode.MOV: --nPPAR; break;
          case TOpCode.MUL: --nPPAR; break;
          case TOpCode.BCDHEX: --nPPAR; break;
          case TOpCode.HEXBCD: --nPPAR; break;

          // These blocks open numPontos conditions at once. OUTA closes numPontos, so an analog
          // output fed by N contacts balances to zero.
          case TOpCode.SEL:     avc = (InstrAvancMultiplas)  obji; nPPAR += avc.numPontos; break;
          case TOpCode.INA:     avc = (InstrAvancMultiplas)  obji; nPPAR += avc.numPontos; break;
          case TOpCode.OUTA:    avc = (InstrAvancMultiplas)  obji; nPPAR -= avc.numPontos; break;
          // Any opcode not listed aborts the check with the position of the offending entry.
          default:         throw (new System.Exception("INSTR POS "+pos+" ??..."));
        }
        pos++;
      }
      // Only an exact balance passes. Leftover conditions (positive) and over-consumption
      // (negative) both return false.
      if (nPPAR != 0) return (false);
      else            return (true);
    }

    // Deleta uma linha de ladder e retorna nova linha cursor
    internal int DeletaLinha(int nlindel)
    {
      // Returns the new cursor line. An index outside 0..Count-1 changes nothing and is returned
      // unchanged.
      int nlc = nlindel;
      if (nlindel >= 0 & nlindel <Count)
      {
        // Deleta
        RemoveAt(nlindel);
        falterado = true;

        // Calcula linha cursor
        if (nlindel >= NumLinhas)
        {
          // The ladder is now empty, so -1 is returned. InitLinha is not called, so Cursor and
          // Paralelo still refer to the deleted line.
          if (nlindel == 0)
          {
            nlc = -1;
            return (nlc);
          }
          nlc = nlindel - 1;
        }
        else
        {
          // The next line has slid into the deleted index, so the cursor line number stays the
          // same.
          nlc = nlindel;
        }
        // Update dados gerais Ladder
        LinhaLadder linlad = GetLinhaLadder(nlc);
        // Makes the surviving line current so later edits use a Cursor built on it.
        InitLinha(linlad);
      }
      return (nlc);
    }

    // Linha pr髕ima ladder
    internal int LinhaProxima(int lin_atual)
    {
      // At the last line the index is returned unchanged and InitLinha is not called. Example:
      // with 5 lines, 4 stays 4 and 2 becomes 3.
      if (lin_atual < NumLinhas-1)
      {
        lin_atual++;
        // Update dados gerais Ladder
        LinhaLadder linlad = GetLinhaLadder(lin_atual);
        InitLinha(linlad);
      }
      return(lin_atual);
    }

    // Linha anterior ladder
    internal int LinhaAnterior(int lin_atual)
    {
      if (lin_atual>0)
      {
        lin_atual--;
        // Update dados gerais Ladder
        LinhaLadder linlad = GetLinhaLadder(lin_atual);
        InitLinha(linlad);
      }
      return(lin_atual);
    }

    // Move para a linha espec韊ica
    internal int MoveLinha(int lin_atual,int lin_mov)
    {
      // A target outside 0..NumLinhas-1 leaves both the index and the current Cursor untouched.
      if (lin_mov >= 0 & lin_mov<NumLinhas)
      {
        lin_atual=lin_mov;
        // Update dados gerais Ladder
        LinhaLadder linlad = GetLinhaLadder(lin_atual);
        InitLinha(linlad);
      }
      return(lin_atual);
    }

    // Limpa todos os dados da classe
    internal void Limpa()
    {
      // Only the lines are removed. The modified flag, Cursor, Paralelo and cross-reference data
      // are left as they were.
      Clear();
    }

    // Insere Contato ap髎 o cursor da linha ladder
    internal void InsereContato(LinhaLadder linlad, TCTTNANF tipoNANF, int endr)
    {
      // The goal is to place a new contact plus its NULL at poscur and to pick v_cttanteriorND,
      // the type (LDC or ANDC) of the new contact. The contact that ends up after it may be
      // retyped so that exactly one LDC starts each series chain, and the OR/AND counters on the
      // parallel markers are kept in step. Each instruction is followed by its NULL, so
      // neighbouring instructions sit two positions apart, hence the many ±2 offsets.
      int poscur = Cursor.PosLin;
      int pos;
      ObjInstr obji;
      TTipoCTT v_cttanteriorND = 0;
      ObjInstr obji_ant, obji_suc;
      Opc_CTT ctt, cttsuc, cttant;
      Opc_PPAR ppar, pparo;
      Opc_IPAR ipar;
      Opc_FPAR fpar;
      Opc_NULL nul, nulo;
      int posppar, posppar2;
      bool fdesloppar = false;

      // Verifica se exite instr antes
      if (poscur>0)
      {
        obji_ant = (ObjInstr) linlad.GetInstr(poscur-1);
        switch(obji_ant.OpCode)
        {
          case TOpCode.NULL:    break;
          case TOpCode.IPAR:    break;
          case TOpCode.FPAR:    break;
          case TOpCode.PPAR:    break;
          case TOpCode.TMRCTD:  break;
          case TOpCode.CTT:     break;
          // N鉶 pode inserir ap髎 OUT ou JMP/CALL ou MOVK/*
          case TOpCode.OUT:     return;
          case TOpCode.OUTA:    return;
          case TOpCode.JMPCALL: return;
          case TOpCode.MOVKW: return;
          case TOpCode.MOVKB: return;
          case TOpCode.MOV: return;
          case TOpCode.MUL: return;
          case TOpCode.BCDHEX: return;
          case TOpCode.HEXBCD: return;
          case TOpCode.SEL : break;
          case TOpCode.INA : break;

          default : throw (new System.Exception("INSTR ANTES INSERE??..."));
        }
      }

      // Verifica se cursor est치 na segunda instru巫o de um ORC 
      // (operador pode escolher qualquer)
      obji = Cursor.Instr;
      // With the cursor on an ORC contact, the position moves one step to the entry after it,
      // which is its NULL. From here on the insert behaves as if the cursor had been placed on
      // that NULL.
      if (obji.OpCode == TOpCode.CTT)
      {
        ctt = (Opc_CTT) obji;
        if (ctt.Tipo == TTipoCTT.ORC)
        {
          // Desloca cursor para instru巫o
          poscur++;
          obji = (ObjInstr) linlad.GetInstr(poscur);
        }
      }

      // Verifica se exite instr sucessora e determina o tipo de instru巫o
      TOpCode opcode = obji.OpCode;

        switch (opcode)
        {
          // Cursor on a NULL: the contact goes right after it, at poscur+1. The entry now at that
          // position, which will be pushed right, decides the type.
          case TOpCode.NULL:
            nul = (Opc_NULL) obji;
            // verifica se instr nula inicial: incrementa pos e verifica se exite instr successora
            poscur++;
            if (poscur < linlad.Count)
            {
              obji_suc = (ObjInstr) linlad.GetInstr(poscur);
              switch (obji_suc.OpCode)
              {
                case TOpCode.NULL:
                  nulo= (Opc_NULL) obji_suc;
                  if (nulo.Tipo == TTipoNull.NINILIN) throw (new System.Exception("INSTR NULL APOS NOT INILIN..."));
                  // A NINILIN NULL cannot follow here and throws. If the cursor NULL starts a row
                  // (INILIN), the new contact opens the chain as LDC; otherwise it is ANDC.
                  v_cttanteriorND = (nul.Tipo == TTipoNull.INILIN) ? TTipoCTT.LDC : TTipoCTT.ANDC;
                  break;
                case TOpCode.CTT:
                  cttsuc = (Opc_CTT) obji_suc;
                  switch (cttsuc.Tipo)
                  {
                    // The existing LDC is demoted to ANDC because the new contact now leads the
                    // chain and takes LDC.
                    case TTipoCTT.LDC: cttsuc.Tipo = TTipoCTT.ANDC; v_cttanteriorND = TTipoCTT.LDC; break;
                    case TTipoCTT.ANDC: v_cttanteriorND = TTipoCTT.ANDC; break;
                    case TTipoCTT.ORC:
                      // The ORC becomes ANDC behind the new LDC. The parallel branch it belonged
                      // to gets one more OR through IncrORP on the PPAR two entries before the
                      // cursor NULL. Example: PPAR at 7, NULL at 8 (cursor), ORC at 9: poscur = 9,
                      // pparo is read at 7.
                      cttsuc.Tipo = TTipoCTT.ANDC;
                      v_cttanteriorND = TTipoCTT.LDC;
                      pparo = (Opc_PPAR) linlad.GetInstr(poscur-2);
                      pparo.IncrORP(linlad);
                      break;
                  }
                  break;
                case TOpCode.TMRCTD:
                case TOpCode.OUTA:
                  v_cttanteriorND = (nul.Tipo == TTipoNull.INILIN) ? TTipoCTT.LDC : TTipoCTT.ANDC;
                  break;
                case TOpCode.PPAR:
                  // Pode ser fim paralelo (n器o n髗ero), ou fim de PPAR + 1
                  posppar = poscur-2;
                  obji_ant = (ObjInstr) linlad.GetInstr(posppar);
                  switch (obji_ant.OpCode)
                  {
                    case TOpCode.NULL: v_cttanteriorND = TTipoCTT.ANDC; break;
                    case TOpCode.CTT:
                      ctt = (Opc_CTT) obji_ant;
                      switch (ctt.Tipo)
                      {
                        case TTipoCTT.LDC:
                        case TTipoCTT.ANDC:
                          v_cttanteriorND = TTipoCTT.ANDC;
                          break;
                        case TTipoCTT.ORC:
                          // An ORC in front of the PPAR is promoted to LDC and its branch's PPAR
                          // gains an OR. The new contact then follows it as ANDC.
                          ctt.Tipo = TTipoCTT.LDC;
                          pparo = (Opc_PPAR) linlad.GetInstr(posppar-2);
                          pparo.IncrORP(linlad);
                          v_cttanteriorND = TTipoCTT.ANDC;
                          break;
                      }
                      break;
                    // Right after an IPAR the new contact starts the branch as LDC. After a NULL
                    // or FPAR it joins the current chain as ANDC.
                    case TOpCode.IPAR: v_cttanteriorND = TTipoCTT.LDC; break;
                    case TOpCode.FPAR: v_cttanteriorND = TTipoCTT.ANDC; break;
                    default: throw (new System.Exception("INSTR ANTES PPAR??..."));
                  }
                  break;
                case TOpCode.IPAR:
                  // poscur is 1 only when the cursor was on the line's leading NULL at index 0, so
                  // the new contact becomes the first instruction of the line. The search after
                  // the IPAR returns a position; subtracting 2 gives the IPAR it reports, whose
                  // AND count grows if the instruction before its PosPPAR is a plain contact or an
                  // FPAR. If the search returns nothing, the type keeps its initial value.
                  if (poscur == 1)
                  {
                    // Analisa se 邊nica inst de IPAR 
                    linlad.Verif_PSP_IPAR(poscur,linlad);
                    posppar = linlad.ProcAposIPAR_PPAR(poscur+2,ref fdesloppar);
                    posppar = posppar - 2;
                    if (posppar > 0)
                    {
                      // Recupera IPAR
                      ipar = (Opc_IPAR) linlad.GetInstr(posppar);
                      obji_ant = (ObjInstr) linlad.GetInstr(ipar.PosPPAR-2);
                      switch (obji_ant.OpCode)
                      {
                        case TOpCode.CTT:
                          ctt = (Opc_CTT) obji_ant;
                          switch(ctt.Tipo)
                          {
                            case TTipoCTT.LDC:case TTipoCTT.ANDC: ipar.IncrANDP(linlad);break;
                            default: throw (new System.Exception("INSTR ANTES FPAR(ORC)??..."));
                          }
                          break;
                        case TOpCode.FPAR: ipar.IncrANDP(linlad);break;
                        case TOpCode.OUT: case TOpCode.JMPCALL: case TOpCode.MOVKW: case TOpCode.MOVKB: case TOpCode.MOV: case TOpCode.MUL: case TOpCode.BCDHEX: case TOpCode.HEXBCD: break;
                        default: throw (new System.Exception("INSTR ANTES FPAR??..."));
                      }
                      v_cttanteriorND = TTipoCTT.LDC;
                    }
                  }
                  else
                  {
                    // The cursor is on a NULL further into the line. The instruction two before
                    // the IPAR, owner of the cursor NULL, decides how the branch is joined.
                    obji_ant = (ObjInstr) linlad.GetInstr(poscur-2);
                    switch (obji_ant.OpCode)
                    {
                      case TOpCode.NULL:
                        // After a NULL or PPAR, the new contact leads the branch as LDC and the
                        // following IPAR records one more AND.
                        ipar = (Opc_IPAR) obji_suc;
                        ipar.IncrANDP(linlad);
                        v_cttanteriorND = TTipoCTT.LDC;
                        break;
                      case TOpCode.CTT:
                        ctt  = (Opc_CTT) obji_ant;
                        switch (ctt.Tipo)
                        {
                          case TTipoCTT.LDC:
                          case TTipoCTT.ANDC:
                            v_cttanteriorND = TTipoCTT.ANDC;
                            break;
                        }
                        break;
                      case TOpCode.PPAR:
                        ipar = (Opc_IPAR) obji_suc;
                        ipar.IncrANDP(linlad);
                        v_cttanteriorND = TTipoCTT.LDC;
                        break;
                      case TOpCode.IPAR:
                        // verifica se exith PPAR antes e vai at FPAR
                        posppar = linlad.ProcAntesIPAR_PPAR(poscur-2,ref fdesloppar);
                        if (posppar > 0)
                        {
                          // IPAR + ligado n鉶 + tem que deslocar CTT
                          v_cttanteriorND = TTipoCTT.ANDC;
                        }
                        else
                        {
                          // vai por curva at FPAR destino
                          posppar = linlad.ProcAposIPAR_PPAR(poscur+2,ref fdesloppar);
                          posppar = posppar - 2;
                          if (posppar > 0)
                          {
                            // Recupera IPAR destino
                            ipar = (Opc_IPAR) linlad.GetInstr(posppar);
                            ipar.IncrANDP(linlad);
                            v_cttanteriorND = fdesloppar ? TTipoCTT.LDC : TTipoCTT.ANDC;
                          }
                        }
                        break;
                      case TOpCode.FPAR:
                        v_cttanteriorND = TTipoCTT.ANDC;
                        break;
                      case TOpCode.TMRCTD: v_cttanteriorND = TTipoCTT.ANDC; break;
                      case TOpCode.SEL:    v_cttanteriorND = TTipoCTT.ANDC; break;
                      case TOpCode.INA:    v_cttanteriorND = TTipoCTT.ANDC; break;
                      default: throw (new System.Exception("ANTES INSTR IPAR??..."));
                    }
                  }
                  break;
                case TOpCode.FPAR:
                  // Next entry is an FPAR. An ANDC or FPAR before the cursor NULL gives ANDC. An
                  // ORC there is promoted to LDC and this FPAR's nORP grows by 1. A plain LDC
                  // there throws.
                  fpar = (Opc_FPAR) obji_suc;
                  // Pode ser antes de um ORC (idem alterar condi巫o 1鏁 operador)
                  posppar = poscur-2;
                  obji_ant = (ObjInstr) linlad.GetInstr(posppar);
                  switch (obji_ant.OpCode)
                  {
                    case TOpCode.CTT:
                      cttant = (Opc_CTT) obji_ant;
                      switch (cttant.Tipo)
                      {
                        case TTipoCTT.ANDC:
                          v_cttanteriorND = TTipoCTT.ANDC;
                          break;
                        case TTipoCTT.ORC:
                          cttant.Tipo = TTipoCTT.LDC;
                          v_cttanteriorND = TTipoCTT.ANDC;
                          fpar.nORP++;
                          break;
                        default: throw (new System.Exception("ANTES INSTR FPAR(LDC)??..."));
                      }
                      break;
                    case TOpCode.FPAR: v_cttanteriorND = TTipoCTT.ANDC; break;
                    default: throw (new System.Exception("ANTES INSTR FPAR??..."));
                  }
                  break;
                case TOpCode.OUT:
                case TOpCode.JMPCALL:
                case TOpCode.MOVKW:
                case TOpCode.MOVKB:
                case TOpCode.MOV:
                case TOpCode.MUL:
                case TOpCode.BCDHEX:
                case TOpCode.HEXBCD:
                  // poscur > 2 means an instruction stands between the line's leading NULL and the
                  // cursor NULL. Example: INILIN(0), LDC(1), NULL(2), OUT(3) with the cursor on 2
                  // gives poscur 3, so the LDC at 1 is checked and the new contact is ANDC. With
                  // the cursor on 0 and OUT at 1, poscur is 1 and the contact is LDC.
                  if (poscur>2)
                  {
                    // Verifica se LDC ou ANDC do CTT
                    posppar = poscur-2;
                    obji_ant = (ObjInstr) linlad.GetInstr(posppar);
                    switch (obji_ant.OpCode)
                    {
                      case TOpCode.NULL:
                        v_cttanteriorND = TTipoCTT.ANDC;
                        break;
                      case TOpCode.CTT:
                        cttant = (Opc_CTT) obji_ant;
                        switch (cttant.Tipo)
                        {
                          case TTipoCTT.LDC:
                          case TTipoCTT.ANDC:
                            v_cttanteriorND = TTipoCTT.ANDC;
                            break;
                          default: throw (new System.Exception("INSTR ANTES OUT(ORC)??..."));
                        }
                        break;
                      case TOpCode.IPAR:
                        // Behind an IPAR, the contact is ANDC only when a PPAR is found before it;
                        // otherwise it opens its own chain as LDC.
                        posppar2 = linlad.ProcAntesIPAR_PPAR(posppar,ref fdesloppar);
                        v_cttanteriorND = (posppar2>0) ? TTipoCTT.ANDC : TTipoCTT.LDC;
                        break;
                      case TOpCode.FPAR:
                      case TOpCode.PPAR:
                        v_cttanteriorND = TTipoCTT.ANDC;
                        break;
                      case TOpCode.TMRCTD: v_cttanteriorND = TTipoCTT.ANDC; break;
                      case TOpCode.SEL:    v_cttanteriorND = TTipoCTT.ANDC; break;
                      case TOpCode.INA:    v_cttanteriorND = TTipoCTT.ANDC; break;
                      default: throw (new System.Exception("INSTR ANTES OUT??..."));
                    }
                  }
                  else
                  {
                    v_cttanteriorND = TTipoCTT.LDC;
                  }
                  break;
                // No contact is inserted directly in front of a SEL or INA block; the method
                // returns with the line unchanged.
                case TOpCode.SEL: return;
                case TOpCode.INA : return;

                default: throw (new System.Exception("INSTR APOS ??..."));
              }
            }
            else
            {
              // Contato sucessor NULO, pode ser instru巫o vazia inicial ou no final da linha
              if (poscur==1)
                v_cttanteriorND = TTipoCTT.LDC;
              else
              {
                // Verifica se contato anterior
                obji_ant = (ObjInstr) linlad.GetInstr(poscur-1);
                switch(obji_ant.OpCode)
                {
                  case TOpCode.NULL: v_cttanteriorND = TTipoCTT.ANDC; break;
                  case TOpCode.FPAR: v_cttanteriorND = TTipoCTT.ANDC; break;
                  case TOpCode.CTT:
                    // (no final linha) Ignora se NOTLDC ou MTLDC, insere ANDC
                    cttant = (Opc_CTT) obji_ant;
                    switch (cttant.Tipo)
                    {
                      case TTipoCTT.LDC:
                      case TTipoCTT.ANDC:
                        v_cttanteriorND = TTipoCTT.ANDC;
                        break;
                    }
                    break;
                  //N鉶 pode inserir ap髎 OUT ou JMPCALL ou MOV*
                  case TOpCode.OUT: return;
                  case TOpCode.JMPCALL: return;
                  case TOpCode.MOVKW: return;
                  case TOpCode.MOVKB: return;
                  case TOpCode.MOV: return;
                  case TOpCode.MUL: return;
                  case TOpCode.BCDHEX: return;
                  case TOpCode.HEXBCD: return;

                  default : throw (new System.Exception("INSTR ANTES INS..."));
                }
              }
            }
            break;
          case TOpCode.CTT:
            ctt = (Opc_CTT) obji;
            // Cursor on a plain contact: the new one goes after that contact's NULL, at poscur+2,
            // and always continues the chain as ANDC. Any other contact type here throws.
            switch (ctt.Tipo)
            {
              case TTipoCTT.LDC:
              case TTipoCTT.ANDC:
                poscur = poscur + 2;
                v_cttanteriorND = TTipoCTT.ANDC;
                break;
              default: throw (new System.Exception("INSTR INSERE(ORC)..."));
            }
            break;
          // N鉶 pode inserir ap髎 IPAR/FPAR (neste caso desloca poscur para f/i PAR destino e insere ani do passo anterior)
          case TOpCode.IPAR:
            // Cursor on an IPAR: the insert point moves past the IPAR's NULL, at poscur+2. An LDC
            // found there is demoted to ANDC behind the new LDC, and the FPAR at PosFPAR gains an
            // AND. An ANDC there gives an ANDC. A PPAR or output there makes the new contact LDC.
            ipar  = (Opc_IPAR) obji;
            pos = ipar.PosFPAR;
            fpar = (Opc_FPAR) linlad.GetInstr(pos);
            poscur = poscur + 2;
            obji_suc = (ObjInstr) linlad.GetInstr(poscur);
            switch (obji_suc.OpCode)
            {
              case TOpCode.CTT:
                // Ap髎 IPAR sempre colocar ANDC (desloca cursor para posi巫o do CTT ORC)
                cttsuc = (Opc_CTT) obji_suc;
                switch (cttsuc.Tipo)
                {
                  case TTipoCTT.ANDC: v_cttanteriorND = TTipoCTT.ANDC; break;
                  case TTipoCTT.LDC:
                    cttsuc.Tipo = TTipoCTT.ANDC;
                    v_cttanteriorND = TTipoCTT.LDC;
                    fpar.nANDP++;
                    break;
                  default:  throw (new System.Exception("INSTR ERR APOS IPAR(ORC).."));
                }
                break;
              case TOpCode.PPAR: v_cttanteriorND = TTipoCTT.LDC; break;
              // no contato anterior n鉶 interessa
              case TOpCode.OUT: v_cttanteriorND = TTipoCTT.LDC; break;
              case TOpCode.JMPCALL: v_cttanteriorND = TTipoCTT.LDC; break;
              case TOpCode.MOVKW: v_cttanteriorND = TTipoCTT.LDC; break;
              case TOpCode.MOVKB: v_cttanteriorND = TTipoCTT.LDC; break;
              case TOpCode.MOV: v_cttanteriorND = TTipoCTT.LDC; break;
              case TOpCode.MUL: v_cttanteriorND = TTipoCTT.LDC; break;
              default: throw (new System.Exception("INSTR ERR APOS IPAR.."));
            }
            break;
          case TOpCode.PPAR:
            // Cursor on a PPAR: the insert goes after its NULL. A following LDC or ORC becomes
            // ANDC and the new contact leads as LDC; replacing an ORC also adds 1 to the closing
            // FPAR's nORP. An ANDC there throws. A following output makes the new contact ANDC.
            ppar  = (Opc_PPAR) obji;
            pos = ppar.PosFPAR;
            fpar = (Opc_FPAR) linlad.GetInstr(pos);
            poscur = poscur + 2;
            obji_suc = (ObjInstr) linlad.GetInstr(poscur);
            switch (obji_suc.OpCode)
            {
              case TOpCode.CTT:
                cttsuc = (Opc_CTT) obji_suc;
                switch (cttsuc.Tipo)
                {
                  case TTipoCTT.LDC:
                    cttsuc.Tipo = TTipoCTT.ANDC;
                    v_cttanteriorND = TTipoCTT.LDC;
                    break;
                  case TTipoCTT.ORC:
                    cttsuc.Tipo = TTipoCTT.ANDC;
                    v_cttanteriorND = TTipoCTT.LDC;
                    fpar.nORP++;
                    break;
                  case TTipoCTT.ANDC:
                  default: throw (new System.Exception("INSTR ERR APOS PPAR(ANDC)??.."));
                }
                break;
              case TOpCode.OUT: v_cttanteriorND = TTipoCTT.ANDC; break;
              case TOpCode.JMPCALL: v_cttanteriorND = TTipoCTT.ANDC; break;
              case TOpCode.MOVKW: v_cttanteriorND = TTipoCTT.ANDC; break;
              case TOpCode.MOVKB: v_cttanteriorND = TTipoCTT.ANDC; break;
              case TOpCode.MOV: v_cttanteriorND = TTipoCTT.ANDC; break;
              case TOpCode.MUL: v_cttanteriorND = TTipoCTT.ANDC; break;
              case TOpCode.BCDHEX: v_cttanteriorND = TTipoCTT.ANDC; break;
              case TOpCode.HEXBCD: v_cttanteriorND = TTipoCTT.ANDC; break;
              default: throw (new System.Exception("INSTR ERR APOS PPAR??.."));
            }
            break;

          // N鉶 pode inserir ap髎 FPAR (linha aument치 +2 e insere contato tipo fpar anterior
          case TOpCode.FPAR:
            // Cursor on an FPAR: the contact goes after the FPAR's NULL and extends the chain as
            // ANDC.
            poscur = poscur + 2;
            v_cttanteriorND = TTipoCTT.ANDC;
            break;

          // N鉶 pode inserir ap髎 OUT, JMPCALL, MOV* (img n孱ca acontecer pq desaparece o cursor depois que coloca OUT
          case TOpCode.OUT: return;
          case TOpCode.JMPCALL: return;
          case TOpCode.MOVKW: return;
          case TOpCode.MOVKB: return;
          case TOpCode.MOV: return;
          case TOpCode.MUL: return;
          case TOpCode.BCDHEX: return;
          case TOpCode.HEXBCD: return;
          case TOpCode.TMRCTD: return;
          case TOpCode.INA: return;
          case TOpCode.OUTA: return;

          default : throw (new System.Exception("INSTR CURSOR INSERE??.."));
        }

      // Insere CTT, NULL
      linlad.InsertInstr(new Opc_CTT(v_cttanteriorND, tipoNANF,endr),poscur);
      // The pair is inserted contact-first, so the contact ends at poscur and its NULL at
      // poscur+1. Everything that was at poscur or later moves two places right.
      linlad.InsertInstr(new Opc_NULL(),poscur+1);

      // Verifica se PPAR aninhados(n鉶 falso) ou Fim PARALELO (verdadeiro)
      Paralelo.AcertaIndices(poscur,linlad.Count,2);

      // +Linha cursor(provoca erros no AcertaAnterior
      Cursor.Move(poscur);

      // Linha alterada, exige novo save
      falterado = true;
    }
    // Insere Saida/or ap髎 o cursor da linha ladder
    internal void InsereSaida(LinhaLadder linlad,TTipoOUT tipoOUT, int endr)
    {
      // An output is only accepted where it closes the line. That means the cursor sits on the
      // last NULL, or on a contact or FPAR whose NULL is last, or on the NULL after a TMRCTD that
      // is followed by another NULL. In every other case the method returns without changing
      // anything.
      int poscur = Cursor.PosLin;
      int pos;
      ObjInstr obji = (ObjInstr) linlad.GetInstr(poscur);

      // Determina posi巫o de inser巫o em fun巫o da instru巫o onde cursor
      int pos2;
      switch(obji.OpCode)
      {
        case TOpCode.NULL:
          pos = poscur-1;
          if (poscur==linlad.Count-1)
          {
            // A line with only its leading NULL takes the output at index 1, right after it.
            if (linlad.Count == 1) pos2 = 1;
            else
            {
              ObjInstr obji_ant = (ObjInstr) linlad.GetInstr(pos);
              switch(obji_ant.OpCode)
              {
                // Cursor on the last NULL with a NULL, FPAR or contact before it: the output is
                // appended at Count (poscur+1). Example: INILIN(0), LDC(1), NULL(2) gives pos2 =
                // 3. An output already there returns.
                case TOpCode.NULL: pos2 = poscur+1; break;
                case TOpCode.FPAR: pos2 = poscur+1; break;
                case TOpCode.CTT:  pos2 = poscur+1; break;
                case TOpCode.OUT: return;
                case TOpCode.JMPCALL: return;
                case TOpCode.MOVKW: return;
                case TOpCode.MOVKB: return;
                case TOpCode.MOV: return;
                case TOpCode.MUL: return;
                case TOpCode.BCDHEX: return;
                case TOpCode.HEXBCD: return;
                default: throw (new System.Exception("INSTR ANTES INSERE OUT(FINAL DA LINHA) ??..."));
              }
            }
          }
          else
          {
            ObjInstr obji_ant = (ObjInstr) linlad.GetInstr(pos);
            // A NULL in mid-line only accepts an output when it follows a TMRCTD and the entry
            // after it is also a NULL. That is one of the output rows of a timer block.
            if (obji_ant.OpCode!=TOpCode.TMRCTD) return;
            else
            {
              pos2 = poscur+1;
              ObjInstr obji_prox = (ObjInstr) linlad.GetInstr(pos2);
              if (obji_prox.OpCode!=TOpCode.NULL) return;
            }
          }
          break;
        case TOpCode.CTT:
        case TOpCode.FPAR:
          // Cursor on a contact or FPAR whose trailing NULL is the last entry: the output goes
          // after that NULL. Example: INILIN(0), LDC(1), NULL(2) with the cursor on 1 gives 1+1 =
          // 2 = Count-1, so pos2 = 3.
          if (poscur+1==linlad.Count-1)
          {
            pos2 = poscur+2;
          }
          else return;
          break;
        case TOpCode.IPAR: return;
        case TOpCode.PPAR: return;
        case TOpCode.OUT: return;
        // Para TMRCTD/SEL/INA n鉶 h치 op巫o
        case TOpCode.TMRCTD: return;
        case TOpCode.INA:    return;
        case TOpCode.OUTA:   return;
        case TOpCode.JMPCALL: return;
        case TOpCode.MOVKW: return;
        case TOpCode.MOVKB: return;
        case TOpCode.MOV: return;
        case TOpCode.MUL: return;
        case TOpCode.BCDHEX: return;
        case TOpCode.HEXBCD: return;
        default: throw (new System.Exception("INSTR CURSOR INSERE OUT ??..."));
      }

      // Insere OUT, NULL
      linlad.InsertInstr(new Opc_OUT(tipoOUT,endr),pos2);
      linlad.InsertInstr(new Opc_NULL(),pos2+1);

      // Verifica se PPAR aninhados(n鉶 falso) ou Fim PARALELO (verdadeiro)
      Paralelo.AcertaIndices(pos2,linlad.Count,2);

      // +Linha cursor(provoca erros no AcertaAnterior)
      Cursor.Move(pos2);

      // Linha alterada, exige novo save
      falterado = true;
    }
    // Insere Jump/Call/Ret ap髎 o cursor da linha ladder
    internal void InsereJumpCall(LinhaLadder linlad,TJmpCall tipoJmpCall, int endr)
    {
      // Same placement rules as InsereSaida, but a mid-line NULL is always refused, and before a
      // last NULL only a contact or FPAR is accepted. It is always inserted in the form the caller
      // asked for; VerifLinha later turns it into the conditional or plain form as the line needs.
      int poscur = Cursor.PosLin;
      int pos;
      ObjInstr obji = (ObjInstr) linlad.GetInstr(poscur);

      // Determina posi巫o de inser巫o em fun巫o da instru巫o onde cursor
      int pos2;
      switch(obji.OpCode)
      {
        case TOpCode.NULL:
          pos = poscur-1;
          if (poscur==linlad.Count-1)
          {
            // Empty line: the jump goes at index 1 right after the leading NULL.
            if (linlad.Count == 1) pos2 = 1;
            else
            {
              ObjInstr obji_ant = (ObjInstr) linlad.GetInstr(pos);
              switch(obji_ant.OpCode)
              {
                // End of line behind a contact or FPAR: append at Count. A NULL before the last
                // NULL is not listed and throws.
                case TOpCode.CTT:  pos2 = poscur+1; break;
                case TOpCode.FPAR: pos2 = poscur+1; break;
                case TOpCode.OUT: return;
                case TOpCode.JMPCALL: return;
                case TOpCode.MOVKW: return;
                case TOpCode.MOVKB: return;
                case TOpCode.MOV: return;
                case TOpCode.MUL: return;
                case TOpCode.BCDHEX: return;
                case TOpCode.HEXBCD: return;
                default: throw (new System.Exception("INSTR ANTES INSERE JMPCALL(FINAL DA LINHA) ??..."));
              }
            }
          }
          else return;
          break;
        case TOpCode.CTT:
        case TOpCode.FPAR:
          // Cursor on a contact or FPAR whose NULL is the line's last entry: insert after that
          // NULL.
          if (poscur+1==linlad.Count-1)
          {
            pos2 = poscur+2;
          }
          else return;
          break;
        case TOpCode.IPAR: return;
        // Para TMRCTD/SEL/INA n鉶 h치 op巫o
        case TOpCode.TMRCTD: return;
        case TOpCode.PPAR: return;
        case TOpCode.OUT: return;
        // N鉶 coloca se antes (bit 1H) j치 for JMP/CALL
        case TOpCode.JMPCALL: return;
        case TOpCode.INA : return;
        case TOpCode.OUTA: return;

        default: throw (new System.Exception("INSTR CURSOR INSERE JMPCALL ??..."));
      }

      // Insere JMP/CALL/RET, NULL
      linlad.InsertInstr(new Opc_JMPCALL(endr,tipoJmpCall,-1),pos2);
      linlad.InsertInstr(new Opc_NULL(),pos2+1);

      // Verifica se PPAR aninhados(n鉶 falso) ou Fim PARALELO (verdadeiro)
      Paralelo.AcertaIndices(pos2,linlad.Count,2);

      // +Linha cursor(provoca erros no AcertaAnterior)
      Cursor.Move(pos2);

      // Linha alterada, exige novo save
      falterado = true;
    }

    // Insere MOVKW ap髎 o cursor da linha ladder
    internal void InsereMovKW(LinhaLadder linlad)
    {
      // Only accepted at the end of the line, behind a contact or FPAR, or as the first
      // instruction of an empty line; other cursor positions return unchanged. The new MOVKW gets
      // its values later through AltInstrMOVKW.
      int poscur = Cursor.PosLin;
      int pos;
      ObjInstr obji = (ObjInstr) linlad.GetInstr(poscur);

      // Determina posi巫o de inser巫o em fun巫o da instru巫o onde cursor
      int pos2;
      switch(obji.OpCode)
      {
        case TOpCode.NULL:
          pos = poscur-1;
          if (poscur==linlad.Count-1)
          {
            // Empty line: the instruction goes at index 1.
            if (linlad.Count == 1) pos2 = 1;
            else
            {
              ObjInstr obji_ant = (ObjInstr) linlad.GetInstr(pos);
              switch(obji_ant.OpCode)
              {
                // Cursor on the last NULL behind a contact or FPAR: append. Behind OUT or JMPCALL
                // it returns; any other predecessor throws.
                case TOpCode.CTT:  pos2 = poscur+1; break;
                case TOpCode.FPAR: pos2 = poscur+1; break;
                case TOpCode.OUT: return;
                case TOpCode.JMPCALL: return;
                default: throw (new System.Exception("INSTR ANTES INSERE MOVKW(FINAL DA LINHA) ??..."));
              }
            }
          }
          else return;
          break;
        case TOpCode.CTT:
        case TOpCode.FPAR:
          // Cursor on a contact or FPAR whose NULL is last: insert after that NULL.
          if (poscur+1==linlad.Count-1)
          {
            pos2 = poscur+2;
          }
          else return;
          break;
        case TOpCode.IPAR: return;
        // Para TMRCTD/SEL/INA n鉶 h치 op巫o
        case TOpCode.TMRCTD: return;
        case TOpCode.PPAR: return;
        case TOpCode.OUT: return;
        case TOpCode.INA: return;
        case TOpCode.OUTA: return;
        case TOpCode.JMPCALL: return;
        case TOpCode.MOVKW: return;
        case TOpCode.MOVKB: return;
        case TOpCode.MOV: return;
        case TOpCode.MUL: return;
        case TOpCode.BCDHEX: return;
        case TOpCode.HEXBCD: return;
        default: throw (new System.Exception("INSTR CURSOR INSERE MOVKW ??..."));
      }

      // Insere MOVKW, NULL
      linlad.InsertInstr(new Opc_MOVKW(),pos2);
      linlad.InsertInstr(new Opc_NULL(),pos2+1);

      // Verifica se PPAR aninhados(n鉶 falso) ou Fim PARALELO (verdadeiro)
      Paralelo.AcertaIndices(pos2,linlad.Count,2);

      // +Linha cursor(provoca erros no AcertaAnterior)
      Cursor.Move(pos2);

      // Linha alterada, exige novo save
      falterado = true;
    }
    // Insere MOVKB ap髎 o cursor da linha ladder
    internal void InsereMovKB(LinhaLadder linlad)
    {
      // Same end-of-line placement rules as InsereMovKW. The new MOVKB gets its values later
      // through AltInstrMOVKB.
      int poscur = Cursor.PosLin;
      int pos;
      ObjInstr obji = (ObjInstr) linlad.GetInstr(poscur);

      // Determina posi巫o de inser巫o em fun巫o da instru巫o onde cursor
      int pos2;
      switch(obji.OpCode)
      {
        case TOpCode.NULL:
          pos = poscur-1;
          if (poscur==linlad.Count-1)
          {
            // Empty line: the instruction goes at index 1.
            if (linlad.Count == 1) pos2 = 1;
            else
            {
              ObjInstr obji_ant = (ObjInstr) linlad.GetInstr(pos);
              switch(obji_ant.OpCode)
              {
                // Cursor on the last NULL behind a contact or FPAR: append; behind OUT or JMPCALL
                // it returns; other predecessors throw.
                case TOpCode.CTT:  pos2 = poscur+1; break;
                case TOpCode.FPAR: pos2 = poscur+1; break;
                case TOpCode.OUT: return;
                case TOpCode.JMPCALL: return;
                default: throw (new System.Exception("INSTR ANTES INSERE MOVK(FINAL DA LINHA) ??..."));
              }
            }
          }
          else return;
          break;
        case TOpCode.CTT:
        case TOpCode.FPAR:
          // Cursor on a contact or FPAR whose NULL is last: insert after that NULL.
          if (poscur+1==linlad.Count-1)
          {
            pos2 = poscur+2;
          }
          else return;
          break;
        case TOpCode.IPAR: return;
        // Para TMRCTD/SEL/INA n鉶 h치 op巫o
        case TOpCode.TMRCTD: return;
        case TOpCode.PPAR: return;
        case TOpCode.OUT: return;
        case TOpCode.INA: return;
        case TOpCode.OUTA: return;
        case TOpCode.JMPCALL: return;
        case TOpCode.MOVKW: return;
        case TOpCode.MOVKB: return;
        default: throw (new System.Exception("INSTR CURSOR INSERE MOVK ??..."));
      }

      // Insere MOVKB, NULL
      linlad.InsertInstr(new Opc_MOVKB(),pos2);
      linlad.InsertInstr(new Opc_NULL(),pos2+1);

      // Verifica se PPAR aninhados(n鉶 falso) ou Fim PARALELO (verdadeiro)
      Paralelo.AcertaIndices(pos2,linlad.Count,2);

      // +Linha cursor(provoca erros no AcertaAnterior)
      Cursor.Move(pos2);

      // Linha alterada, exige novo save
      falterado = true;
    }

    // Insere MOV/BCDHEX/HEXBCD ap髎 o cursor da linha ladder
    internal void Insere2Reg(LinhaLadder linlad, TOpCode opcode)
    {
      // opcode picks which two-register instruction is built (the comment above names MOV, BCDHEX
      // and HEXBCD). It is also put into the exception messages. Placement rules match
      // InsereMovKW.
      int poscur = Cursor.PosLin;
      int pos;
      ObjInstr obji = (ObjInstr) linlad.GetInstr(poscur);

      // Determina posi巫o de inser巫o em fun巫o da instru巫o onde cursor
      int pos2;
      switch(obji.OpCode)
      {
        case TOpCode.NULL:
          pos = poscur-1;
          if (poscur==linlad.Count-1)
          {
            // Empty line: the instruction goes at index 1.
            if (linlad.Count == 1) pos2 = 1;
            else
            {
              ObjInstr obji_ant = (ObjInstr) linlad.GetInstr(pos);
              switch(obji_ant.OpCode)
              {
                // Cursor on the last NULL behind a contact or FPAR: append; behind OUT or JMPCALL
                // it returns; other predecessors throw with the opcode in the message.
                case TOpCode.CTT:  pos2 = poscur+1; break;
                case TOpCode.FPAR: pos2 = poscur+1; break;
                case TOpCode.OUT: return;
                case TOpCode.JMPCALL: return;
                default: throw (new System.Exception("INSTR ANTES INSERE "+opcode.ToString()+" (FINAL DA LINHA) ??..."));
              }
            }
          }
          else return;
          break;
        case TOpCode.CTT:
        case TOpCode.FPAR:
          // Cursor on a contact or FPAR whose NULL is last: insert after that NULL.
          if (poscur+1==linlad.Count-1)
          {
            pos2 = poscur+2;
          }
          else return;
          break;
        case TOpCode.IPAR: return;
        // Para TMRCTD/SEL/INA n鉶 h치 op巫o
        case TOpCode.TMRCTD: return;
        case TOpCode.PPAR: return;
        case TOpCode.OUT: return;
        case TOpCode.INA: return;
        case TOpCode.OUTA: return;
        case TOpCode.JMPCALL: return;
        case TOpCode.MOVKW: return;
        case TOpCode.MOVKB: return;
        case TOpCode.MOV: return;
        case TOpCode.MUL: return;
        case TOpCode.BCDHEX: return;
        case TOpCode.HEXBCD: return;
        default: throw (new System.Exception("INSTR CURSOR INSERE "+opcode.ToString()+" ??..."));
      }

      // Insere MOV/BCDHEX/HEXBCD, NULL
      linlad.InsertInstr(new Opc_2Reg(opcode),pos2);
      linlad.InsertInstr(new Opc_NULL(),pos2+1);

      // Verifica se PPAR aninhados(n鉶 falso) ou Fim PARALELO (verdadeiro)
      Paralelo.AcertaIndices(pos2,linlad.Count,2);

      // +Linha cursor(provoca erros no AcertaAnterior)
      Cursor.Move(pos2);

      // Linha alterada, exige novo save
      falterado = true;
    }
    // Insere MUL ap髎 o cursor da linha ladder
    internal void InsereMul(LinhaLadder linlad)
    {
      // Same end-of-line placement rules as InsereMovKW. The three addresses are set later through
      // AltInstrMUL.
      int poscur = Cursor.PosLin;
      int pos;
      ObjInstr obji = (ObjInstr) linlad.GetInstr(poscur);

      // Determina posi巫o de inser巫o em fun巫o da instru巫o onde cursor
      int pos2;
      switch(obji.OpCode)
      {
        case TOpCode.NULL:
          pos = poscur-1;
          if (poscur==linlad.Count-1)
          {
            // Empty line: the instruction goes at index 1.
            if (linlad.Count == 1) pos2 = 1;
            else
            {
              ObjInstr obji_ant = (ObjInstr) linlad.GetInstr(pos);
              switch(obji_ant.OpCode)
              {
                // Cursor on the last NULL behind a contact or FPAR: append; behind OUT or JMPCALL
                // it returns; other predecessors throw.
                case TOpCode.CTT:  pos2 = poscur+1; break;
                case TOpCode.FPAR: pos2 = poscur+1; break;
                case TOpCode.OUT: return;
                case TOpCode.JMPCALL: return;
                default: throw (new System.Exception("INSTR ANTES INSERE MUL(FINAL DA LINHA) ??..."));
              }
            }
          }
          else return;
          break;
        case TOpCode.CTT:
        case TOpCode.FPAR:
          // Cursor on a contact or FPAR whose NULL is last: insert after that NULL.
          if (poscur+1==linlad.Count-1)
          {
            pos2 = poscur+2;
          }
          else return;
          break;
        case TOpCode.IPAR: return;
        // Para TMRCTD/SEL/INA n鉶 h치 op巫o
        case TOpCode.TMRCTD: return;
        case TOpCode.PPAR: return;
        case TOpCode.OUT: return;
        case TOpCode.INA: return;
        case TOpCode.OUTA: return;
        case TOpCode.JMPCALL: return;
        case TOpCode.MOVKW: return;
        case TOpCode.MOVKB: return;
        case TOpCode.MOV: return;
        case TOpCode.MUL: return;
        case TOpCode.BCDHEX: return;
        case TOpCode.HEXBCD: return;
        default: throw (new System.Exception("INSTR CURSOR INSERE MUL ??..."));
      }

      // Insere MUL, NULL
      linlad.InsertInstr(new Opc_MUL(),pos2);
      linlad.InsertInstr(new Opc_NULL(),pos2+1);

      // Verifica se PPAR aninhados(n鉶 falso) ou Fim PARALELO (verdadeiro)
      Paralelo.AcertaIndices(pos2,linlad.Count,2);

      // +Linha cursor(provoca erros no AcertaAnterior)
      Cursor.Move(pos2);

      // Linha alterada, exige novo save
      falterado = true;
    }

    // Insere/desinsere paralelos em fun巫o do estado atual do cursor respobstando ao comando
    internal void InsereParalelo(int endr)
    {
      // Each call toggles: with a parallel open it is closed at the cursor using endr, otherwise
      // one is opened at the cursor. Paralelo decides where the markers go.
      if (Paralelo.fAtivo)
      {
        Paralelo.FimParalelo(Cursor,endr);
      }
      else
      {
        Paralelo.IniParalelo(Cursor);
      }
      // Still inactive after the call means the parallel was just closed. The cursor is re-seated
      // on its own position and the just-closed flag is raised for the caller. The modified flag
      // is raised in both cases.
      if (!Paralelo.fAtivo)
      {
        Cursor.Move(Cursor.PosLin);
        fdesfimpar=true;
      }
      // Linha alterada, exige novo save
      falterado = true;
    }

    // Deleta 1 instr. Ap髎 dele巫o F Ladd atualiza os PPAR correts para o PAR se existam
    private void Del1Instr(LinhaLadder linlad, int del_pos)
    {
        // The trailing NULL is removed first, so del_pos still points at the instruction for the
        // second removal. Removing the instruction first would shift the NULL into del_pos and
        // leave the wrong entry in the line.
        linlad.RemoveInstr(del_pos+1);
        linlad.RemoveInstr(del_pos);
        // Verifica se PPAR aninhados(n鉶 falso) ou Fim PARALELO (verdadeiro)
        Paralelo.AcertaIndices(del_pos,linlad.Count,-2);
    }

    // Corrige CTT e INstr Anterior desloca m g/l ap髎 retir. deleta1Instr
    private void VerifInstrPosAntesPPAR(LinhaLadder linlad,int posPPAR)
    {
      // Called during ORC deletion with the position of the PPAR in front of the ORC. It reads
      // that PPAR and its FPAR, then retypes the contact just before the PPAR so the chains around
      // the parallel keep one leading LDC each.
      Opc_PPAR    ppar = (Opc_PPAR) linlad.GetInstr(posPPAR);
      Opc_FPAR    fpar = (Opc_FPAR) linlad.GetInstr(ppar.PosFPAR);
      ObjInstr    obji1,obji2,obji3,obji5;
      Opc_CTT     ctt1,ctt2,ctt3;
      int         pos_tmp1,pos_tmp2;

      int pos_pposinstr;
      // The contact in front of the PPAR decides the repair; an IPAR or FPAR there needs none.
      pos_pposinstr = posPPAR - 2;
      obji2 = (ObjInstr) linlad.GetInstr(pos_pposinstr);
      switch(obji2.OpCode)
      {
        case TOpCode.CTT:
          ctt1 = (Opc_CTT) obji2;
          switch (ctt1.Tipo)
          {
            case TTipoCTT.ANDC:
              // For an ANDC: look at the first instruction inside the whole parallel (two after
              // the FPAR's IPAR). If that is an LDC, demote to ANDC either the contact four before
              // this PPAR's IPAR, when that position is above 0, or the LDC itself when it is not.
              pos_tmp1 = fpar.PosIPAR+2;
              pos_tmp2 = ppar.PosIPAR -4;
              obji1 = (ObjInstr) linlad.GetInstr(pos_tmp1);
              switch (obji1.OpCode)
              {
                case TOpCode.CTT:
                  ctt2 = (Opc_CTT) obji1;
                  switch (ctt2.Tipo)
                  {
                    case TTipoCTT.LDC:
                      if ( pos_tmp2 > 0)
                      {
                        obji3 = (ObjInstr) linlad.GetInstr(pos_tmp2);
                        switch (obji3.OpCode)
                        {
                          case TOpCode.IPAR:
                          case TOpCode.FPAR: break;
                          case TOpCode.CTT:
                            ctt3 = (Opc_CTT) obji3;
                            ctt3.Tipo = TTipoCTT.ANDC;
                            break;
                          case TOpCode.PPAR: break;
                          default: throw (new System.Exception("INSTR ANTES IPAR??..."));
                        }
                      }
                      else
                      {
                        ctt2.Tipo = TTipoCTT.ANDC;
                      }
                      break;
                    default: throw (new System.Exception("INSTR APOS IPAR(ANDC/ORC)??..."));
                  }
                  break;
                case TOpCode.IPAR: break;
                default: throw (new System.Exception("INSTR APOS IPAR??..."));
              }
              break;
            case TTipoCTT.ORC:
              break;
            case TTipoCTT.LDC:
              // For an LDC: look at the instruction two before this PPAR's IPAR, when that
              // position is above 0. In most cases the LDC becomes ANDC because something before
              // the IPAR already leads the chain. An IPAR there leaves it alone.
              pos_tmp1 = ppar.PosIPAR  - 2;
              if ( pos_tmp1 > 0)
              {
                obji3 = (ObjInstr) linlad.GetInstr(pos_tmp1);
                switch (obji3.OpCode)
                {
                  case TOpCode.NULL:
                    {
                      // A NULL there is checked against the entry just before it. After an output
                      // the chain starts anew, so the LDC becomes ANDC; after an FPAR or plain
                      // contact nothing changes.
                      int tmp = pos_tmp1 - 1;
                      obji5 = (ObjInstr) linlad.GetInstr(tmp);
                      switch (obji5.OpCode)
                      {
                        case TOpCode.FPAR: break;
                        case TOpCode.CTT:
                          ctt2 = (Opc_CTT) obji5;
                          switch (ctt2.Tipo)
                          {
                            case TTipoCTT.LDC:
                            case TTipoCTT.ANDC: break;                          
                            default: throw (new System.Exception("INSTR ANTES NULL(ORC)??..."));
                          }
                          break;
                        case TOpCode.OUT: case TOpCode.JMPCALL: case TOpCode.MOVKW: case TOpCode.MOVKB: case TOpCode.MOV: case TOpCode.MUL: case TOpCode.BCDHEX: case TOpCode.HEXBCD:
                          ctt1 = (Opc_CTT) obji2;
                          ctt1.Tipo = TTipoCTT.ANDC;
                          break;
                        default: throw (new System.Exception("INSTR ANTES NULL??..."));
                      }
                    }
                    break;
                  case TOpCode.CTT:
                    ctt2 = (Opc_CTT) obji3;
                    switch (ctt2.Tipo)
                    {
                      case TTipoCTT.LDC:
                      case TTipoCTT.ANDC:
                        ctt1 = (Opc_CTT) obji2;
                        ctt1.Tipo = TTipoCTT.ANDC;
                        break;
                      default: throw (new System.Exception("INSTR ANTES IPAR(ORC)??..."));
                    }
                    break;
                  case TOpCode.FPAR: ctt1 = (Opc_CTT) obji2; ctt1.Tipo = TTipoCTT.ANDC; break;
                  case TOpCode.IPAR: break;
                  case TOpCode.TMRCTD: ctt1 = (Opc_CTT) obji2; ctt1.Tipo = TTipoCTT.ANDC; break;
                  case TOpCode.SEL: ctt1 = (Opc_CTT) obji2; ctt1.Tipo = TTipoCTT.ANDC; break;
                  case TOpCode.INA: ctt1 = (Opc_CTT) obji2; ctt1.Tipo = TTipoCTT.ANDC; break;
                  case TOpCode.PPAR:
                    {
                      // Inst antes desse PPAR
                      int tmp = pos_tmp1 - 2;
                      obji5 = (ObjInstr) linlad.GetInstr(tmp);
                      switch (obji5.OpCode)
                      {
                        case TOpCode.FPAR:
                        case TOpCode.CTT:
                          // Inclui ORC do CTT destino
                          ctt1 = (Opc_CTT) obji2;
                          ctt1.Tipo = TTipoCTT.ORC;
                          // Decrementa OR do FPAR se posPar para cominucar FPAR
                          ppar = (Opc_PPAR) obji3;
                          ppar.DecrORP(linlad);
                          break;
                        case TOpCode.OUT: case TOpCode.JMPCALL: case TOpCode.MOVKW: case TOpCode.MOVKB: case TOpCode.MOV: case TOpCode.MUL: case TOpCode.BCDHEX: case TOpCode.HEXBCD:
                          ctt1 = (Opc_CTT) obji2;
                          ctt1.Tipo = TTipoCTT.ANDC;
                          break;
                        default: throw (new System.Exception("INSTR ANTES FPAR??..."));
                      }
                    }
                    break;
                  default: throw (new System.Exception("INSTR ANTES IPAR??..."));
                }
              }
              break;
          }
          break;
        case TOpCode.IPAR: break;
        case TOpCode.FPAR: break;
        default: throw (new System.Exception("INSTR ANTES PPAR??..."));
      }
    }
  
    // Deleta uma instru巫o ladder e retorna nova linha cursor
    internal int VerifDeletaInstrucao(LinhaLadder linlad, int lin_atual)
    {
      // Deletes the instruction under the cursor, first repairing contact types and parallel
      // counters that depend on it. The line index is returned and only changes when the line
      // itself is deleted. Instructions that cannot be removed on their own (IPAR, FPAR, timer and
      // analog blocks) return without changes.
      int poscur = Cursor.PosLin;
      int pos;

      Opc_IPAR ipar;
      Opc_PPAR ppar,ppar2;
      Opc_FPAR fpar;

      ObjInstr obji1 = Cursor.Instr;
      ObjInstr obji2,obji3,obji4,obji5;
      Opc_CTT ctt1,ctt3,ctt4,ctt5;
      Opc_NULL nulo;

      // pos_ps1 is the next instruction and pos_ps2 the previous one, each two entries away
      // because of the NULLs in between.
      int pos_ps1 = poscur + 2;
      int pos_ps2 = poscur - 2;
      // Stays -1 unless Paralelo.Remove reports a new cursor position. The final MoveLeft only
      // runs while it is still negative.
      int fdesparalelo = -1;
      bool fdesloppar = false;
      int pos_ipar = 0;
      bool fOr;

      switch (obji1.OpCode)
      {
        case TOpCode.NULL:
          // A NULL is deleted only as the whole line, when it is the line's only entry. Otherwise
          // nothing happens. This early return skips the modified flag, which DeletaLinha raises
          // itself.
          if (linlad.Count==1) lin_atual = DeletaLinha(lin_atual);
          return (lin_atual);
        case TOpCode.CTT:
          ctt1 =  (Opc_CTT) obji1;
          switch (ctt1.Tipo)
          {
            case TTipoCTT.LDC:
              // Deleting an LDC: the chain loses its leading contact, so the follower must take
              // over. Example: INILIN(0), LDC(1), NULL(2), ANDC(3), NULL(4), OUT(5) with the
              // cursor on 1: pos_ps2 is -1, so the ANDC at 3 becomes LDC, then entries 1 and 2 are
              // removed.
              if (pos_ps1 < linlad.Count)
              {
                obji2 = (ObjInstr) linlad.GetInstr(pos_ps1);
                switch (obji2.OpCode)
                {
                  case TOpCode.NULL: 
                    nulo = (Opc_NULL) obji2;
                    if (nulo.Tipo == TTipoNull.NINILIN) throw (new System.Exception("INSTR NULL APOS !INILIN..."));
                    break;
                  case TOpCode.CTT:
                    ctt3 = (Opc_CTT) obji2;
                    switch (ctt3.Tipo)
                    {
                      case TTipoCTT.ANDC:
                        if (pos_ps2 > 0)
                        {
                          obji3 = (ObjInstr) linlad.GetInstr(pos_ps2);
                          switch (obji3.OpCode)
                          {
                            case TOpCode.NULL:  ctt3.Tipo = TTipoCTT.LDC; break;
                            case TOpCode.IPAR:  ctt3.Tipo = TTipoCTT.LDC; break;
                            // Behind a PPAR, the follower's own follower decides. Before an ANDC
                            // it becomes LDC. Before another PPAR or an FPAR it becomes ORC, and
                            // that marker's OR count drops by 1 to match.
                            case TOpCode.PPAR:
                              obji4 = (ObjInstr) linlad.GetInstr(pos_ps1 + 2);
                              switch (obji4.OpCode)
                              {
                                case TOpCode.CTT:
                                  ctt4 = (Opc_CTT) obji4;
                                  switch (ctt4.Tipo)
                                  {
                                    case TTipoCTT.ANDC: ctt3.Tipo = TTipoCTT.LDC; break;
                                    default: throw (new System.Exception("INSTR APOS ANDC(LDC/ORC)??..."));
                                  }
                                  break;
                                case TOpCode.PPAR:
                                  ppar = (Opc_PPAR) obji4;
                                  ppar.DecrORP(linlad);
                                  ctt3.Tipo = TTipoCTT.ORC;
                                  break;
                                case TOpCode.FPAR:
                                  fpar = (Opc_FPAR) obji4;
                                  fpar.DecrORP();
                                  ctt3.Tipo = TTipoCTT.ORC;
                                  break;
                                default: throw (new System.Exception("INSTR APOS ANDC??..."));
                              }
                              break;
                            default: throw (new System.Exception("INSTR ANTES LDC??..."));
                          }
                        }
                        else
                        {
                          ctt3.Tipo = TTipoCTT.LDC;
                        }
                        break;
                      default: throw (new System.Exception("INSTR APOS DELETE(LDC/ORC)??..."));
                    }
                    break;
                  case TOpCode.IPAR:
                    // m瀠tiplos paralelos aninhados (ex:interno antes externo). Paras ser cuidadoso...
                    pos_ipar = linlad.ProcAposIPAR_PPAR(pos_ps1+2,ref fdesloppar);
                    if (pos_ipar > 0)
                    {
                      // Exite um fim de paralelo no meio do caminho. Analisa se fim de paralelo n鉶 for o primeiro de
                      // v四ios paralelos
                      if (fdesloppar)
                      {
                        ipar = (Opc_IPAR) linlad.GetInstr(pos_ipar-2);
                        ipar.DecrANDP(linlad);
                      }
                      ipar = (Opc_IPAR) obji2;
                      bool fdesloopr = true;
                      int poseinipar;
                      poseinipar = ipar.PosPPAR;
                      if (ipar.nPSP>0) ipar.nPSP--;
                      while (fdesloopr)
                      {
                        fdesloopr = false;
                        //Deleta ANDC ou /LDC depois paralelo - apla no inicio exige cuidado de n鉶 apagar outros paralelos
                        obji3 = (ObjInstr) linlad.GetInstr(pos_ipar);
                        switch (obji3.OpCode)
                        {
                          case TOpCode.CTT:
                            ctt5 = (Opc_CTT) obji3;
                            switch (ctt5.Tipo)
                            {
                              case TTipoCTT.LDC: break;
                              case TTipoCTT.ANDC: ctt5.Tipo=TTipoCTT.LDC;break;
                              case TTipoCTT.ORC: break;
                            }
                            break;
                          case TOpCode.JMPCALL:  case TOpCode.OUT:
                          case TOpCode.MOVKW:    case TOpCode.MOVKB:   case TOpCode.MOV:
                          case TOpCode.MUL:      case TOpCode.BCDHEX: case TOpCode.HEXBCD:
                            break;
                          default :throw (new System.Exception("INSTR APOS IPAR/PPAR??..."));
                        }
                        if (poseinipar>0)
                        {
                          pos_ipar = linlad.ProcAposIPAR_PPAR(poseinipar+2,ref fdesloppar);
                          ppar = (Opc_PPAR) linlad.GetInstr(poseinipar);
                          poseinipar = ppar.PosPPAR;
                          if (ppar.nPSP>0) ppar.nPSP--;
                          fdesloopr = (poseinipar > 0);
                        }
                      }
                    }
                    break;
                  case TOpCode.PPAR: break;
                  case TOpCode.FPAR: break;
                  case TOpCode.TMRCTD : break;
                  case TOpCode.OUT: break;
                  case TOpCode.OUTA: break;
                  case TOpCode.JMPCALL: case TOpCode.MOVKW: case TOpCode.MOVKB: case TOpCode.MOV: case TOpCode.MUL: case TOpCode.BCDHEX: case TOpCode.HEXBCD: break;
                  default  : throw (new System.Exception("INSTR APOS DELETE??..."));
                }
              }
              // The LDC and its NULL are removed in every LDC case, after the repairs above.
              Del1Instr(linlad,poscur);
              break;
            case TTipoCTT.ANDC:
              // Deleting an ANDC mostly needs no retyping. The exceptions are a following PPAR or
              // FPAR with an LDC before the deleted contact: that LDC becomes ORC and the marker
              // before it (PPAR) or the FPAR itself loses one OR.
              if (pos_ps1 < linlad.Count)
              {
                obji2 = (ObjInstr) linlad.GetInstr(pos_ps1);
                switch (obji2.OpCode)
                {
                  case TOpCode.NULL: 
                    nulo = (Opc_NULL) obji2;
                    if (nulo.Tipo == TTipoNull.NINILIN) throw (new System.Exception("INSTR NULL APOS NOT INILIN..."));
                    break;
                  case TOpCode.CTT:
                    ctt3 = (Opc_CTT) obji2;
                    switch (ctt3.Tipo)
                    {
                      case TTipoCTT.ANDC:   break;
                      default: throw (new System.Exception("INSTR APOS DELETE(LDC/ANDC)??..."));
                    }
                    break;
                  case TOpCode.IPAR: break;
                  case TOpCode.PPAR:
                    obji3 = (ObjInstr) linlad.GetInstr(pos_ps2);
                    switch (obji3.OpCode)
                    {
                      case TOpCode.CTT:
                        ctt5 = (Opc_CTT) obji3;
                        switch(ctt5.Tipo)
                        {
                          case TTipoCTT.LDC:
                            obji4 = (ObjInstr) linlad.GetInstr(pos_ps2-2);
                            switch (obji4.OpCode)
                            {
                              case TOpCode.IPAR: break;
                              case TOpCode.PPAR:
                                ppar2 = (Opc_PPAR) obji4;
                                ppar2.DecrORP(linlad);
                                ctt5.Tipo = TTipoCTT.ORC;
                                break;
                              case TOpCode.FPAR:
                              default: throw (new System.Exception("INSTR ANTES XLDC??..."));
                            }
                            break;
                          case TTipoCTT.ANDC: break;
                          default: throw (new System.Exception("INSTR ANTES XANDC(ORC)??..."));
                        }
                        break;
                      // Fpar n鉶 corrigir (PPAR n藪 local para ldc, etc poder치 ligar com PPAR sucessor)
                      case TOpCode.FPAR: break;
                      default: throw (new System.Exception("INSTR ANTES XANDC??..."));
                    }
                    break;
                  case TOpCode.FPAR:
                    fpar = (Opc_FPAR) obji2;
                    obji3 = (ObjInstr) linlad.GetInstr(pos_ps2);
                    switch (obji3.OpCode)
                    {
                      case TOpCode.CTT:
                        ctt5 = (Opc_CTT) obji3;
                        switch(ctt5.Tipo)
                        {
                          case TTipoCTT.LDC:
                            fpar.DecrORP();
                            ctt5.Tipo = TTipoCTT.ORC;
                            break;
                          case TTipoCTT.ANDC: break;
                          default: throw (new System.Exception("INSTR ANTES DELETE(ORC)??..."));
                        }
                        break;
                      case TOpCode.PPAR: break;
                      //N鉶 corrigir (FPAR n藪 local para ldc, etc poder치 ligar com PPAR sucessor)
                      case TOpCode.FPAR: break;
                      default: throw (new System.Exception("INSTR ANTES DELETE??..."));
                    }
                    break;
                  case TOpCode.TMRCTD : break;
                  case TOpCode.OUT: break;
                  case TOpCode.OUTA: break;
                  case TOpCode.JMPCALL: case TOpCode.MOVKW: case TOpCode.MOVKB: case TOpCode.MOV: case TOpCode.MUL: case TOpCode.BCDHEX: case TOpCode.HEXBCD: break;
                  default  : throw (new System.Exception("INSTR APOS DELETE??..."));
                }
              }
              // The ANDC and its NULL are removed in every ANDC case.
              Del1Instr(linlad,poscur);
              break;
            case TTipoCTT.ORC:
              obji2 = (ObjInstr) linlad.GetInstr(pos_ps2);
              // An ORC always sits directly after a PPAR; anything else here is treated as a
              // corrupt line.
              if (obji2.OpCode != TOpCode.PPAR) throw (new System.Exception("INSTR ANTES ORC/NORC??..."));
              ppar = (Opc_PPAR) obji2;
              int pos_ppar_ant = ppar.PosIPAR  - 2;
              int pos_ppar_post = ppar.PosIPAR + 2;
              if (pos_ps1 < linlad.Count)
              {
                // When the line is long enough, the check looks two entries further than pos_ps1,
                // past the instruction that follows the ORC.
                if (pos_ps1+2 < linlad.Count) pos_ps1 = pos_ps1 + 2;
                obji2 = (ObjInstr) linlad.GetInstr(pos_ps1);
                switch (obji2.OpCode)
                {
                  case TOpCode.NULL:
                  case TOpCode.CTT:
                  case TOpCode.TMRCTD:
                  case TOpCode.OUTA:
                    // fOr is true when the looked-at entry continues a chain (INILIN NULL, ANDC,
                    // TMRCTD or OUTA) rather than starting one (LDC or ORC). Only then may the
                    // contact before the PPAR need the VerifInstrPosAntesPPAR repair.
                    fOr = false;
                    switch (obji2.OpCode)
                    {
                      case TOpCode.NULL     :
                        nulo = (Opc_NULL) obji2;
                        if (nulo.Tipo == TTipoNull.NINILIN) throw (new System.Exception("INSTR NULL !INILIN..."));
                        fOr = true;
                        break;
                      case TOpCode.CTT :ctt3 = (Opc_CTT) obji2;
                        switch (ctt3.Tipo)
                        {
                          case TTipoCTT.LDC: fOr = false; break;
                          case TTipoCTT.ORC: fOr = false; break;
                          case TTipoCTT.ANDC: fOr = true; break;
                        }
                        break;
                      case TOpCode.TMRCTD:
                      case TOpCode.OUTA:
                        fOr = true;
                        break;
                    }
                    if (fOr)
                    {
                      if (pos_ppar_ant>0)
                      {
                        obji5 = (ObjInstr) linlad.GetInstr(pos_ppar_ant);
                        switch (obji5.OpCode)
                        {
                          case TOpCode.NULL:
                            int pos_parpar_ant =  pos_ppar_ant - 1;
                            obji3 = (ObjInstr) linlad.GetInstr(pos_parpar_ant);
                            switch (obji3.OpCode)
                            {
                              case TOpCode.FPAR: break;
                              case TOpCode.CTT: break;
                              case TOpCode.OUT: case TOpCode.JMPCALL: case TOpCode.MOVKW: case TOpCode.MOVKB: case TOpCode.MOV: case TOpCode.MUL: case TOpCode.BCDHEX: case TOpCode.HEXBCD:
                                VerifInstrPosAntesPPAR(linlad,pos_ps2);
                                break;
                              default: throw (new System.Exception("INSTR ANTES NULL IPAR??..."));
                            }
                            break;
                          case TOpCode.CTT:
                            ctt5 = (Opc_CTT) obji5;
                            switch (ctt5.Tipo)
                            {
                              case TTipoCTT.LDC:
                              case TTipoCTT.ANDC: VerifInstrPosAntesPPAR(linlad,pos_ps2);break;
                              default : throw (new System.Exception("INSTR ANTES IPAR(ORC)??..."));
                            }
                            break;
                          case TOpCode.IPAR: break;
                          case TOpCode.FPAR: VerifInstrPosAntesPPAR(linlad,pos_ps2);break;
                          case TOpCode.PPAR: break;
                          case TOpCode.TMRCTD: VerifInstrPosAntesPPAR(linlad,pos_ps2);break;
                          case TOpCode.SEL: VerifInstrPosAntesPPAR(linlad,pos_ps2);break;
                          case TOpCode.INA : VerifInstrPosAntesPPAR(linlad,pos_ps2);break;
                          default: throw (new System.Exception("INSTR ANTES IPAR??..."));
                        }
                      }
                    }
                    break;
                  case TOpCode.OUT :
                  case TOpCode.JMPCALL :
                  case TOpCode.MOVKW   :
                  case TOpCode.MOVKB   :
                  case TOpCode.MOV :
                  case TOpCode.MUL :
                  case TOpCode.BCDHEX :
                  case TOpCode.HEXBCD :
                    // With an output at that spot, the contact before the PPAR is repaired for
                    // every predecessor type listed, once an instruction exists before the IPAR.
                    if (pos_ppar_ant>0)
                    {
                      obji5 = (ObjInstr) linlad.GetInstr(pos_ppar_ant);
                      switch (obji5.OpCode)
                      {
                        case TOpCode.NULL:
                          VerifInstrPosAntesPPAR(linlad,pos_ps2);
                          break;
                        case TOpCode.CTT:
                          ctt5 = (Opc_CTT) obji5;
                          switch (ctt5.Tipo)
                          {
                            case TTipoCTT.LDC:
                            case TTipoCTT.ANDC:
                              VerifInstrPosAntesPPAR(linlad,pos_ps2);
                              break;
                            default : throw (new System.Exception("INSTR ANTES IPAR(ORC)??..."));
                          }
                          break;
                        case TOpCode.IPAR:
                        case TOpCode.FPAR:
                        case TOpCode.PPAR:
                          VerifInstrPosAntesPPAR(linlad,pos_ps2);
                          break;
                        case TOpCode.TMRCTD: VerifInstrPosAntesPPAR(linlad,pos_ps2);break;
                        case TOpCode.SEL   : VerifInstrPosAntesPPAR(linlad,pos_ps2);break;
                        case TOpCode.INA   : VerifInstrPosAntesPPAR(linlad,pos_ps2);break;
                        default: throw (new System.Exception("INSTR ANTES IPAR??..."));
                      }
                    }
                    break;
                  case TOpCode.IPAR: 
                    if (pos_ppar_ant>0)
                    {
                      obji5 = (ObjInstr) linlad.GetInstr(pos_ppar_ant);
                      switch (obji5.OpCode)
                      {
                        case TOpCode.NULL: break;
                        case TOpCode.CTT:
                          ctt5 = (Opc_CTT) obji5;
                          switch (ctt5.Tipo)
                          {
                            case TTipoCTT.LDC:
                            case TTipoCTT.ANDC:
                              VerifInstrPosAntesPPAR(linlad,pos_ps2);
                              break;
                            default : throw (new System.Exception("INSTR ANTES IPAR(ORC)??..."));
                          }
                          break;
                        case TOpCode.IPAR:
                        case TOpCode.FPAR: VerifInstrPosAntesPPAR(linlad,pos_ps2);break;
                        case TOpCode.PPAR: break;
                        case TOpCode.TMRCTD: break;
                        case TOpCode.SEL    : break;
                        case TOpCode.INA    : break;
                        default: throw (new System.Exception("INSTR ANTES IPAR??..."));
                      }
                    }
                    break;
                  case TOpCode.PPAR: 
                    if (pos_ppar_ant>0)
                    {
                      obji5 = (ObjInstr) linlad.GetInstr(pos_ppar_ant);
                      switch (obji5.OpCode)
                      {
                        case TOpCode.CTT:
                          ctt5 = (Opc_CTT) obji5;
                          switch (ctt5.Tipo)
                          {
                            case TTipoCTT.LDC:
                            case TTipoCTT.ANDC:
                              VerifInstrPosAntesPPAR(linlad,pos_ps2);
                              break;
                            default : throw (new System.Exception("INSTR ANTES IPAR(ORC)??..."));
                          }
                          break;
                        case TOpCode.IPAR: break;
                        case TOpCode.FPAR:
                        case TOpCode.PPAR: VerifInstrPosAntesPPAR(linlad,pos_ps2); break;
                        default: throw (new System.Exception("INSTR ANTES IPAR??..."));
                      }
                    }
                    break;
                  // With an FPAR at that spot the PPAR is always repaired first. Then an LDC
                  // before the IPAR becomes ORC, and the PPAR before it loses one OR, when a PPAR
                  // follows the IPAR.
                  case TOpCode.FPAR: VerifInstrPosAntesPPAR(linlad,pos_ps2);
                    if (pos_ppar_ant>0)
                    {
                      obji5 = (ObjInstr) linlad.GetInstr(pos_ppar_ant);
                      switch (obji5.OpCode)
                      {
                        case TOpCode.CTT:
                          ctt5 = (Opc_CTT) obji5;
                          switch (ctt5.Tipo)
                          {
                            case TTipoCTT.LDC:
                              obji4 = (ObjInstr) linlad.GetInstr(pos_ppar_post);
                              switch (obji4.OpCode)
                              {
                                case TOpCode.CTT: break;
                                case TOpCode.IPAR: break;
                                case TOpCode.PPAR:
                                  ctt5.Tipo=TTipoCTT.ORC;
                                  ppar2 = (Opc_PPAR) linlad.GetInstr(pos_ppar_ant-2);
                                  ppar2.DecrORP(linlad);
                                  break;
                                case TOpCode.FPAR:
                                default : throw (new System.Exception("INSTR APOS IPAR??..."));
                              }
                              break;
                            case TTipoCTT.ANDC: break;
                            default: throw (new System.Exception("INSTR ANTES IPAR(ORC)??..."));
                          }
                          break;
                        case TOpCode.IPAR:
                        case TOpCode.FPAR:
                        case TOpCode.PPAR: break;
                        default: throw (new System.Exception("INSTR ANTES IPAR??..."));
                      }
                    }
                    break;

                  default  : throw (new System.Exception("INSTR APOS??..."));
                }
              }
              // The ORC branch is taken out through Paralelo, not Del1Instr. A non-negative result
              // is the position to put the cursor on, and it also raises the just-closed flag.
              fdesparalelo = Paralelo.Remove(pos_ps2);
              if (fdesparalelo>=0) { Cursor.Move(fdesparalelo); fDesFimPar = true; }
              break;
          }
          break;
        // An output or data instruction needs no repair: only it and its NULL go.
        case TOpCode.OUT     : Del1Instr(linlad,poscur);break;
        case TOpCode.JMPCALL :
        case TOpCode.MOVKW   :
        case TOpCode.MOVKB   :
        case TOpCode.MOV     :
        case TOpCode.MUL     :
        case TOpCode.BCDHEX  :
        case TOpCode.HEXBCD  : Del1Instr(linlad,poscur);break;
        // An IPAR, FPAR or block instruction cannot be deleted from here; the line and the
        // modified flag stay as they were.
        case TOpCode.IPAR    : return (lin_atual);
          // IPAR devido dele巫o de suas ani瞠s e corre巫o CTT Antes
        case TOpCode.PPAR    :
          Opc_PPAR ppari = (Opc_PPAR) obji1;
          // A PPAR can only be deleted when its branch is empty, meaning an FPAR follows it
          // directly. A contact or output after it returns with no change.
          obji2 = (ObjInstr) linlad.GetInstr(pos_ps1);
          switch (obji2.OpCode)
          {
            case TOpCode.CTT:
              return (lin_atual);
            case TOpCode.OUT :
            case TOpCode.JMPCALL:
            case TOpCode.MOVKW :
            case TOpCode.MOVKB :
            case TOpCode.MOV:
            case TOpCode.MUL:
            case TOpCode.BCDHEX:
            case TOpCode.HEXBCD:
              return (lin_atual);
            case TOpCode.FPAR:
              bool fdcnul = false;
              pos = ppari.PosIPAR;
              // PosPPAI and PosPPAR link this PPAR to its neighbouring PPARs. Before removal the
              // neighbours are linked to each other. A missing previous neighbour makes the next
              // one point at the IPAR. A missing next neighbour makes the previous one end the
              // chain, losing a count and calling RESParalelo.
              int pos_ini   = ppari.PosPPAI;
              int pos_fim   = ppari.PosPPAR;
              if (pos_ini>0)
              {
                ppar2 = (Opc_PPAR) linlad.GetInstr(pos_ini);
                if (pos_fim>0)
                {
                  ppar2.PosPPAR = pos_fim;
                }
                else
                {
                  ppar2.PosPPAR = -1;
                  ppar2.nPSP--;
                  ppar2.RESParalelo();
                }
                fdcnul = true;
              }
              if (pos_fim>0)
              {
                ppar2 = (Opc_PPAR) linlad.GetInstr(pos_fim);
                if (pos_ini > 0)
                {
                  ppar2.PosPPAI = pos_ini;
                }
                else
                {
                  ppar2.PosPPAR = pos;
                }
                fdcnul = true;
              }
              // With no neighbouring PPAR the whole parallel goes. The FPAR pair is removed first,
              // then the PPAR, then the IPAR, working right to left so the smaller positions read
              // earlier stay valid.
              if (!fdcnul)
              {
                Del1Instr(linlad,pos_ps1);
              }
              Del1Instr(linlad,poscur);
              if (!fdcnul)
              {
                Del1Instr(linlad,ppari.PosIPAR);
              }
              break;
            default  : throw (new System.Exception("INSTR APOS DELETE PPAR??..."));
          }
          break;
        case TOpCode.FPAR    : return (lin_atual);
        case TOpCode.TMRCTD  : return (lin_atual);
        case TOpCode.SEL     : return (lin_atual);
        case TOpCode.INA     : return (lin_atual);
        case TOpCode.OUTA    : return (lin_atual);
        default  : throw (new System.Exception("INSTR DELETE??..."));
      }

      // deletou paralelo, traz cursor para parte inferior+1
      if (fdesparalelo<0) Cursor.MoveLeft();

      // Linha alterada, exige novo save
      falterado = true;

      // Unchanged unless the cursor was on a lone NULL and the line was deleted.
      return(lin_atual);
    }

    // Insere um Timer ladder(dados necess쟲ios do bloco timer)
    internal void InsereTimer(LinhaLadder linlad,TTmrCtd tipoTimer, int endr, int preset, int efetivo)
    {
      // Insere timer(poscur sempre=1)
      linlad.InsertInstr(new Opc_CTT(TTipoCTT.LDC,      -1)               ,1);
      // Builds a fixed 12-entry timer block at positions 1 to 12, after the leading NULL; it
      // expects the line to be otherwise empty. The block holds two LDC rows (1 and 4), the TMRCTD
      // at 6, and two OUTP outputs at 8 and 11, with INILIN NULLs at 3, 7 and 10 starting each new
      // row. Contacts and outputs get address -1 until set, and the cursor is put on the TMRCTD.
      linlad.InsertInstr(new Opc_NULL()                                   ,2);
      linlad.InsertInstr(new Opc_NULL(TTipoNull.INILIN)                   ,3);
      linlad.InsertInstr(new Opc_CTT(TTipoCTT.LDC,      -1)               ,4);
      linlad.InsertInstr(new Opc_NULL()                                   ,5);
      linlad.InsertInstr(new Opc_TMRCTD(endr,tipoTimer,preset,efetivo)    ,6);
      linlad.InsertInstr(new Opc_NULL(TTipoNull.INILIN)                   ,7);
      linlad.InsertInstr(new Opc_OUT(TTipoOUT.OUTP,     -1)               ,8);
      linlad.InsertInstr(new Opc_NULL()                                   ,9);
      linlad.InsertInstr(new Opc_NULL(TTipoNull.INILIN)                   ,10);
      linlad.InsertInstr(new Opc_OUT(TTipoOUT.OUTP,     -1)               ,11);
      linlad.InsertInstr(new Opc_NULL()                                   ,12);
      Cursor.Move(6);

      // Linha alterada, exige novo save
      falterado = true;
    }
    // Insere Bloco Seletor
    internal void InsereSeletora(LinhaLadder linlad,int numPolos, int endr)
    {
      // The SEL goes at 1, then one row of three entries per pole: an INILIN NULL, an OUTP at -1
      // and its NULL. Example: numPolos 3 fills positions 2 to 10. With numPolos 0 only the SEL is
      // added. The cursor ends on the SEL.
      linlad.InsertInstr(new Opc_SEL(numPolos,endr),1);
      int k=2;
      for(int i=1;i<=numPolos;i++)
      {
        linlad.InsertInstr(new Opc_NULL(TTipoNull.INILIN)           ,k);k++;
        linlad.InsertInstr(new Opc_OUT(TTipoOUT.OUTP,     -1)       ,k);k++;
        linlad.InsertInstr(new Opc_NULL()                           ,k);k++;
      }
      Cursor.Move(1);

      // Linha alterada, exige novo save
      falterado = true;
    }
    // Insere Bloco Entrada Analogico
    internal void InsereEntrAnalog(LinhaLadder linlad,int numEntr, int endr)
    {
      // Same layout as InsereSeletora: the INA at 1, then one INILIN NULL, OUTP and NULL row per
      // input, with the cursor on the INA.
      linlad.InsertInstr(new Opc_INA(numEntr,endr),1);
      int k=2;
      for(int i=1;i<=numEntr;i++)
      {
        linlad.InsertInstr(new Opc_NULL(TTipoNull.INILIN)           ,k);k++;
        linlad.InsertInstr(new Opc_OUT(TTipoOUT.OUTP,     -1)       ,k);k++;
        linlad.InsertInstr(new Opc_NULL()                           ,k);k++;
      }
      Cursor.Move(1);

      // Linha alterada, exige novo save
      falterado = true;
    }
    // Insere Bloco Saida Analogico
    internal void InsereSaidaAnalog(LinhaLadder linlad,int numSaida, int endr)
    {
      // One LDC contact row per output, with an INILIN NULL between rows, then the OUTA and its
      // NULL. Example: numSaida 2 gives LDC(1) NULL(2) INILIN(3) LDC(4) NULL(5) OUTA(6) NULL(7),
      // with the cursor on 6. numSaida 0 puts the OUTA at 1.
      int k=1;
      for(int i=1;i<=numSaida;i++)
      {
        linlad.InsertInstr(new Opc_CTT(TTipoCTT.LDC,       -1)   ,k);k++;
        linlad.InsertInstr(new Opc_NULL()                        ,k);k++;
        if (i<numSaida)
        {
          linlad.InsertInstr(new Opc_NULL(TTipoNull.INILIN)      ,k);k++;
        }
      }
      linlad.InsertInstr(new Opc_OUTA(numSaida,endr)             ,k);
      linlad.InsertInstr(new Opc_NULL()                          ,k+1);
      Cursor.Move(k);

      // Linha alterada, exige novo save
      falterado = true;
    }

    // Procura Instru巫o onde px,py
    // Retorna posi巫o ou -1 se n鉶 encontrada
    internal int ProcInstrPos(LinhaLadder linlad,int px, int py)
    {
      // Hit test by linear scan: a 1x1 rectangle at the point is intersected with each entry's
      // CursorRect, and the first match in line order wins. For a cell at X with width W this
      // holds when X <= px < X+W, and likewise for y. Example: a cell at (10,20) sized 30x15
      // matches px 15, py 25 but not px 40.
      int numobji = linlad.Count-1;
      System.Drawing.Rectangle prect = new System.Drawing.Rectangle(px,py,1,1);
      System.Drawing.Rectangle rectcell;
      ObjInstr obji;
      int pos;
      // Intersect
      for (pos=0;pos<=numobji;pos++)
      {
        obji = (ObjInstr) linlad.GetInstr(pos);
        rectcell = obji.CursorRect;
        if (rectcell.IntersectsWith(prect))
          return (pos);
      }
      return (-1);
    }

    // Altera uma instru巫o ladder CTT
    internal void AltInstrCTT(LinhaLadder linlad, int pinstrCTT, int endr, TCTTNANF v_NANF)
    {
      // The cast throws when the position holds something other than a contact. The flag is raised
      // only when a value really changes, so rewriting the same data does not call for a save.
      Opc_CTT ctt = (Opc_CTT) linlad.GetInstr(pinstrCTT);
      if (ctt.Endr != endr)
      {
        ctt.Endr = endr;
        falterado = true;
      }
      if (ctt.NANF != v_NANF)
      {
        ctt.NANF = v_NANF;
        falterado = true;
      }
    }
    // Altera uma instru巫o ladder CTT detectadores
    internal void AltInstrCTT(LinhaLadder linlad, int pinstrCTT, int endr)
    {
      // Same as the overload above, but only the address can change.
      Opc_CTT ctt = (Opc_CTT) linlad.GetInstr(pinstrCTT);
      if (ctt.Endr != endr)
      {
        ctt.Endr = endr;
        falterado = true;
      }
    }
    
    // Altera uma instru巫o ladder OUT
    internal void AltInstrOUT(LinhaLadder linlad, int pinstrOUT, int endr, TTipoOUT t_out)
    {
      // Address and output type are compared and written separately, so the flag reflects any real
      // change. A non-OUT entry at the position makes the cast throw.
      Opc_OUT oout = (Opc_OUT) linlad.GetInstr(pinstrOUT);
      if (oout.Endr != endr)
      {
        oout.Endr = endr;
        falterado = true;
      }
      if (oout.Tipo != t_out)
      {
        oout.Tipo = t_out;
        falterado = true;
      }
    }
    //Altera uma instru巫o ladder OUT desconectada de um CTT v쟫ido (desconecta instru巫es seguintes)
    internal void AltInstrOUT(LinhaLadder linlad, int pinstrOUT, int endr)
    {
      // Address-only variant.
      Opc_OUT oout = (Opc_OUT) linlad.GetInstr(pinstrOUT);
      if (oout.Endr != endr)
      {
        oout.Endr = endr;
        falterado = true;
      }
    }
    // Altera uma instru巫o ladder TMRCTD
    internal void AltInstrTMRCTD(LinhaLadder linlad, int pinstrTMRCTD, int endr, TTmrCtd t_TMRCTD, int preset, int efetivo)
    {
      // Address, type, preset and effective value are each updated only when different, so the
      // modified flag is raised only by a real change.
      Opc_TMRCTD tmr = (Opc_TMRCTD) linlad.GetInstr(pinstrTMRCTD);
      if (tmr.Endr != endr)
      {
        tmr.Endr = endr;
        falterado = true;
      }
      if (tmr.Tipo != t_TMRCTD)
      {
        tmr.Tipo = t_TMRCTD;
        falterado = true;
      }
      if (tmr.Preset != preset)
      {
        tmr.Preset = preset;
        falterado = true;
      }
      if (tmr.Efetivo != efetivo)
      {
        tmr.Efetivo = efetivo;
        falterado = true;
      }
    }
    //Altera uma instru巫o ladder TMRCTD desconectada de um CTT v쟫ido (desconecta instru巫es seguintes)
    internal void AltInstrTMRCTD(LinhaLadder linlad, int pinstrTMRCTD, int endr)
    {
      // Address-only variant.
      Opc_TMRCTD tmr = (Opc_TMRCTD) linlad.GetInstr(pinstrTMRCTD);
      if (tmr.Endr != endr)
      {
        tmr.Endr = endr;
        falterado = true;
      }
    }
    // Altera uma instru巫o ladder SEL
    internal void AltInstrSEL(LinhaLadder linlad, int pinstrSEL, int endr, int psel)
    {
      // Updates the address and pSel, raising the flag only on change.
      Opc_SEL sel = (Opc_SEL) linlad.GetInstr(pinstrSEL);
      if (sel.Endr != endr)
      {
        sel.Endr = endr;
        falterado = true;
      }
      if (sel.pSel != psel)
      {
        sel.pSel = psel;
        falterado = true;
      }
    }
    // Altera uma instru巫o ladder INA
    internal void AltInstrINA(LinhaLadder linlad, int pinstrINA, int endr)
    {
      // Address-only update, with the same compare-before-write rule.
      Opc_INA ina = (Opc_INA) linlad.GetInstr(pinstrINA);
      if (ina.Endr != endr)
      {
        ina.Endr = endr;
        falterado = true;
      }
    }
    // Altera uma instru巫o ladder OUTA
    internal void AltInstrOUTA(LinhaLadder linlad, int pinstrOUTA, int endr)
    {
      // Address-only update, with the same compare-before-write rule.
      Opc_OUTA outa = (Opc_OUTA) linlad.GetInstr(pinstrOUTA);
      if (outa.Endr != endr)
      {
        outa.Endr = endr;
        falterado = true;
      }
    }
    // Altera uma instru巫o ladder JMP/CALL
    internal void AltInstrJMPCALL(LinhaLadder linlad, int pinstrJMPCALL, int nlabel, TJmpCall t_JMPCALL)
    {
      // The label and type are written as given. VerifLinha may later turn the type into its
      // conditional or plain twin.
      Opc_JMPCALL jmpcall = (Opc_JMPCALL) linlad.GetInstr(pinstrJMPCALL);
      if (jmpcall.nLabel!= nlabel)
      {
        jmpcall.nLabel = nlabel;
        falterado = true;
      }
      if (jmpcall.Tipo != t_JMPCALL)
      {
        jmpcall.Tipo = t_JMPCALL;
        falterado = true;
      }
    }
    // Altera uma instru巫o ladder MOVKW
    internal void AltInstrMOVKW(LinhaLadder linlad, int pinstrMOVKW, int vconst, int endr)
    {
      // The constant and the address are compared and updated independently.
      Opc_MOVKW movkw = (Opc_MOVKW) linlad.GetInstr(pinstrMOVKW);
      if (movkw.Vconst != vconst)
      {
        movkw.Vconst = vconst;
        falterado = true;
      }
      if (movkw.Endr != endr)
      {
        movkw.Endr = endr;
        falterado = true;
      }
    }
    // Altera uma instru巫o ladder MOVKB
    internal void AltInstrMOVKB(LinhaLadder linlad, int pinstrMOVKB, int vconst, int endr)
    {
      // Same compare-and-update pattern as for MOVKW.
      Opc_MOVKB movkb = (Opc_MOVKB) linlad.GetInstr(pinstrMOVKB);
      if (movkb.Vconst != vconst)
      {
        movkb.Vconst = vconst;
        falterado = true;
      }
      if (movkb.Endr != endr)
      {
        movkb.Endr = endr;
        falterado = true;
      }
    }
    // Altera uma instru巫o ladder MOV/BCDHEX/HEXBCD
    internal void AltInstr2Reg(LinhaLadder linlad, int pinstr2Reg, int endr_orig, int endr_dest)
    {
      // Source and destination addresses are updated independently.
      Opc_2Reg mov2reg = (Opc_2Reg) linlad.GetInstr(pinstr2Reg);
      if (mov2reg.EndrOrig != endr_orig)
      {
        mov2reg.EndrOrig = endr_orig;
        falterado = true;
      }
      if (mov2reg.EndrDest != endr_dest)
      {
        mov2reg.EndrDest = endr_dest;
        falterado = true;
      }
    }
    // Altera uma instru巫o ladder MUL
    internal void AltInstrMUL(LinhaLadder linlad, int pinstrMUL, int endr_orig1,int endr_orig2, int endr_dest)
    {
      // Both sources and the destination are updated independently, each raising the flag only
      // when it changes.
      Opc_MUL mul = (Opc_MUL) linlad.GetInstr(pinstrMUL);
      if (mul.EndrOrig1 != endr_orig1)
      {
        mul.EndrOrig1 = endr_orig1;
        falterado = true;
      }
      if (mul.EndrOrig2 != endr_orig2)
      {
        mul.EndrOrig2 = endr_orig2;
        falterado = true;
      }
      if (mul.EndrDest != endr_dest)
      {
        mul.EndrDest = endr_dest;
        falterado = true;
      }
    }

    /// <summary>
    /// Stream layout: Int16 NLAD, Int16 ladder number, then for each line an Int16 LINHA followed
    /// by that line's own data, and finally Int16 ENDCMDPRJ. LePrj relies on this terminator to
    /// stop. Afterwards the ladder counts as saved and fAlterado turns false.
    /// </summary>
    internal void SalvaPrj(System.IO.BinaryWriter wr)
    {
      // Comando inicio
      wr.Write((System.Int16) LADDER.Ladder.TCmdPrj.NLAD);
      // N鷑ero ladder
      wr.Write((System.Int16) nLad);

      // Percorre ladder
      foreach (LinhaLadder linlad in List)
      {
        // Comando
        wr.Write((System.Int16) LADDER.Ladder.TCmdPrj.LINHA);
        // Salva
        linlad.SalvaPrj(ref wr);
      }
      
      // Final comando - Salva
      wr.Write((System.Int16) TCmdPrj.ENDCMDPRJ);

      falterado=false;
    }

    /// <summary>
    /// Reads commands until ENDCMDPRJ. Lines are inserted at indices counting from 0, so loading
    /// into a non-empty ladder places them ahead of the existing lines. A line that fails to read
    /// or an unknown command returns false. Lines already added stay in place, and the modified
    /// flag is left raised by InsereLinha. Running out of data makes BinaryReader throw
    /// EndOfStreamException.
    /// </summary>
    internal bool LePrj(System.IO.BinaryReader rd)
    {
      TCmdPrj v_cmd;
      LinhaLadder linlad;

      bool fdcmd = false;
      int npos = 0;
      do
      {
        // Any Int16 can be cast to the enum. Values outside the three codes reach the default
        // branch, which shows a message and stops.
        v_cmd = (TCmdPrj) rd.ReadInt16();
        switch (v_cmd)
        {
          case TCmdPrj.NLAD       :
            nLad      = rd.ReadInt16();
            break;
          case TCmdPrj.LINHA      :
            linlad = new LinhaLadder();
            if (linlad.LePrj(rd))
            {
              InsereLinha(linlad,npos);
              npos++;
            }
            else
            {
              return (false);
            }
            break;
          case TCmdPrj.ENDCMDPRJ  :
            fdcmd = true;
            break;
          default :
            Msg.MostraMsgOk("Comando ARQPRJ desconhecido em LADDER");
            return(false);
        }
      } while (!fdcmd);

      // A full load leaves the ladder unmodified even though InsereLinha raised the flag for each
      // line.
      falterado = false;
      return(true);
    }
  }
}
