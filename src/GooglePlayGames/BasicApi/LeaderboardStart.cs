/*
 * Leaderboard start points are numbered from 1: TopScores is 1 and PlayerCentered is 2.
 */
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardStart
	{
		TopScores = 1,
		PlayerCentered
	}
}
