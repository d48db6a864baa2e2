/*
 * Token source that returns the email, an access token, and a code or id token keyed by server
 * client id.
 */
using UnityEngine;

namespace GooglePlayGames
{
	internal interface TokenClient
	{
		string GetEmail();

		string GetAccessToken();

		string GetAuthorizationCode(string serverClientId);

		string GetIdToken(string serverClientId);
	}
}
