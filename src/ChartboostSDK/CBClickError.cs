/*
 * Lists click error kinds, with UriInvalid as the zero default.
 */
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBClickError
	{
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		Internal
	}
}
