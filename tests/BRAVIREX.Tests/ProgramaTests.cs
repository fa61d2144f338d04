using System;
using System.IO;
using GaltaNex.LADDER;
using GaltaNex.LADDERDEFS;
using GaltaNex.TALNELIA;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRAVIREX.Tests
{
	//o programa como TalneLia.Inicializacao o junta: GBL e um projeto novo num diretório temporário
	public class ProgramaTests
	{
		static ProgramaTests()
		{
			// GBL.Inicializa sem a leitura de versão do executável (o host de testes não tem um)
			GBL.Log = new clsLog();
			GBL.Msg = new Mensagem(GBL.Log);
			GBL.Cfg.PathTalneLia = Directory.GetCurrentDirectory() + '\\';
			GBL.Prj = new Projeto();
		}

		static string NovoProjeto(string nome)
		{
			GBL.Prj.Inicializa(nome);
			string dir = Path.Combine(Path.GetTempPath(), "bravirex-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			GBL.Prj.Opcoes.DiretorioProjeto = dir;
			// como frmConfigProjeto.AtualizaDados
			if (GBL.Prj.Ladders.Count == 0) GBL.Prj.Ladders.Add(new Ladder(0));
			GBL.Prj.Ladder = (Ladder)GBL.Prj.Ladders[0];
			GBL.Prj.Ladder.Inicializa(GBL.Prj.Cpu.Modelo.Rng);
			return dir;
		}

		static LinhaLadder NovaLinha(int apos)
		{
			int n = GBL.Prj.Ladder.InsereLinhaApos(apos);
			return GBL.Prj.Ladder.GetLinhaLadder(n);
		}

		[Fact]
		public void Explora()
		{
			string dir = NovoProjeto("EXPL");
			LinhaLadder l = NovaLinha(-1);
			GBL.Prj.Ladder.InsereContato(l, TCTTNANF.NA, 5);
			GBL.Prj.Ladder.InsereSaida(l, TTipoOUT.OUTP, 0x80);
			for (int i = 0; i < l.Count; i++) Console.WriteLine(((ObjInstr)l.GetInstr(i)).OpCode);
			Assert.True(GBL.Prj.Ladder.VerifLinha(l));
			ArqPrj.Salva(false, false);
			Console.WriteLine(string.Join(",", Directory.GetFiles(dir)));
			Assert.True(GBL.Prj.Buffer.Preenche());
			for (int i = 0; i < 10; i++) Console.Write(GBL.Prj.Buffer.Buff[i].ToString("X2") + " ");
		}
	}
}
