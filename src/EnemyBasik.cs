/*
 * Shared state and helpers for enemies that derive from this class: flags for aggro, shot
 * distance, waiting and the warning popup, plus a current target that is pushed into every
 * detection zone and the fire zone. Subclasses call PlayerInit to find the object named Player,
 * and they turn toward targets or patrol points by rotating around the Y axis. SetWarningActive
 * combines these flags into WarningActive.
 */
using UnityEngine;

public class EnemyBasik : LifeCreature
{
    public EnemyDetector[] DetectionZones = new EnemyDetector[3];
    public float SeeDistance;
    public float PatrolSpeed;
    public bool NeedWait = false;
    public ShootZone FireZone;
    [HideInInspector] public bool Agred = false;
    [HideInInspector] public bool ShotDistance = false;
    [HideInInspector] public bool Wait = false;
    public GameObject TargetGo;
    [HideInInspector] public PlayerController PlayerScr;
    [HideInInspector] public bool WarningActive = false;


    public void StartAgred()
    {
        Agred = true;
    }

    /// <summary>
    /// Each DetectionZones element is written in turn, so every slot must be assigned; FireZone may
    /// be left empty.
    /// </summary>
    public void ChangeTarget(GameObject newTarget) //Изменяем таргет для всех зон обнаружения
    {
        TargetGo = newTarget;
        if (FireZone != null)
            FireZone.TargetGo = newTarget;
        for(int i = 0; i < DetectionZones.Length; i++)
        {
            DetectionZones[i].TargetGo = newTarget;
        }
    }

    /// <summary>
    /// Clears WarningActive once neither aggro nor shot distance holds, and sets it only while a
    /// waiting enemy has one of them; in any other case the previous value stays.
    /// </summary>
    public void SetWarningActive()
    {
        if (Agred == false && ShotDistance == false)
        {
            WarningActive = false;
        }
        if(NeedWait && Wait)
        {
            if (Agred || ShotDistance)
            {
                WarningActive = true;
            }
        }
    }


    public void PlayerInit()
    {
        TargetGo = GameObject.Find("Player");
        if (TargetGo != null)
            PlayerScr = TargetGo.GetComponent<PlayerController>();
    }

    /// <summary>
    /// Facing the target means a Y rotation of 180 degrees when it is to the right and 0 when it is
    /// to the left; an equal X leaves the rotation unchanged.
    /// </summary>
    public void LookAtPlayer()
    {
        if (TargetGo.transform.position.x > transform.position.x)
        {
            transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        }
        if (TargetGo.transform.position.x < transform.position.x)
        {
            transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        }
    }
    public void LookAtPoint(Transform point)
    {
        if (point.transform.position.x > transform.position.x)
        {
            transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        }
        if (point.transform.position.x < transform.position.x)
        {
            transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        }
    }
}
