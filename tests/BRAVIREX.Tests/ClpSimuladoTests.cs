/*
 * Runs the Modbus driver over a serial pty against a simulated controller process that is started
 * afresh for each test. The constructor finds stubs/clp.py by walking up from the base directory.
 * It starts the simulator with the port, the working directory and a temporary memory-dump path,
 * waits for its first output line, then opens port 7 at 9600 baud. Dispose closes the port, kills
 * the process and deletes the dump. Tests check register reads, writes, the dump contents,
 * timeouts, and the main form's monitoring command driven through reflection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GaltaNex.COMMDRIVER;
using GaltaNex.LADDER;
using GaltaNex.LADDERDEFS;
using GaltaNex.TALNELIA;
using GaltaNex.UTIL;
using Xunit;

namespace BRAVIREX.Tests
{
	//o driver numa porta serial (pty) contra o CLP simulado de stubs/clp.py; o Mono abre o pty com
	//LD_PRELOAD=stubs/ptyioctl.so, como o comando de testes do README faz
	public class ClpSimuladoTests : IDisposable
	{
		const int KPORTA = 7;
		readonly Process clp;
		readonly string dump = Path.GetTempFileName();
		readonly DrvCommModBus drv = new DrvCommModBus(1, DrvCommModBus.TTipoEqp.PLCPG);

		public ClpSimuladoTests()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "stubs", "clp.py"))) dir = Path.GetDirectoryName(dir);
			var psi = new ProcessStartInfo("python3", string.Format("\"{0}\" --porta {1} --dir \"{2}\" --dump \"{3}\"",
				Path.Combine(dir, "stubs", "clp.py"), KPORTA, Directory.GetCurrentDirectory(), dump));
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardInput = true;
			clp = Process.Start(psi);
			// Blocks on the simulator's first output line before the driver opens the port.
			clp.StandardOutput.ReadLine();
			Assert.True(drv.AbrePortComm(KPORTA, 9600, false, 300, 100), drv.MsgErr);
		}

		public void Dispose()
		{
			drv.FechaPortComm();
			clp.Kill();
			clp.WaitForExit();
			File.Delete(dump);
		}

		[Fact]
		public void Leitura_ModeloDaCPU()
		{
			Assert.True(drv.ReadMultipleRegisters(0x7FFE, 1), drv.MsgErr);
			Assert.Equal(0x0300, drv.ADU_Rx.Val_Regs[0]);
		}

		[Fact]
		public void EscritaSimples_LidaDeVolta()
		{
			// o eco de 8 bytes completa a resposta mesmo depois de uma leitura longa
			Assert.True(drv.ReadMultipleRegisters(0x8000, 10), drv.MsgErr);
			Assert.True(drv.WriteSingleRegister(0x7FFF - 2, 0x55), drv.MsgErr);
			Assert.True(drv.ReadMultipleRegisters(0x7FFF - 2, 1), drv.MsgErr);
			Assert.Equal(0x55, drv.ADU_Rx.Val_Regs[0]);
		}

		[Fact]
		public void EscritaMultipla_GravadaNaMemoriaDoCLP()
		{
			var buf = new BtBuffer(16);
			for (int i = 0; i < 16; i++) buf.Buf[i] = (byte)(0xA0 + i);
			Assert.True(drv.WriteMultipleRegisters(0x8000, buf), drv.MsgErr);
			byte[] mem = File.ReadAllBytes(dump);
			// The dump is indexed by controller address, so the 16 bytes written at 0x8000 are
			// compared at file offset 0x8000.
			Assert.Equal(buf.Buf, new ArraySegment<byte>(mem, 0x8000, 16));
		}

		[Fact]
		public void Monitoracao_MostraPresetEEfetivoDoTimer()
		{
			// T00: preset em 1024, efetivo em 15648, em BCD
			Assert.True(drv.WriteSingleRegister(1024, 0x0123), drv.MsgErr);
			Assert.True(drv.WriteSingleRegister(15648, 0x0045), drv.MsgErr);
			// Frees the port, because the project options set next point the form's own driver at
			// the same port 7.
			drv.FechaPortComm();
			ProgramaTests.NovoProjeto("MONIT");
			GBL.Prj.Opcoes = new Opcoes(1, KPORTA, 9600, 300, 100, "");
			LinhaLadder l = ProgramaTests.NovaLinha();
			GBL.Prj.Ladder.InsereTimer(l, TTmrCtd.TMRUP100, 0, 0, 0);
			Opc_TMRCTD tmr = (Opc_TMRCTD)l.GetInstr(ProgramaTests.Pos<Opc_TMRCTD>(l));
			var threads = new List<Thread>();
			using (var frm = new frmPrincipal())
			{
				frm.Show();
				BindingFlags bf = BindingFlags.NonPublic | BindingFlags.Instance;
				typeof(frmPrincipal).GetField("linhaatual", bf).SetValue(frm, 0);
				// a ladder é redesenhada na thread da tela, não na de monitoração
				((Control)typeof(frmPrincipal).GetField("pctLadder", bf).GetValue(frm)).Invalidated += (s, e) => threads.Add(Thread.CurrentThread);
				var monitora = (ToolBarButton)typeof(frmPrincipal).GetField("MONITORA", bf).GetValue(frm);
				// como o clique no botão da barra: ele se alterna e manda a sua Tag
				var comando = typeof(frmPrincipal).GetMethod("ComandosLadder", bf);
				monitora.Pushed = true;
				comando.Invoke(frm, new object[] { "MONITORA" });
				// Pumps window messages for up to 5 seconds until monitoring has stored the
				// effective value 45 in the timer instruction.
				var t = Stopwatch.StartNew();
				while (tmr.Efetivo != 45 && t.ElapsedMilliseconds < 5000) Application.DoEvents();
				monitora.Pushed = false;
				comando.Invoke(frm, new object[] { "MONITORA" });
			}
			// The BCD words 0x0123 and 0x0045 written above must read back as decimal 123 and 45.
			Assert.Equal(123, tmr.Preset);
			Assert.Equal(45, tmr.Efetivo);
			Assert.NotEmpty(threads);
			// Each recorded repaint must have run on the test thread, which created and owns the
			// form.
			Assert.All(threads, th => Assert.Same(Thread.CurrentThread, th));
		}

		[Fact]
		public void SemResposta_Timeout()
		{
			// The simulator gives no reply to slave address 5, so the read must fail with the
			// timeout message and flag.
			drv.SlaveAddr = 5;
			var t = Stopwatch.StartNew();
			Assert.False(drv.ReadMultipleRegisters(0x7FFE, 1));
			Assert.Equal("Não há Resposta do Dipositivo(Timeout) !", drv.MsgErr);
			Assert.True(drv.fTimeout);
			Assert.InRange(t.ElapsedMilliseconds, 800, 5000);
		}
	}
}
