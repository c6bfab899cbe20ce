using UnityEngine;

public class SoundController : MonoBehaviour
{
    public static SoundController Instance { get; set; }

    [SerializeField]
    private AudioSource efxSource;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Plays the clip once, only while sound is on.
    /// </summary>
    public void PlaySingle(AudioClip clip)
    {
        if (GlobalManager.IsSoundOn)
        {
            efxSource.clip = clip;
            efxSource.Play();
        }
    }
}
