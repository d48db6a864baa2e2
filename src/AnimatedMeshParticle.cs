/*
 * Copies the skinned renderer's current animated pose into the shared mesh every frame.
 */
using UnityEngine;

public class AnimatedMeshParticle : MonoBehaviour
{
	public SkinnedMeshRenderer meshRenderer;
	public Mesh mesh;

	void Update ()
	{
		meshRenderer.BakeMesh (mesh);
	}
}
