/*
 * Latches IsDead the first time the linked enemy behaviour is found disabled, and never clears it.
 */
using UnityEngine;

public class EnemyFromSpawner : MonoBehaviour
{
    [SerializeField] private EnemyBasik _enemy;

    public bool IsDead;

    private void Update()
    {
        if(!_enemy.enabled && !IsDead)
        {
            IsDead = true;
        }
    }
}
