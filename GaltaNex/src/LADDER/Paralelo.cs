/*
 * Builds and removes parallel branches inside one ladder line held by a LinhaLadder, where IPAR,
 * PPAR and FPAR cells mark a parallel's start, each branch point and its end, and store each
 * other's indices. IniParalelo records the cursor cell as the branch start. For LDC, ANDC and ORC
 * contacts and for outputs it computes both ends itself and calls FimParalelo at once; otherwise
 * fAtivo stays true until a later FimParalelo or Cancela. FimParalelo checks the cells around both
 * ends, picks a closing instruction and inserts the marker cells. It then calls AcertaIndices so
 * every stored index past the insertion moves with its cell. Remove deletes cells in pairs through
 * DelLinPPAR and Del1InstrPar, which call AcertaIndices with -2.
 */
namespace GaltaNex.LADDER
{
	using System;
	using GaltaNex.LADDERDEFS;
	
	/// <summary>
	/// One instance serves one line: posini and fativo carry the pending start from IniParalelo to
	/// a later FimParalelo or Cancela, and those calls rely on that order for one branch at a time.
	/// </summary>
	public class Paralelo
	{
		/// <summary>
		/// Line being edited; every position held in posini, posfim and in the IPAR/PPAR/FPAR cells
		/// is an index into it through GetInstr, InsertInstr and RemoveInstr.
		/// </summary>
		LinhaLadder linlad;

		/// <summary>
		/// Start cell of the branch; set to the cursor by IniParalelo, and in FimParalelo moved to
		/// the lower of the two ends, then stepped by one cell when the neighbouring instructions
		/// call for it.
		/// </summary>
		int posini;
		/// <summary>
		/// End cell; FimParalelo sets it to the higher end, so after ordering posini &lt; posfim.
		/// </summary>
		int posfim;

        /// <summary>
        /// True while a start has been marked and no branch has been inserted yet; IniParalelo
        /// refuses a second start while it is set.
        /// </summary>
        bool fativo;
        /// <summary>
        /// Starts idle; posini and posfim stay 0 until IniParalelo runs.
        /// </summary>
        public Paralelo(LinhaLadder linlad)
        {
            fativo = false;
            this.linlad = linlad;
        }

        /// <summary>
        /// Tells callers whether a start is waiting for FimParalelo or Cancela.
        /// </summary>
        public bool fAtivo 
        { get { return(fativo); } }

