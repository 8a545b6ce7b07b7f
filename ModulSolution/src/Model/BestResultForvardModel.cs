/*
 * Holds a best optimisation report alongside a collection of reports, exposing both as properties
 * whose setters raise OnPropertyChanged so bound views can see a replacement.
 */
using BelbeNor;
using DralaTec.Model;
using System.Collections.ObjectModel;

namespace ModulSolution.Model
{
	public class BestResultForvardModel : ViewModelBase
	{
		private ReportOptimModel _bestResult;

		/// <summary>
		/// This field is public, so code assigning it directly bypasses the Results setter and
		/// raises no change notification.
		/// </summary>
		public ObservableCollection<ReportOptimModel> _results;

		public ReportOptimModel BestResult
		{
			get
			{
				return this._bestResult;
			}
			set
			{
				this._bestResult = value;
				base.OnPropertyChanged("BestResult");
			}
		}

		public ObservableCollection<ReportOptimModel> Results
		{
			get
			{
				return this._results;
			}
			set
			{
				this._results = value;
				base.OnPropertyChanged("Results");
			}
		}

		public BestResultForvardModel()
		{
		}
	}
}
