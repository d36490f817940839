/*
 * Event data holding one readonly flag for hiding error notifications; the parameterless
 * constructor sets it to false.
 */
using System;

namespace Dordalor.Client
{
	public class UISettingsChangedEventArgs
	{
		public readonly Boolean HideErrorNotifications;

		public UISettingsChangedEventArgs(Boolean hideErrorNotifications)
		{
			HideErrorNotifications = hideErrorNotifications;
		}

		public UISettingsChangedEventArgs()
			: this(false)
		{
		}
	}
}
