/*
 * Places the camera each frame around the player and the player's current target. LateUpdate
 * builds a default position behind the player. When a target exists, it also builds a follow
 * position framing both fighters and picks one of the two by distance. The two stabilizer methods
 * then clamp the chosen endPos to the StageController borders. The camera lerps toward endPos, and
 * a shake is added when the stronger fighter is powering up. endPos is shared state: LateUpdate
 * must assign it before calling a stabilizer, which overwrites it only when a border is crossed.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform player;

    CharacterActions playerActions;
    CharacterStats playerStats;

    bool initTarget;
    Transform target;

    CharacterActions targetActions;
    CharacterStats targetStats;

    Vector3 defaultPos; //dynamic default position
    Vector3 followPos; //dynamic follow position
    Vector3 endPos; //final pos

    public GameObject targetIndicator;
    public GameObject pointToTarget;
    public GameObject UICamera;

    public float transitionSpeed = 1;
    public float followDistance = 15f;

    void Start()
    {
        // Both indicators are created once from Resources templates, then only moved and toggled
        // in LateUpdate.
        targetIndicator = Instantiate(Resources.Load("UI/Templates/SelectedTargetIndicator")) as GameObject;
        pointToTarget = Instantiate(Resources.Load("UI/Templates/PointToTarget")) as GameObject;
        // Requires an object tagged Player that carries CharacterActions and CharacterStats, since
        // LateUpdate reads both every frame.
        player = GameObject.FindWithTag("Player").transform;

        playerActions = player.GetComponent<CharacterActions>();
        playerStats = player.GetComponent<CharacterStats>();
    }

    void LateUpdate()
    {
        // z is fixed at -6 whatever the player's depth; e.g. a player at (10,2,0) gives (10,3,-6).
        defaultPos = new Vector3(player.position.x, player.position.y + 1f, -6f);

        if (playerActions.target != null)
        {
            target = playerActions.target;
            targetActions = target.GetComponent<CharacterActions>();
            targetStats = target.GetComponent<CharacterStats>();

            // Takes the midpoint of the two fighters, raises it by 1 and pulls it back along the
            // camera's current forward by distance+3, so framing widens as they separate; e.g.
            // distance 8 puts the camera 11 units back from the midpoint.
            followPos = (target.position + player.position) / 2 + (Vector3.up * 1) - transform.forward * (playerActions.TargetDistance() + 3);
            // UICamera must be assigned in the inspector.
            UICamera.SetActive(true);

            if (!StageController.gameOver)
            {
                // Inside followDistance both fighters are framed; beyond it the camera stays on
                // the player and the arrow points toward the target instead.
                if (playerActions.TargetDistance() < followDistance)
                {
                    endPos = followPos;
                    pointToTarget.SetActive(false);
                    CameraFollowPositionSabilizer();
                }
                else
                {
                    endPos = defaultPos;
                    pointToTarget.SetActive(true);
                    CameraDefaultPositionSabilizer();
                }
            }
            else
            {
                // After game over the follow framing is used with no border clamping.
                pointToTarget.SetActive(false);
                endPos = followPos;

            }

            // The arrow sits one local-scale height above the player and faces the target.
            pointToTarget.transform.position = player.position + player.up * player.localScale.y;
            pointToTarget.transform.rotation = Quaternion.LookRotation(playerActions.TargetDirection());

            // The indicator floats one target height above the target and matches its scale.
            targetIndicator.transform.position = target.position + target.up * target.localScale.y;
            targetIndicator.transform.localScale = target.localScale;
            targetIndicator.SetActive(true);

            Debug.DrawLine(transform.position, ((target.position + player.position) / 2));
        }
        else
        {
            target = null;
            targetActions = null;
            targetStats = null;
            targetIndicator.SetActive(false);
            pointToTarget.SetActive(false);
            endPos = defaultPos;
        }

        // Each frame the camera moves a fraction transitionSpeed*deltaTime of the remaining gap;
        // e.g. speed 1 at 60 fps closes about 1.7% per frame, giving an eased approach.
        transform.position = Vector3.Lerp(transform.position, endPos, transitionSpeed * Time.deltaTime);

        if (target != null)
        {
            // The shake follows the fighter with the higher current power level, and a tie uses
            // the player; amplitude scales with that fighter's curEnergyProcent.
            if (targetStats.curPowerLeveL > playerStats.curPowerLeveL)
            {
                if (targetActions.poweringUp)
                {
                    // The shake is added after the lerp, so the next frame's lerp pulls the camera
                    // back toward endPos.
                    transform.localPosition += (Random.insideUnitSphere * (5f * targetStats.curEnergyProcent)) * Time.deltaTime;
                }
            }
            else
            {
                if (playerActions.poweringUp)
                {
                    transform.localPosition += (Random.insideUnitSphere * (5f * playerStats.curEnergyProcent)) * Time.deltaTime;
                }
            }
        }
        else
        {
            if (playerActions.poweringUp)
            {
                transform.localPosition += (Random.insideUnitSphere * (5f * playerStats.curEnergyProcent)) * Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Clamps with margins of 5 at the sides and 3 below the sky, while the floor has none. The
    /// checks form an else-if chain, so each call corrects only the first border crossed.
    /// </summary>
    void CameraDefaultPositionSabilizer()
    {
        float xDiff = 5;
        float yDiff = 3;

        if (defaultPos.x < StageController.borderLeft + xDiff)
        {
            endPos = new Vector3(StageController.borderLeft + xDiff, defaultPos.y, defaultPos.z);
        }
        else if (defaultPos.x > StageController.borderRight - xDiff)
        {
            endPos = new Vector3(StageController.borderRight - xDiff, defaultPos.y, defaultPos.z);
        }
        else if (defaultPos.y > StageController.borderSky - yDiff)
        {
            endPos = new Vector3(defaultPos.x, StageController.borderSky - yDiff, defaultPos.z);
        }
        else if (defaultPos.y < StageController.borderFloor)
        {
            endPos = new Vector3(defaultPos.x, StageController.borderFloor, defaultPos.z);
        }
    }

    //CAMERA FOLLOW POS SABILIZER
    void CameraFollowPositionSabilizer()
    {
        float xDir = 5;

        if (followPos.x < StageController.borderLeft + xDir)
        {
            endPos = new Vector3(StageController.borderLeft + xDir, followPos.y, -xDir - 1);
        }
        else if (followPos.x > StageController.borderRight - xDir)
        {
            endPos = new Vector3(StageController.borderRight - xDir, followPos.y, -xDir - 1);
        }
        else if (followPos.y > StageController.borderSky)
        {
            endPos = new Vector3(followPos.x, StageController.borderSky, followPos.z);
        }
        else if (followPos.y < StageController.borderFloor)
        {
            endPos = new Vector3(followPos.x, StageController.borderFloor, followPos.z);
        }
    }
}