		/// <summary>
		/// Marks the cursor cell as a branch start. NULL, IPAR and PPAR cells only flag the start,
		/// with NULL and PPAR also getting a PAR2 or PAR3 mark, and leave fativo true. Contacts and
		/// outputs set both ends and call FimParalelo right away with endr -1, moving the cursor.
		/// Listed opcodes that cannot start a branch leave the state untouched, and anything
		/// unexpected throws.
		/// </summary>
		public void IniParalelo(Cursor crs)
		{
            // A second call while a start is pending is ignored, so the first marked start stays
            // in posini.
            if (fativo) return;

			// Both ends begin at the cursor; for contacts and outputs posini is rewritten below,
			// and FimParalelo takes the other end from the moved cursor.
			posini = crs.PosLin;
			posfim = crs.PosLin;

			ObjInstr instr = (ObjInstr)linlad.GetInstr(crs.PosLin);

			switch(instr.OpCode)
			{
				// An empty cell: the instruction next to it decides whether a branch may start
				// here and which mark it gets.
				case TOpCode.NULL:
				{
                    // A line of one cell has nothing a branch could wrap.
                    if (linlad.Count == 1) return;

					// Cursor on the last cell: there is no next instruction, so the previous one
					// decides. FPAR, CTT and OUT allow a PAR2 start, and the listed block
					// instructions refuse silently.
					if(crs.PosLin >= linlad.Count-1)
					{
						ObjInstr instrant = (ObjInstr)linlad.GetInstr(crs.PosLin-1);
						switch(instrant.OpCode)
						{
							case TOpCode.FPAR:
							case TOpCode.CTT:
							case TOpCode.OUT:
                            {
                                Opc_NULL novo = (Opc_NULL)instr;
								novo.SETParalelo(TTipoNull.PAR2);
                                fativo = true;
                                break;
							}

                            case TOpCode.TMRCTD:
                            case TOpCode.SEL:
                            case TOpCode.INA:
                            case TOpCode.JMPCALL:
                            case TOpCode.MOVKW:
                            case TOpCode.MOVKB:
                            case TOpCode.MOV:
                            case TOpCode.MUL:
                            case TOpCode.BCDHEX:
                            case TOpCode.HEXBCD:
                                return;

							default:
								throw new Exception("INSTR ANTES NULL(FIM-LINHA)?...");
						}

                        break;
					}

                    // Otherwise the following instruction decides: most allow a PAR2 start, MUL
                    // asks for PAR3, and SEL and INA refuse.
                    ObjInstr instrprox = (ObjInstr)linlad.GetInstr(crs.PosLin+1);
                    switch(instrprox.OpCode)
                    {
                        case TOpCode.NULL:
                        case TOpCode.IPAR:
                        case TOpCode.FPAR:
                        case TOpCode.PPAR:
                        case TOpCode.OUT:
                        case TOpCode.CTT:
                        case TOpCode.TMRCTD:
                        case TOpCode.JMPCALL:
                        case TOpCode.MOVKW:
                        case TOpCode.MOVKB:
                        case TOpCode.MOV:
                        case TOpCode.BCDHEX:
                        case TOpCode.HEXBCD:
                        {
                            Opc_NULL novo = (Opc_NULL)instr;
                            novo.SETParalelo(TTipoNull.PAR2);
                            fativo = true;
                            break;
                        }

                        // MUL is the one follower in this switch that gives the start a PAR3 mark
                        // instead of PAR2.
                        case TOpCode.MUL:
                        {
                            Opc_NULL novo = (Opc_NULL)instr;
                            novo.SETParalelo(TTipoNull.PAR3);
                            fativo = true;
                            break;
                        }

                        case TOpCode.SEL:
                        case TOpCode.INA:
                            return;

                        default:
                            throw new Exception("INSTR APOS NULL?...");
                    }
                    break;
				}
				
				// A contact is closed at once: each handled type sets posini, moves the cursor to
				// the far end and calls FimParalelo with endr -1, without setting fativo.
				case TOpCode.CTT:
				{
                    Opc_CTT novoctt = (Opc_CTT)instr;
					switch(novoctt.Tipo)
					{
						case TTipoCTT.LDC:
						{
							// posini still equals the cursor here; beyond cell 1 the instruction
							// two cells back decides how far the branch reaches.
							if(posini > 1)
							{
								// The cell two back is read; the cell just before the contact is
								// the one that becomes posini in the NULL case.
								ObjInstr instrant = (ObjInstr)linlad.GetInstr(crs.PosLin-2);
								switch(instrant.OpCode)
								{
									case TOpCode.NULL:
                                    {
                                        // Example: an LDC at cursor 6 with a NULL at 4 gives
                                        // posini 5 and cursor 7, so FimParalelo wraps cells 5 to 7
                                        // around the contact.
                                        posini = crs.PosLin-1;
                                        crs.PosLin++;
                                        FimParalelo(crs,-1);
                                        break;
                                    }

									// The contact is the first instruction after an IPAR or PPAR;
									// the cell two past it decides whether to wrap just the
									// contact or the whole inner parallel.
									case TOpCode.IPAR:
									case TOpCode.PPAR:
									{
										ObjInstr instrprox = (ObjInstr)linlad.GetInstr(crs.PosLin+2);
										switch(instrprox.OpCode)
										{
											case TOpCode.CTT:
											{
                                                Opc_CTT ctt = (Opc_CTT)instrprox;
												// Only an ANDC follower is accepted; the branch then
												// spans just this contact as in the NULL case, and
												// FimParalelo runs after the switch.
												if(ctt.Tipo == TTipoCTT.ANDC) 
												{
                                                    posini = crs.PosLin-1;
                                                    crs.PosLin++;
                                                    break;
												}
												
												throw new Exception("INSTR APOS(LDC/ORC) ??...");
											}

											case TOpCode.IPAR:
                                            {
                                                posini = crs.PosLin-1;
                                                crs.PosLin++;
                                                break;
                                            }

											// Another branch point follows, so the new branch
											// starts at the IPAR or PPAR before the contact and
											// the cursor jumps to that parallel's FPAR, wrapping
											// the whole inner parallel.
											case TOpCode.PPAR:
											{
                                                posini = crs.PosLin-2;
                                                // instrant can be IPAR or PPAR here; both hold the
                                                // FPAR position.
                                                if (instrant.OpCode == TOpCode.PPAR)
                                                    crs.PosLin = ((Opc_PPAR)instrant).PosFPAR;
                                                else
                                                {
                                                    Opc_IPAR ipar = (Opc_IPAR)instrant;
                                                    crs.PosLin = ipar.PosFPAR;
                                                }
                                                break;
                                            }

											default:
												throw new Exception("INSTR APOS ??...");
										}

                                        // Reached from the ANDC, IPAR and PPAR followers; every
                                        // other follower has already thrown.
                                        FimParalelo(crs,-1);
                                        break;
									}

									default:
										throw new Exception("INSTR ANTES XLDC?...");
								}
							}
                            else
                            {
                                // Cursor at 0 or 1: there is no cell two back to inspect, so the
                                // contact is wrapped directly.
                                posini = crs.PosLin-1;
                                crs.PosLin++;
                                FimParalelo(crs,-1);
                            }

                            break;
						}

						case TTipoCTT.ANDC:
						{
                            // Same wrap as an LDC after a NULL: from the cell before the contact
                            // to the cell after it.
                            posini = crs.PosLin-1;
                            crs.PosLin++;
                            FimParalelo(crs,-1);
                            break;
						}

						// An ORC contact sits two cells after its PPAR; the new branch starts at
						// that PPAR, which gets a PAR2 mark, and ends at the parallel's FPAR.
						// Example: an ORC at 15 gives a PPAR at 13, posini 13, and the cursor
						// moved to that PPAR's PosFPAR.
						case TTipoCTT.ORC:
						{
                            crs.PosLin-=2;
							int pini = crs.PosLin;
							Opc_PPAR novo = (Opc_PPAR)linlad.GetInstr(pini);
                            novo.SETParalelo(TTipoNull.PAR2);
                            posini = pini;
                            crs.PosLin = novo.PosFPAR;
                            FimParalelo(crs,-1);
                            break;
						}
					}

					break;
				}

                // An output is wrapped like an ANDC contact: from the cell before it to the cell
                // after it.
                case TOpCode.OUT:
                {
                    posini = crs.PosLin-1;
                    crs.PosLin++;
                    FimParalelo(crs,-1);
                    break;
                }
				
				// An existing IPAR is used as the start without a mark; FimParalelo later adds the
				// new branch to that parallel.
				case TOpCode.IPAR:
				{
                    fativo = true;
					break;
				}

				// An existing branch point is marked PAR2; FimParalelo later gives it a following
				// branch.
				case TOpCode.PPAR:
				{
					Opc_PPAR novo = (Opc_PPAR)instr;
					novo.SETParalelo(TTipoNull.PAR2);
                    fativo = true;
					break;
				}

				// These cells cannot start a branch; the call changes nothing, and fativo stays
				// false because the guard above returned when it was true.
				case TOpCode.FPAR:
				case TOpCode.JMPCALL:
				case TOpCode.MOVKW:
				case TOpCode.MOVKB:
				case TOpCode.MOV:
				case TOpCode.MUL:
                case TOpCode.BCDHEX:
                case TOpCode.HEXBCD:
                    break;

                default:
                    throw new Exception("INSTR INI PAR?...");
			}
		}

