/*
 * Empty bindable view model with no members of its own.
 */
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.ViewModel.InUse
{
	internal sealed class InUsePopupUsersListViewModel : ActiveBindableObject
	{
	}
}
