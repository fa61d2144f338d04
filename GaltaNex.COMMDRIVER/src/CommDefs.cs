namespace GaltaNex.COMMDRIVER
{
	/// <summary>
	/// Summary description for CommDefs.
	/// </summary>
	public class CommDefs 
	{
		


		/* ============================================================ */
		public CommDefs()
		{
		} // new

		// Constantes do Resquest de envia  e recebe para o Kendrick
		public const int KENDRIHM = 65168;

		//alfanumérico  -> 32320;
		public const int KENDR_PROD_MD30 = 32320;

		//breath test; 
		public const int KENDR_BT_MD30 = 32256;

		//grupo A                     
		public const int KENDRPRESET_TMR = 1024; 

		//indicador da se correram os preset ou não
		public const int KENDRPRESET_CTD = 1600; 
		
		//selação preset on
		public const int KENDRPRESET_SEL = 1152;
	    
		//Valor Efertivo do Timer
		public const int KENDREFETIVO_TMR = 15648;
	    
		//Valor efetivo do 
		public const int KENDREFETIVO_CTD = 1584;

        //indicador de comando CLPCOMM
        public const int KENDRCLPCOMM = 1531;	

         //indica que a mensagem chegou corretament  
        public const int KVALCMD = 85;
        
		//Lista de velocidade
		public static readonly int[] KBaudRate = { 
												   600, 
												   1200, 
												   2400, 
												   4800, 
												   9600, 
												   19200, 
												   38400, 
												   57600 

												 };

	     /// <summary>
	     /// Member order matches KBaudRate, so (int)TBaudRate.K9600 == 4 indexes 9600; keep both
	     /// lists in step.
	     /// </summary>
	     public enum TBaudRate 
		 {
			 /// <summary>
			 /// K600 is 0, the first entry of KBaudRate.
			 /// </summary>
			 K600,
             K1200,
             K2400,
             K4800,
             K9600,
             K19200,
             K38400,
             /// <summary>
             /// K57600 is 7, the last index of the eight rates.
             /// </summary>
             K57600
		 };
	}
}
