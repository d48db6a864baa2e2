/*
 * Buys a transformation when currency covers the cost, raising the saved level, marking it
 * unlocked and deducting the cost.
 */
using UnityEngine;

public class UnlockTransformation : MonoBehaviour
{
	[HideInInspector]
	public string transformationName;
	[HideInInspector]
	public float transformationLevel;
	[HideInInspector]
	public float cost;

	public void Unlock ()
	{
		if (cost <= DataManager.GetCurrency ()) {
			DataManager.SetStat ("Transformation Level", transformationLevel);
			PlayerPrefs.SetString (transformationName + "Unlocked", "True");

			int curCost = DataManager.GetCurrency ();
			// The cost is truncated to an int, so 250.7 deducts 250.
			curCost -= (int)cost;
			DataManager.SetCurrency (curCost);
		}
	}
}
