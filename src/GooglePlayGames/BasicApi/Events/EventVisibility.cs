/*
 * Visibility values start at 1, so zero matches neither member.
 */
using UnityEngine;

namespace GooglePlayGames.BasicApi.Events
{
	public enum EventVisibility
	{
		Hidden = 1,
		Revealed
	}
}
