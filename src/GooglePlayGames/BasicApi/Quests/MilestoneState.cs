/*
 * Milestone states are numbered 1 to 4, from NotStarted to Claimed.
 */
using UnityEngine;

namespace GooglePlayGames.BasicApi.Quests
{
	public enum MilestoneState
	{
		NotStarted = 1,
		NotCompleted,
		CompletedNotClaimed,
		Claimed
	}
}
