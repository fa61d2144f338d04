/*
 * Lists three data formats, DEC, HEX and BCD, numbered from one.
 */
#region Area de using
using System.Windows.Forms;


#endregion
namespace GaltaNex.LADDER
{
	public enum TTipoDado
	{
		DEC		= 1,
		HEX		= 2,
		BCD 	= 3
	}
}
