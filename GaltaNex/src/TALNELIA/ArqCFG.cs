/*
 * Reads and writes the options text file PGLADDER.Cfg, one "key=value" per line, keeping the
 * values in GBL.Prj.Opcoes. Verifica parses every line, checks several values against ranges or
 * lists and falls back to a default when they fail. Salva writes all eight keys back in the form
 * Verifica accepts. A missing file still counts as success and leaves the current options
 * untouched; any other error returns false.
 */
using System;
using System.Windows.Forms;
using System.IO;
using GaltaNex.COMMDRIVER;
using GaltaNex.UTIL;
namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Summary description for ArqCFG.
	/// </summary>
	public class ArqCFG
	{
		public static bool Verifica()
		{
			// The name is joined by plain concatenation, so PathTalneLia must already end with a
			// separator.
			string arqname = GBL.Cfg.PathTalneLia+"PGLADDER.Cfg";

			try
			{
				// FileMode.Open throws FileNotFoundException when the file is absent, which the
				// first catch turns into a notice and a true result.
				FileStream arq = new FileStream(arqname,System.IO.FileMode.Open);
				StreamReader reader = new StreamReader(arq);
				string linhaaux;
				linhaaux = reader.ReadLine();
				while(linhaaux != null)
				{
					// The key is everything before the last '='. An empty key or a line starting
					// with an apostrophe is skipped. Key and value are upper-cased, except the
					// project path, whose case a file system may tell apart.
					int pos = linhaaux.LastIndexOf('=');
					if(pos > 0 && linhaaux[0] != '\'')
					{
						string comando = linhaaux.Substring(0,pos).ToUpper();
						// The key is not trimmed, so "CommPort =3" gives "COMMPORT " and falls to
						// the default case, where it is ignored.
						string conteudo = linhaaux.Substring(pos+1).ToUpper().Trim();
						switch(comando)
						{
							case "PATHPROJETO":
								// The value is taken again from the raw line to keep its case. An
								// empty value, or a directory that does not exist, leaves
								// DiretorioProjeto as it was.
								conteudo = linhaaux.Substring(pos+1).Trim();
								if(conteudo != "")
								{
									if(Directory.Exists(conteudo))
									{
										GBL.Prj.Opcoes.DiretorioProjeto = conteudo;
									}
									else
									{
										GBL.Msg.MostraMsgOk("Atenção Diretório de Projetos Inexistente, assumindo diretório da Aplicação !");					
									}
								}
								break;
							case "COMMPORT":
								int nporta = Conv.CInt(conteudo);
								// Only ports 1 to 8 are kept; 0, 9 or unparsable text become 1.
								GBL.Prj.Opcoes.nPortComm = ((nporta >0)&(nporta <9))? nporta : 1;
								break;
							case "BAUDRATE":
								int nbauds = Conv.CInt(conteudo);
								int ind = Array.IndexOf(CommDefs.KBaudRate,nbauds);
								// The rate must be one of the entries of CommDefs.KBaudRate,
								// otherwise the entry at index 4 is used.
								GBL.Prj.Opcoes.nBaudRate = (ind >=0)? nbauds : CommDefs.KBaudRate[4];
								break;
							case "ENDRPLCCOMM":	
								// Prefixing "0" and keeping the last two characters always yields
								// a two-character field: "7" becomes "07", and "1A3" becomes
								// "01A3", of which "A3" is kept.
								conteudo = "0" + conteudo;
								int endr = Conv.CHexVal(conteudo.Substring(Math.Max(0,conteudo.Length-2)));
								// Values outside 1 to 0xFF, such as "0", become 1.
								GBL.Prj.Opcoes.EndrPLCComm = ((endr>=1)&(endr<=0x0FF)) ? endr : 1;
								break;
							case "FHABMANUT":	
								GBL.Prj.Opcoes.fHabManut = Conv.CStrBoolean(conteudo);
								break;
							case "TIMEOUT":	
								int timeout = Conv.CInt(conteudo);
								// Timeout, TempoLinhaMuda and NumBytesTx are stored as parsed,
								// with no range check.
								GBL.Prj.Opcoes.nTimeout = timeout;
								break;
							case "TEMPOLINHAMUDA":	
								int tempolinhamuda = Conv.CInt(conteudo);
								GBL.Prj.Opcoes.nTempoLinhaMuda = tempolinhamuda;
								break;
							case "NUMBYTESTX":	
								int numbytestx = Conv.CInt(conteudo);
								GBL.Prj.Opcoes.nBytesTx = numbytestx;
								break;
							default:
								break;
						}
					}
					linhaaux = reader.ReadLine();
				}
				reader.Close();
				arq.Close();
				return true;
			}
			catch(FileNotFoundException e)
			{
				GBL.Log.MsgD = e.Message;
				GBL.Msg.MostraMsgOk("Arquivo CFG não Encontrado. Utilizando Configurações padrões...");
				return true;
			}
			catch(Exception e)
			{
				GBL.Msg.MostraErro("Verifica AbreArqCFG",e);
				return false;
			}
		}
		public static bool Salva()
		{
			try
			{
				string arqname = GBL.Cfg.PathTalneLia+"PGLADDER.Cfg";
				// FileMode.Create empties an existing file, so every key is rewritten on each
				// save.
				FileStream arq = new FileStream(arqname,System.IO.FileMode.Create);
				StreamWriter writer = new StreamWriter(arq);
				// The path is written with its original case, which Verifica keeps on reading.
				writer.WriteLine("PathProjeto=" + GBL.Prj.Opcoes.DiretorioProjeto);
				writer.WriteLine("CommPort=" + GBL.Prj.Opcoes.nPortComm);
				writer.WriteLine("BaudRate=" + GBL.Prj.Opcoes.nBaudRate);
				// The address is cast to a byte and written with Conv.CHex, the form the
				// ENDRPLCCOMM parser reads back.
				writer.WriteLine("EndrPLCComm=" + Conv.CHex((byte)GBL.Prj.Opcoes.EndrPLCComm));
				// Written as TRUE or FALSE for Conv.CStrBoolean to read back.
				writer.WriteLine("fHabManut=" + ((GBL.Prj.Opcoes.fHabManut)?"TRUE":"FALSE"));
				writer.WriteLine("Timeout=" + GBL.Prj.Opcoes.nTimeout);
				writer.WriteLine("TempoLinhaMuda=" + GBL.Prj.Opcoes.nTempoLinhaMuda);
				writer.WriteLine("NumBytesTx=" + GBL.Prj.Opcoes.nBytesTx);
				writer.Close();
				arq.Close();
				return true;
			}
			catch(Exception e)
			{
				GBL.Msg.MostraErro("SalvaArqCFG",e);
				return false;
			}
		}
	}
}
