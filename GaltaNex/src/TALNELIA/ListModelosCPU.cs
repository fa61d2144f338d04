/*
 * Combo box listing the CPU models of Projeto.ModelosCPU, with a parallel list cod holding each
 * model's code at the same index as its name. InicializaList must be called first: it hooks the
 * selection handler and fills the list; until then CodSel returns the default code and ignores
 * assignments.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using GaltaNex.TALNELIA.PROJETO.CPU;

namespace GaltaNex.TALNELIA {
	public class ListModelosCPU : ComboBox {

		private ArrayList cod;
		private cModeloCPU.TCodModeloCPU codsel;
		private bool finit;

		private System.ComponentModel.Container components = null;

		public ListModelosCPU(IContainer container) {
			finit = false;
			container.Add(this);
			InitializeComponent();
		}


		public ListModelosCPU() {
			finit = false;
			InitializeComponent();
		}


		#region Component Designer generated code

		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
		}

		#endregion

		
		public cModeloCPU.TCodModeloCPU CodSel {
			get {
				return finit ? (cModeloCPU.TCodModeloCPU)cod[SelectedIndex] : default(cModeloCPU.TCodModeloCPU);
			}
			set {
				if (finit) {
					codsel = value;
					SetIndexCod();
				}
			}
		}

	
		private void InitList() {
			cod = new ArrayList();
			Items.Clear();
			BeginUpdate();
			foreach (cModeloCPU modelo in Projeto.ModelosCPU) {
				Items.Add(modelo.Nome);
				cod.Add(modelo.Codigo);
			}			
			EndUpdate();
			this.SelectedIndex = 0;
			finit = true;
		}


		/// <summary>
		/// Selects the first entry whose code matches codsel, falling back to entry 0 when none
		/// does; an empty list is left alone.
		/// </summary>
		private void SetIndexCod() {
			if (Items.Count > 0) {
				for (int i=0; i < Items.Count; i++) {
					if ((cModeloCPU.TCodModeloCPU)cod[i] == codsel) {
						this.SelectedIndex = i;
						return;
					}
				}
				this.SelectedIndex = 0;
			}
		}


		private void ListModelosCPU_SelectedIndexChanged(object sender, EventArgs e) {
			codsel = (cModeloCPU.TCodModeloCPU)cod[this.SelectedIndex];
		}


		public void InicializaList() {
			this.SelectedIndexChanged += new EventHandler(ListModelosCPU_SelectedIndexChanged);			
			InitList();
		}


	}

}
