/*
 * Attaches one character form's stats to its character: every frame it copies the blast pivot,
 * aura, multipliers, cost and transformation name into the parent CharacterActions, which
 * CharacterStats then reads. The relay methods pass their arguments straight through to
 * CharacterActions, while the sound and effect methods act on their own.
 */
using UnityEngine;

public class CharacterSkinController : MonoBehaviour {

    //-----------Skin Stats---------------
    public string transformationName;

    private CharacterActions action;

    public Transform blastPivot;
    public Transform powerAura;
    public string PrimaryAttack;
    public string SecondaryAttack;
    public string PrimaryBlast;
    public string SecondaryBlast;
    public int requirement;
    public float formSpeedMultiplier;
    public float formMultiplier;
    public float formCost;

    void Start() {
        action = GetComponentInParent<CharacterActions>();
        // Both multipliers are floored at 1 so a form can never lower power or speed; for example
        // 0.8 becomes 1.0 and 2.5 is kept.
        if(formMultiplier < 1.0f) {
            formMultiplier = 1.0f;
        }

        if(formSpeedMultiplier < 1.0f) {
            formSpeedMultiplier = 1.0f;
        }


    }

    void Update() {
        // The parent lookup and the copy run every frame, so changes to these fields at runtime
        // reach CharacterActions on the next frame.
        action = GetComponentInParent<CharacterActions>();

        action.blastPivot = blastPivot;
        action.powerAura = powerAura;
        action.formMultiplier = formMultiplier;
        action.formCost = formCost;
        action.formSpeedMultiplier = formSpeedMultiplier;
        action.transformationName = transformationName;


    }

    //Character actions and other skin actions
    void SetStepInSpeed(float stepInSpeedValue) { action.SetStepInSpeed(stepInSpeedValue); }
    void TriggerStepIn(float stepInTimerValue) { action.TriggerStepIn(stepInTimerValue); }
    void SetFallSpeed(float fallSpeed) { action.SetFallSpeed(fallSpeed); }
    void TriggerFall(float fallTimer) { action.TriggerFall(fallTimer); }
    void AttackHit() { action.AttackHit(); }
    void TriggerStun(float stunState) { action.TriggerStun(stunState); }
    void InitBlastType(string blastName) { action.InitBlastType(blastName); }

    public void ReleaseBlast() {
        action.ReleaseBlast();
    }

    public void OrientTarget() {
        action.OrientTarget();
    }

    //Skin actions
    public void TriggerSfx(string sfxName) {
        Sfx.PlaySoundEffect(sfxName);
    }
    public void TriggerFootstepSfx() {
        Sfx.PlaySoundEffect("sfx-footstep");
    }
    public void TriggerGfx(string gfxName) {
        // Loads the prefab at "Effects/" plus the given name from Resources, places it one unit
        // along this object's up axis, and destroys it after 0.33 seconds.
        GameObject gfx = Instantiate(Resources.Load("Effects/" + gfxName)) as GameObject;
        gfx.transform.position = transform.position + transform.up;
        Destroy(gfx, 0.33f);
    }


}