		/// <summary>
		/// Repairs the stored cross-indices after InsertInstr or RemoveInstr moved cells by
		/// numinstr (2, 4, 8, or -2 in this class). Every call here runs after the cells have
		/// moved, so t and the indices read through GetInstr are new positions, while the fields
		/// still hold old ones. Each marker visited shifts its own forward links and the back-links
		/// of the cells they name. fInsere flags an object already adjusted in this walk so a link
		/// is not shifted twice, and reaching an FPAR clears the flags of its IPAR and branch
		/// chain.
		/// </summary>
		public void AcertaIndices(int pos_ini, int pos_fim, int numinstr)
		{
			ObjInstr instr;
			Opc_PPAR novo;
            Opc_IPAR ipar;
            Opc_FPAR fpar;
			int pind,plin,pfpar,ppai;

            // pos_fim is exclusive; cells outside the range are only updated through links from
            // cells inside it.
            for (int t = pos_ini; t < pos_fim; t++)
            {
                instr = (ObjInstr)linlad.GetInstr(t);
                switch (instr.OpCode)
                {
                    // Its PPAR and FPAR lie after it and are reached at their shifted indices,
                    // where their PosIPAR back-links are moved; the flag tells later PPAR and FPAR
                    // visits that this IPAR is done.
                    case TOpCode.IPAR:
                    {
                        ipar = (Opc_IPAR)instr;
                        ipar.fInsere = true;
                        ipar.PosPPAR += (short)numinstr;
                        plin = ipar.PosPPAR;
                        novo = (Opc_PPAR)linlad.GetInstr(plin);
                        novo.PosIPAR += (short)numinstr;

                        ipar.PosFPAR += (short)numinstr;
                        pfpar = ipar.PosFPAR;
                        fpar = (Opc_FPAR)linlad.GetInstr(pfpar);
                        fpar.PosIPAR += (short)numinstr;
                        break;
                    }

                    // A moved branch point: its IPAR's link is shifted only if that IPAR has not
                    // been flagged by an earlier visit in this walk.
                    case TOpCode.PPAR:
                    {
                        novo = (Opc_PPAR)instr;
                        novo.fInsere = true;
                        pind = novo.PosIPAR;
                        if (pind >= 0)
                        {
                            ipar = (Opc_IPAR)linlad.GetInstr(pind);
                            if (!ipar.fInsere)
                            {
                                ipar.PosPPAR += (short)numinstr;
                            }
                        }

                        novo.PosFPAR += (short)numinstr;
                        pfpar = novo.PosFPAR;
                        fpar = (Opc_FPAR)linlad.GetInstr(pfpar);
                        // The FPAR's PosPPAR is shifted only when it names this PPAR's old index,
                        // t - numinstr; for example, with numinstr 4 a PPAR now at 17 matches a
                        // stored 13.
                        if (!fpar.fInsere && fpar.PosPPAR == (t - numinstr))
                        {
                            fpar.PosPPAR += (short)numinstr;
                            fpar.fInsere = true;
                        }

                        // Forward link to the next branch point: it is shifted, and the next
                        // PPAR's PosPPAI back-link is moved with it.
                        pind = novo.PosPPAR;
                        if (pind >= 0)
                        {
                            pind += numinstr;
                            novo.PosPPAR = (short)pind;
                            Opc_PPAR novo_nxt = (Opc_PPAR)linlad.GetInstr(pind);
                            novo_nxt.PosPPAI += (short)numinstr;
                        }

                        // Previous branch point: if it is not flagged it was not visited here, so
                        // its PosPPAR link to this moved cell is shifted.
                        ppai = novo.PosPPAI;
                        if (ppai >= 0)
                        {
                            Opc_PPAR novo_ant = (Opc_PPAR)linlad.GetInstr(ppai);
                            if (!novo_ant.fInsere)
                            {
                                novo_ant.PosPPAR += (short)numinstr;
                            }
                        }
                        break;
                    }

                    // An FPAR closes its parallel for this walk: its IPAR and each PPAR in its
                    // chain either get PosFPAR shifted or, if already flagged, have the flag
                    // cleared so a later walk starts clean.
                    case TOpCode.FPAR:
                    {
                        fpar = (Opc_FPAR)instr;
                        fpar.fInsere = false;
                        pind = fpar.PosIPAR;
                        ipar = (Opc_IPAR)linlad.GetInstr(pind);
                        if (!ipar.fInsere) ipar.PosFPAR += (short)numinstr; else ipar.fInsere = false;

                        pind = fpar.PosPPAR;
                        novo = (Opc_PPAR)linlad.GetInstr(pind);
                        if (!novo.fInsere) novo.PosFPAR += (short)numinstr; else novo.fInsere = false;

                        // Follows the PosPPAR chain until a negative index ends it.
                        pind = novo.PosPPAR;
                        if (pind >= 0)
                        {
                            do
                            {
                                novo = (Opc_PPAR)linlad.GetInstr(pind);
                                if (!novo.fInsere) novo.PosFPAR += (short)numinstr; else novo.fInsere = false;

                                pind = novo.PosPPAR;
                            }
                            while (pind >= 0);
                        }
                        break;
                    }
                }
            }

            return;
		}

