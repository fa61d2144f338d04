namespace GaltaNex.TALNELIA
{
	/// <summary>
	///  Lista de Comentários em instruções de saída
	/// </summary>
	public class ListComentOUTA : ListComentarios
	{
        /// <summary>
        /// Method Construtor
        /// </summary>
		public ListComentOUTA ()
		{
			
		}
	}
}
