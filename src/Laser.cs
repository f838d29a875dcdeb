/*
 * Draws a laser through the points each frame. A linecast from the first point toward pos3 stops
 * at the first collider, moves the second point there, and damages that collider if it has Health,
 * for every frame it stays hit.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{
    [SerializeField] Transform[] points = new Transform[3];
    [SerializeField] int _damage;
    [SerializeField] Transform pos3;
    LineRenderer lr;

    GameObject PlayerGo;
    Health _playerHealth;
    public void SetUpLine()
    {
        lr.positionCount = points.Length;
        points = points;
    }

    void Start()
    {
        lr = GetComponent<LineRenderer>();

        SetUpLine();

        PlayerGo = GameObject.Find("Player");
        _playerHealth = PlayerGo.GetComponent<Health>();
    }

    private void Update()
    {
        Ray2D_();
        SetUpPoints();
    }
    void SetUpPoints()
    {
        for (int i = 0; i < points.Length; i++)
        {
            lr.SetPosition(i, points[i].position);
        }
    }
    void Ray2D_()
    {
        RaycastHit2D col = Physics2D.Linecast(points[0].transform.position, pos3.transform.position);
        // With no hit, the beam's second point sits on pos3.
        points[1].transform.position = col.collider != null ? (Vector3)col.point : pos3.position;

        if (col.collider != null && col.collider.GetComponent<Health>())
        {
            col.collider.GetComponent<Health>().ApplyDamage(_damage);
        }
    }
}
