/*
 * These xUnit tests drive the ladder editor, the compiler buffer, project and configuration files,
 * and several WinForms dialogs, all through the shared GBL state. The static constructor fills GBL
 * once. Each test then calls NovoProjeto to reset GBL.Prj into a fresh temp folder, builds lines
 * with NovaLinha or LinhaContatoSaida, and checks either the bytes from Compila or what a
 * save-and-read round trip gives back. Every test mutates the same globals, so the assembly
 * attribute turns off parallel runs. Dialogs are driven in two ways: by calling their handlers
 * directly, or by letting FechaDialogos close modal forms while a blocking call runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GaltaNex.LADDER;
using GaltaNex.LADDERDEFS;
using GaltaNex.TALNELIA;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRAVIREX.Tests
{
	//as classes do programa juntas como TalneLia.Inicializacao e frmConfigProjeto as juntam
	public class ProgramaTests
	{
		/// <summary>
		/// Runs once before the first test and sets every GBL member the tests read. PathTalneLia
		/// keeps a trailing separator, the same shape the configuration test restores in its
		/// finally block.
		/// </summary>
		static ProgramaTests()
		{
			// GBL.Inicializa sem a leitura de versão do executável (o host de testes não tem um)
			GBL.Log = new clsLog();
			GBL.Msg = new Mensagem(GBL.Log);
			GBL.Cfg.PathTalneLia = Directory.GetCurrentDirectory() + '\\';
			GBL.Prj = new Projeto();
			GBL.ArqProjIni = "";
		}

		/// <summary>
		/// Resets the shared project and gives it a new folder named with a 32-hex-digit GUID, so
		/// saved files never collide between tests. The CPU model is set before Ladder.Inicializa,
		/// which is passed Cpu.Modelo.Rng read after that assignment.
		/// </summary>
		internal static string NovoProjeto(string nome, cModeloCPU.TCodModeloCPU modelo = cModeloCPU.TCodModeloCPU.GENERICO)
		{
			GBL.Prj.Inicializa(nome);
			string dir = Path.Combine(Path.GetTempPath(), "bravirex-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			GBL.Prj.Opcoes.DiretorioProjeto = dir;
			GBL.Prj.Cpu.CodModelo = modelo;
			// como frmConfigProjeto.AtualizaDados
			if (GBL.Prj.Ladders.Count == 0) GBL.Prj.Ladders.Add(new Ladder(0));
			GBL.Prj.Ladder = (Ladder)GBL.Prj.Ladders[0];
			GBL.Prj.Ladder.Inicializa(GBL.Prj.Cpu.Modelo.Rng);
			return dir;
		}

		internal static LinhaLadder NovaLinha()
		{
			// Appends after the current last line; on an empty ladder the argument is -1. The
			// returned index is used to fetch the new line.
			int n = GBL.Prj.Ladder.InsereLinhaApos(GBL.Prj.Ladder.NumLinhas - 1);
			return GBL.Prj.Ladder.GetLinhaLadder(n);
		}

		//linha com contato NA 005h e saída OUTP
		static LinhaLadder LinhaContatoSaida(int endrsaida = 0x80)
		{
			LinhaLadder l = NovaLinha();
			GBL.Prj.Ladder.InsereContato(l, TCTTNANF.NA, 5);
			GBL.Prj.Ladder.InsereSaida(l, TTipoOUT.OUTP, endrsaida);
			return l;
		}

		/// <summary>
		/// Scans from index 0 and returns the first position holding a T. The line must contain
		/// one, because the loop has no upper bound.
		/// </summary>
		internal static int Pos<T>(LinhaLadder l)
		{
			int i = 0;
			while (!(l.GetInstr(i) is T)) i++;
			return i;
		}

		static T Instr<T>(LinhaLadder l) { return (T)l.GetInstr(Pos<T>(l)); }

		//fecha cada diálogo modal aberto durante a ação, e devolve os tipos
		static System.Collections.Generic.List<Type> FechaDialogos(Action acao)
		{
			var abertos = new System.Collections.Generic.List<Type>();
			// A WinForms Timer ticks on the UI thread, and a modal ShowDialog pumps its own
			// message loop, so Tick fires while acao is still blocked. Each tick records the type
			// of every modal form and closes it. ToList takes a snapshot first, because closing
			// changes OpenForms. Disposing the timer stops it once acao returns.
			using (var tmr = new Timer { Interval = 100 })
			{
				tmr.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) { abertos.Add(f.GetType()); f.Close(); } };
				tmr.Start();
				acao();
			}
			return abertos;
		}

		static byte[] Compila()
		{
			// Preenche must report success; the whole Buff is returned and tests compare a prefix
			// of it.
			Assert.True(GBL.Prj.Buffer.Preenche());
			return GBL.Prj.Buffer.Buff;
		}

		[Fact]
		public void Projeto_SalvoEReaberto_TemAMesmaLadderEComentarios()
		{
			string dir = NovoProjeto("PRJ1");
			LinhaLadder l = NovaLinha();
			GBL.Prj.Ladder.InsereContato(l, TCTTNANF.NF, 5);
			GBL.Prj.Ladder.InsereSaida(l, TTipoOUT.OSET, 0x80);
			LinhaLadder lt = NovaLinha();
			GBL.Prj.Ladder.InsereTimer(lt, TTmrCtd.TMRUP100, 0, 0, 0);
			Opc_TMRCTD tmr = Instr<Opc_TMRCTD>(lt);
			// Changes the timer in place to counter CTDUP at address 3 with preset 25; these are
			// the values checked after reopening.
			GBL.Prj.Ladder.AltInstrTMRCTD(lt, Pos<Opc_TMRCTD>(lt), 3, TTmrCtd.CTDUP, 25, 0);
			GBL.Prj.ListComentTMRCTD.AddComent(new Coment(3, "CONT1", "pecas"));
			ArqPrj.Salva(false, false);
			Assert.True(File.Exists(Path.Combine(dir, "PRJ1.PGL")));

			// Inicializa is followed by setting the folder again, so Le reads the file just
			// written.
			GBL.Prj.Inicializa("PRJ1");
			GBL.Prj.Opcoes.DiretorioProjeto = dir;
			Assert.True(ArqPrj.Le());
			Ladder lad = (Ladder)GBL.Prj.Ladders[0];
			Assert.Equal(2, lad.NumLinhas);
			Opc_CTT ctt = Instr<Opc_CTT>(lad.GetLinhaLadder(0));
			Assert.Equal(TCTTNANF.NF, ctt.NANF);
			Assert.Equal(5, ctt.Endr);
			Opc_OUT saida = Instr<Opc_OUT>(lad.GetLinhaLadder(0));
			Assert.Equal(TTipoOUT.OSET, saida.Tipo);
			Assert.Equal(0x80, saida.Endr);
			tmr = Instr<Opc_TMRCTD>(lad.GetLinhaLadder(1));
			Assert.Equal(TTmrCtd.CTDUP, tmr.Tipo);
			Assert.Equal(3, tmr.Endr);
			Assert.Equal(25, tmr.Preset);
			Assert.Equal("CONT1", GBL.Prj.ListComentTMRCTD.GetComent(3).Tag);

			// uma gravação que falha deixa o projeto por salvar
			GBL.Prj.fAlterado = true;
			// A folder that does not exist makes the save fail. Exactly one frmMensagem must
			// appear, and fAlterado must stay true.
			GBL.Prj.Opcoes.DiretorioProjeto = Path.Combine(dir, "nao-existe");
			Assert.Equal(new[] { typeof(frmMensagem) }, FechaDialogos(() => ArqPrj.Salva(false, false)));
			Assert.True(GBL.Prj.fAlterado);
		}

		[Fact]
		public void Buffer_CompilaContatoSaidaEFimDaLadder()
		{
			NovoProjeto("BUF");
			LinhaContatoSaida(0x180);
			// Each instruction takes two bytes: the low address byte, then the opcode with address
			// bits 8-9 in its top two bits. For 180h the bits are 01, so 0x03 becomes 0x43; for
			// 080h the opcode stays 03.
			byte[] b = Compila();
			// LDC NA 005h = 05 0A; OUTP 180h = 80 43 (bits 8-9 do endereço no topo do opcode); KENDLADPLC
			Assert.Equal(new byte[] { 0x05, 0x0A, 0x80, 0x43, 0xAA, 0x3F }, b.Take(6).ToArray());
		}

		[Fact]
		public void Buffer_SalvaUSUeTXT()
		{
			string dir = NovoProjeto("ARQ");
			LinhaContatoSaida();
			byte[] b = Compila();
			string nome = Path.Combine(dir, "ARQ");
			// The .USU file must equal the start of the buffer. The first .TXT line lists the
			// first four bytes, which are LDC NA 005h followed by OUTP 080h.
			GBL.Prj.Buffer.SalvaArq(nome);
			byte[] usu = File.ReadAllBytes(nome + ".USU");
			Assert.Equal(b.Take(usu.Length).ToArray(), usu);
			Assert.Equal("DB    005h, 00Ah, 080h, 003h", File.ReadAllLines(nome + ".TXT")[0]);
		}

		[Fact]
		public void Paralelo_EmVoltaDaSaida_CriaBobinaQueOBufferCompila()
		{
			NovoProjeto("PAR");
			LinhaLadder l = LinhaContatoSaida();
			GBL.Prj.Ladder.Cursor.PosLin = 3;
			GBL.Prj.Ladder.InsereParalelo(-1);
			// The inserted coil sits two positions before the closing FPAR. It has type NTERM and
			// no address, so it compiles as FF C3 (3FFh sets both top bits of 0x03).
			Opc_OUT nova = (Opc_OUT)l.GetInstr(Pos<Opc_FPAR>(l) - 2);
			Assert.Equal(TTipoOUT.NTERM, nova.Tipo);
			byte[] b = Compila();
			// a bobina nova (sem endereço: 3FFh) sai como OUTP
			Assert.Equal(new byte[] { 0x05, 0x0A, 0x01, 0x00, 0x80, 0x03, 0xFF, 0xC3, 0xAA, 0x3F }, b.Take(10).ToArray());
		}

		[Fact]
		public void Paralelo_EmVoltaDoContato_DesenhaOInicioComAAlturaDeUmRamo()
		{
			NovoProjeto("PAR2");
			LinhaLadder l = LinhaContatoSaida();
			// cursor no nulo antes da saída: o início fica pendente, marcado com PAR2
			GBL.Prj.Ladder.Cursor.PosLin = 2;
			GBL.Prj.Ladder.InsereParalelo(-1);
			// Position 2 is expected to hold the pending start, marked for drawing with a height
			// of 56.
			Opc_NULL inicio = (Opc_NULL)l.GetInstr(2);
			Assert.True(inicio.fDesPar);
			Assert.Equal(56, inicio.ParHeight);
		}

		[Fact]
		public void Paralelo_EmVoltaDoContato_CompilaOOrEAceitaUmTerceiroRamo()
		{
			NovoProjeto("OR");
			LinhaLadder l = LinhaContatoSaida();
			GBL.Prj.Ladder.Cursor.PosLin = 1;
			GBL.Prj.Ladder.InsereParalelo(-1);
			// The branch contact sits two positions after PPAR. Its address is set to 8 so the OR
			// compiles as 08 0D.
			int ramo = Pos<Opc_PPAR>(l) + 2;
			((Opc_CTT)l.GetInstr(ramo)).Endr = 8;
			Assert.True(GBL.Prj.Ladder.VerifLinha(l));
			// LDC NA 005h, ORC NA 008h = 08 0D, OUTP 080h
			Assert.Equal(new byte[] { 0x05, 0x0A, 0x08, 0x0D, 0x80, 0x03, 0xAA, 0x3F }, Compila().Take(8).ToArray());
			// P no contato do ramo: terceiro ramo, outro ORC (sem endereço: 3FFh)
			GBL.Prj.Ladder.Cursor.PosLin = ramo;
			GBL.Prj.Ladder.InsereParalelo(-1);
			Assert.True(GBL.Prj.Ladder.VerifLinha(l));
			Assert.Equal(new byte[] { 0x05, 0x0A, 0x08, 0x0D, 0xFF, 0xCD, 0x80, 0x03 }, Compila().Take(8).ToArray());
			// P no início do paralelo fica pendente, e Esc o cancela
			GBL.Prj.Ladder.Cursor.PosLin = Pos<Opc_IPAR>(l);
			GBL.Prj.Ladder.InsereParalelo(-1);
			Assert.True(GBL.Prj.Ladder.Paralelo.fAtivo);
			GBL.Prj.Ladder.Paralelo.Cancela();
			Assert.False(GBL.Prj.Ladder.Paralelo.fAtivo);
		}

		[Fact]
		public void TrocaEndereco_DeContatoESaidaNaLinha()
		{
			NovoProjeto("TROCA");
			LinhaLadder l = NovaLinha();
			GBL.Prj.Ladder.InsereContato(l, TCTTNANF.NA, 0x81);
			GBL.Prj.Ladder.InsereSaida(l, TTipoOUT.OUTP, 0x81);
			Assert.Equal(2, GBL.Prj.Ladder.RefCrz.TrocaEndrLinhaContato(GBL.Prj.Ladder, 0, 0x81, 0x90));
			Assert.Equal(0x90, Instr<Opc_CTT>(l).Endr);
			Assert.Equal(0x90, Instr<Opc_OUT>(l).Endr);
			Assert.True(GBL.Prj.Ladder.fAlterado);
		}

		[Fact]
		public void IHM_CampoDeTelaDeFuncao_VaiParaOBuffer()
		{
			NovoProjeto("IHM");
			LinhaContatoSaida();
			Tela tela = new Tela(GBL.Prj.Ihm.Modelo, Tela.TTipoTela.Funcao, "Funcao 0");
			tela.AddCampo(new Campo(FuncaoCampo.TCodFuncCampo.CONTAD, Campo.TModo.WRITE, 2, 3, 4));
			GBL.Prj.Ihm.AddTela(tela);
			byte[] b = Compila();
			// início da IHM: KINITELIHM, apresentação (80), texto da tela (80), sincronismo, campo
			int p = GBL.Prj.Cpu.Modelo.EndrIHM - GaltaNex.TALNELIA.Buffer.MAXBUFFER + 2 + 80 + 80 + 1;
			Assert.Equal(new byte[] { 3 * 20 + 4, 1, 9, 2 }, b.Skip(p).Take(4).ToArray());
			Assert.Equal("######", Projeto.FuncoesCampos.GetFormato(FuncaoCampo.TCodFuncCampo.CONTAD));
		}

		[Theory]
		[InlineData(cModeloCPU.TCodModeloCPU.CORTESOLDA)]
		[InlineData(cModeloCPU.TCodModeloCPU.MD30)]
		public void ModeloComTelasPadrao_TelasEPresetsNoBuffer(cModeloCPU.TCodModeloCPU modelo)
		{
			// Runs for both models with standard screens; InitTelas must create six screens, the
			// first of type Apresentacao.
			NovoProjeto("PADRAO", modelo);
			LinhaContatoSaida();
			byte[] presets;
			if (modelo == cModeloCPU.TCodModeloCPU.CORTESOLDA) { PadraoCorteSolda.InitTelas(); presets = PadraoCorteSolda.PresetsPadrao; }
			else { PadraoMD30.InitTelas(); presets = PadraoMD30.PresetsPadrao; }
			Assert.Equal(6, GBL.Prj.Ihm.NumTelas);
			Assert.Equal(Tela.TTipoTela.Apresentacao, GBL.Prj.Ihm.GetTela(0).TipoTela);
			GBL.Prj.Ihm.Senha = 1234;
			byte[] b = Compila();
			// The password is read at offset 32 * 99 = 3168, and its decimal digits 1234 show up
			// as the bytes 0x12 0x34. The presets start at 3328.
			Assert.Equal(new byte[] { 0, 0x12, 0x34 }, b.Skip(32 * 99).Take(3).ToArray());
			Assert.Equal(presets, b.Skip(3328).Take(presets.Length).ToArray());
			// as telas de função seguem a área fixa, texto de 80 caracteres
			Assert.Equal(GBL.Prj.Ihm.GetTela(1).Texto, new string(b.Skip(32 * 112).Take(80).Select(c => (char)c).ToArray()));
		}

		[Fact]
		public void Opcoes_GravadasEmPGLADDERCfg_SaoLidasDeVolta()
		{
			string dir = NovoProjeto("CFG");
			string cfg = GBL.Cfg.PathTalneLia;
			try
			{
				// ArqCFG writes under PathTalneLia, so the path points at the temp folder. The
				// finally block restores it, because GBL is shared by all tests.
				GBL.Cfg.PathTalneLia = dir + Path.DirectorySeparatorChar;
				GBL.Prj.Opcoes.nPortComm = 3;
				GBL.Prj.Opcoes.fHabManut = true;
				GBL.Prj.Opcoes.EndrPLCComm = 0x1F;
				Assert.True(ArqCFG.Salva());
				// Fresh default options replace the saved ones, so the assertions can only pass if
				// Verifica reads the file back.
				GBL.Prj.Opcoes = new Opcoes(1, 1, 9600, 300, 100, "");
				Assert.True(ArqCFG.Verifica());
				Assert.Equal(3, GBL.Prj.Opcoes.nPortComm);
				Assert.True(GBL.Prj.Opcoes.fHabManut);
				Assert.Equal(0x1F, GBL.Prj.Opcoes.EndrPLCComm);
				// o diretório de projetos volta com a caixa que tinha
				Assert.Equal(dir, GBL.Prj.Opcoes.DiretorioProjeto);
			}
			finally { GBL.Cfg.PathTalneLia = cfg; }
		}

		/// <summary>
		/// Depth-first search for the first control whose Text or Name matches. When a nested
		/// search fails, its ArgumentException is swallowed and the scan goes on with the next
		/// sibling. It throws only when nothing matches.
		/// </summary>
		static Control Controle(Control pai, string texto)
		{
			foreach (Control c in pai.Controls)
			{
				if (c.Text == texto || c.Name == texto) return c;
				if (c.Controls.Count > 0)
					try { return Controle(c, texto); } catch (ArgumentException) { }
			}
			throw new ArgumentException(texto);
		}

		[Fact]
		public void Comentarios_RemoveOComentarioDaLinhaSelecionada()
		{
			string dir = NovoProjeto("COMENT");
			ListComentarios lista = GBL.Prj.ListComentCTTOUT;
			lista.AddComent(new Coment(0x80, "MOTOR1", ""));
			lista.AddComent(new Coment(0x01, "START", ""));
			lista.AddComent(new Coment(0x02, "RESET", ""));
			lista.AddComent(new Coment(0x141, "AUX", ""));
			using (var frm = new frmComentEndr())
			{
				frm.Show();
				ListView lst = (ListView)Controle(frm, "lstComentarios");
				// The row is picked by its second column, which shows the tag.
				lst.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == "RESET").Selected = true;
				((Button)Controle(frm, "cmdRemove")).PerformClick();
			}
			Assert.Null(lista.GetComent(0x02));
			Assert.Equal(3, lista.NumComents);
			Assert.NotNull(lista.GetComent(0x80));

			using (var frm = new frmComentEndr())
			{
				frm.Show();
				// o novo comentário propõe o endereço livre 002h, não 001h, que está em uso
				((Button)Controle(frm, "cmdNovo")).PerformClick();
				Assert.Equal(0x02, ((TextEndrHexa)Controle(frm, "txtEndr")).ValHex);

				// importado com a aba Mem/Com à vista, o CSV vai para os contatos com a sua aba
				TabControl abas = (TabControl)Controle(frm, "tabComents");
				// Selects the last tab before importing, so the test can check which tab is
				// selected afterwards.
				abas.SelectedIndex = abas.TabCount - 1;
				string csv = Path.Combine(dir, "IMP.CSV");
				File.WriteAllText(csv, "1A,PB1,Partida\r\n");
				// The file dialog and the final message are modal. The tick types the CSV path
				// into the dialog's editable combo and clicks Open, and closes any frmMensagem it
				// finds.
				using (var tmr = new Timer { Interval = 200 })
				{
					// escreve o nome no diálogo de arquivo e o abre; fecha a mensagem do fim
					tmr.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
						if (f is frmMensagem) f.Close();
						else { f.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = csv; ((Button)Controle(f, "Open")).PerformClick(); } };
					tmr.Start();
					((Button)Controle(frm, "cmdImportar")).PerformClick();
				}
				Assert.Equal("CTTOUT", abas.SelectedTab.Tag);
			}
			// The CSV first column 1A is read as the hex address 0x1A, which brings the count back
			// to four.
			Assert.Equal("PB1", lista.GetComent(0x1A).Tag);
			Assert.Equal(4, lista.NumComents);
		}

		[Fact]
		public void LadderSemLinhas_ProcuraTrocaEConfiguraAbremSemErro()
		{
			NovoProjeto("VAZIO");
			using (var frm = new frmPrincipal())
			{
				// ComandosLadder is private, so it is called through reflection. With no lines,
				// each tag must open some dialog and never an error message.
				var comando = typeof(frmPrincipal).GetMethod("ComandosLadder", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				foreach (string tag in new[] { "PROCENDR", "PROCTMRCTD", "CONFIG" })
				{
					var abertos = FechaDialogos(() => comando.Invoke(frm, new object[] { tag }));
					Assert.NotEmpty(abertos);
					Assert.DoesNotContain(typeof(frmMensagem), abertos);
				}
			}
		}

		[Fact]
		public void EnderecoHexa_DigitosSobreOsPlaceholdersSaoMantidos()
		{
			NovoProjeto("ENDR");
			using (var frm = new Form())
			{
				TextEndrHexa txt = new TextEndrHexa();
				frm.Controls.Add(txt);
				txt.fMostraLetra = true;
				txt.Opcode = TOpCode.OUT;
				// With fMostraLetra and opcode OUT, a value of -1 must show four '?' characters.
				txt.ValHex = -1;
				Assert.Equal("????", txt.Text);
				txt.SelectionStart = 1;
				// como o teclado: cada tecla escreve sobre o '?' da posição do cursor
				var tecla = typeof(TextEndrHexa).GetMethod("TextEndrHexa_KeyPress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				foreach (char c in "140")
					tecla.Invoke(txt, new object[] { txt, new KeyPressEventArgs(c) });
				Assert.Equal(0x140, txt.ValHex);
			}
		}

		[Fact]
		public void DialogoTempCont_AlteraTipoPresetEComentario()
		{
			NovoProjeto("TMR");
			LinhaLadder lt = NovaLinha();
			GBL.Prj.Ladder.InsereTimer(lt, TTmrCtd.TMRUP100, 0, 0, 0);
			Opc_TMRCTD tmr = Instr<Opc_TMRCTD>(lt);
			// The form is never shown. Controls are set directly, and VerifFinaliza writes type,
			// preset and comment for address 0.
			using (var frm = new frmDadosTempCont(lt, Pos<Opc_TMRCTD>(lt), 0))
			{
				((RadioButton)Controle(frm, "CTDDN")).Checked = true;
				Controle(frm, "txtPreset").Text = "120";
				Controle(frm, "txtTag").Text = "CNT";
				Controle(frm, "txtDescr").Text = "contagem";
				Assert.True(frm.VerifFinaliza());
			}
			Assert.Equal(TTmrCtd.CTDDN, tmr.Tipo);
			Assert.Equal(120, tmr.Preset);
			Assert.Equal("contagem", GBL.Prj.ListComentTMRCTD.GetComent(0).Descr);
			Assert.True(GBL.Prj.Ladder.fAlterado);
		}

		[Fact]
		public void DialogoJumpCall_RetContinuaRet()
		{
			NovoProjeto("RET");
			LinhaLadder l = NovaLinha();
			// The result of VerifFinaliza is ignored; only the RET type must survive.
			GBL.Prj.Ladder.InsereJumpCall(l, TJmpCall.RET, 0);
			using (var frm = new frmDadosJumpCall(l, Pos<Opc_JMPCALL>(l)))
				frm.VerifFinaliza();
			Assert.Equal(TJmpCall.RET, Instr<Opc_JMPCALL>(l).Tipo);
		}

		[Fact]
		public void DialogoCampo_OkGravaFuncaoModoEPosicao()
		{
			NovoProjeto("CAMPO");
			Campo campo = new Campo((FuncaoCampo.TCodFuncCampo)0, (Campo.TModo)0, 0, 0, 0);
			using (var frm = new frmDadosCampo(campo))
			{
				((ComboBox)Controle(frm, "lstFuncao")).SelectedIndex = 4;
				((ComboBox)Controle(frm, "lstModo")).SelectedIndex = 1;
				// The last NumericUpDown is expected to be the column, which is checked as Coluna
				// 10.
				frm.Controls.OfType<NumericUpDown>().Last().Value = 10;
				Assert.False(frm.fOK);
				// Shown first, because PerformClick only acts on a button that can be selected.
				// fOK must stay false until Ok is clicked.
				frm.Show();
				((Button)Controle(frm, "Ok")).PerformClick();
				Assert.True(frm.fOK);
			}
			Assert.Equal(FuncaoCampo.TCodFuncCampo.VELOCIDADES, campo.Funcao);
			Assert.Equal(Campo.TModo.WRITE, campo.Modo);
			Assert.Equal(10, campo.Coluna);
		}

		[Fact]
		public void ConfigProjeto_ModeloEscolhidoAtualizaEnderecos()
		{
			// Runs without NovoProjeto. Choosing CORTESOLDA in the model list must refresh the IHM
			// address label to 8C00.
			using (var frm = new frmConfigProjeto(true))
			{
				((ListModelosCPU)Controle(frm, "lstModCPU")).CodSel = cModeloCPU.TCodModeloCPU.CORTESOLDA;
				Assert.Equal("8C00", Controle(frm, "lblEndrIHM").Text);
			}
		}

		[Fact]
		public void FR018_LabelsComOsComentariosDasTeclas()
		{
			NovoProjeto("FR018");
			GBL.Prj.ListComentCTTOUT.AddComent(new Coment(0x101, "F2", "tecla F2"));
			using (var frm = new frmFR018())
			{
				// The label tagged "101" shows the comment tag F2. The label tagged "100" has no
				// comment and shows the address itself.
				Assert.Equal("F2", frm.Controls.OfType<Label>().Single(l => (string)l.Tag == "101").Text);
				Assert.Equal("100", frm.Controls.OfType<Label>().Single(l => (string)l.Tag == "100").Text);
			}
		}

		[Fact]
		public void DirList_SobeUmNivelEConfirma_CancelaDeixaVazio()
		{
			string dir = NovoProjeto("DIR");
			using (var frm = new frmDirList(dir))
			{
				frm.Show();
				ListBox lst = frm.Controls.OfType<ListBox>().Single();
				lst.SelectedItem = "..";
				lst.Focus();
				// OnDoubleClick is protected, so it is invoked through reflection to enter ".."
				// and go up one level before Ok.
				lst.GetType().GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(lst, new object[] { EventArgs.Empty });
				((Button)Controle(frm, "Ok")).PerformClick();
				Assert.Equal(Path.GetDirectoryName(dir), frm.NomeDir);
			}
			// A second dialog closed without Ok must leave NomeDir empty.
			using (var frm = new frmDirList(dir))
				Assert.Equal("", frm.NomeDir);
		}
	}
}
