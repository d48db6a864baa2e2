/*
 * Calls DataManager to unlock the named transformation with the values 1 and 1.
 */
using UnityEngine;

public class TestUnlock : MonoBehaviour
{
	public void TriggerUnlockTest(string name)
	{
		DataManager.UnlockTransformationLevel(name, 1f, 1f);
	}
}
