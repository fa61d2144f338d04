namespace GaltaNex.TALNELIA
{
	using System;
	using System.IO;
	using System.Windows.Forms;

	/// <summary>
	/// Classe que traz os comentarios alinhados a esquerda da programação ladder, por exemplo os rótulos
	/// </summary>
	public class ListComentarios : System.Collections.CollectionBase
	{
		/// <summary>
		/// Set by edits to the list itself; edits inside a Coment are found by VerifComentAlterado
		/// when fAlterado is read.
		/// </summary>
		private bool falterado;
		/// <summary>
		/// Short tags written before each record in the project file; the values must stay fixed or
		/// older files stop reading.
		/// </summary>
		private enum TCmdPrj : short {COMENT = 1, ENDCMDPRJ = 999} ;

        /// <summary>
        /// Method Construtor.      
        /// </summary>
		public ListComentarios ()
		{
			falterado = false;
		}

		/// <summary>
        /// Membro que informa se a instancia foi alterado ou não
		/// </summary>
		public bool fAlterado 
		{
			get 
			{
				// Once a changed Coment is seen the flag stays true, even if that Coment later
				// reports unchanged.
				if (VerifComentAlterado ())
					falterado = true;
				return falterado;
			}
		}

        /// <summary>
        /// Informa a quantidade de comentarios existentes
        /// </summary>
		public int NumComents
		{
			get {return this.List.Count;}
		}

        /// <summary>
        /// Inicializa a Lista de Comentários
        /// </summary>
		public void Inicializa ()
		{
			this.Clear ();			
		}

        /// <summary>
        /// Verifica se algum comentario foi alterado e retorna True se algum deles foi alterado.
        /// </summary>
        /// <returns>bool True => Comentario é Alterado / False => Comentario não é Alterado</returns>
		private bool VerifComentAlterado ()
		{
			foreach (Coment coment in this.List)
			{
				if (coment.fAlterado)
					return true;
			}
			return false;
		}

        /// <summary>
        /// Delete a linha de comentarios indicada por paramentro, e indica que foi alterado.
        /// </summary>
        /// <param name="ncoment">Número do comentario para ser apagado</param>
        public void DelComentario (int ncoment)
		{
			// Throws for an index out of range, before the flag is set.
			this.RemoveAt (ncoment);
			falterado = true;
		}

        /// <summary>
        /// Method responsavel por adicionar comentarios a linha de programação.
        /// </summary>
        /// <param name="coment">Comentario</param>
		public void AddComent (Coment coment)
		{
			// procura caso ja exista add 
			Coment opensav = GetComent (coment.NumNo, coment.Endr);
			// Key is the pair (NumNo, Endr); a duplicate is shown to the operator and dropped, not
			// added.
			if (opensav == null) 
			{
				this.List.Add (coment);
				falterado = true;
			}
			else
			{
				MessageBox.Show ("Endereço já existente !", "Comentários", 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

        /// <summary>
        /// Localiza um comentário indicado por parametro.
        /// </summary>
        /// <param name="num_no">Número do Nó</param>
        /// <param name="endr">Endereço do comentario</param>
        /// <returns>Coment Comentario localizado</returns>
		public Coment GetComent (int num_no, int endr)
		{
			foreach (Coment coment in this.List)
			{
				if (coment.NumNo == num_no && 
					coment.Endr == endr)
					return coment;
			}
			return null; //nenhum


		}

        /// <summary>
        /// Sobreposição do Method GetComent localiza um comentario indicado por parametro.
        /// </summary>
        /// <param name="endr">Endereço</param>
        /// <returns>Coment Comentario localizado</returns>
		public Coment GetComent (int endr)
		{
			// The one-argument form always looks in node 0.
			return GetComent (0, endr);
		}

        /// <summary>
        /// Retorna o etiqueta de um comentário indicado por parametro.
        /// </summary>
        /// <param name="num_no">Número do Nó</param>
        /// <param name="endr">Endereço do Nó</param>
        /// <returns>String Etiqueta de comentario</returns>
		public string GetTag (int num_no, int endr)
		{
			foreach (Coment coment in this.List)
			{
				if (coment.NumNo == num_no && 
					coment.Endr == endr)
					return coment.Tag;
			}
			// An empty string means no comment at that address.
			return "";			
		}

        /// <summary>
        /// Sobreposição do Method GetTag que retorna o etiqueta de um comentário indicado por parametro.
        /// </summary>
        /// <param name="endr">Endereço</param>
        /// <returns>String Etiqueta de comentario</returns>
		public string GetTag (int endr)
		{
			return GetTag (0, endr);
		}

        /// <summary>
        /// Method que retorna um Comentário indicando a posição que o comentário ocupa na lista
        /// </summary>
        /// <param name="index">Índice</param>
        /// <returns>Comentário</returns>
		public Coment Item (int index) 
		{			
			return (Coment)this.List [index];			
		}

		/// <summary>
		/// Ordena os comentários da lista em ordem crescente
		/// </summary>
		public void OrdenaCresc ()
		{
			// Sorts by Endr only among neighbours with the same NumNo; pairs with different NumNo
			// are never swapped, so groups keep their order.
			Coment coment, coment1 ;
			int i = 0, k = 1;

			while (k < this.List.Count)
			{
				coment = (Coment)this.List[i];
				coment1 = (Coment)this.List[k];
				if (coment1.NumNo == coment.NumNo && 
					coment1.Endr < coment.Endr)
				{
					this.List.RemoveAt (i);
					this.List.Insert (k, coment);
					// Each swap restarts the scan at the start, so a list of n items can need on
					// the order of n³ steps.
					i = 0; k = 1;
					falterado = true;
				}
				else
				{
					i ++; k ++;
				}
			}			
		}

        /// <summary>
        /// Salva dados do projeto no arquivo
        /// </summary>
        /// <param name="wr">Escritor do arquivo</param>
		public void SalvaPrj (BinaryWriter wr)
		{			
			foreach (Coment coment in this.List)
			{
				wr.Write ((short)TCmdPrj.COMENT);
				coment.SalvaPrj (wr);
			}
			// The end tag is always written, so an empty list still gives a 2-byte block.
			wr.Write ((short)TCmdPrj.ENDCMDPRJ);
		}//Salva Prj

        /// <summary>
        /// Le os comentários do projeto a partir do arquivo.
        /// </summary>
        /// <param name="rd">Leitor do arquivo</param>
        /// <returns>True se a leitura foi concluída, False se houve comando desconhecido.</returns>
		public bool LePrj (BinaryReader rd)
		{
			// The list is emptied first; a failed read leaves only the records read so far.
			Clear ();

			TCmdPrj cmd;

			Coment coment;
			bool fstop = false;
			do
			{
				cmd = (TCmdPrj) rd.ReadInt16 ();
				switch (cmd)
				{
					case TCmdPrj.COMENT:
						coment = new Coment ();
						coment.LePrj (rd);
						// Goes through AddComent, so a duplicate key in the file shows the warning
						// box and is skipped.
						AddComent (coment);
						break;
					
					case TCmdPrj.ENDCMDPRJ:
						fstop = true;
						break;

					default:
						// An unknown tag stops the read with the reader past it; the rest of the
						// file is not realigned.
						GBL.Msg.MostraMsgOk ("Comando ARQPRJ desconhecido em Comentários");
						return false;
				}
			}
			while (!fstop) ;
			// Reset after the loop, since each AddComent set the flag.
			falterado = false;
			return true;
		}//LePrj

	}
}
