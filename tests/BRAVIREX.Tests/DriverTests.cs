/*
 * Tests build request frames with DrvCommModBus, send them to a simulated slave opened on port 1,
 * and check the bytes it answers. A frame is built even when the driver's own port was never
 * opened, so each test copies the transmit buffer with QuadroTx and sends it through SimEscravo.
 * SimEscravo collects every received byte under a lock so the test thread reads a consistent
 * snapshot.
 */
using System.Collections.Generic;
using System.Threading;
using GaltaNex.COMMDRIVER;
using GaltaNex.COMMDRIVER.SIMULA;
using Xunit;

namespace BRAVIREX.Tests
{
	public class DriverTests
	{
		//escravo simulado que guarda o que responde
		class SimEscravo : SimCommModBus
		{
			public readonly List<byte> Resp = new List<byte>();
			protected override void OnRxChar(byte ch) { lock (Resp) Resp.Add(ch); }
			public byte[] Envia(byte[] quadro, int nresp)
			{
				Send(quadro);
				// Polls at most 100 times at 20 ms, about 2 s, stopping early once nresp bytes
				// have arrived.
				for (int t = 0; t < 100 && Resp.Count < nresp; t++) Thread.Sleep(20);
				// The extra wait lets any bytes beyond nresp arrive before the snapshot.
				Thread.Sleep(200);
				lock (Resp) return Resp.ToArray();
			}
		}

		static byte[] QuadroTx(DrvCommModBus drv)
		{
			// Only nBytesBuff bytes are copied, so the array is exactly the built frame.
			byte[] q = new byte[drv.ADU_Tx.nBytesBuff];
			System.Array.Copy(drv.ADU_Tx.Buff, q, q.Length);
			return q;
		}

		[Fact]
		public void LeituraDoModeloDaCPU_RespondidaPeloSimulador()
		{
			var drv = new DrvCommModBus(1, DrvCommModBus.TTipoEqp.PLCPG);
			// sem porta aberta o quadro é montado mas não sai
			Assert.False(drv.ReadMultipleRegisters(0x7FFE, 1));
			Assert.Equal("Porta de Comunicação não Inicializada!", drv.MsgErr);
			byte[] tx = QuadroTx(drv);
			// Slave 1, function 3, start address 0x7FFE high byte first, quantity 1.
			Assert.Equal(new byte[] { 1, 3, 0x7F, 0xFE, 0, 1 }, new List<byte>(tx).GetRange(0, 6).ToArray());

			var sim = new SimEscravo();
			sim.Open(1);
			byte[] rx = sim.Envia(tx, 7);
			// Reply: slave 1, function 3, byte count 2, data 3 then 0.
			Assert.Equal(new byte[] { 1, 3, 2, 3, 0 }, new List<byte>(rx).GetRange(0, 5).ToArray());
			var adu = new ADU();
			rx.CopyTo(adu.Buff, 0);
			adu.nBytesBuff = rx.Length;
			// The CRC travels low byte first, so rx[5] is low and rx[6] high.
			adu.CRC = (rx[6] << 8) | rx[5];
			Assert.True(adu.CRCOk);
		}

		[Fact]
		public void CRCConhecido_E_QuadroComCRCErrado_NaoRespondido()
		{
			var drv = new DrvCommModBus(1, DrvCommModBus.TTipoEqp.PLCPG);
			drv.ReadMultipleRegisters(0, 1);
			byte[] tx = QuadroTx(drv);
			Assert.Equal(new byte[] { 1, 3, 0, 0, 0, 1, 0x84, 0x0A }, tx);

			// A slave that gets a bad CRC stays silent, so Envia waits out its timeout and returns
			// nothing.
			tx[7] ^= 0xFF;
			var sim = new SimEscravo();
			sim.Open(1);
			Assert.Empty(sim.Envia(tx, 1));
		}

		[Fact]
		public void EscritaMultipla_EcoadaPeloSimulador()
		{
			var drv = new DrvCommModBus(1, DrvCommModBus.TTipoEqp.PLCPG);
			var buf = new GaltaNex.UTIL.BtBuffer(3);
			buf.Buf[0] = 0x11; buf.Buf[1] = 0x22; buf.Buf[2] = 0x33;
			drv.WriteMultipleRegisters(0x8000, buf);
			byte[] tx = QuadroTx(drv);
			// Twelve bytes are the ten checked below plus two CRC bytes.
			Assert.Equal(12, tx.Length);
			Assert.Equal(new byte[] { 1, 0x10, 0x80, 0, 0, 3, 6, 0x11, 0x22, 0x33 }, new List<byte>(tx).GetRange(0, 10).ToArray());

			var sim = new SimEscravo();
			sim.Open(1);
			byte[] rx = sim.Envia(tx, 8);
			// The reply echoes slave, function, start address 0x8000 and quantity 3.
			Assert.Equal(new byte[] { 1, 0x10, 0x80, 0, 0, 3 }, new List<byte>(rx).GetRange(0, 6).ToArray());
		}
	}
}
