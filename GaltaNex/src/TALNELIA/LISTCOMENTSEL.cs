namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Lista de Comentarios de instrução de SELETORAS 
	/// </summary>
	public class ListComentSEL : ListComentarios
	{
        /// <summary>
        /// Method Construtor
        /// </summary>
		public ListComentSEL ()
		{
		}
	}
}
