/*
 * Listener that is told when an endpoint is found, with its details, or lost, by its id.
 */
using GooglePlayGames.BasicApi.Nearby;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Nearby
{
	public interface IDiscoveryListener
	{
		void OnEndpointFound(EndpointDetails discoveredEndpoint);

		void OnEndpointLost(string lostEndpointId);
	}
}
