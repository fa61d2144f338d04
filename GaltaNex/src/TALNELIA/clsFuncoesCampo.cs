/*
 * Holds the list of field functions, each with a code, a display name and a format mask of #
 * characters, filled in fixed order by the constructor. GetNome and GetFormato search it linearly
 * by code and return the first match, or "??" when the code is absent.
 */
using System.Collections;

namespace GaltaNex.TALNELIA
{
	public class clsFuncoesCampo : CollectionBase  {


		/// <summary>
		/// Adds entries without clearing the list, so a second call duplicates all nineteen;
		/// lookups still return the first copy.
		/// </summary>
		public void InitCodFunc() {
			List.Add(new FuncaoCampo(FuncaoCampo.TCodFuncCampo.TEMPOS, "Tempos", "##.##"));
			List.Add(new FuncaoCampo(FuncaoCampo.TCodFuncCampo.SELETORAS, "Seletoras", "##"));
			List.Add(new FuncaoCampo(FuncaoCampo.TCodFuncCampo.ARQUIVA_PROGRAMA, "Arquiva Programa", "##"));
			List.Add(new FuncaoCampo(FuncaoCampo.TCodFuncCampo.RECUPERA_PROGRAMA, "Recupera Programa", "##"));
			List.Add(new FuncaoCampo(FuncaoCampo.TCodFuncCampo.VELOCIDADES, "Velocidades", "##"));
			List.Add(new FuncaoCampo(FuncaoCampo.TCodFuncCampo.TEMPERATURA, "Temperaturas", "###"));
			List.Add(new FuncaoCampo(FuncaoCampo.TCodFuncCampo.CURSOS, "Cursos", "####"));
			List.Add(new FuncaoCampo(FuncaoCampo.TCodFuncCampo.PRESSOES, "Pressões", "##"));
			List.Add(new FuncaoCampo(FuncaoCampo.TCodFuncCampo.POSIC_EIXO_1, "Posição do Eixo 1", "#####"));
			List.Add(new FuncaoCampo(FuncaoCampo.TCodFuncCampo.CONTAD, "Contador", "######"));
			List.Add(new FuncaoCampo(FuncaoCampo.TCodFuncCampo.MOTOR_PASSO, "Motor de Passo", "######"));
			List.Add(new FuncaoCampo(FuncaoCampo.TCodFuncCampo.ESCADA_EIXO_1, "Escada Eixo 1", "#####"));
			List.Add(new FuncaoCampo(FuncaoCampo.TCodFuncCampo.VELOC_POSICAO, "Veloc. Posição", "##"));
			List.Add(new FuncaoCampo(FuncaoCampo.TCodFuncCampo.POSIC_EIXO_2, "Posição do Eixo 2", "#####"));
			List.Add(new FuncaoCampo(FuncaoCampo.TCodFuncCampo.ESCADA_EIXO_2, "Escada Eixo 2", "#####"));
			List.Add(new FuncaoCampo(FuncaoCampo.TCodFuncCampo.CAMES, "Cames", "####"));
			List.Add(new FuncaoCampo(FuncaoCampo.TCodFuncCampo.PWM_POTENCIA, "PWM Potência", "##"));
			List.Add(new FuncaoCampo(FuncaoCampo.TCodFuncCampo.VELOCIDADE_1, "Velocidade 1", "##"));
			List.Add(new FuncaoCampo(FuncaoCampo.TCodFuncCampo.VELOCIDADE_2, "Velocidade 2", "##"));
		}


		public clsFuncoesCampo() {
			InitCodFunc();
		}
        
		public string GetNome(FuncaoCampo.TCodFuncCampo codfunc) {
			foreach (FuncaoCampo funcao in List) {
				if (funcao.Codigo == codfunc) return funcao.Nome;
			}
			return "??";
		}


		/// <summary>
		/// Same search as GetNome, differing only in the field returned.
		/// </summary>
		public string GetFormato(FuncaoCampo.TCodFuncCampo codfunc) {
			foreach (FuncaoCampo funcao in List) {
				if (funcao.Codigo == codfunc) return funcao.Formato;
			}
			return "??";
		}


	}

}
