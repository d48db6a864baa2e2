/*
 * Keeps the object it sits on across scene loads, from its first Start.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {

	void Start () {
		DontDestroyOnLoad(this);
	}
}