        /// <summary>
        /// Checks that a range holds as many IPAR as FPAR cells, so a new branch does not cut
        /// through a nested parallel; pfim is exclusive. Example: a range holding one IPAR and its
        /// FPAR counts 1 and 1 and passes, while holding only the IPAR counts 1 and 0 and fails.
        /// </summary>
        private bool VerifParInternos(int pini, int pfim)
        {
              int iproft = 0;
              int idesct = 0;
              int y = pini;

              ObjInstr instr = (ObjInstr)linlad.GetInstr(pini);
              // An IPAR at pini is the start itself and is left out of the count.
              if (instr.OpCode == TOpCode.IPAR) y++;
              while(y < pfim)
              {
                  instr = (ObjInstr)linlad.GetInstr(y);
                  switch(instr.OpCode)
                  {
                      case TOpCode.IPAR: 
                             iproft++; 
                             break;
                      case TOpCode.FPAR: 
                             idesct++;
                             break;
                  }
                  y++;
              }   

              return((iproft != idesct) ? false : true);
            }
        /// <summary>
        /// Finishes the pending branch at the cursor. It orders the two ends and rejects ranges
        /// that cut a nested parallel. In three passes it then checks and trims the end cells,
        /// chooses the joining instruction ac2 (an ORC contact, or an NTERM OUT or contact carrying
        /// endr), and inserts marker cells according to the start cell. A NULL start builds a new
        /// eight-cell parallel, while an IPAR or PPAR start adds a four-cell branch. Several
        /// combinations return without inserting, leaving fativo as it was; on success the cursor
        /// lands on ac2.
        /// </summary>
        public void FimParalelo(Cursor crs, int endr)
		{
            // Start and end on one cell: there is nothing to wrap, and the pending start is kept.
            if (crs.PosLin == posini) return;

            bool invert;

			// A branch drawn right to left is swapped so posini < posfim; invert remembers this
			// for the final mark reset.
			if(crs.PosLin < posini)
			{
                posfim = posini;
				posini = crs.PosLin;
                invert = true;
            }
            else  
            {
                posfim = crs.PosLin;
                invert = false;
            }

            // An unbalanced range returns with the start still pending.
            if (!VerifParInternos(posini,posfim)) return;

            ObjInstr instbase = (ObjInstr)linlad.GetInstr(posini);
            ObjInstr instfim = (ObjInstr)linlad.GetInstr(posfim);
            // Created now; only the IPAR and PPAR start cases below fill it in and insert it.
            Opc_PPAR p = new Opc_PPAR();

			// A CTT or OUT end moves one cell right, so the branch closes on the cell after that
			// instruction.
			switch(instfim.OpCode)
			{
				case TOpCode.CTT:
					posfim++;
					instfim = (ObjInstr)linlad.GetInstr(posfim);
					break;

				case TOpCode.OUT:
					posfim++;
					instfim = (ObjInstr)linlad.GetInstr(posfim);
					break;
			}

			switch(instfim.OpCode)
			{
				// End on an empty cell: its PAR mark is cleared, and the cell after it decides
				// whether posini must step off an existing IPAR or PPAR, or back onto a PPAR.
				case TOpCode.NULL:
				{
                    Opc_NULL t1 = (Opc_NULL)instfim;
                    t1.RESParalelo();

					// When the end is the last cell, nothing follows and no further checks run.
					if(posfim < linlad.Count-1)
  				    {
                        ObjInstr instproxnull = (ObjInstr)linlad.GetInstr(posfim+1);
	                    switch(instproxnull.OpCode)
     	                {
                            case TOpCode.NULL:
                            {
                                Opc_NULL instnull = (Opc_NULL)instproxnull;
                                if (instnull.Tipo == TTipoNull.NINILIN) throw new Exception("INSTR NULL !INILIN...");
                                break;
                            }

                            case TOpCode.CTT:
	                         {
                                Opc_CTT ctt = (Opc_CTT)instproxnull;
                                // Only ANDC may follow; an IPAR or PPAR start then steps one cell
                                // right, and a PPAR start also loses its mark, so the new branch
                                // starts on the cell after it.
                                if(ctt.Tipo == TTipoCTT.ANDC) 
                                {
     	                          switch(instbase.OpCode)
     	                          {
         	                           case TOpCode.PPAR:
				                        {
                                            Opc_PPAR t = (Opc_PPAR)instbase;
                                            t.RESParalelo();
                                            posini++;
                                          }
						                  break;

                                       case TOpCode.IPAR:
                                            posini++;
                                            break;

                                       case TOpCode.NULL:
                                            break;

                                       default:
                                            throw new Exception("INSTR INI PAR?...");
                                    }
                                }
                                else throw new Exception("INSTR APOS FIM PARALELO(LDC/ORC)?...");

                                break;
                             }

	                        // An OUT after the end: a PPAR start loses its mark and posini steps
	                        // right; only NULL or PPAR starts are accepted.
	                        case TOpCode.OUT:
			                 {
                               switch(instbase.OpCode)
     	                       {
	                                case TOpCode.PPAR:
				                     {
                                       Opc_PPAR t = (Opc_PPAR)instbase;
                                       t.RESParalelo();
                                       posini++;
                                       break;
                                     }

                                   case TOpCode.NULL:
                                       break;

                                   default:
                                       throw new Exception("INSTR INICIO PARALELO?...");
                               }
                               break;
                             }

                             case TOpCode.IPAR:
			                 {
                               switch(instbase.OpCode)
     	                       {
	                                case TOpCode.PPAR:
				                     {
                                       Opc_PPAR t = (Opc_PPAR)instbase;
                                       t.RESParalelo();
                                       posini++;
                                       break;
                                     }

                                   case TOpCode.IPAR:
                                       posini++;
                                       break;

                                   case TOpCode.NULL:
                                       break;

                                   default:
                                       throw new Exception("INSTR INI PAR?...");
                               }

                               break;
                             }

                             case TOpCode.PPAR:
			                 {
                                break;
                             }

                             // The end sits before an FPAR; the instruction two cells before that
                             // parallel's PPAR is checked. Example: PosPPAR 13 reads cell 11.
                             case TOpCode.FPAR:
                             {
                                Opc_FPAR fpar = (Opc_FPAR)instproxnull;
                                ObjInstr instfim2 = (ObjInstr)linlad.GetInstr(fpar.PosPPAR-2);
                                switch(instfim2.OpCode)
                                {
  		                            case TOpCode.FPAR:
                                        break;

                                    case TOpCode.CTT:
                                         break;
                                         
                                    // Here the cell before the end decides. After a CTT or NULL, a
                                    // PPAR start steps right. After an OUT the start must be NULL;
                                    // if a PPAR precedes it, the mark moves from the NULL to that
                                    // PPAR (PARFIM) and posini steps back onto it. The OUT path
                                    // also moves posfim one cell right.
                                    case TOpCode.OUT:
                                         ObjInstr ooutant = (ObjInstr)linlad.GetInstr(posfim-1);
							             switch(ooutant.OpCode)
                                         {
						 		             case TOpCode.CTT: 
											 case TOpCode.NULL: 
                                                switch(instbase.OpCode)
                                                {
                                                    case TOpCode.NULL:
                                                         break;

                                                    case TOpCode.PPAR:
                                                         posini++;
                                                         break;

                                                    default:
											             throw new Exception("INSTR INI PAR(FIMPAR=NULL/CTT)?...");
                                                }
                                 
							                     break;

						 		             case TOpCode.OUT:
                                                 switch(instbase.OpCode)
                                                 {
                                                    case TOpCode.NULL:
                                                    {
                                                      ObjInstr oiant = (ObjInstr)linlad.GetInstr(posini-1);
							                          switch(oiant.OpCode)
                                                      {
                                                          case TOpCode.CTT:
                                                          case TOpCode.IPAR:
                                                               break;

                                                          case TOpCode.PPAR:
                                                          {
                                                            Opc_NULL t = (Opc_NULL)instbase;
                                                            t.RESParalelo();
                                                            Opc_PPAR novo = (Opc_PPAR)oiant;
                                                            novo.SETParalelo(TTipoNull.PARFIM);
                                                            posini--;
                                                            break;
                                                          }

                                                          case TOpCode.FPAR:
                                                               break;

                                                          default:
                                                               throw new Exception("INSTR ANTES INI PAR(FIMPAR=OUT)?...");
                                                      }

                                                      break; 
                                             	    }

                                                    default: throw new Exception("INSTR INI PAR(FIMPAR=OUT)?...");
                                                }

                                                posfim++;
                                                break;
							             }
                                       
                                       break;

                                case TOpCode.JMPCALL:
                                case TOpCode.MOV:
                                case TOpCode.MOVKW:
                                case TOpCode.MOVKB:
                                case TOpCode.MUL:
                                case TOpCode.BCDHEX:
                                case TOpCode.HEXBCD:
                                     break;

                                     default:
        	                             throw new Exception("INSTR ANTES FPAR??...");

                              }

                              break;
                              }

                              // Block instructions after the end need no change.
                              case TOpCode.TMRCTD:
                              case TOpCode.OUTA:
                              case TOpCode.JMPCALL:
                              case TOpCode.MOVKW:
                              case TOpCode.MOVKB:
                              case TOpCode.MOV:
                              case TOpCode.MUL:
                              case TOpCode.BCDHEX:
                              case TOpCode.HEXBCD:
                              {
                                  break;
                              }

                              default:
        	                        throw new Exception("INSTR APOS FIM PARALELO?...");

                        }
       	            }
                    break;
                 }

             // An FPAR or a listed block instruction at the end passes unchanged; any other end
             // cell throws.
             case TOpCode.FPAR:
             case TOpCode.JMPCALL:
             case TOpCode.MOV:
             case TOpCode.MOVKW:
             case TOpCode.MOVKB:
             case TOpCode.MUL:
                  break;

             default:
               throw new Exception("INSTR FIM PARALELO?...");
			}

            // Working values: del1, del2 and pfim become insertion indices, np1 and finant are
            // passed to a new FPAR, np2 counts the inserted cells, and pai_fim is added to nPSP of
            // an existing IPAR or PPAR start.
            int del1 = posini;
            int del2 = posfim;
            int pfim = posfim;
            int np1 = 0;
            int np2 = 0;
            int pai_fim = 0;
            int finant = 0;
            int posant, posprox, auxfin1, auxfin2;
            ObjInstr ac2;

            // Instruction before the start, read when ac2 is chosen for an ORC end; at posini 0
            // there is no earlier cell and a freshly built ObjInstr is kept.
            ObjInstr instini = new ObjInstr();
            if (posini > 0)
            {
                int y = posini-1;
                instini = (ObjInstr)linlad.GetInstr(y);
            }

            // Instruction after the start, taken after the first pass may have moved posini; with
            // a NULL start it decides below whether the branch may be built.
            int x = posini + 1;

            ObjInstr instproxini = (ObjInstr)linlad.GetInstr(x);
            
            ObjInstr instfimpar = (ObjInstr)linlad.GetInstr(posfim);

			// posant and posprox are the instruction cells just before and after the end: one cell
			// away for a NULL end, two for a CTT or FPAR end. Block instructions at the end stop
			// here without inserting.
			switch(instfimpar.OpCode)
			{
				case TOpCode.NULL:
                {
                    posant = posfim-1;
                    posprox = posfim+1;
                    break;
                }

				case TOpCode.CTT:
				{
                    Opc_CTT fpatual = (Opc_CTT)instfimpar;
					switch(fpatual.Tipo)
					{
							case TTipoCTT.LDC:
							case TTipoCTT.ANDC:
							{
								posant = posfim-2;
                                posprox = posfim+2;
								break;
							}

							default:
								throw new Exception("INSTR ANTES POSFIM(ORC)??...");
					}

					break;
				}

				case TOpCode.FPAR:
				{
					posant = posfim-2;
					posprox = posfim+2;
					break;
				}

                case TOpCode.JMPCALL:
                case TOpCode.MOVKW:
                case TOpCode.MOVKB:
                case TOpCode.MOV:
                case TOpCode.MUL:
                case TOpCode.BCDHEX:
                case TOpCode.HEXBCD:
                    return;

				default:
                    throw new Exception("INSTR ANTES POSFIM??...");

            }

            // The instruction before the end picks ac2. It is an ORC contact with address endr in
            // most cases, an NTERM OUT after an OUT, and an NTERM contact when the end is an FPAR
            // whose cell two before its PPAR is an output or a block instruction.
            ObjInstr instposfim = (ObjInstr)linlad.GetInstr(posant);

			switch(instposfim.OpCode)
			{
				case TOpCode.NULL:
                {
                    ac2 = new Opc_CTT(TTipoCTT.ORC,(short)endr);
                    break;
                }

                case TOpCode.OUT:
                {
                    // With an OUT before the end and posini > 0, pai_fim becomes 1 and is later
                    // added to nPSP of an IPAR or PPAR start.
                    if (posini > 0) pai_fim = 1;
                    ac2 = new Opc_OUT(TTipoOUT.NTERM,(short)endr);
                    break;
                }

				case TOpCode.CTT:
				{
					Opc_CTT ctt = (Opc_CTT)instposfim;
					switch(ctt.Tipo)
					{
						case TTipoCTT.LDC:
						case TTipoCTT.ANDC:
						{
							switch(instfimpar.OpCode)
							{
								case TOpCode.NULL:
									ac2 = new Opc_CTT(TTipoCTT.ORC,(short)endr);
									break;

								case TOpCode.CTT:
								{
									ctt = (Opc_CTT)instfimpar;
									switch(ctt.Tipo)
									{
									case TTipoCTT.LDC:
									case TTipoCTT.ANDC:
										ac2 = new Opc_CTT(TTipoCTT.ORC,(short)endr);
										break;

									default:
										throw new Exception("INSTR FIM(ORC)??...");
									}
									break;
								}

								case TOpCode.FPAR:
								{
									Opc_FPAR fpar = (Opc_FPAR)instfimpar;
									ObjInstr instfim2 = (ObjInstr)linlad.GetInstr(fpar.PosPPAR-2);
									switch(instfim2.OpCode)
									{
										case TOpCode.CTT:  
											ac2 = new Opc_CTT(TTipoCTT.ORC,(short)endr);
                                            break;

                                        case TOpCode.OUT:
			                            case TOpCode.JMPCALL:
                                        case TOpCode.MOVKW:
                                        case TOpCode.MOVKB:
                                        case TOpCode.MOV:
                                        case TOpCode.MUL:
                                        case TOpCode.BCDHEX:
                                        case TOpCode.HEXBCD:
											ac2 = new Opc_CTT(TTipoCTT.NTERM,(short)endr);
											break;

                                        default:
                                            throw new Exception("INSTR ANTES FPAR??...");
									}
									break;
								}

								default:
									throw new Exception("INSTR FIM??...");
							}
							break;
						}

						// The end follows an ORC contact, so the cell before the start decides.
						// When it is a PPAR, IncrORP is called on it and this ORC contact is
						// turned into an LDC before a new ORC ac2 is made.
						case TTipoCTT.ORC:
						{
			                switch(instini.OpCode)
                            {
                                case TOpCode.NULL:
                                    ac2 = new Opc_CTT(TTipoCTT.ORC,(short)endr);
                                    break;

                                case TOpCode.CTT:
                                    ac2 = new Opc_CTT(TTipoCTT.ORC,(short)endr);
                                    break;

                                case TOpCode.IPAR:
                                     ac2 = new Opc_CTT(TTipoCTT.ORC,(short)endr);
                                     break;

                                case TOpCode.PPAR:
                                     Opc_PPAR novo = (Opc_PPAR)instini;
                                     novo.IncrORP(linlad);
                                     ctt.Tipo = TTipoCTT.LDC;
                                     ac2 = new Opc_CTT(TTipoCTT.ORC,(short)endr);
                                     break;

                                case TOpCode.FPAR:
                                     ac2 = new Opc_CTT(TTipoCTT.ORC,(short)endr);
                                     break;

                                default:
                                     throw new Exception("INSTR ANTES INI??...");
			                 }
			                 break;
						}

						default:
							throw new Exception("INSTR ANTES ANTES FIM(CTT)??...");
					}

					break;
				}

                case TOpCode.FPAR:
                {
					ac2 = new Opc_CTT(TTipoCTT.ORC,(short)endr);
                    break;
                }

                // Block instructions before the end stop here without inserting.
                case TOpCode.OUTA:
                case TOpCode.JMPCALL:
                case TOpCode.MOV:
                case TOpCode.MOVKW:
                case TOpCode.MOVKB:
                case TOpCode.MUL:
                case TOpCode.BCDHEX:
                case TOpCode.HEXBCD:
                     return;

                default:
                    throw new Exception("INSTR ANTES FIM??...");

            }

            // Re-read because posini may have moved in the first pass.
            instbase = (ObjInstr)linlad.GetInstr(posini);
			switch(instbase.OpCode)
			{
                // A plain start cell: a whole new parallel is built, eight cells in all (np2 = 8).
                case TOpCode.NULL:
                {
                    np2 = 8;
    				// The instruction after the start must open a branch (IPAR, OUT or a contact);
    				// an FPAR or a block instruction stops here.
    				switch(instproxini.OpCode)
		    		{
                            case TOpCode.IPAR:
                            case TOpCode.OUT: 
                                 break;

                            case TOpCode.FPAR:
                            case TOpCode.TMRCTD: 
                            case TOpCode.JMPCALL:
                            case TOpCode.MOVKW:
                            case TOpCode.MOVKB:
                            case TOpCode.MOV:
                            case TOpCode.MUL:
                            case TOpCode.BCDHEX:
                            case TOpCode.HEXBCD:
                                 return;

                            case TOpCode.CTT:
                            {
                                Opc_CTT ctt2 = (Opc_CTT)instproxini;
                                switch(ctt2.Tipo)
                                {
                                    // A first ANDC contact becomes an LDC when a contact also sits
                                    // before the end, and np1 counts that change for the FPAR.
                                    case TTipoCTT.ANDC:
                                    {
                                        ObjInstr instantpos = (ObjInstr)linlad.GetInstr(posant);
                                        switch(instantpos.OpCode)
                                        {
                                            case TOpCode.OUT:
                                            case TOpCode.JMPCALL:
                                            case TOpCode.MOV:
                                            case TOpCode.MOVKW:
                                            case TOpCode.MOVKB:
                                            case TOpCode.MUL:
                                            case TOpCode.BCDHEX:
                                            case TOpCode.HEXBCD:
                                                 break;

                                            case TOpCode.CTT:
                                            {
                                                 ctt2.Tipo = TTipoCTT.LDC;
                                                 np1++;
                                                 break;
                                            }

                                            default:
                                                throw new Exception("INSTR ANTES POSFIM ??...");
                                        }

                                        break;
                                    }


                                    case TTipoCTT.LDC:
                                    case TTipoCTT.ORC:
                                         break;
                                    
                                }

                                break;
                            }

                            default:
                                  throw new Exception("INSTR APOS INI??...");
                    }

                    // Insertion points for the new parallel. Example: posini 4 and posfim 10 give
                    // del1 5, del2 13 and pfim 17. After the inserts the line holds IPAR 5, NULL
                    // 6, old cells 5..10 at 7..12, PPAR 13, NULL 14, ac2 15, NULL 16, FPAR 17 and
                    // NULL 18, and everything after old cell 10 moves by 8.
                    del1++;
                    del2 += 3;
                    pfim += 7;

                    // The IPAR, PPAR and FPAR are given the indices they hold once all eight cells
                    // are in place, so the inserts must keep this order.
                    linlad.InsertInstr(new Opc_IPAR((short)del2, (short)pfim, (short)pai_fim), del1);
                    linlad.InsertInstr(new Opc_NULL(), del1+1);
                    linlad.InsertInstr(new Opc_PPAR((short)del1, (short)pfim, -1, -1, 0), del2);
                    linlad.InsertInstr(new Opc_NULL(), del2+1);
                    linlad.InsertInstr(ac2, del2+2);
                    linlad.InsertInstr(new Opc_NULL(), pfim-1);
                    linlad.InsertInstr(new Opc_FPAR((short)del1, (short)del2, (short)np1, (short)finant), pfim);
                    linlad.InsertInstr(new Opc_NULL(), pfim+1);

                    // Cells 6 to 12 in the example, the old branch contents, moved by 2 and have
                    // their indices repaired here; cells after the FPAR are repaired by np2 at the
                    // end.
                    AcertaIndices(del1+1, pfim-4, 2);

                    // auxfin1 is ac2's cell, where the cursor goes; auxfin2 is where the np2
                    // repair starts.
                    auxfin1 = del2+2;
                    auxfin2 = pfim+1;
                    break;
                }

                // Start on an existing IPAR: the new branch is inserted just before its first PPAR
                // and becomes the new first branch point, four cells in all.
                case TOpCode.IPAR:
                {
                    np2 = 4;
                    Opc_IPAR novoipar = (Opc_IPAR)instbase;
                    if (pai_fim > 0) novoipar.nPSP += (short)pai_fim; 

                    del1 = posini;
                    // del2 is the first branch point and pfim the FPAR, both read from the IPAR
                    // before any insert.
                    del2 = novoipar.PosPPAR;
                    pfim = novoipar.PosFPAR;

                    finant = del2;

                    // The old first PPAR is no longer first: it drops its IPAR link, and its
                    // PosPPAI is set to del2, the index p will occupy.
                    Opc_PPAR novo = (Opc_PPAR)linlad.GetInstr(novoipar.PosPPAR);
                    novo.PosPPAI = (short)del2;
                    novo.PosIPAR = -1;

                    Opc_FPAR fpar = (Opc_FPAR)linlad.GetInstr(novoipar.PosFPAR);
                    // With the flag set, the later repair walk leaves this FPAR's PosPPAR pointing
                    // at del2, which p now occupies, until the walk reaches the FPAR and clears
                    // the flag.
                    fpar.fInsere = true;

                    p.PosIPAR = (short)del1;
                    p.PosPPAR = (short)del2;
                    p.PosPPAI = -1;
                    p.PosFPAR = (short)pfim;
                    p.nPSP = 0;
                    p.SETParalelo(TTipoNull.PARFIM);

                    // Example: a first PPAR at 13 gives NULL 12, p 13, NULL 14 and ac2 15, while
                    // the old cell 12 and the old PPAR move to 16 and 17; the IPAR's PosPPAR of 13
                    // now names p.
                    linlad.InsertInstr(new Opc_NULL(), finant-1);
                    linlad.InsertInstr(p, finant);
                    linlad.InsertInstr(new Opc_NULL(), finant+1);
                    linlad.InsertInstr(ac2, finant+2);

                    // The cursor goes to ac2; the repair walk starts at del2+1, after p.
                    auxfin1 = del2+2;
                    auxfin2 = del2+1;
                    break;
                }

                // Start on an existing branch point: a new branch point p follows it, four cells
                // in all, inserted at the end of the range or where the next branch point now
                // sits.
                case TOpCode.PPAR:
                {
                    np2 = 4;

					// The cell after the end is checked; an FPAR there moves posfim one cell
					// right.
					if(posprox < linlad.Count)
					{
                        ObjInstr instfpos = (ObjInstr)linlad.GetInstr(posprox);
						switch(instfpos.OpCode)
						{
							case TOpCode.NULL:
                            {
                                Opc_NULL instnnull = (Opc_NULL)instfpos;
                                if (instnnull.Tipo == TTipoNull.NINILIN) throw new Exception("INSTR NULL APOS FIM !INILIN...");
                                break;
                            }

							case TOpCode.CTT:
							case TOpCode.IPAR:
							case TOpCode.PPAR:
                                 break;

							case TOpCode.FPAR:
							{
								posfim++;
								break;
							}

							case TOpCode.OUT:
							case TOpCode.TMRCTD:
							case TOpCode.JMPCALL:
							case TOpCode.MOVKW:
							case TOpCode.MOVKB:
							case TOpCode.MOV:
							case TOpCode.MUL:
							case TOpCode.BCDHEX:
							case TOpCode.HEXBCD:
                                 break;

                            default:
							    throw new Exception("INSTR APOS FIM??...");
						}
					}

					Opc_PPAR ppar = (Opc_PPAR)instbase;

                    if (pai_fim > 0) ppar.nPSP += (short)pai_fim; 

                    p.PosIPAR = -1;
                    p.PosPPAI = (short)posini;
                    p.nPSP = 0;

					// A base with no following branch point (PosPPAR 0 or less) links to p, which
					// will sit at posfim; p takes the base's FPAR and becomes the last branch.
					if(ppar.PosPPAR <= 0)
					{
						ppar.PosPPAR = (short)posfim;
                        p.PosPPAR = -1;
						p.PosFPAR = ppar.PosFPAR;

                        auxfin1 = posfim;
                        auxfin2 = auxfin1+1;
					}

					else
					{
                        // Otherwise p goes at the old index of the next branch point, so the
                        // base's PosPPAR already names p, and p links on to that next point at its
                        // index plus np2. The base is flagged so the repair walk leaves its links
                        // alone and clears the flag at the FPAR.
                        ppar.fInsere = true;
						ppar.PosFPAR += (short)np2;
						p.PosPPAR = (short)(ppar.PosPPAR+np2);
						p.PosFPAR = ppar.PosFPAR;
						p.fInsere = true;
						p.SETParalelo(TTipoNull.PARFIM);
                        auxfin1 = ppar.PosPPAR;
                        auxfin2 = auxfin1+1;
							
						Opc_PPAR novo = (Opc_PPAR)linlad.GetInstr(ppar.PosPPAR);
						novo.PosPPAI += (short)np2;
                    }

                    // Example: a base with no next point and posfim 20 gives p 20, NULL 21, ac2 22
                    // and NULL 23, and the cursor goes to 22.
                    linlad.InsertInstr(p, auxfin1);
                    linlad.InsertInstr(new Opc_NULL(), auxfin1+1);
                    linlad.InsertInstr(ac2, auxfin1+2);
                    linlad.InsertInstr(new Opc_NULL(), auxfin1+3);

                    auxfin1 += 2;
                    break;
				}

                default:
                    throw new Exception("INSTR INI PAR??...");

			}

            // Cells from auxfin2 onward moved by np2, so their indices are repaired; then the
            // cursor moves to ac2 and a PAR mark is cleared on the side that depends on invert.
            if (np2 > 0)
            {
                AcertaIndices(auxfin2, linlad.Count, np2);
                crs.PosLin = auxfin1;
                if (invert)
                {
                    Opc_NULL t = (Opc_NULL)linlad.GetInstr(pfim-1);
                    t.RESParalelo();
                }
                else
                {
                    if (del1 >= 0)
                    {
                        Opc_NULL t = (Opc_NULL)linlad.GetInstr(del1-1);
                        t.RESParalelo();
                    }
                }

                // Only a completed insertion clears the pending state.
                fativo = false;
            }
        }


