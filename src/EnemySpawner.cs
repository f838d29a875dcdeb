using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Respawns one enemy at a time: the timer counts only while nothing is alive, and the end events
/// are expected to call SpawnEnemy.
/// </summary>
public class EnemySpawner : MonoBehaviour
{
    [SerializeField] private EnemyFromSpawner _enemy;
    [SerializeField] private bool _wasSpawn = true;
    [SerializeField] private Transform _spawnPos;
    [SerializeField] private float _spawnTimerMax;
    private float _spawnTimer;
    [SerializeField] private bool _spawnOnStart;
    [SerializeField] UnityEvent EndTimerEvents;


    EnemyFromSpawner _enemyGo;

    public void Begin() //Старт спавна 
    {
        // Fires the end events right away so the first spawn does not wait out a full timer.
        EndTimerEvents.Invoke();
        _spawnOnStart = true;
    }

    public void SpawnEnemy() //Спавн врага 
    {
        _enemyGo = Instantiate(_enemy, _spawnPos.transform.position, Quaternion.identity);
        _wasSpawn = true;
    }
    
    private void FixedUpdate()
    {
        if (!_spawnOnStart)
        {
            return;
        }

        // A spawner starting with _wasSpawn set and no instance counts as having nothing alive.
        if(_wasSpawn && (_enemyGo == null || _enemyGo.IsDead)) //Если у нас стоит, что враг был заспавнен, а сам враг мёрт - чистим его данные и говорим, что ничего не заспаунено
        {
            _enemyGo = null;
            _wasSpawn = false;
        }

        if (_wasSpawn == false && _enemyGo == null) //Если враг можно заспаунить - таймер спавна идёт
        {
            // Counted in fixed steps; with the default 0.02 s step a max of 150 is about 3
            // seconds.
            _spawnTimer++;
        }

        if (_spawnTimer >= _spawnTimerMax) //Если таймер больше назначенного - вызываем ивенты в конце тамера
        {
            _spawnTimer = 0;
            EndTimerEvents.Invoke();
        }
    }
}
