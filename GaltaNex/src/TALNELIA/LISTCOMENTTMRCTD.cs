namespace GaltaNex.TALNELIA
{
	using GaltaNex.LADDERDEFS;

	/// <summary>
	/// Lista de Comentarios para Instruções de Temporizador e Contadores.
	/// </summary>
	public class ListComentTMRCTD : ListComentarios
	{
		/// <summary>
		/// Defaults to TMRUP100 when nothing else is set.
		/// </summary>
		public TTmrCtd Tipo ;
        /// <summary>
        /// Method Construtor
        /// </summary>
		public ListComentTMRCTD ()
		{
			 Tipo = TTmrCtd.TMRUP100 ;
		}
	}
}
