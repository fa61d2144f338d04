namespace GaltaNex.UTIL
{
	/// <summary>
	/// Buffer de bytes a transmitir.
	/// </summary>
	public class BtBuffer
	{
		public byte[] Buf;

		public BtBuffer(int n)
		{
			Buf = new byte[n];
		}
	}
}
