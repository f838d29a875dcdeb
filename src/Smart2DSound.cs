/*
 * Sets this AudioSource's volume each frame from the distance to the player, lowers it further
 * when the player is more than a floor away vertically, and eases toward that target.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Smart2DSound : MonoBehaviour
{
    [Header("Настройки дистанции")]
    public Transform player;
    public float maxDistance = 10f;       
    public float minDistance = 2f;        

    [Header("Настройки этажей (Y-axis)")]
    public float floorHeightCutoff = 3.5f; 
    [Range(0f, 1f)] 
    public float wallMuffleAmount = 0.2f;   

    private AudioSource audioSource;
    /// <summary>
    /// The volume set in the Inspector, used as the maximum.
    /// </summary>
    private float baseVolume;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        baseVolume = audioSource.volume;

        if (player == null)
        {
            GameObject p = GameObject.FindGameObjectWithTag("Player");
            if (p != null) player = p.transform;
        }

        UpdateVolume(true);
    }

    void Update()
    {
        UpdateVolume(false);
    }

    void UpdateVolume(bool instant)
    {
        if (player == null || audioSource == null) return;

        // Vector2.Distance uses only x and y, so depth is ignored.
        float dist = Vector2.Distance(transform.position, player.position);

        float heightDiff = Mathf.Abs(transform.position.y - player.position.y);

        // Full volume up to minDistance, silent from maxDistance, linear in between: with 2 and
        // 10, a distance of 6 gives 1 - 4 / 8 = 0.5.
        float distMultiplier = Mathf.Clamp01(1f - (dist - minDistance) / (maxDistance - minDistance));

        float layerMultiplier = (heightDiff > floorHeightCutoff) ? wallMuffleAmount : 1f;

        float targetVolume = baseVolume * distMultiplier * layerMultiplier;

        // Awake applies the target at once; later frames close a share of Time.deltaTime * 5 of
        // the gap per frame.
        if (instant) audioSource.volume = targetVolume;
        else audioSource.volume = Mathf.Lerp(audioSource.volume, targetVolume, Time.deltaTime * 5f);
    }
}
