using System;

namespace GaltaNex.UTIL
{
	/// <summary>
	/// Funções de auxílio: caracteres e nomes de arquivo.
	/// </summary>
	public static class cUtil
	{
		public static bool IsCharHex(char c)
		{
			return Uri.IsHexDigit(c);
		}

		//caracter imprimível
		public static bool IsAscII(char c)
		{
			return c >= ' ' && c <= '~';
		}

		//nome do arquivo sem diretório e sem ".PGL"
		public static string SeparaNomeArq(string arq)
		{
			string nome = arq.Substring(arq.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
			if (nome.EndsWith(".PGL", StringComparison.OrdinalIgnoreCase))
				nome = nome.Substring(0, nome.Length - 4);
			return nome;
		}

		//diretório do arquivo sem o separador final
		public static string SeparaDirArq(string arq)
		{
			return arq.Substring(0, Math.Max(0, arq.LastIndexOfAny(new char[] { '\\', '/' })));
		}
	}
}
