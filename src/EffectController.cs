/*
 * Singleton set in Awake that exposes two laser audio clips as public fields.
 */
using UnityEngine;

public class EffectController : MonoBehaviour
{
    public static EffectController Instance { get; set; }

    private void Awake()
    {
        Instance = this;
    }

    public AudioClip SfxLaserLoop;
    public AudioClip SfxLaserStart;
}
