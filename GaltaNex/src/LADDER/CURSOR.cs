/*
 * Tracks an editing position inside one ladder line. PosLin indexes the line's instruction list,
 * and the instruction at that index is cached in instr after a move. The directional moves compute
 * a new index from the instruction under the cursor. They use the stored positions of the
 * parallel-branch markers (IPAR, PPAR, FPAR) to jump over or between branches. Vertical moves also
 * use the line's ProcIniLin, ProcInstr and ProcXLDC search helpers. Index -1 is reached by
 * MoveLeft from 0 or by MoveUp from a line start at 0, and MoveDown leaves it to 0.
 */
namespace GaltaNex.LADDER
{
	using System.Drawing ;
	using GaltaNex.LADDERDEFS;

	/// <summary>
	/// Classe do Cursor da área de programa de Ladder.
	/// </summary>
	public class Cursor
	{
		/// <summary>
		/// Index into linlad; -1 is a position outside the instruction list where MoveLeft and
		/// MoveUp stop.
		/// </summary>
		public int PosLin;
		/// <summary>
		/// Not refreshed when PosLin becomes -1 or when MoveUp returns early, so it then still
		/// holds the instruction last visited.
		/// </summary>
		private ObjInstr instr;
		
		private LinhaLadder linlad;
		
		public ObjInstr Instr
		{
			get 
			{
				return this.instr;
			}
		}

		/// <summary>
		/// Construtor.
		/// </summary>
		public Cursor(LinhaLadder linlad, Point posdes)
		{
			// inicia variaveis locais
			this.linlad = linlad; 
			PosLin = 0;
			this.instr = (ObjInstr)linlad.GetInstr (PosLin);						
		}

		/// <summary>
		/// Move o cursor para uma determinada posição.
		/// </summary>
		public void Move (int poslin)
		{
			// The index is taken as given, with no bounds check, and instr is read from it.
			PosLin = poslin;
			this.instr = (ObjInstr)linlad.GetInstr (PosLin);						
		}
		
		/// <summary>
		/// Move o cursor para esquerda.
		/// </summary>
		public void MoveLeft ()
		{
			int endr;

			// From 0 the cursor goes to -1 without reading an instruction; at -1 it stays put.
			if (this.PosLin == 0)
				PosLin = -1;
			else if (this.PosLin == -1)
				return;
			else
			{
				// verifica caso especial 
				switch (instr.OpCode)
				{
					// On a branch end the cursor jumps to the slot before its PPAR, e.g. PosPPAR 7
					// gives PosLin 6.
					case TOpCode.FPAR :
						Opc_FPAR instrfpar = (Opc_FPAR)instr;						
						int posppar = instrfpar.PosPPAR;	
						PosLin = posppar - 1;
						break;
						
					// On a PPAR the cursor goes to PosPPAI when it is 0 or more, otherwise to
					// PosIPAR, e.g. PosPPAI -1 and PosIPAR 3 give 3.
					case TOpCode.PPAR :
						Opc_PPAR instrppar = (Opc_PPAR)instr;						
						int posipar = instrppar.PosIPAR;		
						endr = instrppar.PosPPAI;
						if (endr >= 0)
							PosLin = endr;
						else
							PosLin = posipar;
						break;
					
					default :
						PosLin --;
						break;
				}							
										
				this.instr = (ObjInstr)linlad.GetInstr (PosLin);						
			}
		}

		/// <summary>
		/// Move o cursor para direita.
		/// </summary>
		public void MoveRight ()
		{
			// At the last index (Count - 1) the cursor does not move.
			if (this.PosLin >= linlad.Count - 1)
					return;

				PosLin ++;
				this.instr = (ObjInstr)linlad.GetInstr (PosLin);

				// verifica especiais
				if (this.instr.OpCode == TOpCode.PPAR)
				{
					// Landing on a PPAR jumps straight to its FPAR, so a rightward move never
					// stops on a PPAR.
					Opc_PPAR instrppar = (Opc_PPAR)instr;						
					PosLin = instrppar.PosFPAR;
					this.instr = (ObjInstr)linlad.GetInstr (PosLin);						
				}
		}

