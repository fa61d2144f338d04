/*
 * A TextBox for editing a hex address in overwrite mode, over a fixed-length char buffer. Setting
 * Opcode works out how many hex digits (numcendr) and leading letter characters (numletra) the
 * text holds. Setting ValHex renders the value into Text and copies Text into sendr. The key
 * handlers overwrite characters in sendr, turn the digit section back into an int and assign it to
 * ValHex, which redraws the text, then put the caret back. Opcode should be set before ValHex,
 * since rendering reads the counts it computes.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using LADDERDEFS = GaltaNex.LADDERDEFS;
using LADDER = GaltaNex.LADDER;
using UTIL = GaltaNex.UTIL;

namespace GaltaNex.TALNELIA {
	public class TextEndrHexa : TextBox {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		private int valhex;
		private LADDERDEFS.TOpCode opcode;
		private int numcendr;
		private int numletra;
		private bool fmostraletra = false;
		private char[] sendr = new char[6];

		public TextEndrHexa(IContainer container)     {   
			container.Add(this);
			InitializeComponent();
            Init();
		}
		public TextEndrHexa()     {   
			InitializeComponent();
            Init();
		}
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}
		private void Init() {
			KeyDown += new KeyEventHandler(this.TextEndrHexa_KeyDown);
			KeyPress += new KeyPressEventHandler(this.TextEndrHexa_KeyPress);
			Enter += new EventHandler(this.TextEndrHexa_Enter);
		}
		public bool fMostraLetra {
			get { return fmostraletra; }
			set { fmostraletra = value; }
		}
		public int ValHex {
			get { return valhex; }
			set {
				valhex = value; 
				if(fmostraletra) {
					this.Text = LADDER.InstrGeral.StrLetraEndr(valhex, opcode);
				} else {
					string strval = LADDER.InstrGeral.StrEndr(valhex);
					// Skips the first 4-numcendr characters of the rendered address, so numcendr 3
					// starts at index 1; there is no letter prefix in this mode, so numletra is
					// cleared.
					this.Text = strval.Substring(4-numcendr);
					numletra = 0;
				}
				// The buffer is rebuilt from the new text, so its length, which bounds the caret
				// in the key handlers, follows whatever was rendered.
				sendr = this.Text.ToCharArray();
			}
		}
		public LADDERDEFS.TOpCode Opcode {
			get { return opcode; }
			set { opcode = value;
				numcendr = LADDER.InstrGeral.VerifNumCEndr(opcode);
				numletra = LADDER.InstrGeral.VerifNumLetra(opcode);
			}
		}
	
		//converte o array da label para valor hexa
		private int ConvertSendrVal() {
			char[] scarac = new char[numcendr];
			// The hex digits sit right after the letter prefix, so copying starts at index
			// numletra.
			Array.Copy(sendr, numletra, scarac, 0, numcendr);
			return UTIL.Conv.CHexVal(scarac);
		}
		private void TextEndrHexa_KeyDown(object sender, KeyEventArgs e) {
			int cursor = SelectionStart;
			bool fmudval = false;

			switch(e.KeyCode) {
				case Keys.Back://backspace
					// The caret cannot move back into the letter prefix; the character is zeroed
					// rather than removed, so the text length stays fixed.
					if(cursor > numletra) {
						cursor--;
						sendr[cursor] = '0';
						fmudval = true;
					}
					break;
				case Keys.Space:
				case Keys.Delete:
					if(cursor < sendr.Length) {
						//se o cursor estiver depois da letra limpa o campo
						if(cursor >= numletra) {
							sendr[cursor] = '0';
						}
						// The caret still steps forward when it is over the letter, which is left
						// unchanged.
						cursor++;
						fmudval = true;
					}
					break;
				case Keys.Right:
					if(cursor < sendr.Length) cursor++;
					break;
				case Keys.Left:
					if(cursor > numletra) {
						cursor--;
						fmudval = true;
					}
					break;
				default:
					break;
			}
			if(fmudval)
				ValHex = ConvertSendrVal();
			SelectionStart = cursor;
			e.Handled = true;
		}
		private void TextEndrHexa_KeyPress(object sender, KeyPressEventArgs e) {
			char cval = e.KeyChar;
			int cursor = SelectionStart;

			// A character that is not hex, or a caret at the end, changes nothing in the buffer,
			// but the value is still converted and redrawn below.
			if(UTIL.cUtil.IsCharHex(cval) && cursor < sendr.Length) {
				if(fmostraletra) {
					if(cursor >= numletra) {
						sendr[cursor] = cval;//para nao alterar a letra de identificacao
					}
				} else {
					sendr[cursor] = cval;
				}
				cursor++;
			}
			ValHex = ConvertSendrVal();
			SelectionStart = cursor;
			// Marking the key as handled stops the TextBox inserting the typed character itself.
			e.Handled = true;
		}
		private void TextEndrHexa_Enter(object sender, EventArgs e) {
			// On focus the caret goes to the first digit after the letter prefix.
			SelectionStart = numletra;
			SelectionLength = 0;
		}
	}
}
