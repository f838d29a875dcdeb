using UnityEngine;

public class EnemyWarning : MonoBehaviour
{
    [SerializeField] private EnemyBasik _enemyMain; //Ссылка на скрипт врага

    /// <summary>
    /// Expected to be called from the warning animation; it releases the enemy to attack.
    /// </summary>
    public void StartAttakc()
    {
        _enemyMain.Wait = false;
    }
}
