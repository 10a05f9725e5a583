/*
 * Exposes an inspector-set animation mode and speed, defaulting speed to 100.
 */
using UnityEngine;

public class AnimationParameters : MonoBehaviour
{
    // Animation mode
    [Tooltip("Animation mode")]
    public ANIM_MODE AnimMode;
    
    // Animation speed
    [Tooltip("Animation speed")]
    public float AnimSpeed = 100;
}
