/*
 * Plays the button sound when an interactable Button is clicked, and forwards the click by method
 * name to another object.
 */
using UnityEngine;

using UnityEngine.EventSystems;	

using UnityEngine.UI;

public class OnClickSound : MonoBehaviour, IPointerClickHandler {	


	public GameObject OnClickTarget;
	public string OnClickCallBack = string.Empty;
	
	public void OnPointerClick (PointerEventData eventData) {
		if(this.GetComponent<Button> () != null && this.GetComponent<Button> ().interactable == true)			
		{
			SoundManager.PlaySound(SoundManager.SOUND_TYPE.button);
		}
		
		// SendMessage calls the method named by OnClickCallBack on every component of the target.
		if(OnClickTarget != null)
			OnClickTarget.SendMessage(OnClickCallBack);
	}
}
