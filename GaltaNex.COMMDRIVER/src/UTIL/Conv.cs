using System;

namespace GaltaNex.UTIL
{
	/// <summary>
	/// Conversões: hexa, decimal, BCD e booleano.
	/// </summary>
	public static class Conv
	{
		public static string CHex(byte val)
		{
			return val.ToString("X2");
		}

		public static string CHex(short val)
		{
			return val.ToString("X4");
		}

		public static string CHex(int val)
		{
			return val.ToString("X8");
		}

		//hexa lido dígito a dígito onde está; caracter não hexa (o '?' do campo de endereço) vale 0
		public static int CHexVal(string val)
		{
			int n = 0;
			foreach (char c in val.Trim())
				n = n * 16 + (cUtil.IsCharHex(c) ? Uri.FromHex(c) : 0);
			return n;
		}

		public static int CHexVal(char[] val)
		{
			return CHexVal(new string(val));
		}

		//decimal, 0 se não numérico
		public static int CInt(string val)
		{
			int n;
			return int.TryParse(val, out n) ? n : 0;
		}

		//0x0123 -> 123
		public static int CBcdInt(int bcd)
		{
			return CInt(bcd.ToString("X"));
		}

		//123 -> 0x0123
		public static int CIntBCD(int val)
		{
			return CHexVal(val.ToString());
		}

		public static bool CStrBoolean(string val)
		{
			return val.Trim().ToUpper() == "TRUE";
		}
	}
}
