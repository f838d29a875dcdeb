/*
 * Shows Health.HitPoints on an array of icon objects, refreshed only when ChangeHealthValue is
 * called.
 */
using UnityEngine;

public class HealthUI : MonoBehaviour
{
    [SerializeField]
    private Health _playerHealth;

    [SerializeField]
    private GameObject[] HP = new GameObject[5];

    public void ChangeHealthValue()
    {
        for (int i = 1; i <= HP.Length; i++)
        {
            // With HitPoints 3 and five icons, HP[0] to HP[2] stay on and HP[3], HP[4] are hidden.
            if (i > _playerHealth.HitPoints)
            {
                HP[i - 1].gameObject.SetActive(false);
            }
            else
            {
                HP[i - 1].gameObject.SetActive(true);
            }
        }
    }

    void Start()
    {
        _playerHealth = GameObject.Find("Player").GetComponent<Health>();
    }
}
