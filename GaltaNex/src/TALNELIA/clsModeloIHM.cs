/*
 * clsModeloIHM is a fixed record of one model (code, rows, columns, name, alarm rows), and
 * ListModelosIHM is a ComboBox listing the names from Projeto.ModelosIHM while keeping their codes
 * in a parallel list at the same indexes. InicializaList must run before CodSel does anything.
 */
using System.Windows.Forms;
using System.Collections;
namespace GaltaNex.TALNELIA
{
	/// <summary>
	/// Summary description for clsModeloIHM.
	/// </summary>
	public class clsModeloIHM
	{
		/// <summary>
		/// Unnamed members count on from the one before: FR003 is 1 and FR018 is 5, while FR022 and
		/// FR050 are set explicitly to 6 and 50.
		/// </summary>
		public enum TCodModeloIHM : short {NULO=-1,FR005=0,FR003,FR007,FR006,FR014,FR018,FR022=6, FR050=50}
		private TCodModeloIHM _codigo;
		private int _NumLin;
		private int _NumCol;
		private string _Nome;
		private int _NumLinAlrm;
		public clsModeloIHM(TCodModeloIHM codigo, int  nlin, int ncol, string nome, int nlinalrm)
		{
			_codigo=codigo;
			_NumLin=nlin;
			_NumCol=ncol;
			_Nome=nome;
			_NumLinAlrm=nlinalrm;
		}
		public TCodModeloIHM Codigo
		{
			get {return _codigo;}
		}
		public int NumLin
		{
			get {return _NumLin;}
		}
		public int NumCol
		{
			get {return _NumCol;}
		}
		public string Nome
		{
			get {return _Nome;}
		}
		public int NumLinAlrm
		{
			get {return _NumLinAlrm;}
		}
	}

	/// <summary>
	/// Summary description for ListModelosIHM.
	/// </summary>
	public class ListModelosIHM : System.Windows.Forms.ComboBox
	{
		private bool finit;
		private ArrayList _cod=null;
		private  clsModeloIHM.TCodModeloIHM _codsel;

		public ListModelosIHM(System.ComponentModel.IContainer container)
		{
			finit = false;
			///
			/// Required for Win.Forms Designer support
			///
			container.Add(this);
			InitializeComponent();
		}
		public ListModelosIHM()
		{
			finit = false;
			
			///
			/// Required for Win.Forms Designer support
			///
			InitializeComponent();
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "listModelosIHM";
		}
		#endregion
		public  clsModeloIHM.TCodModeloIHM CodSel
		{
			get
			{
				// Before InicializaList this returns NULO and the setter ignores the value;
				// afterwards the code comes from _cod at the selected index.
				if (finit)
					return (clsModeloIHM.TCodModeloIHM)_cod[this.SelectedIndex];
				return clsModeloIHM.TCodModeloIHM.NULO;
			}
			set
			{
				if (finit)
				{
					_codsel=value;
					SetIndexCod();
				}
			}
		}
		private void InitList()
		{
			Items.Clear();
			BeginUpdate();
			foreach (clsModeloIHM mdl in Projeto.ModelosIHM)
			{
				Items.Add(mdl.Nome);
				_cod.Add(mdl.Codigo);
			}
			EndUpdate();
			// Needs at least one model, since setting SelectedIndex to 0 on an empty ComboBox
			// throws.
			SelectedIndex = 0;
		}
		private void SetIndexCod()
		{
			if ( Items.Count > 0 )
			{
				for (int n=0;n<Items.Count;n++)
				{
					// Selects the first item whose code matches; with no match the first item is
					// selected.
					if ((clsModeloIHM.TCodModeloIHM)_cod[n]==_codsel)
					{
						SelectedIndex=n;
						return;
					}
				}
				SelectedIndex = 0;
			}
		}
		public void InicializaList()
		{
			
			// A new code list is made on each call so it stays aligned with the cleared Items.
			_cod=new ArrayList();
			InitList();
			finit=true;
		}
	}
}
