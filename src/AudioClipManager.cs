using UnityEngine;

public enum InGameSounds { CoinScore1, CoinScore2, RestBtn }

public enum MenuSounds { BG, Button, RestBtn }

/// <summary>
/// Plays the game's sounds; the clips are set in the scene in the order of their enum.
/// </summary>
public class AudioClipManager : MonoBehaviour
{
    public static AudioClipManager Instance;

    public AudioSource source;

    public AudioClip[] inGameClips;

    public AudioClip[] menuClips;

    private void Awake()
    {
        AudioClipManager.Instance = this;
    }

    public void Play(InGameSounds sound, float volume)
    {
        this.source.PlayOneShot(this.inGameClips[(int)sound], volume);
    }

    public void Play(MenuSounds sound)
    {
        if (sound == MenuSounds.BG)
        {
            // The menu music loops on the music player, which guestClick stops.
            AudioSource music = BGSoundManager.Instance.source;
            music.clip = this.menuClips[(int)sound];
            music.loop = true;
            music.Play();
        }
        else
        {
            this.source.PlayOneShot(this.menuClips[(int)sound], 1f);
        }
    }
}
