using JetBrains.Annotations;
using System;

namespace Dordalor.Client.OS
{
	// Introduced to allow ViewModels project to depend on something from the Client project without direct dependency on Client.
	public interface IDateTimeFormatter
	{
		/// <summary>
		/// Produces the local short time text for the given dateTime.
		/// </summary>
		string ToLocalShortTimeString([NotNull] DateTime dateTime);
	}
}
