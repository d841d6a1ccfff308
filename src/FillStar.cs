/*
 * Drives five star images as a progress bar over levels 1 to 100, twenty levels per star, and
 * pulses a star with a sound each time it fills.
 */
using UnityEngine;

using UnityEngine.UI;

using DG.Tweening;

public class FillStar : MonoBehaviour
{

    Image[] images;

    // Use this for initialization
    void Awake()
    {

        images = new Image[5];
        for (int i = 0; i < images.Length; i++)
        {
            // Expects at least five children, each holding the fill Image on its own first child.
            images[i] = transform.GetChild(i).GetChild(0).GetComponent<Image>();
        }
    }




    internal void SetLevel(int level)
    {

        for (int i = 0; i < images.Length; i++)
        {
            // Star i holds the part of level/20 above i, clamped to 0..1. At level 30, star 0 is
            // 1, star 1 is 0.5, and stars 2 onward are 0.
            images[i].fillAmount = Mathf.Clamp((level / 20.0f) - (i * 1.0f), 0.0f, 1.0f);
        }

        // Fires only on exact multiples of 20 from 20 to 100, so (level / 20) - 1 indexes 0..4; at
        // level 40, star 1 pulses. Six yoyo loops of 0.1 s scale it to 2 and back three times,
        // ending at its starting scale.
        if (level % 20 == 0 && level > 0 && level <= 100)
        {
            SoundManager.PlaySound(SoundManager.SOUND_TYPE.star);
          

                images[(level / 20) - 1].transform.DOScale(2, 0.1f).SetLoops(6, LoopType.Yoyo);
          


        }
    }
}
