/*
 * A projectile that flies along its right direction at _speed from Start. It passes through layer
 * 9 and the Player object, is destroyed by other solid colliders, and freezes any FreezGo it hits.
 */
using UnityEngine;

public class Pautina : MonoBehaviour
{
    [SerializeField] float _speed;

    Rigidbody2D rb;

    public virtual void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.linearVelocity = transform.right * _speed;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.isTrigger)
        {
            if (collision.gameObject.layer == 9)
                return;
            if (collision.gameObject.name == "Player")
                return;

            Destroy(gameObject);
        }

        if (collision.GetComponent<FreezGo>())
        {
            collision.GetComponent<FreezGo>().StartFreez();
            gameObject.SetActive(false);
        }
    }
}
