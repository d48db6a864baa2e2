/*
 * Quest states are numbered 1 to 6, so zero matches no member.
 */
using UnityEngine;

namespace GooglePlayGames.BasicApi.Quests
{
	public enum QuestState
	{
		Upcoming = 1,
		Open,
		Accepted,
		Completed,
		Expired,
		Failed
	}
}
