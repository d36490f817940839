/*
 * Exception subtype that adds nothing beyond the message passed to the base Exception.
 */
using System;

namespace Dordalor.Client.Cache
{
	public class CachedDataChanged : Exception
	{
		public CachedDataChanged(string message)
			: base(message)
		{
		}
	}
}
