namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Lista de Comentarios associados as instruções de saida e atribuição
	/// </summary>
	public class ListComentCTTOUT : ListComentarios
	{
        /// <summary>
        /// Method Construtor
        /// </summary>
		public ListComentCTTOUT ()
		{
			
		}
	}
}
