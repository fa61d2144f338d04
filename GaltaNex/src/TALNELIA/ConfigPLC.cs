/*
 * Holds the PLC address ranges and a few numeric settings in static fields, so every ConfigPLC
 * instance reads and writes the same values. Inicializa seeds them from a RangeEndr plus fixed
 * defaults, the property setters edit them and raise a shared changed flag, and SalvaPrj and LePrj
 * move them to and from a project stream as tagged Int16 pairs. Saving or loading clears the flag.
 */
using System;
using System.IO;
using GaltaNex.LADDERDEFS;
namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Summary description for clsCfgPLC.
	/// </summary>
	public class ConfigPLC
	{
		/// <summary>
		/// Static, like the flag below, so a change made through one instance is seen by all of
		/// them.
		/// </summary>
		private static RangeEndr rng;
	
		private static Int16 tmrctd;
		private static Int16 sel;
		private static Int16 ea;
		private static Int16 sa;
		private static int slaveaddr;
		/// <summary>
		/// Tag values written before each stored field; LePrj switches on them, so renumbering one
		/// breaks reading of streams written with the old number.
		/// </summary>
		enum TCmdPrj : Int16 
		{
			CMDEDINI = 1,
			CMDEDFIM = 2,
			CMDSDINI = 3,
			CMDSDFIM = 4,
			CMDBTINI = 5,
			CMDBTFIM = 6,
			CMDITINI = 7,
			CMDITFIM = 8,
			CMDTMRCTD = 9,
			CMDSEL = 10,
			CMDEA = 11,
			CMDSA = 12,
			CMDslaveaddress = 13,
			ENDCMDPRJ = 999
		}
		static bool falterado=false;
		public bool fAlterado
		{
			get {return falterado;}
		}
//RangeEndr
		public RangeEndr Range
		{
			get {return rng;}
		}
		public Int16 ED_Ini
		{
			get{return rng.ED_Ini;}
			// Each setter marks the configuration changed only when the new value differs, so
			// writing back the same number leaves fAlterado false.
			set{if (value!=rng.ED_Ini) {rng.ED_Ini=value;falterado = true;}}
		}
		public Int16 ED_Fim
		{
			get{return rng.ED_Fim;}
			set{if (value!=rng.ED_Fim) {rng.ED_Fim=value;falterado = true;}}
		}
		public Int16 SD_Ini
		{
			get{return rng.SD_Ini;}
			set{if (value!=rng.SD_Ini) {rng.SD_Ini=value;falterado = true;}}
		}
		public Int16 SD_Fim
		{
			get{return rng.SD_Fim;}
			set{if (value!=rng.SD_Fim) {rng.SD_Fim=value;falterado = true;}}
		}
		public Int16 INTERNO_Ini
		{
			get{return rng.INTERNO_Ini;}
			set{if (value!=rng.INTERNO_Ini) {rng.INTERNO_Ini=value;falterado = true;}}
		}
		public Int16 INTERNO_Fim
		{
			get{return rng.INTERNO_Fim;}
			set{if (value!=rng.INTERNO_Fim) {rng.INTERNO_Fim=value;falterado = true;}}
		}
		public Int16 TMRCTD
		{
			get{return tmrctd;}
			set{if (value!=tmrctd) {tmrctd=value;falterado = true;}}
		}
		public Int16 SEL
		{
			get{return sel;}
			set{if (value!=sel) {sel=value;falterado = true;}}
		}
		public Int16 EA
		{
			get{return ea;}
			set{if (value!=ea) {ea=value;falterado = true;}}
		}
		public Int16 SA
		{
			get{return sa;}
			set{if (value!=sa) {sa=value;falterado = true;}}
		}
		public Int32 SlaveAddr
		{
			get{return slaveaddr;}
			set{if (value!=slaveaddr) {slaveaddr=value;falterado = true;}}
		}
		public ConfigPLC()
		{
			falterado=false;
		}
		/// <summary>
		/// Copies the whole range from Rng, including the BT, LED and module fields that SalvaPrj
		/// does not write, so those keep what the last Inicializa call gave them.
		/// </summary>
		public static void Inicializa(RangeEndr Rng)
		{
			rng.ED_Ini=Rng.ED_Ini;
			rng.ED_Fim=Rng.ED_Fim;
			rng.SD_Ini=Rng.SD_Ini;
			rng.SD_Fim=Rng.SD_Fim;
			rng.BT_Ini = Rng.BT_Ini;
			rng.BT_Fim = Rng.BT_Fim;
			rng.LED_Ini = Rng.LED_Ini;
			rng.LED_Fim = Rng.LED_Fim;
			rng.INTERNO_Ini=Rng.INTERNO_Ini;
			rng.INTERNO_Fim=Rng.INTERNO_Fim;
			rng.EndrModCPU = Rng.EndrModCPU;
			rng.EndrBaudRate = Rng.EndrBaudRate;
			rng.EndrEEPROM = Rng.EndrEEPROM;
			rng.EndrHabProg = Rng.EndrHabProg;
			// Defaults kept until LePrj or a setter replaces them; the flag is cleared because
			// they count as unchanged.
			tmrctd=10;
			sel=10;
			ea=5;
			sa=5;
			slaveaddr = 1;
			falterado=false;
		}
		//métodos para ler/salvar ConfigPLC
		public void SalvaPrj(BinaryWriter wr)
		{
			// Writes each value after its tag; 11 pairs of Int16 plus the closing tag make a
			// 46-byte block.
			wr.Write((Int16)TCmdPrj.CMDEDINI);
			wr.Write(rng.ED_Ini);
			wr.Write((Int16)TCmdPrj.CMDEDFIM);
			wr.Write(rng.ED_Fim);
			wr.Write((Int16)TCmdPrj.CMDSDINI);
			wr.Write(rng.SD_Ini);
			wr.Write((Int16)TCmdPrj.CMDSDFIM);
			wr.Write(rng.SD_Fim);
			wr.Write((Int16)TCmdPrj.CMDITINI);
			wr.Write(rng.INTERNO_Ini);
			wr.Write((Int16)TCmdPrj.CMDITFIM);
			wr.Write(rng.INTERNO_Fim);

			wr.Write((Int16)TCmdPrj.CMDTMRCTD);
			wr.Write(tmrctd);
			wr.Write((Int16)TCmdPrj.CMDSEL);
			wr.Write(sel);
			wr.Write((Int16)TCmdPrj.CMDEA);
			wr.Write(ea);
			wr.Write((Int16)TCmdPrj.CMDSA);
			wr.Write(sa);
			wr.Write((Int16)TCmdPrj.CMDslaveaddress);
			// The address is an int but stored as 16 bits, so it round-trips only within the Int16
			// range.
			wr.Write((Int16)slaveaddr);
			wr.Write((Int16)TCmdPrj.ENDCMDPRJ);
			falterado = false;
		}

		/// <summary>
		/// Reads tag and value pairs in any order until the closing tag; a tag that never appears
		/// leaves its field as it was.
		/// </summary>
		public bool LePrj(BinaryReader rd)
		{
			bool fdone=false;
			do
			{
				TCmdPrj cmd=(TCmdPrj)(rd.ReadInt16());
				switch(cmd)
				{
					case TCmdPrj.CMDEDINI:
						rng.ED_Ini=rd.ReadInt16();
						break;
					case TCmdPrj.CMDEDFIM:
						rng.ED_Fim=rd.ReadInt16();
						break;
					case TCmdPrj.CMDSDINI:
						rng.SD_Ini=rd.ReadInt16();
						break;
					case TCmdPrj.CMDSDFIM:
						rng.SD_Fim=rd.ReadInt16();
						break;
					case TCmdPrj.CMDITINI:
						rng.INTERNO_Ini=rd.ReadInt16();
						break;
					case TCmdPrj.CMDITFIM:
						rng.INTERNO_Fim=rd.ReadInt16();
						break;
					case TCmdPrj.CMDTMRCTD:
						tmrctd=rd.ReadInt16();
						break;
					case TCmdPrj.CMDSEL:
						sel=rd.ReadInt16();
						break;
					case TCmdPrj.CMDEA:
						ea=rd.ReadInt16();
						break;
					case TCmdPrj.CMDSA:
						sa=rd.ReadInt16();
						break;
					case TCmdPrj.CMDslaveaddress: 
						slaveaddr=rd.ReadInt16();
						break; 
					case TCmdPrj.ENDCMDPRJ:
						fdone=true;
						break;
					default:
						// An unknown tag, including the BT tags 5 and 6 which have no case here,
						// stops reading with false; fields read before it keep their new values
						// and the changed flag is not reset.
						GBL.Msg.MostraMsgOk("Comando PRJ do Config.PLC em Arq PRJ");
						return false;
				}
			}while(!fdone);
			falterado=false;
			return true;
		}
	}
}
