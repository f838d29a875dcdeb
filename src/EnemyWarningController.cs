using UnityEngine;

public class EnemyWarningController : MonoBehaviour
{
    [SerializeField] private EnemyBasik _enemy; //Сылка на врага
    [SerializeField] private GameObject _warning; //Ссылка на попап плашку о предупреждении


    private void Update()
    {
        // Hides the warning whenever the enemy script is disabled, for example while frozen or
        // dead.
        if(_enemy.enabled == true) //Если у врага включены скрипты, проверяем нужно ли его предупреждать
        {
            _enemy.SetWarningActive();
            _warning.gameObject.SetActive(_enemy.WarningActive);
        }
        else //Выключаем предупреждение, если скрипты у врага отключены
        {
            _warning.gameObject.SetActive(false);
        }
    }
}
