/*
 * A ceiling turret that aims at the target and fires while the target is within activationRange
 * and below it. Otherwise it sweeps around its starting angle. Both modes stay within
 * maxRotationAngle of initialZ and ease toward their goal with Slerp. Shots are spaced by
 * nextFireTime and launched as an impulse along firePoint's right axis.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Turret2D : MonoBehaviour
{
    [Header("Настройки дистанции")]
    public float activationRange = 8f;

    [Header("Параметры стрельбы")]
    public float fireRate = 1f;
    public float bulletForce = 15f;

    [Header("Ограничения (для потолка)")]
    [Range(0, 180)]
    public float maxRotationAngle = 45f;

    [Header("Настройки патрулирования")]
    public float patrolAngleRange = 30f;
    public float patrolSpeed = 2f;

    [Header("Ссылки")]
    public Transform target;
    public GameObject bulletPrefab;
    public Transform firePoint;

    [Header("Звук")]
    public AudioClip shootSound;
    private AudioSource audioSource;

    private float nextFireTime;
    private float initialZ;

    void Start()
    {
        // The rest angle that the aim limits and the patrol sweep are both measured from.
        initialZ = transform.eulerAngles.z;
        audioSource = GetComponent<AudioSource>();

        if (target == null)
        {
            GameObject p = GameObject.FindGameObjectWithTag("Player");
            if (p != null) target = p.transform;
        }
    }

    void Update()
    {
        if (target == null) return;

        float distance = Vector2.Distance(transform.position, target.position);
        // Compares world y strictly, so a target at the turret's height keeps it patrolling.
        bool playerIsBelow = target.position.y < transform.position.y;

        if (distance <= activationRange && playerIsBelow)
        {
            AttackMode();
        }
        else
        {
            PatrolMode();
        }
    }

    void AttackMode()
    {
        Vector2 diff = target.position - transform.position;
        float rawAngle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;

        // DeltaAngle gives the signed shortest difference in -180..180, which handles wrap-around.
        // With initialZ 270 and rawAngle -135, the difference is -45, which clamps within 45 to
        // give an aim of 225.
        float clampedAngle = Mathf.Clamp(Mathf.DeltaAngle(initialZ, rawAngle), -maxRotationAngle, maxRotationAngle);
        Quaternion targetRotation = Quaternion.Euler(0, 0, initialZ + clampedAngle);

        // Each frame covers a deltaTime-scaled fraction of the remaining turn, so the turret eases
        // toward the aim instead of snapping to it.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 5f);

        if (Time.time >= nextFireTime)
        {
            Shoot();
            // Schedules the next shot 1/fireRate seconds ahead. A fireRate of 2 gives one shot
            // every 0.5 seconds.
            nextFireTime = Time.time + 1f / fireRate;
        }
    }

    void PatrolMode()
    {
        // The sweep never goes past the aim limit. With the defaults, the range is min(30, 45) =
        // 30 degrees each way, and at patrolSpeed 2 one full sweep takes about 3.14 seconds.
        float safeRange = Mathf.Min(patrolAngleRange, maxRotationAngle);
        float patrolOffset = Mathf.Sin(Time.time * patrolSpeed) * safeRange;
        Quaternion targetRotation = Quaternion.Euler(0, 0, initialZ + patrolOffset);

        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 2f);
    }

    void Shoot()
    {
        if (bulletPrefab == null || firePoint == null) return;

        GameObject bullet = Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);
        Rigidbody2D rb = bullet.GetComponent<Rigidbody2D>();

        if (rb != null)
        {
            // An impulse sets the bullet's velocity at once to bulletForce divided by its mass,
            // along firePoint.right.
            rb.AddForce(firePoint.right * bulletForce, ForceMode2D.Impulse);
        }

        if (shootSound != null && audioSource != null)
            audioSource.PlayOneShot(shootSound);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, activationRange);

        // The limit rays are drawn only in play mode, because initialZ is set in Start.
        if (Application.isPlaying)
        {
            Vector3 startLimit = Quaternion.Euler(0, 0, initialZ - maxRotationAngle) * Vector3.right;
            Vector3 endLimit = Quaternion.Euler(0, 0, initialZ + maxRotationAngle) * Vector3.right;

            Gizmos.color = Color.green;
            Gizmos.DrawRay(transform.position, startLimit * 3);
            Gizmos.DrawRay(transform.position, endLimit * 3);
        }
    }
}
