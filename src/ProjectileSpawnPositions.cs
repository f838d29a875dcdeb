/*
 * Exposes the world positions and rotations of four assigned spawn-point transforms; each read
 * fetches the transform's current values, so the points follow the transforms as they move.
 */
using UnityEngine;

public class ProjectileSpawnPositions : MonoBehaviour
{
    /// <summary>
    /// Converting to Vector2 drops the z coordinate.
    /// </summary>
    public Vector2 TopRightPos => _topRightPos.transform.position;
    public Vector2 DownRightPos => _downRightPos.transform.position;
    public Vector2 TopLeftPos => _topLeftPos.transform.position;
    public Vector2 DownLeftPos => _downLeftPos.transform.position;

    public Quaternion TopRightRot => _topRightPos.transform.rotation;
    public Quaternion DownRightRot => _downRightPos.transform.rotation;
    public Quaternion TopLeftRot => _topLeftPos.transform.rotation;
    public Quaternion DownLeftRot => _downLeftPos.transform.rotation;

    [SerializeField] private Transform _topRightPos;
    [SerializeField] private Transform _downRightPos;
    [SerializeField] private Transform _topLeftPos;
    [SerializeField] private Transform _downLeftPos;
}
