/*
 * Conflict strategies, with UseLongestPlaytime as zero and hence the default.
 */
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum ConflictResolutionStrategy
	{
		UseLongestPlaytime,
		UseOriginal,
		UseUnmerged
	}
}
