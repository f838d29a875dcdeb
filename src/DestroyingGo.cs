/*
 * Replaces this object with a KuskiGo instance at Pos4Kuski, keeping this object's rotation.
 */
using UnityEngine;

public class DestroyingGo : MonoBehaviour
{
    [SerializeField] private GameObject KuskiGo;
    [SerializeField] private Transform Pos4Kuski;

    public void DestroyGo()
    {
       Instantiate(KuskiGo, Pos4Kuski.transform.position,transform.rotation);
       Destroy(gameObject);
    }
}