		/// <summary>
		/// Move o cursor para baixo.
		/// </summary>
		public void MoveDown ()
		{				
			int oldpos, q, r, endr;
			oldpos = PosLin;

			if (oldpos == -1)
			{
				PosLin  = 0;
				this.instr = (ObjInstr)linlad.GetInstr (PosLin);				
			}
			else
			{
				// For an ANDC contact, the search starts from the index ProcXLDCAntes returns when
				// that index is above 0.
				if (instr.OpCode == TOpCode.CTT)
				{
					Opc_CTT instrCTT = (Opc_CTT)instr;
					if (instrCTT.Tipo == TTipoCTT.ANDC)
					{	
						if ((endr = linlad.ProcXLDCAntes (oldpos)) > 0)
							oldpos = endr;
					}
				}

				q = oldpos - 1;
				r = oldpos + 1;	
				// instr is reread at oldpos, which may differ from PosLin after the ANDC step;
				// opcodes not handled below leave PosLin unchanged.
				instr = (ObjInstr)linlad.GetInstr (oldpos);

				switch (instr.OpCode)
				{
					case TOpCode.NULL :
						Opc_NULL instrnull = (Opc_NULL)instr;
						if (instrnull.Tipo == TTipoNull.INILIN)
						{							
							endr = linlad.ProcIniLinApos(oldpos, linlad);
							PosLin = endr;
						}
						break;

					case TOpCode.CTT :
						Opc_CTT instrctt = (Opc_CTT)instr;
						switch (instrctt.Tipo)
						{
							case TTipoCTT.LDC:
							case TTipoCTT.ORC:
								// Only runs when r is below Count - 1; e.g. with Count 10 an LDC
								// at 7 (r 8) is handled, while one at 8 leaves the cursor in
								// place.
								if (r < linlad.Count - 1)
								{
									// An INILIN just before the contact moves the cursor one past
									// the index ProcIniLinApos finds from q.
									instrnull = (Opc_NULL)linlad.GetInstr (q);
									if (instrnull.Tipo == TTipoNull.INILIN)
									{
										endr = linlad.ProcIniLinApos(q, linlad);
										PosLin = endr + 1;
									}
									else
									{
										// Otherwise the instruction two slots before the contact
										// decides. A NULL searches from r, while an IPAR, or a
										// PPAR whose PosPPAR is above 0, lands two past that
										// PosPPAR, e.g. 12 gives 14.
										ObjInstr instrq = (ObjInstr)linlad.GetInstr (q - 1);
										switch (instrq.OpCode)
										{
											case TOpCode.NULL:
											{
												endr = linlad.ProcIniLinApos (r, linlad);
												PosLin = endr + 1;
											}break;

											case TOpCode.IPAR :
												Opc_IPAR instriparq = (Opc_IPAR)instrq;
												PosLin = instriparq.PosPPAR + 2;
												break;

											case TOpCode.PPAR :
												Opc_PPAR instrpparq = (Opc_PPAR)instrq;
												if (instrpparq.PosPPAR > 0)
												{
													PosLin = instrpparq.PosPPAR + 2;
												}
												break;
										}
									}
								}
								break;
						}
						break;
						
					case TOpCode.OUT :
						// Moves to the next OUT found from r, only when the result is above 0.
						endr = linlad.ProcInstrApos (TOpCode.OUT, r);
						if (endr > 0)
							PosLin = endr; 
						break;
						
					case TOpCode.IPAR:						
						Opc_IPAR instripar = (Opc_IPAR)instr;											
						int pospar = instripar.PosPPAR;							
						PosLin = pospar;
						break;
						
					case TOpCode.PPAR:						
						Opc_PPAR instrppar = (Opc_PPAR)instr;											
						pospar = instrppar.PosPPAR;							
						if (pospar >= 0)
							PosLin = pospar;
						break;
						
					// FPAR steps back one slot.
					case TOpCode.FPAR:
						PosLin --;
						break;
				}
								
				this.instr = (ObjInstr)linlad.GetInstr (PosLin);				
			}
		}

