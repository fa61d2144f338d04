using System;
using System.Diagnostics;
using System.IO;
using GaltaNex.COMMDRIVER;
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
		/// <summary>
		/// The simulator writes its memory here, indexed by address.
		/// </summary>
		readonly string dump = Path.GetTempFileName();
		readonly DrvCommModBus drv = new DrvCommModBus(1, DrvCommModBus.TTipoEqp.PLCPG);

		/// <summary>
		/// xUnit builds a new instance per test, so each test gets its own simulator process and
		/// port.
		/// </summary>
		public ClpSimuladoTests()
		{
			// Walks up from the output folder until stubs/clp.py is found. At the root
			// GetDirectoryName gives null and Path.Combine throws.
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "stubs", "clp.py"))) dir = Path.GetDirectoryName(dir);
			var psi = new ProcessStartInfo("python3", string.Format("\"{0}\" --porta {1} --dir \"{2}\" --dump \"{3}\"",
				Path.Combine(dir, "stubs", "clp.py"), KPORTA, Directory.GetCurrentDirectory(), dump));
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardInput = true;
			clp = Process.Start(psi);
			// Blocks until the simulator prints its first line, so the port is opened only once it
			// is listening.
			clp.StandardOutput.ReadLine();
			Assert.True(drv.AbrePortComm(KPORTA, 9600, false, 300, 100), drv.MsgErr);
		}

		public void Dispose()
		{
			// The port is closed before the simulator process is killed.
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
			// Register address 0x8000 is also the byte offset in the dump, and all 16 bytes must
			// match.
			Assert.Equal(buf.Buf, new ArraySegment<byte>(mem, 0x8000, 16));
		}

		[Fact]
		public void SemResposta_Timeout()
		{
			// The driver was built for address 1; nothing answers address 5.
			drv.SlaveAddr = 5;
			var t = Stopwatch.StartNew();
			Assert.False(drv.ReadMultipleRegisters(0x7FFE, 1));
			Assert.Equal("Não há Resposta do Dipositivo(Timeout) !", drv.MsgErr);
			Assert.True(drv.fTimeout);
			// The lower bound shows the driver actually waited before reporting the timeout.
			Assert.InRange(t.ElapsedMilliseconds, 800, 5000);
		}
	}
}
