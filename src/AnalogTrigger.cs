/*
 * Shows a joystick only while the pointer is held. Pointer down moves the joystick object to the
 * touch point, sets its init flag and enables it. Pointer up puts it back at the position saved in
 * Start and disables it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AnalogTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public GameObject joysticObject;
	Vector3 startPos;
	Vector3 touchPosition;
	Joystick joystic;

	void Start() 
	{
		joystic = joysticObject.GetComponent<Joystick>();
		// Kept disabled until the first pointer down.
		joystic.enabled = false;
		startPos = joysticObject.transform.position;
	}

	public void AnalogEnable()
	{
	}

	public void AnalogDisabled()
	{
		// Resets only the position and leaves the joystick's flag and enabled state as they are.
		joysticObject.transform.position = startPos;
	}

	public void OnPointerDown(PointerEventData data)
	{
		joystic.joysticInit = true;
		joysticObject.transform.position = data.position;
		joystic.enabled = true;
		Debug.Log("Down");
	}

	public void OnPointerUp(PointerEventData data)
	{
		joystic.joysticInit = false;
		joysticObject.transform.position = startPos;
		joystic.enabled = false;
		Debug.Log("Up");
	}

}
