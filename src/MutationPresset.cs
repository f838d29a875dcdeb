/*
 * One player mutation's animator, local scale, and size and offset for body box, feet box and
 * capsule colliders; PlayerMutation.SetSize copies every field onto the player.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Mutation", menuName = "Mutation/Mutation Presset")]
public class MutationPresset : ScriptableObject
{
    public RuntimeAnimatorController Anim;
    [Header("MAIN")]
    public Vector3 Size;
    public Vector2 OffsetCollider;
    public Vector2 SizeCollider;
    [Header("FEET")]
    public Vector2 OffsetFeet;
    public Vector2 SizeFeet;
    [Header("CAPSULE")]
    public Vector2 OffsetCapsule;
    public Vector2 SizeCapsule;
}
