/*
 * Describes one network exchange entry: a node number, a transfer type, a local address, and a
 * remote address and a flag address each with its data type. The remote and flag values are set
 * from text through InstrGeral and exposed read-only as number and type, while SalvaPrj and LePrj
 * store the whole entry as tagged Int16 pairs closed by tag 999. Setters raise a changed flag that
 * only LePrj clears.
 */
using System;
using System.IO;
namespace GaltaNex.TALNELIA.PROJETO.CPU
{
	/// <summary>
	/// cCommRede - Classe CommRede
	/// </summary>
	public class cCommRede
	{
		//enuns
		public enum TCmdPrj : short
		{
			NUM_NO = 1,
			TIPO = 2,
			ENDR_LOCAL = 3,
			ENDR_REMOTO = 4,
			TIPO_ENDR_REMOTO = 5,
			ENDR_FLAG = 6,
			TIPO_ENDR_FLAG = 7,
			ENDCOMMREDE = 999
		}
		/// <summary>
		/// These numbers are what SalvaPrj stores for Tipo, e.g. RD_2_WORD is written as 32; all of
		/// them fit in an Int16.
		/// </summary>
		public enum TTipo : int { RD_1_WORD=16, RD_2_WORD=32, WR_1_WORD=1,WR_ONOFF_CFW08=3,WR_REVFWR_CFW08=5 }
		//variaveis
		private int _num_no=0; //'0,1,2,3,4 ... => conforme Lista de nos da rede do slot d
		private TTipo _tipo=TTipo.RD_1_WORD;  //16: Reag tipo 1 WORD, 32: Reag tipo 2 WORDs'
		private int _endr_local=-1; //ED:-1000 -> ED7999, SD:000 -> SD7999...', -1 = Nenhum'
		private int _endr_remoto=-1; //ED:-1000 -> ED7999, SD:000 -> SD7999, Constante:-1'
		private LADDER.TTipoDado _tipo_endr_remoto=LADDER.TTipoDado.DEC; //0:Decimal, 1:BCD, 2:Hexa, 3:Binario, variavel*:D000-D999, 99: PTR*'
		private int _endr_flag=-1; //ED:-1000 -> ED7999, SD:000 -> SD7999'
		private LADDER.TTipoDado _tipo_endr_flag=LADDER.TTipoDado.DEC; //0:Decimal, 1:BCD, 2:Hexa, 3:Binario, variavel*:D000-D999, 99: PTR*'
		private bool _falterado=false;
		public int NumNo
		{
			get {return _num_no;}
			// These setters raise the changed flag even when the new value equals the old one.
			set {_num_no=value;_falterado=true;}
		}
		public TTipo Tipo
		{
			get {return _tipo;}
			set {_tipo=value;_falterado=true;}
		}
		public int EndrLocal
		{
			get {return _endr_local;}
			set {_endr_local=value;_falterado=true;}
		}
		public string strEndrRemoto
		{
			get
			{
				return LADDER.InstrGeral.VerifStrTipoDado(_endr_remoto,_tipo_endr_remoto);
			}
			set
			{
				short endr_temp;
				// The text is parsed by InstrGeral.VerifValTipoDado into a 16-bit address and its
				// data type, both written straight into the fields; the getter turns them back
				// into text with VerifStrTipoDado.
				LADDER.InstrGeral.VerifValTipoDado(value,out endr_temp,out _tipo_endr_remoto);
				_endr_remoto=endr_temp;
				_falterado=true;
			}
		}
		public string strEndrFlag
		{
			get
			{
				return LADDER.InstrGeral.VerifStrTipoDado(_endr_flag,_tipo_endr_flag);
			}
			set
			{
				short endr_temp;
				LADDER.InstrGeral.VerifValTipoDado(value,out endr_temp,out _tipo_endr_flag);
				_endr_flag=endr_temp;
				_falterado=true;
			}
		}
		/// <summary>
		/// Read-only; the remote address changes only through strEndrRemoto or LePrj.
		/// </summary>
		public int EndrRemoto
		{
			get {return _endr_remoto;}
		}
		public LADDER.TTipoDado TipoEndrRemoto
		{
			get {return _tipo_endr_remoto;}
		}
		public int EndrFlag
		{
			get {return _endr_flag;}
		}
		public LADDER.TTipoDado TipoEndrFlag
		{
			get {return _tipo_endr_flag;}
		}
		public Coment ComentLocal
		{
			// Looks up the comment for the local address in the project's register comment list on
			// every read.
			get {return GBL.Prj.ListComentREG.GetComent(_endr_local);}
		}
		public bool fAlterado
		{
			get {return _falterado;}
		}
		public cCommRede(int num_no, TTipo tipo, int endr_local, int endr_remoto, LADDER.TTipoDado tipo_endr_remoto, int endr_flag, LADDER.TTipoDado tipo_endr_flag)
		{
			// Building through Init leaves the changed flag false, so a freshly built entry does
			// not count as edited.
			Init(num_no,tipo,endr_local,endr_remoto,tipo_endr_remoto,endr_flag,tipo_endr_flag);
		}
		public cCommRede()
		{
		}
		private void Init(int num_no, TTipo tipo, int endr_local, int endr_remoto, LADDER.TTipoDado tipo_endr_remoto, int endr_flag, LADDER.TTipoDado tipo_endr_flag)
		{
			_num_no = num_no;
			_tipo = tipo;
			_endr_local = endr_local;
			_endr_remoto = endr_remoto;
			_tipo_endr_remoto = tipo_endr_remoto;
			_endr_flag = endr_flag;
			_tipo_endr_flag = tipo_endr_flag;
		}
		//smetodos para ler/salvar CommRede
		public bool SalvaPrj(BinaryWriter wr)
		{
			// Every field is narrowed to Int16 after its tag, so 7 pairs plus the closing tag make
			// 30 bytes; addresses outside the Int16 range do not round-trip.
			wr.Write((Int16)TCmdPrj.NUM_NO); 
			wr.Write((Int16)_num_no);
			wr.Write((Int16)TCmdPrj.TIPO); 
			wr.Write((Int16)_tipo); 
			wr.Write((Int16)TCmdPrj.ENDR_LOCAL);
			wr.Write((Int16)_endr_local);
			wr.Write((Int16)TCmdPrj.ENDR_REMOTO);
			wr.Write((Int16)_endr_remoto);
			wr.Write((Int16)TCmdPrj.TIPO_ENDR_REMOTO);
			wr.Write((Int16)_tipo_endr_remoto);
			wr.Write((Int16)TCmdPrj.ENDR_FLAG);
			wr.Write((Int16)_endr_flag);
			wr.Write((Int16)TCmdPrj.TIPO_ENDR_FLAG);
			wr.Write((Int16)_tipo_endr_flag);
			wr.Write((Int16)TCmdPrj.ENDCOMMREDE);
			// Always returns true and leaves _falterado set; only LePrj clears it.
			return true;
		}
		public bool LePrj(BinaryReader rd)
		{
			bool fdone=false;
			do
			{
				// Tags may come in any order and missing ones keep current values; Tipo and the
				// data types are cast without range checks.
				TCmdPrj cmd=(TCmdPrj)(rd.ReadInt16());
				switch(cmd)
				{
					case TCmdPrj.NUM_NO:
						_num_no = rd.ReadInt16();
						break;
					case TCmdPrj.TIPO:
						_tipo=(TTipo)rd.ReadInt16();
						break;
					case TCmdPrj.ENDR_LOCAL:
						_endr_local=rd.ReadInt16();
						break;
					case TCmdPrj.ENDR_REMOTO:
						_endr_remoto=rd.ReadInt16();
						break;
					case TCmdPrj.TIPO_ENDR_REMOTO:
						_tipo_endr_remoto=(LADDER.TTipoDado)(rd.ReadInt16());
						break;
					case TCmdPrj.ENDR_FLAG:
						_endr_flag=rd.ReadInt16();
						break;
					case TCmdPrj.TIPO_ENDR_FLAG:
						_tipo_endr_flag=(LADDER.TTipoDado)(rd.ReadInt16());
						break;
					case TCmdPrj.ENDCOMMREDE:
						fdone=true;
						break;
					default:
						// An unknown tag aborts with false after showing a message, leaving fields
						// read so far changed and the flag untouched.
						GBL.Msg.MostraMsgOk("Comando PRJ COMMREDE desconhecido em cCommRede.LePrj");
						return false;
				}
			}while(!fdone);
			_falterado=false;
			return true;
		}
	}
}
