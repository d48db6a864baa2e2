/*
 * Leaderboard collections are numbered from 1: Public is 1 and Social is 2.
 */
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardCollection
	{
		Public = 1,
		Social
	}
}
