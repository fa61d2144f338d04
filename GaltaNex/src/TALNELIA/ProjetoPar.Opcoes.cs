/*
 * Holds communication and project-folder settings as public fields set by the constructor; only
 * the folder goes through a property, which maps an empty string to the application's startup
 * folder.
 */
namespace GaltaNex.TALNELIA
{
	#region Opcoes
	public class Opcoes
	{
		public int nPortComm;
		public bool fHabManut;
		public int nBaudRate;
		public int EndrPLCComm;
		public int nTimeout;
		public int nTempoLinhaMuda;
		private string dirprojeto;
		public string DiretorioProjeto
		{
			get
			{
				return dirprojeto;
			}
			set
			{
				dirprojeto = value == "" ? System.Windows.Forms.Application.StartupPath : value;
			}
		}
		public int nBytesTx = 16; // 2 (bytes por palavra) * 8 (número de palavras) // número de bytes transmitidos por pacote

		public Opcoes(int endrplccomm, int nportcomm, int nbaudrate, int ntimeout, int ntempolinhamuda, string DirProjeto)
		{
			EndrPLCComm = endrplccomm;
			nPortComm = nportcomm;
			fHabManut = false;
			// Written to the field directly, so an empty DirProjeto is kept as empty here rather
			// than mapped.
			dirprojeto = DirProjeto;
			nBaudRate = nbaudrate;
			nTimeout = ntimeout;
			nTempoLinhaMuda = ntempolinhamuda;
		}
	}
	#endregion
}
