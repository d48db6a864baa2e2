/*
 * A pickup that credits the player when reached. Each frame it measures its distance to the
 * player. Once within 6 units, currency accelerates toward the player while a crystal stays put.
 * Inside 1.25 units it adds its value through DataManager, plays a sound, spawns a short-lived
 * effect and float text, then destroys itself.
 */
using UnityEngine;

public class CurrencyBonus : MonoBehaviour
{
    public bool isCrystal;
    Transform player;
    float distance;
    float speed = 0f;
    int value = 1;
    float pickUpdistance = 6f;

    void Start () 
    {
        player = GameObject.FindWithTag("Player").transform;
        // Integer Random.Range excludes the maximum, so value runs from 1 to 2×currencyBonus; e.g.
        // currencyBonus 3 gives 1–6.
        value = Random.Range(1, StageController.currencyBonus * 2 + 1);
    }

	void Update () 
    {
        distance = Vector3.Distance(transform.position, player.position);

        if (distance <= pickUpdistance)
        {
            PlayerPickUp();
        }
	}

    void PlayerPickUp()
    {
        if (!isCrystal)
        {
            // Speed grows every frame in range, so the pickup accelerates; it aims at a point one
            // player height above the player, in local space.
            speed += 5 * Time.deltaTime;
            Vector3 movePos = player.position - (transform.position - Vector3.up * (player.localScale.y));
            transform.Translate(movePos * speed * Time.deltaTime);
            if (distance < 1.25f)
            {
                int curCurrency = DataManager.GetCurrency();
                curCurrency += value;
                DataManager.SetCurrency(curCurrency);
                Sfx.PlaySoundEffect("sfx-pickUp");
                GameObject pickUpFX = Instantiate(Resources.Load("Effects/Effect-PickUp")) as GameObject;
                pickUpFX.transform.position = transform.position;
                Destroy(pickUpFX, 0.75f);
                BattleText.TriggerFloatText(value + " pp", player.transform.position + Vector3.up * 2.5f);
                Destroy(this.gameObject);
            }
        }
        else
        {
            if (distance < 1.25f)
            {
                DataManager.AddCrystal();
                Sfx.PlaySoundEffect("sfx-pickUp");
                GameObject pickUpFX = Instantiate(Resources.Load("Effects/Effect-PickUp")) as GameObject;
                pickUpFX.transform.position = transform.position;
                Destroy(pickUpFX, 0.75f);
                BattleText.TriggerFloatText("1 cp", player.transform.position + Vector3.up * 2.5f);
                Destroy(this.gameObject);
            }
        }
    }
}
