/*
 * Delegate that receives a turn-based match and whether to auto-launch it.
 */
using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
