namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Telas padrão da IHM e presets padrão do modelo de CPU Corte &amp; Solda.
	/// </summary>
	public static class PadraoCorteSolda
	{
		/// <summary>
		/// Presets dos temporizadores T00..T03 em BCD (hi, lo), gravados no espaço de presets da IHM
		/// (Buffer: 3328 a 3583).
		/// </summary>
		public static readonly byte[] PresetsPadrao = {
			0x00, 0x50,		// T00 solda 0,50 s
			0x00, 0x30,		// T01 resfriamento 0,30 s
			0x00, 0x20,		// T02 corte 0,20 s
			0x01, 0x00		// T03 avanço 1,00 s
		};

		/// <summary>
		/// Substitui as telas da IHM do projeto pelas telas do Corte &amp; Solda (linhas de 20 colunas).
		/// </summary>
		public static void InitTelas()
		{
			cIhm ihm = GBL.Prj.Ihm;
			ihm.Clear();
			ihm.AddTela(new Tela(ihm.Modelo, Tela.TTipoTela.Apresentacao,
				"    CORTE & SOLDA   " +
				"                    ", "Apresentação"));

			Tela tela = new Tela(ihm.Modelo, Tela.TTipoTela.Funcao,
				"TEMPOS              " +
				"SOLDA:        s     " +
				"CORTE:        s     ", "Tempos");
			tela.AddCampo(new Campo(FuncaoCampo.TCodFuncCampo.TEMPOS, Campo.TModo.WRITE, 0, 1, 7));
			tela.AddCampo(new Campo(FuncaoCampo.TCodFuncCampo.TEMPOS, Campo.TModo.WRITE, 1, 2, 7));
			ihm.AddTela(tela);

			tela = new Tela(ihm.Modelo, Tela.TTipoTela.Funcao,
				"TEMPERATURA         " +
				"SOLDA:      C       ", "Temperatura");
			tela.AddCampo(new Campo(FuncaoCampo.TCodFuncCampo.TEMPERATURA, Campo.TModo.WRITE, 0, 1, 7));
			ihm.AddTela(tela);

			tela = new Tela(ihm.Modelo, Tela.TTipoTela.Funcao,
				"PRODUCAO            " +
				"PECAS:              ", "Produção");
			tela.AddCampo(new Campo(FuncaoCampo.TCodFuncCampo.CONTAD, Campo.TModo.READ, 0, 1, 7));
			ihm.AddTela(tela);

			ihm.AddTela(new Tela(ihm.Modelo, Tela.TTipoTela.Parametros,
				"PARAMETROS          " +
				"SOLDA/CORTE         ", "Parâmetros"));
			ihm.AddTela(new Tela(ihm.Modelo, Tela.TTipoTela.Alarmes, "FALHA TEMPERATURA   ", "Alarme"));
		}
	}
}
