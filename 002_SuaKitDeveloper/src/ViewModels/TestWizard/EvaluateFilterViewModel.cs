/*
 * Holds one EvaluateFilterModel, null until assigned; MVVM Light's Set raises change notification
 * only when the new value differs.
 */
using DalmeDor.Model.Evaluate;
using CyteVel.ViewModels.Base;

namespace CyteVel.ViewModels.TestWizard
{
	public class EvaluateFilterViewModel : BaseViewModel
	{
		public EvaluateFilterModel EvaluateFilter { set { Set(ref _EvaluateFilter, value); } get { return _EvaluateFilter; } }
		private EvaluateFilterModel _EvaluateFilter = null;


		public EvaluateFilterViewModel()
		{
		}
	}
}
