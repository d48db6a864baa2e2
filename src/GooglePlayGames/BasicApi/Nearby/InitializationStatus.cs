/*
 * Initialization outcomes, with Success as zero and the default value.
 */
using UnityEngine;

namespace GooglePlayGames.BasicApi.Nearby
{
	public enum InitializationStatus
	{
		Success,
		VersionUpdateRequired,
		InternalError
	}
}
