/*
 * Passes a hit's damage on to MainBoss as a negative health change.
 */
using UnityEngine;

public class BossHitBox : MonoBehaviour
{
    public Boss MainBoss;

    public void GetDamage(int damage, bool needWait = true)
    {
        MainBoss.ChangeHealth(-damage, needWait);
    } 
}
