/*
 * Helpers that read the exclusion flags of a CanMoveResult; a move counts as excluded when either
 * its source flag or its destination flag is set.
 */
using System;

namespace Dordalor.Client.MoveRename
{
	public static class CanMoveResultExtensions
	{
		public static bool IsSourceExcluded(this CanMoveResult canMoveResult)
		{
			return canMoveResult.Flags.HasFlag(CanMoveFlags.SourceExcluded);
		}

		public static bool IsDestinationExcluded(this CanMoveResult canMoveResult)
		{
			return canMoveResult.Flags.HasFlag(CanMoveFlags.DestinationExcluded);
		}

		public static bool IsExcluded(this CanMoveResult canMoveResult)
		{
			return IsSourceExcluded(canMoveResult) || IsDestinationExcluded(canMoveResult);
		}
	}
}
