namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Função de um campo da tela da IHM: código, nome e formato (máscara de exibição).
	/// </summary>
	public class FuncaoCampo
	{
		public enum TCodFuncCampo
		{
			TEMPOS,
			SELETORAS,
			ARQUIVA_PROGRAMA,
			RECUPERA_PROGRAMA,
			VELOCIDADES,
			TEMPERATURA,
			CURSOS,
			PRESSOES,
			POSIC_EIXO_1,
			CONTAD,
			MOTOR_PASSO,
			ESCADA_EIXO_1,
			VELOC_POSICAO,
			POSIC_EIXO_2,
			ESCADA_EIXO_2,
			CAMES,
			PWM_POTENCIA,
			VELOCIDADE_1,
			VELOCIDADE_2
		}

		private TCodFuncCampo _codigo;
		private string _nome;
		private string _formato;

		public FuncaoCampo(TCodFuncCampo codigo, string nome, string formato)
		{
			_codigo = codigo;
			_nome = nome;
			_formato = formato;
		}

		public TCodFuncCampo Codigo
		{
			get { return _codigo; }
		}

		public string Nome
		{
			get { return _nome; }
		}

		public string Formato
		{
			get { return _formato; }
		}
	}
}
