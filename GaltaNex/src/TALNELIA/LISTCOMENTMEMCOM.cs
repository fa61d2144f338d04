namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Lista de Comentarios da memoria de comandos 
	/// </summary>
	public class ListComentMEMCOM : ListComentarios
	{

        /// <summary>
        /// Method Construtor
        /// </summary>
		public ListComentMEMCOM ()
		{			
		}
	}
}
