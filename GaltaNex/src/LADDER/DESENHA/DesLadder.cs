/*
 * Draws ladder-diagram lines onto a Graphics object kept in Defs.grpLadder, placing instructions
 * left to right and stacking parallel branches and extra input rows downward. Inicializa must run
 * first: it stores the Graphics, sets video or printer drawing parameters and clears the
 * background. DesLinha walks one line's instructions while tracking a pen position, branch stacks
 * and row ends. It draws the connecting wires itself and passes each instruction with its position
 * to DesenhaInstr, which picks a per-opcode drawer. Multi-input boxes are skipped during the walk
 * and the last one recorded is drawn after the loop, once its lower rows are known; DesCursor
 * outlines the selection in red.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GaltaNex;
using GaltaNex.LADDERDEFS;
using GaltaNex.TALNELIA;


namespace GaltaNex.LADDER.DESENHA
{
    internal class DesLadder
	{		
		/// <summary>
		/// Top-left start of line drawing; DesLinha adds its offset_y to this field on every call,
		/// so successive calls move it further down.
		/// </summary>
		private Point		pinilindes;
		/// <summary>
		/// Right edge of the drawing area; right-aligned instructions are placed at PMax.X minus
		/// their width minus 5.
		/// </summary>
		private Point 		pmax;
		private Pen			cursor_pen;
		
		internal DesLadder()
		{
			// Created once and reused by every DesCursor call.
			cursor_pen = new Pen(Color.Red, 2f);
		}
		
		internal Color BackCor 
		{
			// Stored in Defs rather than here, so anything else that reads Defs.BackCor sees the
			// same colour.
			set { Defs.BackCor = value; }
	    	get { return Defs.BackCor; }
		}
		
		internal Point PMax
		{
			set { pmax = value; }
			get { return pmax; }
		}
		
		internal Point PIniLinDes
		{
			set { pinilindes = value; }
			get { return pinilindes; }
		}
     		
     		
		/// <summary>
		/// Must be called before DesLinha or DesCursor, both of which draw through Defs.grpLadder.
		/// A dvcDes other than VIDEO or PRT leaves the drawing parameters as they were, and the
		/// clear still happens.
		/// </summary>
		internal void Inicializa(Graphics grpDes, Defs.TDvcDes dvcDes, Point p_inilin, Point Pmax)
		{
			Defs.grpLadder = grpDes;
			
			pmax = Pmax;
			pinilindes = p_inilin;
			
			switch (dvcDes)
			{
    			case Defs.TDvcDes.VIDEO : Defs.InitParamDesVideo();
    										break;
                case Defs.TDvcDes.PRT :   Defs.InitParamDesPRT();
    										break;
			}
			
			Defs.grpLadder.Clear(Defs.BackCor);
		}
		
		/// <summary>
		/// Stores pdes in instr.PosDes before drawing, because DesLinha later reads PosDes of IPAR
		/// and PPAR instructions as branch anchors. Opcodes not listed here draw nothing, and the
		/// comment list reaches only the CTT and OUT drawers.
		/// </summary>
		private void DesenhaInstr(ObjInstr instr, Point pdes, ListComentarios lstCmt)
		{
			instr.PosDes = pdes;
				
			switch (instr.OpCode)
			{
    			case TOpCode.NULL :
    				Opc_NULL	Op_null = (Opc_NULL)instr;
    				DesOpcNULL.DesInstr(Op_null);
    				// A NULL instruction draws its parallel connector only when its fDesPar flag
    				// is set.
    				if (Op_null.fDesPar)
    					DesOpcNULL.DesParalelo(Op_null);
    				break;
    				
    			case TOpCode.CTT:
    				Opc_CTT Opc_ctt = (Opc_CTT)instr;
    				DesOpcCTT.DesInstr(Opc_ctt, lstCmt);
    				break;
    					
    			case TOpCode.OUT:
    				Opc_OUT Opc_Out = (Opc_OUT)instr;
    				DesOpcOUT.DesInstr(Opc_Out, lstCmt);
    				break;
    					
    			case TOpCode.TMRCTD:
    				Opc_TMRCTD Opc_tmrctd = (Opc_TMRCTD)instr;
    				DesOpcTMRCTD.DesInstr(Opc_tmrctd);
    				break;
    				
    			case TOpCode.IPAR:
    				Opc_IPAR opc_ipar = (Opc_IPAR)instr;
    				DesOpcPar.DesInstr(opc_ipar, false);
    				DesOpcPar.DesParalelo(opc_ipar);
    				break;
    				
    			case TOpCode.PPAR:
    				Opc_PPAR opc_ppar = (Opc_PPAR)instr;
    				// Unlike IPAR and FPAR, PPAR draws its connector before the box, and only when
    				// fDesPar is set.
    				if (opc_ppar.fDesPar)
    					DesOpcPar.DesParalelo(opc_ppar);
    				DesOpcPar.DesInstr(opc_ppar, true);
    				break;
    				
    			case TOpCode.FPAR:
    				Opc_FPAR opc_fpar = (Opc_FPAR)instr;
    				DesOpcPar.DesInstr(opc_fpar, false);
    				DesOpcPar.DesParalelo(opc_fpar);
    				break;
    				
    			case TOpCode.SEL:
    				Opc_SEL opc_sel = (Opc_SEL)instr;
    				DesOpcSEL.DesInstr(opc_sel);
    				break;
    				
    			case TOpCode.INA:
    				Opc_INA opc_ina = (Opc_INA)instr;
    				DesOpcINA.DesInstr(opc_ina);
    				break;
    				
    			case TOpCode.OUTA:
    				Opc_OUTA opc_outa = (Opc_OUTA)instr;
    				DesOpcOUTA.DesInstr(opc_outa);
    				break;
    				
    			case TOpCode.JMPCALL:
    				Opc_JMPCALL opc_jmpcall = (Opc_JMPCALL)instr;
    				DesOpcJMPCALL.DesInstr(opc_jmpcall);
    				break;

    			case TOpCode.MOVKW:
    				Opc_MOVKW opc_movkw = (Opc_MOVKW)instr;
    				DesOpcMOVKW.DesInstr(opc_movkw);
    				break;

    			case TOpCode.MOVKB:
    				Opc_MOVKB opc_movkb = (Opc_MOVKB)instr;
    				DesOpcMOVKB.DesInstr(opc_movkb);
    				break;

    			// These three opcodes share one two-register drawer.
    			case TOpCode.MOV:
    			case TOpCode.BCDHEX:
    			case TOpCode.HEXBCD:
    			    Opc_2Reg opc_2reg = (Opc_2Reg)instr;
    				DesOpc2Reg.DesInstr(opc_2reg);
    				break;

    			case TOpCode.MUL:
    			    Opc_MUL opc_mul = (Opc_MUL)instr;
    				DesOpcMUL.DesInstr(opc_mul);
    				break;
			}
		}
	
		
		/// <summary>
		/// y_max returns the lowest pen Y at which an instruction was drawn in the loop, starting
		/// from the line's top. The offset is applied before the range check, so even an
		/// out-of-range nlinha shifts pinilindes and returns with y_max at that new top.
		/// </summary>
		internal void DesLinha(int nlinha, Ladder ladder, int offset_y, out int y_max)
		{
			pinilindes.Y += offset_y;
			
			LinhaLadder linha_cmd;
			// ini_lin_des is the start of the current row; ult_lin_des is the pen, where the next
			// instruction is placed.
			Point		ini_lin_des = pinilindes;
			Point		ult_lin_des = pinilindes;
			
			y_max = ult_lin_des.Y;
			
			ObjInstr	obj_instr;
			
			Opc_NULL	 Opc_null;
			Opc_OUT		 Opc_Out;
			
			Opc_IPAR	 Opc_ipar;
			Opc_FPAR	 Opc_fpar = new Opc_FPAR();
			Opc_PPAR	 Opc_ppar;
			int			i, j, k;
			
			// Per IPAR nesting level, the vertical distance below the anchor where the next
			// parallel branch starts; steps are 56 pixels.
			int[]		var_n_mpa = new int [100];
			Opc_PPAR	Opc_tmp;
			// Per nesting level, the pen position at the end of each branch, filled at each PPAR
			// and FPAR; fpar_n_mpa counts them.
			Point[,]	MtxHIparH = new Point[10, 100];
			// Only 10 nesting levels fit: an eleventh nested IPAR indexes past this array and
			// throws IndexOutOfRangeException, which the catch below reports.
			int[] 		fpar_n_mpa = new int [10];
			
			// Current IPAR nesting depth; -1 means no open parallel block.
			int			cp_fpar = -1;
			bool		def_desenho;

			// Index of the last row end stored in TMARDCTUAL for a pending multi-input box; -1
			// means none has been collected.
			int			cp_tmrctd = -1;
			Point[]		TMARDCTUAL = new Point[100];
			
			// Lowest Y used so far on this line; the next row break goes 46 pixels below it.
			int 		cbaixo_linha = pinilindes.Y;
			// The first INILIN keeps the current row; only later ones start a new row.
			bool 		mudou_lin = false;
			// Records which multi-input box was last placed, so row breaks after it feed that box
			// and the box is drawn after the loop.
			TOpCode		ult_instr = TOpCode.NULL;
						
			// Default instances keep the after-loop switch and the Opc_fpar.Width reads below
			// working when no such instruction has appeared.
			Opc_TMRCTD		Opc_tmrctd = new Opc_TMRCTD();
			Opc_SEL			Opc_sel = new Opc_SEL();
			Opc_INA			Opc_ina = new Opc_INA();
			Opc_OUTA		Opc_outa = new Opc_OUTA();
			Opc_JMPCALL		Opc_jmpcall = new Opc_JMPCALL();

			Opc_MOVKW       Opc_movkw = new Opc_MOVKW();
			Opc_MOVKB       Opc_movkb = new Opc_MOVKB();
			Opc_2Reg        Opc_2reg = new Opc_2Reg(TOpCode.MOV);
			Opc_MUL         Opc_mul = new Opc_MUL();
			
			int				X_maxFPAR, X_minFPAR;

			Point 			p1, p2;
			p1 = new Point();
			p2 = new Point();
			
			// Bitwise | evaluates both tests; any negative or too-large index returns before
			// anything is drawn.
			if ((nlinha < 0) | (nlinha >= ladder.Count))
				return;
				
			linha_cmd = ladder.GetLinhaLadder(nlinha);
			
			// DESENHA DESCRICAO DA LINHA
			{
				// For nlinha 12 with nLabel 3 this builds "Lin: 12    LBL3" followed by spaces and
				// the description; without a label five spaces keep the description in place.
				string txt = "Lin: " + nlinha.ToString("###0") + "    ";
				
				if (linha_cmd.nLabel >= 0)
					txt += "LBL" + linha_cmd.nLabel.ToString("##0");
				else
					txt += "     ";
				txt += "       " + linha_cmd.Descr; 
					
				// Drawn 16 left and 48 above the line start, inside the rectangle DesCursor draws
				// when the cursor is on the line header.
				Defs.grpLadder.DrawString(txt, Defs.mFont_Tag, Defs.mBrush_Tag,
					(float)(ult_lin_des.X - 16), (float)(ult_lin_des.Y - 48));
			}
			
			
			// Any exception in the loop, including the format checks below, stops the layout and
			// shows a message, but the after-loop drawing still runs with the state reached so
			// far.
			try
			{
				
    			for (i = 0; i < linha_cmd.Count; i++)
    			{
    				def_desenho = true;
    				obj_instr = (ObjInstr)linha_cmd.GetInstr(i);
    				
    				switch (obj_instr.OpCode)
    				{
    					case TOpCode.NULL:
    						// DESENHA NULL
    							
    						Opc_null = (Opc_NULL)obj_instr;
    						if (Opc_null.Tipo == TTipoNull.INILIN)  // CADA INILIN MARCA UMA POSICAO VERTICAL
    						{
    							if (mudou_lin)
    							{
    								// The new row goes below the deepest point so far, which
    								// parallel blocks may already have pushed down.
    								cbaixo_linha += 46;
    								cp_tmrctd++;
    								// Saves the end of the row being left before the pen moves to
    								// the new row.
    								TMARDCTUAL[cp_tmrctd] = ult_lin_des;		// Calcula trilha de insert uma linha abaixo

    								ini_lin_des.Y = cbaixo_linha;
    								ult_lin_des = ini_lin_des;
    								
    								switch (ult_instr)
    								{
    									case TOpCode.NULL:
    										break;
    												
    									case TOpCode.JMPCALL:
    										
    										if (Opc_null.Tipo == TTipoNull.INILIN)
    											throw new Exception("NÃO PODE INILIN APÓS JMPCALL??...");
    										
    										break;
    											
    									case TOpCode.MOVKW:
    									case TOpCode.MOVKB:
    									case TOpCode.MOV:
    										
    										if (Opc_null.Tipo == TTipoNull.INILIN)
    											throw new Exception("NÃO PODE INILIN APÓS MOV/BCD/HEX??...");
    										
    										break;

    									case TOpCode.MUL:
    									case TOpCode.BCDHEX:
    									case TOpCode.HEXBCD:
    										
    										if (Opc_null.Tipo == TTipoNull.INILIN)
    											throw new Exception("NÃO PODE INILIN APÓS ARITM??...");
    										
    										break;
    											
    									case TOpCode.TMRCTD:
    										
    										// After a timer box, each new row may lower PosBaixoY;
    										// the row reached when cp_tmrctd is 1 gives posY_A,
    										// and a further row is rejected.
    										if (Opc_tmrctd.PosBaixoY < ult_lin_des.Y)
    											Opc_tmrctd.PosBaixoY = ult_lin_des.Y;
    												
    										if (cp_tmrctd > 1)
    											throw new Exception("INSTR OUT TMRCTD MAX=2??...");
    										
    										switch(cp_tmrctd) 
    										{
    											case 1:	Opc_tmrctd.posY_A = ult_lin_des.Y; 
    													break;
    										}
    											
    										break;
    											
    									case TOpCode.SEL:
    										
    										if (Opc_sel.PosBaixoY < ult_lin_des.Y)
    											Opc_sel.PosBaixoY = ult_lin_des.Y;
    										
    										// Row indices from 0 up to numPontos are accepted;
    										// each new row's Y goes into posYPontos at that index.
    										if (cp_tmrctd > Opc_sel.numPontos)
    											throw new Exception("INSTR OUT SEL MAX=" + Opc_sel.numPontos.ToString() + "??...");
    										
    										Opc_sel.posYPontos[cp_tmrctd] = ult_lin_des.Y;

    										if (Opc_sel.PosBaixoY < ult_lin_des.Y)
    											Opc_sel.PosBaixoY = ult_lin_des.Y;
    									
    										break;
    											
    									case TOpCode.INA:
    										
    										if (Opc_ina.PosBaixoY < ult_lin_des.Y)
    											Opc_ina.PosBaixoY = ult_lin_des.Y;
    										
    										if (cp_tmrctd > Opc_ina.numPontos)
    											throw new Exception("INSTR OUT INA MAX=" + Opc_ina.numPontos.ToString() + "??...");
    										
    										Opc_ina.posYPontos[cp_tmrctd] = ult_lin_des.Y;

    										if (Opc_ina.PosBaixoY < ult_lin_des.Y)
    											Opc_ina.PosBaixoY = ult_lin_des.Y;
    									
    										break;
    											
    									case TOpCode.OUTA:
    										
    										if (Opc_null.Tipo == TTipoNull.INILIN)
    											throw new Exception("NÃO PODE INILIN APÓS OUTA??...");
    										
    										break;

    									default:
    										
    										// Any other recorded instruction type is rejected.
    										throw new Exception("INSTR ESPECIAL??...");
    											
    								}
    							}
    							
    							mudou_lin = true;
    						}
    						
    						
    						break;
    						
    					case TOpCode.CTT:
    						// DESENHA CONT
    						break;
    						
    					case TOpCode.OUT:
    						// DESENHA OUT
    						Opc_Out = (Opc_OUT)obj_instr;
    						p1 = ult_lin_des;
    						// Right-aligns the output: with PMax.X 800 and Width 60 the wire ends
    						// at X 735, where the output is then drawn.
    						ult_lin_des.X = this.PMax.X - Opc_Out.Width - 5;	// largura maxima de edicao em DUMMY
    						Defs.grpLadder.DrawLine(Defs.mPen_Des, p1, ult_lin_des);
    						break;
    						
    					case TOpCode.IPAR:
    						// Opens a nesting level: its first branch starts 56 below the IPAR and
    						// no branch ends are recorded yet.
    						cp_fpar++;
    						var_n_mpa[cp_fpar] = 56;
    						fpar_n_mpa[cp_fpar] = 0;
    						break;
    						
    					case TOpCode.PPAR:
    						
    						// A PPAR with no open IPAR is rejected.
    						if (cp_fpar < 0)
    							throw new Exception("CIPAR < 0 COM PPAR??...");

    						// Records where the branch just finished ends, before the pen jumps to
    						// the next branch.
    						MtxHIparH[cp_fpar, fpar_n_mpa[cp_fpar]] = ult_lin_des;   // guarda posicao inicio paralelos
    						fpar_n_mpa[cp_fpar]++;
    						
    						Opc_ppar = (Opc_PPAR)obj_instr;
    						k = Opc_ppar.PosIPAR; 
    						
    						// A positive PosPPAI means this branch hangs below another PPAR, so
    						// that PPAR is the anchor; otherwise the IPAR at PosIPAR is. The
    						// anchor's ParHeight receives the current branch offset.
    						if (Opc_ppar.PosPPAI > 0)           // PPAR paralelo de PPAR...
    						{
    							// melhora linha h para ppar em paralelo
    							Defs.grpLadder.DrawLine(Defs.mPen_Des, ult_lin_des.X, ult_lin_des.Y, ult_lin_des.X + 3, ult_lin_des.Y);
    							
    							j = Opc_ppar.PosPPAI;
    							Opc_tmp = (Opc_PPAR)linha_cmd.GetInstr(j);
    							Opc_tmp.ParHeight = var_n_mpa[cp_fpar];
    							p1 = Opc_tmp.PosDes;
    						}
    						else
    						{
    							// ipar e fpar relacionados são paralelo comuns
    							Opc_ipar = (Opc_IPAR)linha_cmd.GetInstr(k);
    							Opc_ipar.ParHeight = var_n_mpa[cp_fpar];
    							p1 = Opc_ipar.PosDes;
    						}
    					
    						// The new branch starts under the anchor: an IPAR at (100, 200) with
    						// offset 56 puts the pen at (100, 256).
    						ult_lin_des.Y = p1.Y + var_n_mpa[cp_fpar];
    						ult_lin_des.X = p1.X;
    						
    						// Grows the line's depth so a later row break lands below this
    						// parallel block.
    						if (ult_lin_des.Y > cbaixo_linha)		// Calcula altura do bloco IPAR-PPAR-FPAR
    							cbaixo_linha = ult_lin_des.Y;

    						k = 0;
    						
    						// Each outer level whose offset this branch reaches, measured from the
    						// row start, grows by 56 so its next branch clears the nested block.
    						// With the row at Y 200, an outer offset of 56 and the pen at Y 256,
    						// 56 >= 56 makes it 112.
    						while (k < cp_fpar)				// de 0 a cp_fpar-1
    						{
    							if ((ult_lin_des.Y - ini_lin_des.Y) >= var_n_mpa[k])  // PPAR e' a maior
    								var_n_mpa[k] += 56;
    							k++;
    						}
    						
    						// When PosPPAR is positive this level's offset goes back to 56.
    						if (Opc_ppar.PosPPAR > 0)
    							var_n_mpa[cp_fpar] = 56;
    						
    						break;
    						
    					case TOpCode.FPAR:
    						// With no open IPAR cp_fpar is -1 here, the index throws and the catch
    						// reports it.
    						MtxHIparH[cp_fpar, fpar_n_mpa[cp_fpar]] = ult_lin_des;   // guarda posicao inicio paralelos
    						fpar_n_mpa[cp_fpar]++;
    						
    						Opc_fpar = (Opc_FPAR)obj_instr;
    						j = Opc_fpar.PosIPAR;

							k = 0;
							X_maxFPAR = 0;
    						
    						// Despite the comment, only the rightmost branch end is found.
    						while (k < fpar_n_mpa[cp_fpar])  // define X maximo e minimo para as linhas
    						{
    							if (X_maxFPAR < MtxHIparH[cp_fpar, k].X) X_maxFPAR = MtxHIparH[cp_fpar, k].X;
    							k++;
    						}
    						
    						k = 0;
    						int My = Opc_fpar.Width/2;
    						// Every branch is wired to one column half the FPAR width right of the
    						// rightmost end: ends (180, 200) and (140, 256) with Width 20 both run
    						// to X 190.
    						p2.X = X_maxFPAR + My;
    						
    						while (k < fpar_n_mpa[cp_fpar])
    						{
    							p2.Y = MtxHIparH[cp_fpar, k].Y;
    							Defs.grpLadder.DrawLine(Defs.mPen_Des, MtxHIparH[cp_fpar, k], p2);
    							k++;
    						}
    						
    						// The pen returns to the top branch's row at the rightmost X;
    						// ParHeight is the top-to-bottom span, 56 in the example above, and
    						// the level is closed.
    						ult_lin_des.X = X_maxFPAR;
    						ult_lin_des.Y = MtxHIparH[cp_fpar, 0].Y;
    						Opc_fpar.ParHeight = (MtxHIparH[cp_fpar, k-1].Y - ult_lin_des.Y);
    						fpar_n_mpa[cp_fpar] = 0;
    						
    						cp_fpar--;

    						break;
    						
    					case TOpCode.TMRCTD:
    						// DESENHA TMRCTD
    						cp_tmrctd++;
    						TMARDCTUAL[cp_tmrctd] = ult_lin_des;
    								
    						int c;
    						
    						k = 0;
    						X_minFPAR = 0;
    						
    						if (cp_tmrctd != 1)		// MPAR A + MPAR C
    							throw new Exception("NUM MAX LD ANTES TMRCTD=2 ??...");
    						
    						// X_minFPAR ends up holding the largest row-end X, despite its name.
    						while (k <= cp_tmrctd)    	// define X maximo e minimo para as linhas
    						{
    							if (X_minFPAR < TMARDCTUAL[k].X) X_minFPAR = TMARDCTUAL[k].X;
    							k++;
    						}
    						
    						k = 0;
    						// Half the width of the last FPAR object, or of the default instance
    						// if no FPAR has appeared.
    						c = Opc_fpar.Width/2;
    						p2.X = X_minFPAR + c;
    						
    						while (k <= cp_tmrctd)
    						{
    							p2.Y = TMARDCTUAL[k].Y;
    							Defs.grpLadder.DrawLine(Defs.mPen_Des, TMARDCTUAL[k], p2);
    							k++;
    						}
    						
    						ult_lin_des.X = p2.X;
    						ult_lin_des.Y = TMARDCTUAL[0].Y;
    						Opc_tmrctd = (Opc_TMRCTD)obj_instr;
    						Opc_tmrctd.PosDes = ult_lin_des;
    						// The box's lower extent is only provisional; rows added after the box
    						// can still lower PosBaixoY.
    						Opc_tmrctd.PosBaixoY = TMARDCTUAL[1].Y;    // DESENHARA DEPOIS
    						Opc_tmrctd.posY_CD = TMARDCTUAL[0].Y;
    						Opc_tmrctd.posY_H = TMARDCTUAL[1].Y;
    						Opc_tmrctd.posY_D = ult_lin_des.Y;
    						
    						// The pen continues right of the box on its top row, and row
    						// collection restarts with that point as entry 0.
    						ini_lin_des.X = ult_lin_des.X + Opc_tmrctd.Width;
    						ini_lin_des.Y = ult_lin_des.Y;
    						ult_lin_des = ini_lin_des;
    								
    						cp_tmrctd = 0;
    						TMARDCTUAL[0] = ini_lin_des;
    						// Rows added after the box restart at 46 below the line top.
    						cbaixo_linha = pinilindes.Y;
    						mudou_lin = false;
    						ult_instr = obj_instr.OpCode;
    						// The box is not drawn here; the switch after the loop draws it once
    						// its lower rows are known.
    						def_desenho = false;	// NAO DESENHA OBJ POSICAO DE INSERIR

    						break;
    						
    					case TOpCode.SEL:
    						// DESENHA SEL
    						if (cp_tmrctd >= 0)
    							throw new Exception("NUM MAX LD ANTES SEL=0 ??...");
    						
    						Opc_sel = (Opc_SEL)obj_instr;
    						Opc_sel.PosDes = ult_lin_des;
    						// Starts at 0 so any later row's Y raises it.
    						Opc_sel.PosBaixoY = 0;      // DESENHARA DEPOIS
    						Opc_sel.posYPontos[0] = ult_lin_des.Y;

    						ini_lin_des.X = ult_lin_des.X + Opc_sel.Width;
    						ini_lin_des.Y = ult_lin_des.Y;
    						ult_lin_des = ini_lin_des;
    								
    						cp_tmrctd = 0;
    						TMARDCTUAL[0] = ini_lin_des;
    						cbaixo_linha = pinilindes.Y;
    						mudou_lin = false;
    						ult_instr = obj_instr.OpCode;
    						def_desenho = false;	// NAO DESENHA OBJ POSICAO DE INSERIR

    						break;

    					case TOpCode.INA:
    						// DESENHA INA
    						if (cp_tmrctd >= 0)
    							throw new Exception("NUM MAX LD ANTES INA=0 ??...");
    						
    						Opc_ina = (Opc_INA)obj_instr;
    						Opc_ina.PosDes = ult_lin_des;
    						Opc_ina.PosBaixoY = 0;      // DESENHARA DEPOIS
    						Opc_ina.posYPontos[0] = ult_lin_des.Y;

    						ini_lin_des.X = ult_lin_des.X + Opc_ina.Width;
    						ini_lin_des.Y = ult_lin_des.Y;
    						ult_lin_des = ini_lin_des;
    								
    						cp_tmrctd = 0;
    						TMARDCTUAL[0] = ini_lin_des;
    						cbaixo_linha = pinilindes.Y;
    						mudou_lin = false;
    						ult_instr = obj_instr.OpCode;
    						def_desenho = false;	// NAO DESENHA OBJ POSICAO DE INSERIR

    						break;

    					case TOpCode.OUTA:
    						// DESENHA OUTA
    						Opc_outa = (Opc_OUTA)obj_instr;
    						// With no earlier row break this raises cp_tmrctd from -1 to 0, so the
    						// current row is the only input.
    						cp_tmrctd++;
    						TMARDCTUAL[cp_tmrctd] = ult_lin_des;
    								
    						k = 0;
    						X_minFPAR = 0;
    						
    						// The box is right-aligned as for OUT, and every collected row is
    						// wired to the same column, its Y stored in posYPontos.
    						X_minFPAR = this.PMax.X - Opc_outa.Width - 5;	// largura maxima de edicao em DUMMY
    						
    						while (k <= cp_tmrctd)
    						{
    							c = Opc_fpar.Width/2;
    							p2.X = X_minFPAR + c;
    							p2.Y = TMARDCTUAL[k].Y;
    							Defs.grpLadder.DrawLine(Defs.mPen_Des, TMARDCTUAL[k], p2);
    							Opc_outa.posYPontos[k] = p2.Y;
    							k++;
    						}
    						
    						ult_lin_des.X = p2.X;
    						ult_lin_des.Y = TMARDCTUAL[0].Y;
    						Opc_outa.PosDes = ult_lin_des;
    						// The box's lower extent is the last collected row.
    						Opc_outa.PosBaixoY = TMARDCTUAL[cp_tmrctd].Y;    // DESENHARA DEPOIS
    						
    						ini_lin_des.X = ult_lin_des.X + Opc_outa.Width;
    						ini_lin_des.Y = ult_lin_des.Y;
    						ult_lin_des = ini_lin_des;
    								
    						cp_tmrctd = 0;
    						TMARDCTUAL[0] = ini_lin_des;
    						cbaixo_linha = pinilindes.Y;
    						mudou_lin = false;
    						ult_instr = obj_instr.OpCode;
    						def_desenho = false;	// NAO DESENHA OBJ POSICAO DE INSERIR

    						break;

    					case TOpCode.JMPCALL:
    						// DESENHA JMPCALL
    						// vai direto para DesInstrucao...

						    Opc_jmpcall = (Opc_JMPCALL)obj_instr;
						    p1 = ult_lin_des;
						    // Right-aligned like OUT; the instruction itself is drawn by
						    // DesenhaInstr below.
						    ult_lin_des.X = this.PMax.X - Opc_jmpcall.Width - 5;	// largura maxima de edicao em DUMMY
						    Defs.grpLadder.DrawLine(Defs.mPen_Des, p1, ult_lin_des);
    						break;

    					case TOpCode.MOVKW:
    						// DESENHA MOVW
    						// vai direto para DesInstrucao...

						    Opc_movkw = (Opc_MOVKW)obj_instr;
						    p1 = ult_lin_des;
						    // Same right alignment as OUT, using this instruction's width.
						    ult_lin_des.X = this.PMax.X - Opc_movkw.Width - 5;	// largura maxima de edicao em DUMMY
						    Defs.grpLadder.DrawLine(Defs.mPen_Des, p1, ult_lin_des);
    						break;

    					case TOpCode.MOVKB:
    						// DESENHA MOVB
    						// vai direto para DesInstrucao...

						    Opc_movkb = (Opc_MOVKB)obj_instr;
						    p1 = ult_lin_des;
						    // Same right alignment as OUT, using this instruction's width.
						    ult_lin_des.X = this.PMax.X - Opc_movkb.Width - 5;	// largura maxima de edicao em DUMMY
						    Defs.grpLadder.DrawLine(Defs.mPen_Des, p1, ult_lin_des);
    						break;

    					case TOpCode.HEXBCD:
    					case TOpCode.BCDHEX:
    					case TOpCode.MOV:
    						// DESENHA MOV/BCD/HEX
    						// vai direto para DesInstrucao...

						    Opc_2reg = (Opc_2Reg)obj_instr;
						    p1 = ult_lin_des;
						    // Same right alignment as OUT, using this instruction's width.
						    ult_lin_des.X = this.PMax.X - Opc_2reg.Width - 5;	// largura maxima de edicao em DUMMY
						    Defs.grpLadder.DrawLine(Defs.mPen_Des, p1, ult_lin_des);
    						break;

    					case TOpCode.MUL:
    						// DESENHA MUL
    						// vai direto para DesInstrucao...

						    Opc_mul = (Opc_MUL)obj_instr;
						    p1 = ult_lin_des;
						    // Same right alignment as OUT, using this instruction's width.
						    ult_lin_des.X = this.PMax.X - Opc_mul.Width - 5;	// largura maxima de edicao em DUMMY
						    Defs.grpLadder.DrawLine(Defs.mPen_Des, p1, ult_lin_des);
    						break;

    					default:
    						
    						throw new Exception("INSTR DES ??...");
    				}
    				
    				// DESENHA INSTRUCAO
    				if (def_desenho)
    				{
    					// Draws at the pen, then advances the pen by the instruction width; y_max
    					// follows the lowest row drawn on.
    					DesenhaInstr(obj_instr, ult_lin_des, ladder.ComentCTTOUT);
    					
    					ult_lin_des.X += obj_instr.Width;
    					
    					if (ult_lin_des.Y > y_max)
    						y_max = ult_lin_des.Y;
    				}
    			}
				
			}
			catch(Exception erro)
			{
				// Shows the full exception text, including the stack trace.
				MessageBox.Show("Erro: " + erro.ToString());
			}
			
			// COMPLETA DESENHO TMRCTD e SEL e INA

			if (ult_instr != TOpCode.NULL)
			{
    			// Only the most recently recorded box is completed, with no comment list. This
    			// switch is outside the try, so its exception reaches the caller.
    			switch (ult_instr)
    			{
    				case TOpCode.TMRCTD:
    					DesenhaInstr(Opc_tmrctd, Opc_tmrctd.PosDes, null);
    					break;

    				case TOpCode.SEL:
    					DesenhaInstr(Opc_sel, Opc_sel.PosDes, null);
    					break;

    				case TOpCode.INA:
    					DesenhaInstr(Opc_ina, Opc_ina.PosDes, null);
    					break;

    				case TOpCode.OUTA:
    					DesenhaInstr(Opc_outa, Opc_outa.PosDes, null);
    					break;

    				case TOpCode.JMPCALL:
    					DesenhaInstr(Opc_jmpcall, Opc_jmpcall.PosDes, null);
    					break;

    				case TOpCode.MOVKW:
    					DesenhaInstr(Opc_movkw, Opc_movkw.PosDes, null);
    					break;

    				case TOpCode.MOVKB:
    					DesenhaInstr(Opc_movkb, Opc_movkb.PosDes, null);
    					break;

    				case TOpCode.HEXBCD:
    				case TOpCode.BCDHEX:
    				case TOpCode.MOV:
    					DesenhaInstr(Opc_2reg, Opc_2reg.PosDes, null);
    					break;

    				case TOpCode.MUL:
    					DesenhaInstr(Opc_mul, Opc_mul.PosDes, null);
    					break;

    				default:
    					
    					throw new Exception("INSTR ESPECIAL??...");
    			}
			}

			// COMPLETA DESENHO LINHA ATE A DIREITA, SE HOUVER NECESSIDADE
			if ((ult_lin_des.X < this.PMax.X - 5) & (ult_lin_des.Y == ini_lin_des.Y))
			{
				p1 = ult_lin_des;
				ult_lin_des.X = this.PMax.X;
				ult_lin_des.Y = ini_lin_des.Y;
				Defs.grpLadder.DrawLine(Defs.mPen_Des, ult_lin_des, p1);
			}
		}
		
		
		/// <summary>
		/// PosLin -1 means the cursor is on the line header, so the rectangle surrounds the header
		/// text instead of an instruction. It uses pinilindes, which DesLinha may already have
		/// shifted.
		/// </summary>
		internal void DesCursor(Ladder ladder)
		{
			if (ladder.Cursor.PosLin != -1)
			{
				Defs.grpLadder.DrawRectangle(cursor_pen, ladder.Cursor.Instr.CursorRect);
			}
			else
			{
				// Spans from 18 left of the line start to width pmax.X - 2 and is 14 high,
				// starting 49 above the line start.
				Defs.grpLadder.DrawRectangle(cursor_pen, pinilindes.X - 18, pinilindes.Y - 49, pmax.X - 2, 14);
			}
		}
		
	}
}
