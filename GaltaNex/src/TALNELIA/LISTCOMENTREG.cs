namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Lista de Comentarios de instruções registradoras (Documentação especifica para registradoras)
	/// </summary>
	public class ListComentREG : ListComentarios
	{
        /// <summary>
        /// Method Construtor
        /// </summary>
		public ListComentREG ()
		{
			
		}
	}
}
