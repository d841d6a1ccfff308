/*
 * Plays a random clip of the requested type as a one-shot sound at the BGMManager's position.
 * Clips are loaded once from Resources/Sound into static lists shared by all instances and sorted
 * into types by name. PlaySound calls init itself, so it works before any SoundManager has awoken.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {

    /// <summary>
    /// Sound List
    /// </summary>
    public enum SOUND_TYPE
    {
        ball,
        block,
        button,
        gift,
        star,
        ending,
        MAX
    }

    AudioSource audioSource;
	static List<List<AudioClip>> audioList;

    static int ballSoundCount;
	// Use this for initialization
	static bool isInited = false;
	void Awake () {
		audioSource = GetComponent<AudioSource> ();
        init();
    }

	static void init(){
		// Later calls return here, so Resources are loaded only once.
		if (isInited)
			return;

        audioList = new List<List<AudioClip>>();
		
		for(SOUND_TYPE type = SOUND_TYPE.ball ; type < SOUND_TYPE.MAX ;++type){
			List<AudioClip> clip = new List<AudioClip>();	
			audioList.Add(clip);

		}
		
		AudioClip[] loadedSounds = Resources.LoadAll<AudioClip> ("Sound");
		foreach (AudioClip clip in loadedSounds) {

			// A clip joins the first type, in enum order, whose name appears in the clip's name. A
			// clip whose name contains both ball and block goes to ball only, and clips that match
			// no type are dropped.
			for(SOUND_TYPE type = SOUND_TYPE.ball ; type < SOUND_TYPE.MAX ;++type){
				if(clip.name.Contains(type.ToString())){
					audioList[(int)type].Add(clip);
					break;
				}
			}	
		}
		isInited = true;

	}
	
	public static void PlaySound(SOUND_TYPE type)
    {
        init();
        if (type == SOUND_TYPE.ball)
            ballSoundCount++;

        List<AudioClip> list = audioList[(int)type];
		
		// Picks uniformly among the type's clips. Each type needs at least one clip in
		// Resources/Sound.
		AudioClip _clip = list[Random.Range(0,list.Count)];
		// PlayClipAtPoint plays the clip on a temporary source, so sounds can overlap.
		AudioSource.PlayClipAtPoint(_clip,  SingleTon<BGMManager>.instance.transform.position);

    }
}
