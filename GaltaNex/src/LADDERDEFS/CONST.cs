namespace GaltaNex.LADDERDEFS
{
    /// <Class>
    /// CONSTANTES USADAS no Programa Ladder (e DESENHA também)
    /// </Class>
    public class CONST
    {
        //Constantes Gerais
        public const short KCZERO = 0;

        /// <summary>
        /// Limit on the number of points one drawn object may have.
        /// </summary>
        public const short KMAXPONTOS = 16;	//Nro Maximo de pontos de um objeto no Desenha

        //Posição dos Instrumentos na Tela
        public const short INSTRAVM_NUMLETRA = 2;

        public const short INSTRBITS_NUMLETRA = 1;

        /// <summary>
        /// Percentage offset of the width applied at the centre of the Par instrument.
        /// </summary>
        public const short KINSTRPAR_WIDTH = 6;   //ajuste na %larg. centro do Par

        public const short KINSTRPAR_HEIGHT = 20;   //ajuste na %alt. centro do Par

        /// <summary>
        /// Size tweaks applied when drawing INSTRNULL.
        /// </summary>
        public const short KINSTRNULL_WIDTH = 5;   //ajuste no tamanho do INSTRNULL

        public const short KINSTRNULL_HEIGHT = 20;  //ajuste no tamanho do INSTRNULL
    }	// class Constantes
}	// Namespace
