/*
 * Shakes the camera around where it started: each frame it eases back toward that point, then
 * jitters by at most 20 units per second.
 */
using System;
using UnityEngine;

public class MainMenuCamera : MonoBehaviour
{
	private Vector3 position;

	private void Start()
	{
		this.position = base.transform.position;
	}

	private void Update()
	{
		base.transform.position = Vector3.Lerp(base.transform.position, this.position, Time.deltaTime);
		base.transform.localPosition += UnityEngine.Random.insideUnitSphere * 20f * Time.deltaTime;
	}
}