        /// <summary>
        /// Deletes the cell at del_pos together with the cell after it, first detaching an FPAR or
        /// PPAR from the cells that point at it. The higher cell is removed first so del_pos still
        /// names the target, then AcertaIndices shifts the indices of everything after it by -2.
        /// </summary>
        private void Del1InstrPar(int del_pos)
        {            
            ObjInstr instr = (ObjInstr)linlad.GetInstr(del_pos);

            switch (instr.OpCode)
            {
                case TOpCode.CTT:
                     break;

                // The IPAR and PPAR lose their FPAR link (-1).
                case TOpCode.FPAR:
                     Opc_FPAR fpar = (Opc_FPAR)instr;

                     Opc_IPAR ipar = (Opc_IPAR)linlad.GetInstr(fpar.PosIPAR);
                     ipar.PosFPAR = -1;

                     Opc_PPAR ppar = (Opc_PPAR)linlad.GetInstr(fpar.PosPPAR);
                     ppar.PosFPAR = -1;

                     break;

                // A branch point is unlinked from the chain: the previous point skips to the next
                // one, and the next inherits this one's previous-point and IPAR links.
                case TOpCode.PPAR:
                     ppar = (Opc_PPAR)instr;

                     int PosIPAR = ppar.PosIPAR;
                     int PosPPAR;
                     int PosPPAI = ppar.PosPPAI;


                     PosPPAR = ppar.PosPPAR;

                     // When this was the IPAR's only branch point, the IPAR keeps no PPAR link.
                     if (PosIPAR > 0 && PosPPAR <= 0)
                     {
                         ipar = (Opc_IPAR)linlad.GetInstr(PosIPAR);
                         ipar.PosPPAR = -1;
                     }

                     if (PosPPAI > 0)
                     {
                         Opc_PPAR ppar_ant = (Opc_PPAR)linlad.GetInstr(PosPPAI);
                         ppar_ant.PosPPAR = (short)PosPPAR;
                         // A previous point left with no successor loses its PAR mark.
                         if (PosPPAR <= 0) ppar_ant.RESParalelo();
                     }

                     if (PosPPAR > 0)
                     {
                         ppar = (Opc_PPAR)linlad.GetInstr(PosPPAR);
                         ppar.PosPPAI = (short)PosPPAI;
                         ppar.PosIPAR = (short)PosIPAR;
                         if (PosIPAR > 0)
                         {
                             ipar = (Opc_IPAR)linlad.GetInstr(PosIPAR);
                             ipar.PosPPAR += 2;
                         }
                     }

                     break;
            }

            linlad.RemoveInstr(del_pos+1);
            linlad.RemoveInstr(del_pos);

            AcertaIndices(del_pos,linlad.Count,-2);
        }

