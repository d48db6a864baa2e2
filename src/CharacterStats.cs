/*
 * Keeps the live stats of the player or an enemy and, for the player, drives the on-screen hub.
 * Start creates the player's hub prefab and caches its widgets, then InitStats either loads saved
 * values from DataManager (player) or rolls them from statPoints (enemy); powerLevel, level and
 * expToLevelUp must be set there before the first CalculateStats. Every frame CalculateStats turns
 * base powerLevel, the CharacterActions form multiplier and the energy fraction into
 * curPowerLeveL, and from that strength, power, defense, HP, speed and mastery. It also drains
 * energy during transformations, applies level-ups and records highscores. Update refreshes the
 * hub on a short timer, including an enemy panel for a nearby target.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterStats : MonoBehaviour {

    //----------Personal Character Stats----------

    //Character name
    private string characterName;

    //Power Level
    public float addedPowerLevelMultiplier;

    //Level
    public int level;
    public float powerLevel;
    /// <summary>
    /// Recomputed every frame as powerLevel × form multiplier × energy fraction, then raised to
    /// DataManager's minimum for this powerLevel.
    /// </summary>
    public float curPowerLeveL;
    /// <summary>
    /// Current ki; its fraction of energy scales both power level and speed.
    /// </summary>
    public float curEnergy;
    public float powerLevelBoost;

    public float curStrength;
    public float defense;
    public float curPower;
    public float speed;
    [HideInInspector] public float curSpeed;
    public float mastery;

    //-------------Hub Pointers-------------

    Text textPowerLevel;
    Text textExp;
    Text textTransformationName;

    Image ScreenHP; //HP bar filler
    Text ScreenHP_Percentage; //HP percentage text
    Image ScreenEN; //Ki bar filler
    Image ScreenExp; //exp bar filler

    GameObject enemyHub;

    Image enemyHP;
    Text enemyHP_Percentage;
    Image enemyEN;
    Text enemyPL;
    Text enemyTransformationName;

    GameObject highscoreText;

    //-------------Exp handling--------------

    public float statPoints;
    public float exp;
    public float energy=100;
    public float strength=1;
    public float power=1;
    /// <summary>
    /// Trained speed and mastery points, added to level in the speed and mastery equations.
    /// </summary>
    public float _speed=1;
    public float _mastery=1;
    public float expToLevelUp;
    public float addedExpToLevelUpMultiplier;

    //Update Timers
    float highscoreUpdateTimer=1;
    /// <summary>
    /// Hub widgets refresh every 0.05 seconds, about twenty times a second, instead of every frame.
    /// </summary>
    float hubUpdateTimerReset = 0.05f;
    float hubUpdateTimer;

   //Parent Hub
    GameObject UIHub;

    //Transformation values
    public float transformationSustainTimer = 5;//Default to 5 seconds
    /// <summary>
    /// Value the sustain timer returns to whenever the character is not transformed.
    /// </summary>
    public float defaultTransformationSustainTimer = 5;//Default to 5 seconds
    float formMultiplier;

    //Ki event handling
    public float curEnergyProcent;




    //Player Stat Handling

    //Power Level Management
    float plStabilizer;

    public float playerPowerLevelBoost;

    //Training Stats
    public float playerSpeed;
    public float playerMastery;

    //Player HP Handling
    public float fullHP;
    public float curHP;
    /// <summary>
    /// HPLogic rewrites curHP as fullHP × HP_ratio every frame, so the ratio is the value that
    /// persists and a curHP written elsewhere is overwritten on the next frame.
    /// </summary>
    public float HP_ratio;

    //------Level Management
    int levelCap;
    int randomAssigner;

    //Enemy Level Management
    public float enemyLevel;
    public float enemyPowerLevelBoost;
    public float enemySpeed;
    public float enemyMastery;

    //Exp system
    public float expValue;

    //Exp handling
    float curExpValue = 2;
    float expValueMultiplier = 1.33f;
    int toExpIncrease = 1;
    int toExpIntcreseMultiplier = 2;



    void Start() {

        hubUpdateTimer = hubUpdateTimerReset;

        // Only the player gets a hub, so on enemies every widget field stays null, which is why
        // Update checks each one before use.
        if(gameObject.tag == "Player") {
            UIHub = Instantiate(Resources.Load("UI/UI_PlayerHub")) as GameObject;
            UIHub.name = "UI_PlayerHub";

            ScreenHP = UIHub.GetComponent<PlayerHubController>().ScreenHP;
            ScreenEN = UIHub.GetComponent<PlayerHubController>().ScreenEN;
            ScreenHP_Percentage = UIHub.GetComponent<PlayerHubController>().ScreenHP_Percentage;
            ScreenExp = UIHub.GetComponent<PlayerHubController>().ScreenExp;
            textPowerLevel = UIHub.GetComponent<PlayerHubController>().textPowerLevel;
            textExp = UIHub.GetComponent<PlayerHubController>().textExp;
            textTransformationName = UIHub.GetComponent<PlayerHubController>().textTransformationName;

            enemyHub = UIHub.GetComponent<PlayerHubController>().enemyHub;
            enemyHP = UIHub.GetComponent<PlayerHubController>().enemyHP;
            enemyHP_Percentage = UIHub.GetComponent<PlayerHubController>().enemyHP_Percentage;
            enemyEN = UIHub.GetComponent<PlayerHubController>().enemyEN;
            enemyPL = UIHub.GetComponent<PlayerHubController>().enemyPL;
            enemyTransformationName = UIHub.GetComponent<PlayerHubController>().enemyTransformationName;


            highscoreText = UIHub.GetComponent<PlayerHubController>().highscore;
        }

        InitStats();
    }

    void Update() {
        hubUpdateTimer -= Time.deltaTime;
        if(hubUpdateTimer <= 0.0f) {

            if(textPowerLevel != null) {
                textPowerLevel.text = "Pl: " + DataManager.ParsePowerLevel(curPowerLeveL);

                // Below 10 the DataManager-formatted text is replaced by the raw value rounded to
                // two decimals.
                if(curPowerLeveL < 10.0f) {
                    textPowerLevel.text = "Pl: " + System.Math.Round(curPowerLeveL, 2);
                }
            }

            if(ScreenHP != null) {
                ScreenHP.fillAmount = 1.0f * (curHP / fullHP);
            }

            if(ScreenHP_Percentage != null) {
                ScreenHP_Percentage.text = System.Math.Round(100 * HP_ratio, 2) + "%";
            }

            if(ScreenEN != null) {
                ScreenEN.fillAmount = 1.0f * (curEnergy / energy);
            }

            if(ScreenExp != null) {
                // At the level cap the bar is shown full and the text reads "Full Potential
                // Reached", since exp no longer counts toward anything.
                if(level < DataManager.LevelCap()) {
                    ScreenExp.fillAmount = 1 * (exp / expToLevelUp);
                }
                else {
                    ScreenExp.fillAmount = 1.0f;
                }
            }

            if(textExp != null) {
                if(level < DataManager.LevelCap()) {
                    textExp.text = "Next Level: " + System.Math.Round(100.0f * (exp / expToLevelUp), 2) + "%";
                }
                else {
                    textExp.text = "Full Potential Reached";
                }
            }

            if(textTransformationName != null) {
                textTransformationName.text = "" + GetComponent<CharacterActions>().transformationName;
            }

            // The enemy panel is shown only while the target is closer than 15 units; its values
            // are read from the target's own CharacterStats and CharacterActions.
            if(GetComponent<CharacterActions>().TargetDistance() < 15) {
                if(enemyHub != null) {
                    enemyHub.SetActive(true);

                    if(enemyHP != null) {
                        enemyHP.fillAmount = 1.0f * (GetComponent<CharacterActions>().target.GetComponent<CharacterStats>().curHP / GetComponent<CharacterActions>().target.GetComponent<CharacterStats>().fullHP);
                    }

                    if(enemyHP_Percentage != null) {
                        enemyHP_Percentage.text = "" + System.Math.Round(100.0f * GetComponent<CharacterActions>().target.GetComponent<CharacterStats>().HP_ratio, 2) + "%";
                    }

                    if(enemyEN != null) {
                        enemyEN.fillAmount = 1.0f * (GetComponent<CharacterActions>().target.GetComponent<CharacterStats>().curEnergy / GetComponent<CharacterActions>().target.GetComponent<CharacterStats>().energy);
                    }

                    if(enemyPL != null) {
                        enemyPL.text = "Pl: " + DataManager.ParsePowerLevel(GetComponent<CharacterActions>().target.GetComponent<CharacterStats>().curPowerLeveL);

                        if(GetComponent<CharacterActions>().target.GetComponent<CharacterStats>().curPowerLeveL < 10.0f) {
                            enemyPL.text = "Pl: " + System.Math.Round(GetComponent<CharacterActions>().target.GetComponent<CharacterStats>().curPowerLeveL, 2);
                        }

                    }

                    enemyTransformationName.text = GetComponent<CharacterActions>().target.GetComponent<CharacterActions>().transformationName;
                }
            }
            else {
                if(enemyHub != null) {
                    enemyHub.SetActive(false);
                }
            }
            hubUpdateTimer = hubUpdateTimerReset;
        }

        //Space function (Test Mode)
        if(gameObject.tag == "Player" && level < DataManager.LevelCap()) {
            if(Input.GetKeyDown(KeyCode.Space)) {
                exp += expToLevelUp;
                DataManager.AddCurrency(1000);
            }
        }

        // Runs every frame, independent of the hub timer.
        CalculateStats();
    }

    //Initial value setting
    void InitStats() {
        if(gameObject.tag == "Player") {

            // Level is read first because InitPowerLevel needs it. curEnergy starts at 25, so with
            // energy 100 the starting curPowerLeveL is a quarter of powerLevel (400 gives 100).
            level = (int)DataManager.GetStat("Level");

            if(level > DataManager.LevelCap()) {
                level = DataManager.LevelCap();
            }

            curEnergy = 25;
            InitPowerLevel();

            curPowerLeveL = powerLevel * (curEnergy / energy);

            InitHP();

            _speed = DataManager.GetStat("speed");
            _mastery = DataManager.GetStat("mastery");
            statPoints = DataManager.GetStat("Stat Points");

            exp = DataManager.GetStat("Exp");
            expToLevelUp = DataManager.GetStat("Exp To Level Up");

            // A saved threshold below the default is raised to it.
            if(expToLevelUp < DataManager.DefaultExpToLevelUp()) {
                expToLevelUp = DataManager.DefaultExpToLevelUp();
            }
            addedExpToLevelUpMultiplier = DataManager.GetStat("Added Exp To Level Up Multiplier");
        }
        else {
            curEnergy = 25;
            EnemyStatRandomizer();
        }
    }

    void CalculateStats() {

        //Update player ki based on character actions
        if(GetComponent<CharacterActions>().transformed) {
            transformationSustainTimer -= Time.deltaTime;
            //Does not drain if transformation has begun
            if(transformationSustainTimer > 0) {
                curEnergy = 100;
            } else {
                //Resets transformation when no ki is left
                if(!GetComponent<CharacterActions>().blasting) {
                    if(curPowerLeveL > powerLevel) {
                        if(curEnergy <= 100 && curEnergy >= 0) {
                            curEnergy -= (GetComponent<CharacterActions>().formCost / mastery) * Time.deltaTime;
                        } else if(curEnergy < 0) {
                            curEnergy = 0;
                        } else if(curEnergy > 100) {
                            curEnergy = 100;
                        }
                    } else {
                        GetComponent<CharacterActions>().transformed = false;
                    }
                }
            }
        } else {
            transformationSustainTimer = defaultTransformationSustainTimer; //Resets sustain time after every transformation end
        }

        curEnergyProcent = curEnergy / energy;
        // Only the lower bound is clamped here; an energy fraction above 1 raises power level.
        if(curEnergyProcent <= 0) {
            curEnergyProcent = 0;
        }

        curPowerLeveL = powerLevel * GetComponent<CharacterActions>().formMultiplier; //powelevel multiplied by current form multiplier
        curPowerLeveL *= curEnergyProcent;//multiplied by ki percentage

        //Stops power level from dropping bellow the minimum
        if(curPowerLeveL < DataManager.MinimumCurrentPowerLevel(powerLevel)) {
            curPowerLeveL = DataManager.MinimumCurrentPowerLevel(powerLevel);
        }

        // plStabilizer is the single input for strength, power and HP, so every one of them
        // follows the current power level and form.
        plStabilizer = curPowerLeveL * DataManager.PowerLevelDifferenceStabilizer();
            //Hp is also calculated in this function
        HPLogic();


        //Strength Equation
        curStrength = plStabilizer * DataManager.StrengthStatMultiplier();

            //If strength smaller than the multiplier
        if(curStrength <= DataManager.StrengthStatMultiplier()) {
            curStrength = DataManager.StrengthStatMultiplier();
        }

        //Power Equation
        curPower = plStabilizer * DataManager.PowerStatMultiplier();

            //If power smaller than the multiplier
        if(curPower <= DataManager.PowerStatMultiplier()) {
            curPower = DataManager.PowerStatMultiplier();
        }

        //Defense Equation
        defense = curStrength * DataManager.DefenseStatMultiplier();

        //Speed Equation
        //Includes a default value prone to upgrades or boni which improve brutto values (3.5 initial value)
        speed = 3.5f;
        // For example, level 5, _speed 3 and an energy fraction of 0.5 give 3.5 + 8 ×
        // SpeedStatMultiplier × 0.5, which is then scaled by the form's speed multiplier.
        speed += (level + _speed) * DataManager.SpeedStatMultiplier() * curEnergyProcent;
        speed *= GetComponent<CharacterActions>().formSpeedMultiplier;


        //Mastery Equation
        mastery = (level + _mastery) * DataManager.MasteryStatMultiplier();


        LevelUp();//Only the player levels up

        if(gameObject.tag == "Player") {
            // The highscore check runs about once per second, not per frame.
            highscoreUpdateTimer -= Time.deltaTime;
            if(highscoreUpdateTimer < 0) {
                // Compares the truncated integer power level. A new best is stored, saved, posted
                // and shows the highscore text; any other result hides it.
                if((int)curPowerLeveL > StageController.highscore) {
                    StageController.highscore = (int)curPowerLeveL;
                    DataManager.SetHighscore(StageController.highscore);
                    GooglePlayServicesController.PostScore(StageController.highscore); //Google play score posting
                    highscoreText.SetActive(true);
                } else {
                    highscoreText.SetActive(false);
                }
                highscoreUpdateTimer = 1;
            }
        }
    }

    void InitPowerLevel() {
        if(gameObject.tag == "Player") {

            //--Load powerLevelBoost, mastery, and speed from DataManager

            playerPowerLevelBoost = DataManager.GetStat("power level boost");
            playerSpeed = DataManager.GetStat("speed");
            playerMastery = DataManager.GetStat("mastery");

            // playerSpeed and playerMastery are loaded here, but the speed and mastery equations
            // use _speed and _mastery.
            powerLevel = DataManager.PowerLevelCalculator(level, playerPowerLevelBoost);

        } else if (gameObject.tag == "Enemy") {
            // An enemy's boost comes from EnemyStatRandomizer and is scaled by
            // addedPowerLevelMultiplier. An object tagged neither "Player" nor "Enemy" keeps its
            // powerLevel unchanged.
            powerLevel = DataManager.PowerLevelCalculator(level, enemyPowerLevelBoost);
            powerLevel *= addedPowerLevelMultiplier;
        }
    }

    void InitHP() {

        HP_ratio = 1.0f;

        // Starting value only; HPLogic replaces fullHP in the first CalculateStats.
        fullHP = 1000.0f;
        curHP = fullHP * HP_ratio;
    }

    void HPLogic()
    {
        // Max HP is rebuilt each frame from plStabilizer, so it rises and falls with energy and
        // form, and curHP follows through HP_ratio.
        fullHP = plStabilizer * DataManager.HealthStatMultiplier();

        //If fullHP smaller than the multiplier
        if (fullHP <= DataManager.HealthStatMultiplier())
        {
            fullHP = DataManager.HealthStatMultiplier();
        }

        curHP = fullHP * HP_ratio;
    }

    void LevelUp() {
        if(gameObject.tag == "Player") {
            // At most one level per frame. With expToLevelUp 100 and exp 250, one level is gained,
            // exp becomes 150, and the remainder is checked against the larger new threshold on
            // later frames.
            if(exp >= expToLevelUp) {
                level++;
                statPoints += 1;
                exp -= expToLevelUp;
                // The step between thresholds grows each level because addedExpToLevelUpMultiplier
                // itself rises on the following line.
                expToLevelUp = expToLevelUp + DataManager.ExpToLevelUpMultiplier() + addedExpToLevelUpMultiplier;
                addedExpToLevelUpMultiplier += DataManager.AddedLevelMultiplier();

                DataManager.SetStat("Level", level);
                // Each if guards only the single statement after it; the Stat Points, Exp and
                // threshold saves run on every level-up.
                if (!DataManager.JeOznacenGoljufanja())
                    DataManager.SetStat("llvl", level);

                    DataManager.SetStat("Stat Points", statPoints);
                if (!DataManager.JeOznacenGoljufanja())
                    DataManager.SetStat("lsp", statPoints);

                    DataManager.SetStat("Exp", exp);
                    DataManager.SetStat("Exp To Level Up", expToLevelUp);
                    DataManager.SetStat("Added Exp To Level Up Multiplier", addedExpToLevelUpMultiplier);


                InitPowerLevel();

                // This fullHP is based on powerLevel, but HPLogic overwrites it with the
                // plStabilizer-based value on the next frame.
                fullHP = powerLevel * DataManager.HealthStatMultiplier();
                BattleText.TriggerFloatText("Level Up", transform.position + Vector3.up * 2.5f);
                Sfx.PlaySoundEffect("sfx-level-up");
            }
        }
    }

    /// <summary>
    /// Each loop step subtracts a growing amount and adds 1.33. Starting fresh, ExpCalc(3) goes 3→2
    /// (value 3.33), then 2→-1 (value 4.66), and returns 4.66.
    /// </summary>
    float ExpCalc(int level) {
        while(level > 0) {
            level -= toExpIncrease;
            curExpValue += expValueMultiplier;
            toExpIncrease += toExpIntcreseMultiplier;
        }
        return curExpValue;
    }

    void EnemyStatRandomizer() {

        //Add more stat points if its elite (otherwise the stats will be too close to those of the player)
        if(GetComponent<EnemyAI>().isElite) {
            // Random.Range with integers excludes the upper bound, so elites get 1 to 3 extra
            // points.
            int bonusPoints = Random.Range(1, 4);
            statPoints += bonusPoints;
        }


        if(statPoints > DataManager.EnemyLevelCap()) {
            statPoints = DataManager.EnemyLevelCap();
        }

        // The enemy's level is its statPoints capped at EnemyLevelCap; the cap is applied after
        // the elite bonus.
        level = (int)statPoints;

        enemyLevel = (int)statPoints;
        expValue = ExpCalc((int)enemyLevel);
        // Hands the kill exp reward to EnemyAI.
        GetComponent<EnemyAI>().fullExpValue = expValue;

        // Each boost grows by statPoints while level is below EnemyStatCap, and by the cap itself
        // otherwise.
        if(level < DataManager.EnemyStatCap()) {
            powerLevelBoost += statPoints;
            enemyPowerLevelBoost += statPoints;
            _speed += statPoints;
            enemySpeed += statPoints;
            _mastery += statPoints;
            enemyMastery += statPoints;
        } else {
            powerLevelBoost += DataManager.EnemyStatCap();
            enemyPowerLevelBoost += DataManager.EnemyStatCap();
            _speed += DataManager.EnemyStatCap();
            enemySpeed += DataManager.EnemyStatCap();
            _mastery += DataManager.EnemyStatCap();
            enemyMastery += DataManager.EnemyStatCap();
        }

        // Must run after the boosts are set, because the enemy power level is computed from
        // enemyPowerLevelBoost.
        InitPowerLevel();
        InitHP();
    }
}
