/*
 * Hides its object at start when fewer than one stat point is held.
 */
using UnityEngine;

public class NewStatIndicator : MonoBehaviour
{
	private void Start()
	{
		if (DataManager.GetStat("Stat Points") < 1f)
		{
			base.gameObject.SetActive(false);
		}
	}
}
