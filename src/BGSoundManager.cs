/*
 * Publishes itself in Awake so AudioClipManager can loop menu music on its source; StopPlaying
 * stops that source.
 */
using UnityEngine;

/// <summary>
/// The menu's music player.
/// </summary>
public class BGSoundManager : MonoBehaviour
{
    public static BGSoundManager Instance;

    public AudioSource source;

    private void Awake()
    {
        BGSoundManager.Instance = this;
    }

    public void StopPlaying()
    {
        this.source.Stop();
    }
}
