using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Summary description for ListFuncoesCampo.
	/// </summary>
	public class ListFuncoesCampo : System.Windows.Forms.ComboBox
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		ArrayList _cod;
		private FuncaoCampo.TCodFuncCampo _codsel;
		private System.ComponentModel.Container components = null;
		
		public ListFuncoesCampo(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Form Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
		}
		public ListFuncoesCampo()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
		
		#region Propriedades
		public FuncaoCampo.TCodFuncCampo CodSel
		{
			get
			{
				return _codsel;
			}
			set
			{
				_codsel = value;
				SetIndexCod();
			}
		}
		#endregion
		#region Methodos
		private void InitList()
		{
			Items.Clear();
			BeginUpdate();
			foreach (FuncaoCampo pred in Projeto.FuncoesCampos)
			{
				Items.Add(pred.Nome);
				// _cod runs parallel to Items, so the same index gives a function's name and its
				// code.
				_cod.Add(pred.Codigo);
			}
			EndUpdate();
			// Throws if Projeto.FuncoesCampos is empty.
			SelectedIndex = 0;
		}
		private void SetIndexCod()
		{
			if(Items.Count>0)
			{
				for(int n=0;n<Items.Count;n++)
				{
					if((FuncaoCampo.TCodFuncCampo)_cod[n]		==	_codsel)
					{
						this.SelectedIndex = n;
						return;
					}
				}
				// A code not in the list selects the first entry, and through the handler _codsel
				// becomes that entry's code.
				this.SelectedIndex = 0;
			}
		}
		#endregion
		#region Event Handles
		private void ListFuncoesCampo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			_codsel = (FuncaoCampo.TCodFuncCampo)_cod[this.SelectedIndex];
		}
		#endregion
		#region Metodos Publicos
		/// <summary>
		/// Must run before CodSel is set, because it creates _cod. The handler is attached before
		/// InitList so that selecting index 0 also sets _codsel.
		/// </summary>
		public void InicializaList()
		{
			_cod= new ArrayList();	
			this.SelectedIndexChanged += new System.EventHandler(this.ListFuncoesCampo_SelectedIndexChanged);
			InitList();
		}
		#endregion
	}
}
