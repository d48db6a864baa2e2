/*
 * Scrolls the main texture at half the flow per second, so flowMainX 0.2 moves 0.1 UV units each
 * second.
 */
using UnityEngine;

public class WaterAnimation : MonoBehaviour
{
	public float flowMainX, flowMainY;
	float offsetMainX;
	float offsetMainY;

	void Update ()
	{
		offsetMainX += flowMainX / 2 * Time.deltaTime;
		offsetMainY += flowMainY / 2 * Time.deltaTime;
		renderer.material.SetTextureOffset ("_MainTex", new Vector2 (offsetMainX, offsetMainY));
	}
}