        /// <summary>
        /// Deletes pairs of cells from del_fim down to del_ini in steps of two; going downward
        /// keeps the lower indices valid. Example: 13 to 17 removes 17-18, then 15-16, then 13-14.
        /// </summary>
        private void DelLinPPAR(int del_ini, int del_fim)
        {
            int i = del_fim;
            while (i >= del_ini)
            {
                Del1InstrPar(i);
                i -= 2;
            }
            return;

        }
        /// <summary>
        /// Removes the branch that starts at the PPAR in del_ini and returns a cell index for the
        /// caller, or -1 when neither case below sets one. A branch point with no previous and no
        /// next point takes the whole parallel with it: the FPAR first, then the branch cells, then
        /// the IPAR, and ipar-1 is returned. Otherwise only the cells from del_ini up to two before
        /// the next PPAR or the FPAR go. The result is then del_ini when a next branch exists, else
        /// the previous PPAR's index.
        /// </summary>
        public int Remove(int del_ini)
        {
            ObjInstr instr = (ObjInstr)linlad.GetInstr(del_ini);
            int del_fim;
            int fim_base = -1;

            if (instr.OpCode != TOpCode.PPAR) 
                  throw new Exception("INSTR PARALELO??...");

            Opc_PPAR ppar = (Opc_PPAR)instr; 

            if (ppar.PosPPAR < 0 && ppar.PosPPAI < 0)
            {
                 // The FPAR is the highest cell of the parallel, so removing it first leaves
                 // del_ini and the IPAR index unchanged for the later deletes.
                 int fpar = ppar.PosFPAR;
                 Del1InstrPar(fpar);
                 del_fim = fpar-2;
                 DelLinPPAR(del_ini,del_fim);

                 int ipar = ppar.PosIPAR;
                 Del1InstrPar(ipar);
                 fim_base = ipar-1;
            }
            else
            {
                if (ppar.PosPPAI > 0) fim_base = ppar.PosPPAI;

                int proxpar = ppar.PosPPAR;
                if (proxpar > 0)
                {
                    del_fim = proxpar-2;
                    fim_base = del_ini;
                }
                else
                    del_fim = ppar.PosFPAR-2;

                DelLinPPAR(del_ini,del_fim);
            }

            return(fim_base);
        }

        /// <summary>
        /// Drops a pending branch; the start cell may hold the NULL or PPAR marked by
        /// IniParalelo, or an unmarked IPAR.
        /// </summary>
        public void Cancela()
        { 
                 ObjInstr instr = (ObjInstr)linlad.GetInstr(posini);
                 if (instr.OpCode == TOpCode.NULL) ((Opc_NULL)instr).RESParalelo();
                 else if (instr.OpCode == TOpCode.PPAR) ((Opc_PPAR)instr).RESParalelo();
                 // Clearing the flag lets IniParalelo accept a new start.
                 fativo = false;
        }

    }

}
