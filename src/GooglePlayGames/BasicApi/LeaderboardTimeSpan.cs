/*
 * Time spans are numbered 1 to 3, so zero matches no member.
 */
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardTimeSpan
	{
		Daily = 1,
		Weekly,
		AllTime
	}
}
