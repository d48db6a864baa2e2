/*
 * Drives one stage button. Start decides once whether the stage is unlocked and shows either the
 * stage number or a lock icon. If the stage is unlocked and energy is left, SelectStage stores the
 * stage and tier in DataManager and loads the game scene with a random battle track. If no energy
 * is left, it swaps the stage list for the energy window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StageSelectionController : MonoBehaviour
{
	public int stage;

	public int tier;

	private Text buttonText;

	private bool unlocked;

	public Image lockIcon;

	private void Start()
	{
		this.buttonText = base.transform.GetChild(0).GetComponent<Text>();
		// Stage 1 and below are always open without asking DataManager.
		if (this.stage <= 1)
		{
			this.unlocked = true;
		}
		else
		{
			this.unlocked = DataManager.StageUnlocked(this.stage);
		}
		if (this.unlocked)
		{
			this.buttonText.text = string.Empty + this.stage;
			this.lockIcon.enabled = false;
		}
		else
		{
			this.buttonText.text = string.Empty;
			this.lockIcon.enabled = true;
		}
	}

	public void SelectStage()
	{
		if (this.unlocked)
		{
			if (DataManager.GetGameEnergy() > 0)
			{
				DataManager.SetSelectedStage(this.stage);
				DataManager.SetStageTier(this.tier);
				Application.LoadLevel("Game");
				// Integer Random.Range excludes the max, so musicIndex is 1, 2 or 3.
				int musicIndex = UnityEngine.Random.Range(1, 4);
				GameObject musicObject = GameObject.FindWithTag("Music");
				if (musicIndex == 1)
				{
					musicObject.GetComponent<GameMusicController>().audio.clip = musicObject.GetComponent<GameMusicController>().battleMusic1;
				}
				else if (musicIndex == 2)
				{
					musicObject.GetComponent<GameMusicController>().audio.clip = musicObject.GetComponent<GameMusicController>().battleMusic2;
				}
				else
				{
					musicObject.GetComponent<GameMusicController>().audio.clip = musicObject.GetComponent<GameMusicController>().battleMusic3;
				}
				musicObject.GetComponent<GameMusicController>().audio.Play();
			}
			else
			{
				this.OpenWindow("UI-GetEnergy");
				GameObject stageSelection = GameObject.Find("UI-StageSelection");
				UnityEngine.Object.Destroy(stageSelection);
			}
		}
	}

	public void OpenWindow(string windowOpen)
	{
		// Renaming drops Unity's "(Clone)" suffix so that later GameObject.Find calls by this name
		// match.
		GameObject window = UnityEngine.Object.Instantiate(Resources.Load("UI/" + windowOpen)) as GameObject;
		window.name = windowOpen;
	}
}
