namespace GaltaNex.TALNELIA
{
	/// <summary>
	///  Lista de Comentários em instruções de entrada
	/// </summary>
	public class ListComentINA : ListComentarios
	{
        /// <summary>
        /// Method Construtor
        /// </summary>
		public ListComentINA ()
		{
			
		}
	}
}
