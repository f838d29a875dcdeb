/*
 * Spawns a barrel at _spawnPos when CanSpawn is set, links the barrel back so its death reopens
 * CanSpawn, and then clears the flag. CanSpawn starts false.
 */
using UnityEngine;

public class BarrelSpawner : MonoBehaviour
{
    [SerializeField] Barrel _barrel;
    [SerializeField] Transform _spawnPos;

    [HideInInspector]public bool CanSpawn; 

    public void SpawnBarrel()
    {
        if (!CanSpawn)
        {
            return;
        }

        Barrel barrel = Instantiate(_barrel, _spawnPos.transform.position, Quaternion.identity);
        barrel.Spawner = this;
        CanSpawn = false;
    }
}
