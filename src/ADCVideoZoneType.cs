/*
 * Lists video zone kinds, with None as the zero default value.
 */
using UnityEngine;

public enum ADCVideoZoneType
{
	None,
	Interstitial,
	V4VC
}
