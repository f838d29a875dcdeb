/*
 * Plays a boss death sequence. While the Boss on this object is alive nothing happens. After that
 * it spawns _explosion at random points within _distX by _distY of the boss, one every _maxTimer
 * physics steps. After _maxExp explosions it fires _onEndEvents and resets its counters, so the
 * sequence repeats for as long as the object remains.
 */
using UnityEngine;
using UnityEngine.Events;

public class BossExplosion : MonoBehaviour
{
    [SerializeField] private GameObject _explosion;

    [Header("EXP SETTINGS")]
    [SerializeField] private int _maxExp;
    [SerializeField] private float _maxTimer;

    [Header("DIST SETTINGS")]
    [SerializeField] private float _distX;
    [SerializeField] private float _distY;

    [Header("EVENTS")]
    [SerializeField] private UnityEvent _onExpEvents;
    [SerializeField] private UnityEvent _onEndEvents;
    private Boss _boss;

    float _activeTimer;
    int _expValue;
    void SpawnExp()
    {
        float PosX = Random.Range(transform.position.x - _distX, transform.position.x + _distX);
        float PosY = Random.Range(transform.position.y - _distY, transform.position.y + _distY);

        Vector3 position = new Vector3(PosX, PosY, 0);

        Instantiate(_explosion, position, Quaternion.identity);
        _onExpEvents.Invoke();
    }

    private void Start()
    {
        _boss = GetComponent<Boss>();
    }

    private void FixedUpdate()
    {
        if (_boss.Alive) { return; }

        _activeTimer++;
        if (_activeTimer >= _maxTimer)
        {
            SpawnExp();
            _expValue++;
            _activeTimer = 0;
        }
        // With _maxTimer 10 and _maxExp 5, the fifth explosion spawns on step 50 and the end
        // events fire in that same step.
        if (_expValue >= _maxExp)
        {
            _expValue = 0;
            _activeTimer = 0;
            _onEndEvents.Invoke();
        }
        
    }
}
