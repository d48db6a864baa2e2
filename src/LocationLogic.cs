/*
 * Holds per-location settings that StageController reads after spawning a location, and applies
 * the fog color on Start.
 */
using UnityEngine;

public class LocationLogic : MonoBehaviour
{
	public int currencyBonus;
	public bool skyLocation;
	public bool isCrystalLocation;
	public Color32 fogColor;
	public float expBonus = 1;

	void Start ()
	{
		RenderSettings.fogColor = fogColor;
	}
}
