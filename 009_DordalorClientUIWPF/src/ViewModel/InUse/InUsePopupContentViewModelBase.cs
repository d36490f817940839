/*
 * Base class for in-use popup content view models; it holds the ViewTypeId fixed at construction.
 */
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.ViewModel.InUse
{
	public abstract class InUsePopupContentViewModelBase : ActiveBindableObject
	{
		protected InUsePopupContentViewModelBase(ViewTypeId viewTypeId)
		{
			this.ViewTypeId = viewTypeId;
		}

		public ViewTypeId ViewTypeId { get; }
	}
}
