namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Lista de Comentarios de Instruções de afeta o fluxo de programação (JMP/CALL/RET)
	/// </summary>
	public class ListComentJMPCALL : ListComentarios
	{
        /// <summary>
        /// Method Construtor
        /// </summary>
		public ListComentJMPCALL ()
		{
		}
	}
}
