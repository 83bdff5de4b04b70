/*
 * Animates one coin from a random spot near its parent's origin to just beside the coin counter
 * image, shrinking it to half size over the same random 0.5 to 1 second. It then plays one of two
 * coin sounds and destroys itself. Awake places and sizes the coin before Start queues the two
 * tweens. Only the scale tween names destroyCoin as its completion callback, so the move and scale
 * tweens must share timeValue to end together.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class coinsAnim : MonoBehaviour
{
    private float timeValue;

    private void Awake()
    {
        base.transform.localScale = Vector3.one;
        // The integer overload of Random.Range excludes its maximum, so each offset falls between
        // -80 and 79.
        float x = UnityEngine.Random.Range(-80, 80);
        float y = UnityEngine.Random.Range(-80, 80);
        base.transform.localPosition = new Vector3(x, y, 0f);
    }

    private void Start()
    {
        this.timeValue = UnityEngine.Random.Range(0.5f, 1f);
        iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
        {
            "position",
            gamePlayHandler.Instance.coinImg.transform.localPosition + new Vector3(25f, -20f, 0f),
            "time",
            this.timeValue,
            "islocal",
            true,
            "easetype",
            iTween.EaseType.easeInBack
        }));
        iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
        {
            "scale",
            new Vector3(0.5f, 0.5f, 0.5f),
            "time",
            this.timeValue,
            "islocal",
            true,
            "easetype",
            iTween.EaseType.easeInBack,
            "OnComplete",
            "destroyCoin"
        }));
    }

    private void playCoinSound()
    {
    }

    private void destroyCoin()
    {
        // The integer overload excludes the maximum, so num is 0 or 1 and each coin sound has an
        // even chance.
        int num = UnityEngine.Random.Range(0, 2);
        if (num == 0)
        {
            AudioClipManager.Instance.Play(InGameSounds.CoinScore1, 1f);
        }
        else
        {
            AudioClipManager.Instance.Play(InGameSounds.CoinScore2, 1f);
        }
        UnityEngine.Object.Destroy(base.gameObject);
    }

    private void Update()
    {
    }
}
