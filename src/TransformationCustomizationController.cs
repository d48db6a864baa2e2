/*
 * Drives one transformation shop tile. Each frame it shows the requirement, buy or bought panel
 * from three flags, then refreshes those flags from the saved transformation level and PlayerPrefs
 * keys, so the panels follow one frame behind. While the tile is buyable it copies its name, level
 * and cost onto the unlock button's UnlockTransformation.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransformationCustomizationController : MonoBehaviour
{
	public string transformationName;
	public float transformationLevel;
	public float cost;
	public Text costInfo;
	public string requirementInfo;
	public Text nameText;
	public Text requirementText;
	public GameObject unlockButton;

	public GameObject requirementPanel, unlockPanel, buyPanel, boughtPanel;

	public bool visible;
	public bool unlocked;
	public bool available = true;

	void Start ()
	{
		nameText.text = transformationName;
		costInfo.text = "X " + cost + " pp";
		requirementText.text = string.Empty + requirementInfo;
	}

	void Update ()
	{
		if (visible) {
			gameObject.GetComponent<Image> ().enabled = true;

			if (!available) {
				requirementPanel.SetActive (true);
				unlockPanel.SetActive (false);
				buyPanel.SetActive (false);
				boughtPanel.SetActive (false);
			} else {
				requirementPanel.SetActive (false);
				unlockPanel.SetActive (true);

				if (!unlocked) {
					buyPanel.SetActive (true);

					// Copying on every frame keeps the button's purchase in step with this tile's
					// values.
					unlockButton.GetComponent<UnlockTransformation> ().transformationLevel = transformationLevel;
					unlockButton.GetComponent<UnlockTransformation> ().cost = cost;
					unlockButton.GetComponent<UnlockTransformation> ().transformationName = transformationName;
					boughtPanel.SetActive (false);
				} else {
					buyPanel.SetActive (false);
					boughtPanel.SetActive (true);
				}
			}
		} else {
			gameObject.GetComponent<Image> ().enabled = false;
			requirementPanel.SetActive (false);
			unlockPanel.SetActive (false);
			buyPanel.SetActive (false);
			boughtPanel.SetActive (false);
		}

		// A tile appears once the saved level reaches one below its own, so level 3 shows at a
		// saved level of 2 or higher.
		if (DataManager.GetStat ("Transformation Level") >= transformationLevel - 1) {
			visible = true;
		} else {
			visible = false;
		}

		if (PlayerPrefs.GetString (transformationName + "Available") == "True") {
			available = true;
		} else {
			available = false;
		}

		// UnlockTransformation writes this "<name>Unlocked" key when a purchase goes through.
		if (PlayerPrefs.GetString (transformationName + "Unlocked") == "True") {
			unlocked = true;
		} else {
			unlocked = false;
		}
	}
}
