/*
 * Loads one background clip per BGM_TYPE from Resources at Awake, then plays or stops it on the
 * AudioSource attached to the same object.
 */
using UnityEngine;
using System.Collections.Generic;

public class BGMManager : SingleTon<BGMManager>
{
    public enum BGM_TYPE
    {
        bgm = 0,
        /// <summary>
        /// MAX counts the tracks and is not one itself. The load loop stops before it, and PlayBGM
        /// must never receive it.
        /// </summary>
        MAX,
    }

    AudioSource audioSource;
    List<AudioClip> bgmList;
    void Awake()
    {

        audioSource = GetComponent<AudioSource>();

        bgmList = new List<AudioClip>();
        for (BGM_TYPE type = BGM_TYPE.bgm; type < BGM_TYPE.MAX; ++type)
        {
            // Clips are added in enum order, so a clip's list index equals its BGM_TYPE value; for
            // example, bgm (0) loads "BGM/bgm" into slot 0.
            bgmList.Add(Resources.Load<AudioClip>("BGM/" + type.ToString()));
        }
    }

    public void PlayBGM(BGM_TYPE type)
    {
        audioSource.clip = bgmList[(int)type];
        audioSource.Play();
    }

    public void StopBGM()
    {
        audioSource.Stop();
    }
}
