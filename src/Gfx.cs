/*
 * Offers static helpers that load effect prefabs from the Effects folder and spawn timed copies
 * near a transform.
 */
using UnityEngine;

public class Gfx : MonoBehaviour
{
	Transform faceToCamera;

	void Start ()
	{	
	}

	void Update ()
	{
	}

	public static void TriggerGfx (Transform me, GameObject gfx)
	{
		GameObject newGfx = Instantiate (gfx) as GameObject;
		// Dividing 2 by a value from 1 to 2.5 places the effect between 0.8 and 2 units up, and
		// one unit in front.
		newGfx.transform.position = me.transform.position + me.transform.forward + Vector3.up *
			2f / Random.Range (1, 2.5f);
		Destroy (newGfx, 0.25f);
	}

	public static void TriggerTeleportGfx (Transform me, GameObject gfx, float timeToDie)
	{
		GameObject newGfx = Instantiate (gfx) as GameObject;
		newGfx.transform.position = me.transform.position + Vector3.up;
		Destroy (newGfx, timeToDie);
	}

	public static GameObject CacheGfx (string gfxName)
	{
		GameObject gfxObject = Resources.Load ("Effects/" + gfxName) as GameObject;
		return gfxObject;
	}
}
