/*
 * Starts the Facebook SDK once at Awake and reports app activation after a successful init. It
 * also freezes game time while the SDK hides the game.
 */
using UnityEngine;
using Facebook.Unity;

public class FaceBookManager : SingleTon<FaceBookManager>
{
    void Awake()
    {
        // When the SDK is already initialized, Init is skipped and activation is only reported
        // again.
        if(!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if(FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        // A timeScale of 0 stops scaled time, including Invoke delays and physics, until the game
        // is shown again.
        if(!isGameShown)
            Time.timeScale = 0;
        else
            Time.timeScale = 1;
    }
}