		/// <summary>
		/// Move o cursor para cima.
		/// </summary>
		public void MoveUp ()
		{	
			int oldpos, q, r, endr;
			// At -1 nothing changes.
			if (PosLin == -1)
				return;

			oldpos = PosLin;

			if (instr.OpCode == TOpCode.CTT)
			{
				Opc_CTT instrCTT = (Opc_CTT)instr;
				if (instrCTT.Tipo == TTipoCTT.ANDC)
				{	
					if ((endr = linlad.ProcXLDCAntes (oldpos)) > 0)
						oldpos = endr;
				}
			}

			q = oldpos - 1;
			r = oldpos + 1;
			ObjInstr instrpos = (ObjInstr)linlad.GetInstr (oldpos);

			switch (instrpos.OpCode)
			{
				case TOpCode.NULL :
					Opc_NULL instrnull = (Opc_NULL)instrpos;
					if (instrnull.Tipo == TTipoNull.INILIN)
					{
						// A line start at index 0 sends the cursor to -1 and returns before instr
						// is reread.
						if (oldpos == 0)
						{
							this.PosLin = -1;
							return;
						}

						endr = linlad.ProcIniLinAntes(oldpos);
						PosLin = endr;
					}
					else
					{
						// For other NULL kinds the cursor moves only when the next slot holds an
						// FPAR.
						r = oldpos + 1;
						instrpos = (ObjInstr)linlad.GetInstr (r);
						if (instrpos.OpCode == TOpCode.FPAR)
							PosLin = r; 
					}
					break;

				case TOpCode.CTT :
					Opc_CTT instrctt = (Opc_CTT)instrpos;
					switch (instrctt.Tipo)
					{
						case TTipoCTT.LDC:
						case TTipoCTT.ORC:
							// q above 0 keeps q - 1 at 0 or more.
							if (q > 0)
							{
								instrnull = (Opc_NULL)linlad.GetInstr (q);
								if (instrnull.Tipo == TTipoNull.INILIN)
								{
									endr = linlad.ProcIniLinAntes(q - 1);
									PosLin = endr + 1;
								}
								else
								{
									ObjInstr instrq = (ObjInstr)linlad.GetInstr (q - 1);
									switch (instrq.OpCode)
									{
										case TOpCode.NULL:
										{
											endr = linlad.ProcIniLinAntes(q);
											PosLin = endr + 1;
										}break;

										// Under an IPAR the cursor returns without moving or
										// rereading instr.
										case TOpCode.IPAR :
											return;
											
										case TOpCode.PPAR :
											Opc_PPAR instrpparq = (Opc_PPAR)instrq;
											// Goes two past PosIPAR if it is above 0, else two
											// past PosPPAI if it is above 0; e.g. PosIPAR 0 and
											// PosPPAI 5 give 7, and if neither is above 0 the
											// cursor stays.
											if (instrpparq.PosIPAR > 0)
												PosLin = instrpparq.PosIPAR + 2;
											else if (instrpparq.PosPPAI > 0)
											{
												PosLin = instrpparq.PosPPAI + 2;
											}
											break;
									}
								}
							}
							break;
					}
					break;
					
				case TOpCode.OUT :
					// Moves to the previous OUT searched from q, only when the result is above 0.
					endr = linlad.ProcInstrAntes (TOpCode.OUT, q); 
					if (endr > 0)						
						PosLin = endr;
					break;
						
				case TOpCode.PPAR:						
					Opc_PPAR instrppar = (Opc_PPAR)instrpos;											
					// Same rule as MoveLeft's PPAR case: PosPPAI when it is 0 or more, else
					// PosIPAR.
					int pospai = instrppar.PosPPAI;
					if (pospai >= 0)
					{
						PosLin = pospai;
						break;
					}
					
					int pospar = instrppar.PosIPAR;	
					PosLin = pospar;
					break;

			}

			this.instr = (ObjInstr)linlad.GetInstr (PosLin);
		}
	}
}
