/*
 * Assembles a controller memory image in a 32 KB byte array. Preenche clears everything, walks the
 * project's ladders and encodes each instruction through InsInstr and its helpers, recording line
 * starts, labels and ladder entry points, then VerifJumpCall patches the jump and call address
 * placeholders. Depending on CPU and HMI model it then writes screen data and, for S3000, a
 * network table at other indices. All writes go through InsByte, which advances the shared pos,
 * counts bytes and tracks the highest written index; SalvaArq saves the image plus a hex listing
 * and MontaBufferArq reloads a saved image.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using GaltaNex.UTIL;
using GaltaNex.LADDER;
using GaltaNex.LADDERDEFS;

namespace GaltaNex.TALNELIA
{

	public class Buffer {
		/// <summary>
		/// Size of Buff; Preenche subtracts it from controller addresses to turn them into buffer
		/// indices, and the Pos setter accepts 0 through this value.
		/// </summary>
		public const int MAXBUFFER = 1024*32;
		/// <summary>
		/// Marker words written big-endian by InsWord: KENDLADPLC closes ladder 0, KINITELIHM opens
		/// the screen section, KENDTELIHM follows the screens and KENDTELALRM the alarm texts; the
		/// last three are skipped for CORTESOLDA and MD30.
		/// </summary>
		public const int KENDLADPLC = 43583;
		public const int KINITELIHM = 43724;
		public const int KENDTELIHM = 43605;
		public const int KENDTELALRM = 43690;

		private int pos;
		/// <summary>
		/// Incremented by every InsByte call, fills and address patches included, so it can exceed
		/// the span of bytes in use.
		/// </summary>
		private int numbytes;
		private int numbytesprog;
		private int numbytesihm;
		private int numbytes_commrede;
		/// <summary>
		/// Highest index InsByte has written to; SalvaArq writes Buff[0] through Buff[endrlast] and
		/// the section sizes are computed from it.
		/// </summary>
		private int endrlast;
		
		public Byte[] Buff = new Byte[MAXBUFFER];	
		/// <summary>
		/// Buffer index of each ladder line start, each ladder's end marker and one final entry;
		/// SalvaArq prints one row per consecutive pair. Limpa leaves it alone, only Preenche
		/// clears it.
		/// </summary>
		private ArrayList inilin = new ArrayList();
		private ArrayList labels = new ArrayList();
		/// <summary>
		/// lads holds CALL targets (ladder number and controller address), labels holds JMP
		/// targets; jumps and calls hold the buffer index of each 2-byte placeholder still to be
		/// patched.
		/// </summary>
		private ArrayList lads = new ArrayList();
		private ArrayList jumps = new ArrayList();
		private ArrayList calls = new ArrayList();

		/// <summary>
		/// endr holds a controller address in labels and lads, but a buffer index in jumps and
		/// calls; -1 in both fields marks a failed ProcLabel lookup.
		/// </summary>
		public struct TLabel {
			public int nlabel;
			public int endr;
		}


		public Buffer () {
			Limpa();
		}


		public int Pos {
			get {
				return pos;
			}
			set {
				// Out-of-range values are ignored without error, leaving pos unchanged.
				if ((value >= 0) & (value <= MAXBUFFER)) pos = value;
			}
		}
		public int EndrLast {
			get {
				return endrlast;
			}
		}
		public int NumBytes {
			get {return numbytes;}
		}
		public int NumBytesProg {
			get {return numbytesprog;}
		}
		public int NumBytesIHM {
			get {return numbytesihm;}
		}
		public int NumBytesCommRede {
			get {return numbytes_commrede;}
		}


		//****inserções de instruções no buffer

		public void InsByte(byte valor) {
			// Compared before the increment, so endrlast is the index of the byte just written,
			// e.g. writing at pos 10 sets it to 10 and pos to 11.
			if (endrlast < pos) endrlast = pos;
			Buff[pos++] = valor;			 
			numbytes++;
		}


		public void InsWord(int valor) {
			// Big-endian: 0x1234 is stored as 0x12 then 0x34.
			byte hi = (byte)(valor >> 8);
			byte lo = (byte)(valor % 256);
			InsByte(hi);
			InsByte(lo);
		}


		/// <summary>
		/// Little-endian, low byte first: 0x1234 is stored as 0x34 then 0x12; used for patched jump
		/// targets and the network table.
		/// </summary>
		public void InsWordInv(int valor) {
			byte hi = (byte)(valor >> 8);
			byte lo = (byte)(valor % 256);
			InsByte(lo);
			InsByte(hi);
		}


		/// <summary>
		/// Emits four bytes: low address byte, opcode byte whose top two bits carry address bits
		/// 8-9, n1 (always 0) and the point count. Example: SEL at address 677 (0x2A5) gives bhi 2,
		/// blo 0xA5 and opcode 16 | 0x80 = 0x90, so A5 90 00 n.
		/// </summary>
		private void InsInstr4Bytes(ObjInstr instr) {
			Opc_SEL seli;
			Opc_INA inai;
			Opc_OUTA outai;
			byte opbyte = 0;
			byte bhi, blo;
			byte n1 = 0, n2 = 0;
			int endr=0;

			switch (instr.OpCode) {
				case TOpCode.SEL:				//seletora
					seli = (Opc_SEL)instr;
					n2 = (byte)(seli.numPontos);
					opbyte = 16;	//010000 
					endr = seli.Endr;
					break;
				case TOpCode.INA:				//leitura analógica
					inai = (Opc_INA)instr;
					n2 = (byte)(inai.numPontos);
					opbyte = 49;	//110001				
					endr = inai.Endr;
					break;					
				case TOpCode.OUTA:				//saida analógica
					outai = (Opc_OUTA)instr;
					n2 = (byte)(outai.numPontos);
					opbyte = 50;	//110010				
					endr = outai.Endr;
					break;
			}
			
			// A negative address is encoded as bhi 3 and blo 255, i.e. all ten address bits set.
			if (endr >= 0) {
				bhi = (byte)(endr >> 8);
				blo = (byte)(endr % 256);
			}
			else {
				bhi = 3;
				blo = 255;
			}
			// The byte cast keeps only the two lowest bits of bhi, so the field carries a 10-bit
			// address.
			opbyte |= (byte)(bhi << 6);			

			InsByte(blo);
			InsByte(opbyte);
			InsByte(n1);
			InsByte(n2);
		}


		/// <summary>
		/// Each char is cast to a byte, keeping its low 8 bits; no length or terminator is written.
		/// </summary>
		private void InsString(String astr) {
			int ll = astr.Length;
			for (int i=0; i < ll; i++) {
				InsByte((byte)astr[i]);
			}
		}


		private void InsQtdeBytes(int nbytes, byte bt) {
			while (nbytes-- > 0) InsByte(bt);
		}


		/// <summary>
		/// Fills through endrfinal inclusive, a raw buffer index; nothing is written if pos is
		/// already past it. Example: pos 3100 and endrfinal 3167 write 68 bytes.
		/// </summary>
		private void InsAteEndr(int endrfinal, byte bt) {
			while (pos <= endrfinal) InsByte(bt);
		}


		/// <summary>
		/// Two-byte form: low address byte, then the opcode chosen by type (and NA/NF for contacts)
		/// with address bits 8-9 packed into its top bits as in InsInstr4Bytes.
		/// </summary>
		private void InsInstr2Bytes(ObjInstr instr) {
			byte opbyte = 0;
			byte bhi, blo;
			Opc_CTT cttobj;
			Opc_OUT outobj;
			Opc_TMRCTD tctobj;
			int endr=0;



			switch (instr.OpCode) {
				case TOpCode.CTT:
					cttobj = (Opc_CTT)instr;
					switch (cttobj.Tipo) {
						case TTipoCTT.LDC:
							switch (cttobj.NANF) {
								case TCTTNANF.NA:
									opbyte = 10;
									break;
								case TCTTNANF.NF:
									opbyte = 14;
									break;
							}
							break;
						case TTipoCTT.ANDC:
							switch (cttobj.NANF) {
								case TCTTNANF.NA:
									opbyte = 11;
									break;
								case TCTTNANF.NF:
									opbyte = 12;
									break;
							}
							break;
						case TTipoCTT.ORC:
							switch (cttobj.NANF) {
								case TCTTNANF.NA:
									opbyte = 13;
									break;
								case TCTTNANF.NF:
									opbyte = 9;
									break;
							}
							break;
						default:
							throw new Exception("INSTR INS BUFFER CTT ??...");						
					}
					endr = cttobj.Endr;
					break;
				case TOpCode.OUT:
					outobj = (Opc_OUT)instr;
					switch (outobj.Tipo) {
						case TTipoOUT.OUTP:
							opbyte = 3;
							break;
						case TTipoOUT.OSET:
							opbyte = 15;
							break;
						case TTipoOUT.ORST:
							opbyte = 17;
							break;
						case TTipoOUT.MONU:
							opbyte = 6;
							break;
						case TTipoOUT.MOND:
							opbyte = 7;
							break;
						case TTipoOUT.FLIP:
							opbyte = 8;
							break;
						default:
							throw new Exception("INSTR INS BUFFER OUT ??...");
					}
					endr = outobj.Endr;
					break;
				case TOpCode.TMRCTD:
					tctobj = (Opc_TMRCTD)instr;
					switch (tctobj.Tipo) {
						case TTmrCtd.TMRDN10:
							opbyte = 5;
							break;
						case TTmrCtd.TMRDN100:
							opbyte = 42;
							break;
						case TTmrCtd.TMRUP10:
							opbyte = 4;
							break;
						case TTmrCtd.TMRUP100:
							opbyte = 41;
							break;
						case TTmrCtd.CTDDN:
							opbyte = 54;
							break;
						case TTmrCtd.CTDUP:
							opbyte = 53;
							break;
						default:
							throw new Exception("INSTR INS BUFFER TMRCTD ??...");
					}
					endr = tctobj.Endr;
					break;
			}

			if (endr >= 0) {
				bhi = (byte)(endr >> 8);
				blo = (byte)(endr % 256);
			}
			else {
				bhi = 3;
				blo = 255;
			}
			opbyte |= (byte)(bhi << 6);			

			InsByte(blo);
			InsByte(opbyte);
		}


		/// <summary>
		/// Emits nPSP followed by 0, or nothing when nPSP is zero or negative; InsInstrPPAR works
		/// the same way.
		/// </summary>
		private void InsInstrIPAR (Opc_IPAR instrip) {
			if (instrip.nPSP > 0) {
				InsByte((byte)instrip.nPSP);
				InsByte(0);
			}
		}


		private void InsInstrPPAR (Opc_PPAR instrpp) {
			if (instrpp.nPSP > 0) {
				InsByte((byte)instrpp.nPSP);
				InsByte(0);
			}
		}


		/// <summary>
		/// Emits the pair 0,1 nORP times, then 0,2 nANDP times; nORP 2 and nANDP 1 give 00 01 00 01
		/// 00 02.
		/// </summary>
		public void InsInstrFPAR (Opc_FPAR instrfp) {
			int cont = 0;
			while (cont < instrfp.nORP) {				
				InsByte(0);
				InsByte(1);
				cont++;
			}
			cont = 0;
			while (cont < instrfp.nANDP) {				
				InsByte(0);
				InsByte(2);
				cont++;
			}
		}


		/// <summary>
		/// The placeholder is recorded at pos+2, past the opcode byte and the 63 byte, so
		/// VerifJumpCall can overwrite the two 0xFF bytes with the target address. JMP and JMPC
		/// resolve against line labels, CALL and CALLC against ladder numbers; RET and RETC are two
		/// bytes with no target.
		/// </summary>
		public void InsInstrJumpCall (Opc_JMPCALL instr) {
			TLabel lblobj;
			lblobj.endr = pos + 2;
			lblobj.nlabel = instr.nLabel;
			bool iswordfinal = true;
			byte opbyte = 0;

			switch (instr.Tipo) {
				case TJmpCall.JMP:
					opbyte = 1;					
					jumps.Add(lblobj);
					break;
				case TJmpCall.JMPC:
					opbyte = 2;					
					jumps.Add(lblobj);
					break;
				case TJmpCall.CALL:
					opbyte = 3;
					calls.Add(lblobj);
					break;
				case TJmpCall.CALLC:
					opbyte = 4;
					calls.Add(lblobj);
					break;
				case TJmpCall.RET:
					opbyte = 5;
					iswordfinal = false;
					break;
				case TJmpCall.RETC:
					opbyte = 6;
					iswordfinal = false;
					break;				
				default:
					throw new Exception("INSTR INS BUFFER JMPCALL ??...");
			}

			InsByte(opbyte);
			InsByte(63);
			if (iswordfinal) {
				InsByte(255);
				InsByte(255);
			}
		}

	
		/// <summary>
		/// Six bytes: 0, 62, the constant big-endian and the destination address big-endian;
		/// InsInstrMovKB differs by a leading 1 and a one-byte constant (its low 8 bits).
		/// </summary>
		public void InsInstrMovKW (Opc_MOVKW instr) {
			InsByte(0);	//operador MOV 16 BITS = 0
			InsByte(62);	//operador SA;;TIPO1;;MOV
			InsWord(instr.Vconst);
			InsWord(instr.Endr);
		}


		public void InsInstrMovKB (Opc_MOVKB instr) {
			InsByte(1);	//operador MOV 8 BITS = 1
			InsByte(62);	//operador SA;;TIPO1;;MOV
			InsByte((byte)instr.Vconst);
			InsWord(instr.Endr);
		}


		/// <summary>
		/// Six bytes: opcode, mode byte, then source and destination addresses, both big-endian;
		/// any other opcode throws.
		/// </summary>
		public void InsInstr2Reg (Opc_2Reg instr) {
			byte opcod, opmod;

			switch (instr.OpCode) {
				case TOpCode.MOV:
					opcod = 2;	
					opmod = 62;
					break;
				case TOpCode.BCDHEX:
					opcod = 64;
					opmod = 61;
					break;
				case TOpCode.HEXBCD:
					opcod = 65;
					opmod = 61;
					break;
				default:
					throw new Exception("Instrução "+instr.OpCode.ToString()+" inválida para InsInstr2Reg");
			}
			InsByte(opcod);
			InsByte(opmod);
			InsWord(instr.EndrOrig);
			InsWord(instr.EndrDest);
		}


		/// <summary>
		/// Eight bytes: 32, 61 and three big-endian addresses, the two sources then the
		/// destination.
		/// </summary>
		public void InsInstrMul (Opc_MUL instr) {
			InsByte(32);
			InsByte(61);
			InsWord(instr.EndrOrig1);
			InsWord(instr.EndrOrig2);
			InsWord(instr.EndrDest);
		}

		
		/// <summary>
		/// NULL emits nothing; opcodes not listed fall out of the switch and throw.
		/// </summary>
		public void InsInstr (ObjInstr instr) {
			TOpCode instc = instr.OpCode;

			switch (instc) {
				case TOpCode.NULL:
					return;
				case TOpCode.CTT:
				case TOpCode.OUT:
				case TOpCode.TMRCTD:
					InsInstr2Bytes(instr);
					return;
				case TOpCode.IPAR:
					InsInstrIPAR((Opc_IPAR)instr);
					return;
				case TOpCode.PPAR:
					InsInstrPPAR((Opc_PPAR)instr);
					return;
				case TOpCode.FPAR:
					InsInstrFPAR((Opc_FPAR)instr);
					return;
				case TOpCode.SEL:
				case TOpCode.INA:
				case TOpCode.OUTA:
					InsInstr4Bytes(instr);					
					return;
				case TOpCode.JMPCALL:
					InsInstrJumpCall((Opc_JMPCALL)instr);					
					return;
				case TOpCode.MOVKW:
					InsInstrMovKW((Opc_MOVKW)instr);					
					return;
				case TOpCode.MOVKB:
					InsInstrMovKB((Opc_MOVKB)instr);					
					return;
				case TOpCode.MOV:
				case TOpCode.BCDHEX:
				case TOpCode.HEXBCD:
					InsInstr2Reg((Opc_2Reg)instr);					
					return;
				case TOpCode.MUL:
					InsInstrMul((Opc_MUL)instr);					
					return;				
			}			
			throw new Exception("INSTR INS BUFFER ??...");
		}


		/// <summary>
		/// Reads at pos and advances it; counters and endrlast are untouched.
		/// </summary>
		public byte GetByte() {
			return Buff[pos++];
		}


		/// <summary>
		/// Resets the image to 0xFF and clears counters and label lists; inilin is not cleared
		/// here.
		/// </summary>
		public void Limpa() {
			for (int i=0; i < MAXBUFFER; i++) {
				Buff[i] = 0xff;		//nop
			}
			endrlast = 0;
			pos = 0;
			numbytes = numbytesihm = numbytesprog = numbytes_commrede = 0;
			labels.Clear();
			lads.Clear();
			jumps.Clear();
			calls.Clear();
		}


		/// <summary>
		/// Linear search returning the first entry with the label number, so a duplicate label
		/// resolves to its first definition; not found returns endr -1, which callers test.
		/// </summary>
		private TLabel ProcLabel(ArrayList lst, int nlbl) {
			TLabel lblbusca;
			TLabel lblerro;
			lblerro.endr = -1;
			lblerro.nlabel = -1;
			
			foreach (Buffer.TLabel lblobj in lst) {
				lblbusca = lblobj;
				if (lblbusca.nlabel == nlbl) return lblbusca;
			}
			return lblerro;
		}


		/// <summary>
		/// Moves pos to each recorded placeholder, writes the target address little-endian and
		/// restores pos afterwards. A missing target is reported in a message box and checking
		/// continues, so every missing label is shown and the result is false if any was missing.
		/// Each patch goes through InsByte, adding 2 to numbytes.
		/// </summary>
		private bool VerifJumpCall() {
			int posaux = pos;
			TLabel lblbusca; 
			bool verok = true;

			foreach (TLabel lblobj in jumps) {
				lblbusca = ProcLabel(labels, lblobj.nlabel);
				if (lblbusca.endr == -1) {
					MessageBox.Show("Label "+lblobj.nlabel+" não Definido !");
					verok = false;
				}
				else {
					pos = lblobj.endr;
					InsWordInv(lblbusca.endr);
				}
			}

			foreach (TLabel lblobj in calls) {
				lblbusca = ProcLabel(lads, lblobj.nlabel);
				if (lblbusca.endr == -1) {
					MessageBox.Show("Ladder "+lblobj.nlabel+" não Definido !");
					verok = false;
				}
				else {
					pos = lblobj.endr;
					InsWordInv(lblbusca.endr);
				}
			}

			pos = posaux;
			return verok;
		}


		/// <summary>
		/// Rebuilds the whole image from the project: ladders first, then label patching, then HMI
		/// screens and the network table as the models require. Returns false when a jump or call
		/// target is undefined, though the image is still built.
		/// </summary>
		public bool Preenche() {
			//preenchimento completo do buffer
			TLabel ladobj;
			bool verret = true;
		

			Limpa();
			inilin.Clear();

			//ladders
			bool iscortesolda = (GBL.Prj.Cpu.CodModelo == cModeloCPU.TCodModeloCPU.CORTESOLDA);
			bool ismd30 = (GBL.Prj.Cpu.CodModelo == cModeloCPU.TCodModeloCPU.MD30);
			bool ispietro = (GBL.Prj.Cpu.CodModelo == cModeloCPU.TCodModeloCPU.DALROLIO);
			bool issex = (GBL.Prj.Cpu.CodModelo == cModeloCPU.TCodModeloCPU.S3000);

			// Buffer index 0 corresponds to controller address EndrProg-MAXBUFFER, or EndrProg-512
			// on DALROLIO. Label addresses add EndrProg back to pos so that they hold controller
			// addresses.
			pos = ispietro ? (GBL.Prj.Cpu.Modelo.EndrProg - 512) : (GBL.Prj.Cpu.Modelo.EndrProg - MAXBUFFER);
			// Each ladder with a nonzero number is registered as a CALL target at its first byte;
			// each line start goes to inilin and a labelled line to labels, the label stored as a
			// controller address (pos + EndrProg).
			foreach (Ladder objlad in GBL.Prj.Ladders) {
				if (objlad.nLad != 0) {
					ladobj.endr = pos+GBL.Prj.Cpu.Modelo.EndrProg;
					ladobj.nlabel = objlad.nLad;
					lads.Add(ladobj);
				}
				for (int i=0; i < objlad.NumLinhas; i++) {
					inilin.Add(pos);
					LinhaLadder ltobj = (LinhaLadder)objlad.GetLinhaLadder(i);
					if (ltobj.nLabel != -1) {
						Buffer.TLabel lblaux;
						lblaux.endr = pos+GBL.Prj.Cpu.Modelo.EndrProg;
						lblaux.nlabel = ltobj.nLabel;
						labels.Add(lblaux);
					}
					for (int j=0; j < ltobj.Count; j++) {
						ObjInstr instrobj = (ObjInstr)ltobj.GetInstr(j);
						InsInstr(instrobj);
					}
				}
				// Ladder 0 ends with the KENDLADPLC word; other ladders end with 5, 63, the same
				// two bytes InsInstrJumpCall emits for RET.
				if (objlad.nLad == 0) {
					inilin.Add(pos);
					InsWord(KENDLADPLC);
				}
				else {
					inilin.Add(pos);
					InsByte(5);	//OPM pula logo
					InsByte(63);
				}
			}

			// The final inilin entry closes the last listing row. numbytesprog is taken before
			// patching, so the patch writes are not counted in it.
			inilin.Add(pos);
			numbytesprog = numbytes;
			verret = VerifJumpCall();


			//textos e telas ihm
			if (GBL.Prj.Cpu.CodModelo == cModeloCPU.TCodModeloCPU.MD28DISP) {
				numbytesihm = 0;
				return verret;
			}

			// Neither an MD28DISP CPU (checked above) nor an FR018 HMI gets a screen section:
			// numbytesihm stays 0 and the label check result is returned.
			if (GBL.Prj.Ihm.CodModelo == clsModeloIHM.TCodModeloIHM.FR018) {
				numbytesihm = 0;
				return verret;
			}

			// The screen section starts at EndrIHM - MAXBUFFER with screen 0's text. For
			// CORTESOLDA and MD30 it continues with fills to absolute buffer indices: 0xFF through
			// 3167 (32*99-1), a zero byte and the password as a BCD word, 0xFF through 3327, the
			// model's default presets, then zeros through 3583 (32*112-1).
			if (GBL.Prj.Cpu.Modelo.fIHM && !issex) {
				Tela telaobj;
				int endraux;
				pos = GBL.Prj.Cpu.Modelo.EndrIHM - MAXBUFFER;
				if (!iscortesolda && !ismd30) InsWord(KINITELIHM);
				telaobj = GBL.Prj.Ihm.GetTela(0);
				InsString(telaobj.Texto);
				if (iscortesolda || ismd30) {
					InsAteEndr(32*99-1, 0xff);
			
					InsByte(0);
					InsWord(Conv.CIntBCD(GBL.Prj.Ihm.Senha));
					InsAteEndr(3327, 0xff);

					if (iscortesolda) {
						for (int i=0; i < PadraoCorteSolda.PresetsPadrao.Length; i++) InsByte(PadraoCorteSolda.PresetsPadrao[i]);
					}
					else {
						for (int i=0; i < PadraoMD30.PresetsPadrao.Length; i++) InsByte(PadraoMD30.PresetsPadrao[i]);
					}

					InsAteEndr(32*112-1, 0x00);
				}


				// A screen with a nonzero Endr is written at that value taken directly as a buffer
				// index, and pos is restored afterwards so the following screens continue where
				// the sequence left off.
				int endraux1 = 0;
				foreach (Tela mtelaobj in GBL.Prj.Ihm) {
					telaobj = mtelaobj;
					if (telaobj.Endr != 0) {
						endraux1 = pos;
						pos = telaobj.Endr;
					}
					switch (telaobj.TipoTela) {
						case Tela.TTipoTela.Funcao:
							endraux = pos;
							InsString(telaobj.Texto);
							InsByte((byte)telaobj.CarSinc);
							// Each field takes seven bytes (position, mode, function, number,
							// three 0xFF) and every field after the first one more 0xFF, so two
							// fields take 15 bytes; the padding loop then adds 0xFF until
							// NumBytesBuff bytes have been written since endraux, or nothing if
							// already past it.
							if (!iscortesolda && !ismd30) {
								bool subtr1 = false;
								foreach (Campo campobj in telaobj) {
									InsByte((byte)telaobj.PosicaoCampo(campobj));
									InsByte((byte)campobj.Modo);
									InsByte((byte)campobj.Funcao);
									InsByte((byte)campobj.NFunc);
									InsByte(0xff);
									InsByte(0xff);
									InsByte(0xff);
									if (subtr1) InsByte(0xff);
									else subtr1 = true;
								}
								//enche restante de bytes do buffer com 0xff
								for (int i=Pos-endraux; i < telaobj.NumBytesBuff; i++) {
									InsByte(0xff);
								}
							}
							break;
						case Tela.TTipoTela.Parametros:
							InsString(telaobj.Texto);
							InsByte((byte)telaobj.CarSinc);
							break;
					}

					if (telaobj.Endr != 0) {
						pos = endraux1;
					}

				}
				// Alarm screens contribute the first 20 characters of their text; Substring throws
				// when a text is shorter than 20.
				if (!iscortesolda && !ismd30) InsWord(KENDTELIHM);
				foreach (Tela mtelaobj in GBL.Prj.Ihm) {
					telaobj = mtelaobj;
					if (telaobj.TipoTela == Tela.TTipoTela.Alarmes) InsString(telaobj.Texto.Substring(0, 20));
				}
				// CORTESOLDA and MD30 append four 1/0 bytes per parameters screen, one per HabLin
				// entry, instead of the KENDTELALRM marker.
				if (iscortesolda || ismd30) {
					foreach (Tela mtelaobj in GBL.Prj.Ihm) {
						telaobj = mtelaobj;
						if (telaobj.TipoTela == Tela.TTipoTela.Parametros) {
							for (int i=0; i < 4; i++) InsByte(telaobj.HabLin[i] ? (byte)1 : (byte)0);
						}
					}

				}
				else InsWord(KENDTELALRM);

				// Size from the section start to the highest index written; e.g. a start of 8192
				// and endrlast 9000 give 809.
				numbytesihm = endrlast - (GBL.Prj.Cpu.Modelo.EndrIHM - MAXBUFFER) + 1;
			}


			// S3000 only, and only with entries: each entry is 8 bytes (node, local address
			// little-endian, type, then four type-specific bytes) and the table ends with 0xFF
			// 0xFF; an unknown type throws.
			if (issex && (GBL.Prj.ListCommRede.Count > 0)) {
				pos = GBL.Prj.Cpu.Modelo.EndrCommRede - MAXBUFFER;
				foreach (GaltaNex.TALNELIA.PROJETO.CPU.cCommRede item in GBL.Prj.ListCommRede) {			
					InsByte((byte)item.NumNo);
					InsWordInv(item.EndrLocal);
					InsByte((byte)item.Tipo);
					switch (item.Tipo) {
						case GaltaNex.TALNELIA.PROJETO.CPU.cCommRede.TTipo.RD_1_WORD:
						case GaltaNex.TALNELIA.PROJETO.CPU.cCommRede.TTipo.RD_2_WORD:						
							InsWordInv(item.EndrFlag);
							InsWordInv(item.EndrRemoto);
							break;
						case GaltaNex.TALNELIA.PROJETO.CPU.cCommRede.TTipo.WR_1_WORD:
							InsByte(0xff);
							InsByte(0xff);
							InsWordInv(item.EndrRemoto);
							break;
						case GaltaNex.TALNELIA.PROJETO.CPU.cCommRede.TTipo.WR_ONOFF_CFW08:
						case GaltaNex.TALNELIA.PROJETO.CPU.cCommRede.TTipo.WR_REVFWR_CFW08:
							InsByte(0xff);
							InsByte(0xff);
							InsByte(0xff);
							InsByte(0xff);
							break;
						default:
							throw new Exception("Tipo CommRede "+item.Tipo.ToString()+" desconhecido em Buffer.Preenche");
					}
				}
				InsByte(0xff);
				InsByte(0xff);
				// Computed like numbytesihm, from the table's start index to endrlast.
				numbytes_commrede = endrlast - (GBL.Prj.Cpu.Modelo.EndrCommRede - MAXBUFFER) + 1;
			}

			return verret;
		}


		/// <summary>
		/// Writes nome.USU with Buff[0] through Buff[endrlast], then nome.TXT with one DB row per
		/// consecutive pair of inilin entries, each byte formatted by Conv.CHex between " 0" and
		/// "h" and comma-separated. Only the ladder section has inilin entries, so only it appears
		/// in the listing.
		/// </summary>
		public void SalvaArq(String nome) {
			FileStream fsaida = new FileStream(nome+".USU", FileMode.Create);
			BinaryWriter brdat = new BinaryWriter(fsaida);
			int i = 0;
			byte bt;
			while (i <= endrlast) {
				bt = Buff[i++];
				brdat.Write(bt);
			}
			brdat.Close();
			fsaida.Close();
			
			FileStream fs = new FileStream(nome+".TXT", FileMode.Create, FileAccess.Write);
			StreamWriter sr = new StreamWriter(fs);
			for (i=0; i < inilin.Count-1; i++) {
				string linh = "DB   ";
				int ende = (int)inilin[i];
				int endf = (int)inilin[i+1];
				for (int j=ende; j < endf; j++) {
					bt = Buff[j];
					string hx = Conv.CHex(bt);
					linh = linh+" 0"+hx+"h";
					if (j < endf-1) linh = linh+",";
				}
				sr.WriteLine(linh);
			}
			sr.Close();
			fs.Close();
		}


		/// <summary>
		/// Loads a file into the buffer from index 0 through InsByte until EndOfStreamException, so
		/// endrlast and numbytes follow the file length; inilin keeps whatever Preenche last built.
		/// </summary>
		public void MontaBufferArq (String nomearq) {
			Limpa();
			FileStream fsarq = new FileStream(nomearq, FileMode.Open);
			BinaryReader brdat = new BinaryReader(fsarq);
			bool fim = true;
			while (fim) {
				try {
					byte bt = brdat.ReadByte();
					InsByte(bt);
				}
				catch (EndOfStreamException) {
					fim = false;
				}
			}
			brdat.Close();
			fsarq.Close();
		}


	}

}
