namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Telas padrão da IHM e presets padrão do modelo de CPU MD30.
	/// </summary>
	public static class PadraoMD30
	{
		/// <summary>
		/// Presets em BCD (hi, lo), gravados no espaço de presets da IHM (Buffer: 3328 a 3583):
		/// velocidades 1 e 2 e curso.
		/// </summary>
		public static readonly byte[] PresetsPadrao = {
			0x00, 0x50,		// velocidade 1: 50
			0x00, 0x25,		// velocidade 2: 25
			0x01, 0x20		// curso: 120
		};

		/// <summary>
		/// Substitui as telas da IHM do projeto pelas telas da MD30 (linhas de 20 colunas).
		/// </summary>
		public static void InitTelas()
		{
			cIhm ihm = GBL.Prj.Ihm;
			ihm.Clear();
			ihm.AddTela(new Tela(ihm.Modelo, Tela.TTipoTela.Apresentacao,
				"        MD30        " +
				"                    ", "Apresentação"));

			Tela tela = new Tela(ihm.Modelo, Tela.TTipoTela.Funcao,
				"VELOCIDADES         " +
				"VELOC 1:   %        " +
				"VELOC 2:   %        ", "Velocidades");
			tela.AddCampo(new Campo(FuncaoCampo.TCodFuncCampo.VELOCIDADE_1, Campo.TModo.WRITE, 0, 1, 9));
			tela.AddCampo(new Campo(FuncaoCampo.TCodFuncCampo.VELOCIDADE_2, Campo.TModo.WRITE, 0, 2, 9));
			ihm.AddTela(tela);

			tela = new Tela(ihm.Modelo, Tela.TTipoTela.Funcao,
				"CURSO               " +
				"CURSO:      mm      ", "Cursos");
			tela.AddCampo(new Campo(FuncaoCampo.TCodFuncCampo.CURSOS, Campo.TModo.WRITE, 0, 1, 7));
			ihm.AddTela(tela);

			tela = new Tela(ihm.Modelo, Tela.TTipoTela.Funcao,
				"PRODUCAO            " +
				"PECAS:              ", "Produção");
			tela.AddCampo(new Campo(FuncaoCampo.TCodFuncCampo.CONTAD, Campo.TModo.READ, 0, 1, 7));
			ihm.AddTela(tela);

			ihm.AddTela(new Tela(ihm.Modelo, Tela.TTipoTela.Parametros,
				"PARAMETROS          " +
				"MD30                ", "Parâmetros"));
			ihm.AddTela(new Tela(ihm.Modelo, Tela.TTipoTela.Alarmes, "EMERGENCIA ACIONADA ", "Alarme"));
		}
	}
}
