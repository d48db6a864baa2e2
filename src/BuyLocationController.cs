/*
 * Drives a shop button for one location whose purchase is stored in PlayerPrefs under locationName
 * plus "Bought". Update repaints the button as buy, use or selected unless a failed purchase has
 * just set updateTimer. BuyLocation buys when currency covers cost and otherwise shows a message;
 * for a location already bought it selects it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyLocationController : MonoBehaviour {

	public string locationName;
	public Text locationNameText;
	public Text ppStatus;
	public Button buyButton;
	public Text buyButtonText;

	public Color32 buyColor;
	public Color32 selectColor;
	public Color32 selectedColor;
	public Color32 notEnoughPPColor;

	public int cost;

	/// <summary>
	/// Counts down every frame; while positive, Update leaves the "Not Enough pp!" label in place,
	/// about 0.75 s after a failed purchase.
	/// </summary>
	private float updateTimer;
	private float defaultUpdateTimer = .75f;

	void Start () {
		locationNameText.text = locationName;
	}

	void Update () {
		updateTimer -= Time.deltaTime;

		//after n sec. from not-enough-pp event, update again
		if (updateTimer <= 0) {
			if (LocationBought() == false) {
				buyButton.GetComponent<Image>().color = buyColor;
				buyButtonText.text = "Buy: " + cost + " pp";
			} else if (Selected() == false) {
				buyButton.GetComponent<Image>().color = selectColor;
				buyButtonText.text = "Use";
			} else if (Selected() == true) {
				buyButton.GetComponent<Image>().color = selectedColor;
				buyButtonText.text = "Selected";
			}
		}

		if (ppStatus != null) {
			ppStatus.text = "x " + DataManager.ParsePowerLevel(DataManager.GetCurrency());
		}

	}

	public void BuyLocation() {
		if (LocationBought() == false) {
			if (DataManager.GetCurrency() >= cost) {
				// Buying does not select the location; a second press goes through SelectLocation.
				PlayerPrefs.SetString(locationName + "Bought", "Bought");
				DataManager.Pay(cost);
			} else {
				buyButtonText.text = "Not Enough pp!";
				updateTimer = defaultUpdateTimer;
			}
		} else {
			SelectLocation();
		}
	}

	public void SelectLocation() {
		if (Selected() == false) {
			DataManager.SetCurrentLocation(locationName);
		}
	}

	private bool LocationBought() {
		if (PlayerPrefs.GetString(locationName + "Bought") != "Bought") {
			return false;
		} else {
			return true;
		}
	}

	private bool Selected() {
		if (DataManager.GetCurrentLocation() != locationName) {
			return false;
		} else {
			return true;
		}

	}

}
