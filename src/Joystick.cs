using UnityEngine;
using UnityEngine.EventSystems;
using UnitySampleAssets.CrossPlatformInput;

/// <summary>
/// The on-screen analog stick. AnalogTrigger centres it where the touch lands and enables it; while
/// enabled it follows the drag within movementRange and sets the Horizontal and Vertical axes to the
/// offset over that range (-1..1). Disabling it puts the axes back to 0.
/// </summary>
public class Joystick : MonoBehaviour, IDragHandler {

	public bool joysticInit;
	public float movementRange = 100f;
	Vector3 startPos;

	void OnEnable () {
		startPos = transform.position;
	}

	void OnDisable () {
		CrossPlatformInputManager.SetAxis ("Horizontal", 0f);
		CrossPlatformInputManager.SetAxis ("Vertical", 0f);
	}

	public void OnDrag (PointerEventData data) {
		if (!joysticInit) {
			return;
		}
		Vector3 offset = (Vector3)data.position - startPos;
		offset.z = 0f;
		if (offset.magnitude > movementRange) {
			offset = offset.normalized * movementRange;
		}
		transform.position = startPos + offset;
		CrossPlatformInputManager.SetAxis ("Horizontal", offset.x / movementRange);
		CrossPlatformInputManager.SetAxis ("Vertical", offset.y / movementRange);
	}
}
