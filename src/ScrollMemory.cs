/*
 * Restores a scrollbar's value from PlayerPrefs at start and saves it when SaveScrollPosition is
 * called; a missing key reads as 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollMemory : MonoBehaviour
{
	private float position;

	private Scrollbar scrollBar;

	private void Start()
	{
		this.scrollBar = base.GetComponent<Scrollbar>();
		this.scrollBar.value = PlayerPrefs.GetFloat("Scroll Position");
	}

	public void SaveScrollPosition()
	{
		PlayerPrefs.SetFloat("Scroll Position", this.scrollBar.value);
	}
}
