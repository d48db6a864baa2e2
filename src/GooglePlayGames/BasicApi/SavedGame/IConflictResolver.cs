/*
 * Resolver that takes the metadata chosen for a conflict.
 */
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public interface IConflictResolver
	{
		void ChooseMetadata(ISavedGameMetadata chosenMetadata);
	}
}
