/*
 * Exception whose message always comes from a localized resource string.
 */
using System;

namespace Dordalor.Client
{
	public class PausedException : Exception
	{
		public PausedException()
			: base(Properties.Resources.PausedException_PausedException)
		{
		}
	}
}
