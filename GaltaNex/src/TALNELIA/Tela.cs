/*
 * Models one screen of a clsModeloIHM display: a fixed-size text grid plus a collection of Campo
 * fields, with type, name, address, four line-enable flags and a sync value. The text is padded or
 * cut to NumCol*NumLin characters at construction. Setters and field changes feed a change flag
 * that fAlterado also fills from the fields. SalvaPrj writes the screen as tagged records, each a
 * short code from TCmdPrj followed by its value and ended by ENDTELA, and LePrj reads the same
 * stream back.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Summary description for Tela.
	/// </summary>
	public class Tela:CollectionBase
	{
		#region Enum
		public enum TTipoTela:short{Apresentacao = 1,Funcao = 2,Alarmes = 3,Parametros = 4}
		/// <summary>
		/// These codes are stored as shorts in project files: TIPOTELA to ID run 1 to 6, HABLIN1 to
		/// HABLIN4 run 11 to 14, so renumbering breaks reading existing files.
		/// </summary>
		public enum TCmdPrj:short{TIPOTELA = 1,TEXTO,CAMPO,NOME,ENDR,ID,
									HABLIN1=11,HABLIN2,HABLIN3,HABLIN4,
									CARSINC=20,
									ENDTELA=999}
		#endregion
		#region "Private Data"
		private TTipoTela tipotela;
		private string texto;
		private string nome;
		private int endr;
		private int carsinc;
		private bool falterado;
		private clsModeloIHM modihm;	
		private int ncarac;
		/// <summary>
		/// All four flags start true and are saved and read as HABLIN1 to HABLIN4.
		/// </summary>
		public bool[] HabLin = new bool[4];
		#endregion
		#region "Properties"
		public int NumCampos{get{return List.Count;}}
		public bool fAlterado
		{
			get
			{
				// Reading this property latches the flag once any field reports a change; only
				// LePrj and the constructors clear it again.
				if(VerifCampoAlterado())
				{
					falterado = true;
				}
				return falterado;
			}
		}
		public string Texto
		{
			get{return texto;}
			set
			{
				// The flag is raised only when the value really differs.
				if(value != texto)
				{
					texto = value;
					falterado = true;
				}
			}
		}
		public string Nome
		{
			get{return nome;}
			set
			{
				if(value != nome)
				{
					nome = value;
					falterado = true;
				}
			}
		}
		public TTipoTela TipoTela
		{
			get{return tipotela;}
			set
			{
				if(value != tipotela)
				{
					tipotela = value;
					falterado = true;
				}
			}
		}
		public int Endr
		{
			get{return endr;}
			set
			{
				if(value != endr)
				{
					endr = value;
					falterado = true;
				}
			}
		}
		public string NomeTipoTela
		{
			get
			{
				switch(TipoTela)
				{
					case TTipoTela.Apresentacao:
						return "Apresentação";
					case TTipoTela.Funcao:
						return "Função";
					case TTipoTela.Parametros:
						return "Parâmetros";
					case TTipoTela.Alarmes:
						return "Alarme";
					default:
						throw(new Exception("NomeTipoTela: Tipo Tela Desconhecido"));
				}
			}
		}
		/// <summary>
		/// Buffer size by screen type: 80 bytes for Apresentacao and Parametros, 112 for Funcao, 20
		/// for Alarmes; any other value throws.
		/// </summary>
		public int NumBytesBuff
		{
			get
			{
				switch(TipoTela)
				{
					case TTipoTela.Apresentacao:
					case TTipoTela.Parametros:
						return 80;
					case TTipoTela.Funcao:
						return 112;
					case TTipoTela.Alarmes:
						return 20;
					default:
						throw(new Exception("NumBytesBuff:Tipo Tela Desconhecido"));
				}
			}
		}
		public int CarSinc
		{
			get
			{
				return carsinc;
			}
			// Unlike the other setters, this one leaves the change flag alone.
			set
			{
				carsinc = value;
			}
		}
		#endregion
		#region "Construtores"
		/// <summary>
		/// tipotela keeps its default 0, which matches no TTipoTela member, so NomeTipoTela and
		/// NumBytesBuff throw until TipoTela is set or LePrj reads it.
		/// </summary>
		public Tela(clsModeloIHM ModIhm)
		{
			modihm = ModIhm;
			texto = "";
			nome = "";
			carsinc = 0;
			endr = 0;
			InitHabLin();
			// modihm must be assigned before this call, which reads its grid size and also sets
			// ncarac.
			VerifComprTexto();
		}
		public Tela(clsModeloIHM ModIhm, TTipoTela TipoTela, string Nome)
		{
			modihm = ModIhm;
			tipotela = TipoTela;
			falterado = false;
			texto = "";
			carsinc = 0;
			endr = 0;
			nome = Nome;
			InitHabLin();
			VerifComprTexto();
		}
		public Tela(clsModeloIHM ModIhm, TTipoTela TipoTela, string Texto,string Nome)
		{
			modihm = ModIhm;
			tipotela = TipoTela;
			texto = Texto;
			nome = Nome;
			carsinc = 0;
			endr = 0;
			InitHabLin();
			VerifComprTexto();
			// Cleared after the text is fixed, so building a screen does not count as a change.
			falterado = false;
		}
		#endregion
		#region "Private Methods"
		private void InitHabLin()
		{
			HabLin[0] = true;
			HabLin[1] = true;
			HabLin[2] = true;
			HabLin[3] = true;
		}
		private bool VerifCampoAlterado()
		{
			foreach(Campo camp in List)
			{
				if(camp.fAlterado)
					return true;
			}	
			return false;
		}
		private void VerifComprTexto()
		{
			// With 20 columns and 4 lines ncarac is 80: a 75-character text gets 5 spaces added, a
			// 90-character text is cut to 80.
			int ncaraux = texto.Length;
			ncarac = modihm.NumCol*modihm.NumLin;
			if(ncaraux < ncarac)
			{
				for(int n=ncaraux;n< ncarac;n++)
				{
					texto = texto + " ";
				}
			}
			else
				if(ncaraux > ncarac)
					texto = texto.Substring(0,ncarac);
		}
		#endregion
		#region "Metodos"
		public int PosicaoCampo(Campo campo)
		{
			// Fields map to the text row by row: Linha 1, Coluna 5 with 20 columns gives index 25.
			return campo.Linha * modihm.NumCol + campo.Coluna;
		}
		public void AddCampo(Campo campo)
		{
			List.Add(campo);
			falterado=true;
		}
		public void DelCampo(int ncampodel)
		{
			// An index outside 0 to NumCampos-1 is silently ignored.
			if((ncampodel>=0)&(ncampodel<NumCampos))
			{
				List.RemoveAt(ncampodel);
				falterado = true;
			}
		}
		public Campo GetCampo(int posCampo)
		{
			return (Campo)(List[posCampo]);
		}
		private void LimpaTexto()
		{
			texto = "";
			// Uses ncarac from construction, so the blank text keeps the grid size.
			for(int n = 0;n<ncarac;n++)
			{
				texto = texto + " ";
			}			
		}
		public void Limpa()
		{
			LimpaTexto();
			// Clearing text and fields does not set the change flag.
			List.Clear();
		}
		public void MostraCampos()
		{
			string stringaux;
			// Each field's format string overwrites the same number of characters at its position,
			// so the text length stays the same; a field reaching past the end makes Remove throw.
			foreach(Campo camp in List)
			{
				stringaux = TALNELIA.Projeto.FuncoesCampos.GetFormato(camp.Funcao);
				texto = texto.Remove(PosicaoCampo(camp),stringaux.Length);
				texto = texto.Insert(PosicaoCampo(camp),stringaux);
			}
		}
		#region ArquivoPrj
		public bool SalvaPrj(System.IO.BinaryWriter wr)
		{
			// Written order: type, text, name, address, each field, the four line flags, sync
			// value, then ENDTELA. Address and sync value are cut to 16 bits.
			wr.Write((short)Tela.TCmdPrj.TIPOTELA);
			wr.Write((short)tipotela);
			wr.Write((short)Tela.TCmdPrj.TEXTO);
			wr.Write(Texto);
			wr.Write((short)Tela.TCmdPrj.NOME);
			wr.Write(Nome);
			wr.Write((short)Tela.TCmdPrj.ENDR);
			wr.Write((short)endr);
			foreach(Campo camp in List)
			{
				wr.Write((short)Tela.TCmdPrj.CAMPO);
				camp.SalvaPrj(wr);
			}
			for(short n=0;n<4;n++)
			{
				wr.Write((short)((short)Tela.TCmdPrj.HABLIN1+n));
				wr.Write((bool)HabLin[n]);
			}
			wr.Write((short)Tela.TCmdPrj.CARSINC);
			wr.Write((short)carsinc);
			wr.Write((short)Tela.TCmdPrj.ENDTELA);
			return true;
		}
		public bool LePrj(System.IO.BinaryReader rd)
		{
			// Only the field list is emptied; values whose records are absent from the stream keep
			// their previous contents.
			Clear();
			bool endtela = false;
			do
			{
				TCmdPrj comando = (TCmdPrj)rd.ReadInt16();
				Campo camp;
				switch(comando)
				{
					case TCmdPrj.ID:
						// An ID record is read and discarded; SalvaPrj never writes one.
						int id = rd.ReadInt16();
						break;
					case TCmdPrj.TIPOTELA:
						tipotela = (TTipoTela)rd.ReadInt16();
						break;
					case TCmdPrj.TEXTO:
						// The stored text is taken as is, without the padding the constructors
						// apply.
						texto = rd.ReadString();
						break;
					case TCmdPrj.NOME:
						nome = rd.ReadString();
						break;
					case TCmdPrj.ENDR:
						endr = rd.ReadInt16();
						break;
					case TCmdPrj.CAMPO:
						camp = new Campo();
						// A field that fails to read stops the whole screen with false.
						if(camp.LePrj(rd))
							AddCampo(camp);
						else
							return false;
						break;
					case TCmdPrj.HABLIN1:
						HabLin[0] = rd.ReadBoolean();
						break;
					case TCmdPrj.HABLIN2:
						HabLin[1] = rd.ReadBoolean();
						break;
					case TCmdPrj.HABLIN3:
						HabLin[2] = rd.ReadBoolean();
						break;
					case TCmdPrj.HABLIN4:
						HabLin[3] = rd.ReadBoolean();
						break;
					case TCmdPrj.CARSINC:
						carsinc = rd.ReadInt16();
						break;
					case TCmdPrj.ENDTELA:
						endtela = true;
						break;
					default:
						GBL.Msg.MostraMsgOk("Comando PRJ TELA desconhecido em Tela.LePrj");
						// An unknown code stops reading, since its value length cannot be known.
						return false;
				}
			}while(!endtela);
			// Cleared last because AddCampo raised the flag for each field read.
			falterado = false;
			return true;
		}
		#endregion
		#endregion
	}
}
