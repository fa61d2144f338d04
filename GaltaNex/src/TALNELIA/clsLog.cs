using System;
using System.IO;

namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Classe para tratamento de arquivos do Sistema
	/// </summary>
	public class clsLog
	{
		private string slog;			// String Log p/ arquivo
		private string slogd;			// String de LOg de Debug
		private FileStream fsLog;		//arquivo de Log
		private StreamWriter swLog;
		private bool fhab;		//Cfg: Hab cria arq. Log

		/// <summary>
		/// Opens the log in append mode, so the file is created when missing and earlier entries
		/// are kept; any failure is rethrown wrapped.
		/// </summary>
		public clsLog()
		{
			try
			{
				//Log de Eventos
				fsLog = new FileStream("PGLADDER.Log", FileMode.Append);
				swLog = new StreamWriter(fsLog);
				fhab = true;	// habilita log de MSgs
			}
			catch (Exception ex)
			{
				throw new Exception("GBL.Log Initialize", ex);
			}
		}	// Construtor

		/// <summary>
		/// After this call, further writes to Msg or MsgD throw while logging is enabled.
		/// </summary>
		public void Finaliza()
		{
			swLog.Close();
			fsLog.Close();
		}	// Finaliza

		public string MsgD
		{
			get
			{
				// Reading MsgD assigns Msg, which writes the debug text to the log again without
				// the timestamp.
				Msg = slogd;
				return slogd;
			}
			set
			{
				slogd = value;
				if (fhab == true) swLog.WriteLine("<<" + DateTime.Now.ToString() + ">> " + slogd);
			}
		}	// Msgd

		public string Msg
		{
			get
			{
				// Reading Msg reassigns itself, so each read writes the same text to the log once
				// more.
				Msg = slog;
				return slog;
			}
			set
			{
				slog = value;
				if (fhab == true) swLog.WriteLine(slog);
			}
		}	// Msg

		public bool fHab
		{
			set
			{
				fhab = value;
			}
		}	// fHab
	}
}
