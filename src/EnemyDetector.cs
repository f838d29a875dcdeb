using UnityEngine;

public class EnemyDetector : MonoBehaviour
{
    [SerializeField] private Transform RayPos; //Точка выстрела луча
    [SerializeField] private EnemyBasik MainScr;
    [SerializeField] private bool See; //Увидел или не увидел игрока
    [SerializeField] private bool AttackEnter; //Зашёл ли игрок в зону
    [SerializeField] private bool AttackExit; //Вышел ли игрок из зоны
    [SerializeField] private LayerMask SeeLayers;
    [SerializeField] private LayerMask SeeLayersEnemy;
    public GameObject TargetGo;

        
    /// <summary>
    /// Any player touching the zone becomes the target for every zone of this enemy before the
    /// checks below run.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision) //Когда игрок находится в зоне
    {
        //Если в зону зашёл игрок, присваиваем его новым таргетом всем зонам дектирования и стрельбы
        if (collision.tag == "Player")
        {
            MainScr.ChangeTarget(collision.gameObject); //Меняем цель
        }

        //Если цели нет, метод не будет выполняться
        if (TargetGo == null)
        {
            return;
        }

        if (collision.gameObject == TargetGo.gameObject) //Проверка если объект, зашедший в зону - есть его таргет
        {
            // Aggro and shooting range need both the zone role flag and a clear line of sight.
            if (See && CanSeePlayer()) //Если предмет в зону всмотра + он может там появились
            {
                MainScr.StartAgred(); //Агрим врага
            }
            if (AttackEnter && CanSeePlayer()) //Если предмет в зону начала аттаки + он может там появился
            {
                MainScr.ShotDistance = true;
            }
        }
    }


    private void OnTriggerExit2D(Collider2D collision) //Игрок вышел из зоны
    {
        //Если цели нет, метод не будет выполняться
        if (TargetGo == null)
        {
            return;
        }

        // Zones flagged for seeing drop aggro on exit; zones flagged for attack exit drop shooting
        // range, so entry and exit can be separate zones.
        if (collision.gameObject == TargetGo.gameObject) //Проверка если объект, зашедший в зону - есть его таргет
        {
            //Выводим враг из состояния зарда
            if (See)
            {
                MainScr.Agred = false;
            }
            if (AttackExit)
            {
                MainScr.ShotDistance = false;
            }
        }
    }

    /// <summary>
    /// The player is tested against SeeLayers, any other target against SeeLayersEnemy; the hit
    /// counts only if the first collider on the line is the target itself.
    /// </summary>
    private bool CanSeePlayer()
    {
        if (TargetGo.gameObject.tag == "Player" && TargetGo.gameObject.active == true && TargetGo != null) //Если таргет - игрок, и мы можем его найти
        {
            RaycastHit2D hit = Physics2D.Linecast(RayPos.transform.position, TargetGo.transform.position, SeeLayers); //лучик
            if (hit.collider != null && hit.collider.gameObject == TargetGo.gameObject)
            {
                return true;
            }
            return false;
        }

        else //Если таргет - враг
        {
            RaycastHit2D hit = Physics2D.Linecast(RayPos.transform.position, TargetGo.transform.position, SeeLayersEnemy); //лучик
            if (hit.collider != null && hit.collider.gameObject == TargetGo.gameObject)
            {
                return true;
            }
        }
        return false;
    }

}
