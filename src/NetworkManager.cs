/*
 * Posts the player's score to the score server as a form and hands the parsed JSON reply to a
 * callback. PostGameScore fills the form through SetGameScore, sends it with WWW and waits in a
 * coroutine, so the callback runs on a later frame. The object survives scene loads, so a post in
 * flight keeps running.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using LitJson;

public class NetworkManager : SingleTon<NetworkManager>
{
    public NetworkManager()
    {

    }
    public delegate void NetworkCallBack(JsonData returnData);

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }

    IEnumerator PostCorutine(WWW www, NetworkCallBack callback)
    {

        // Yields until the request finishes, whether it succeeds or fails. A failed request can
        // leave text that does not parse.
        yield return www;

        GD.Log("www text : " + www.text);

        JsonData json = null;
        try
        {
            json = JsonMapper.ToObject(www.text);
            // The callback runs inside the try, so its exceptions are caught too. Because json is
            // already set by then, the callback is not called a second time with null.
            callback(json);
        }
        catch (Exception e)
        {
            GD.E_Log(e.ToString());
            if (json == null)
                callback(null);
        }
        // Runs after the callback in every case, because every exception above is caught.
        www.Dispose();
    }

    void AddField(WWWForm form, string fieldName, string value)
    {
        GD.Log("AddField " + fieldName + " : " + value);
        form.AddField(fieldName, value);
    }

    void AddField(WWWForm form, string fieldName, int value)
    {
        GD.Log("AddField " + fieldName + " : " + value);
        form.AddField(fieldName, value);
    }

    internal void PostGameScore(int score, long gamekey, NetworkCallBack callback)
    {
        GD.Log("PostLogin");
        WWWForm form = new WWWForm();


        SetGameScore(form, score, gamekey);
        WWW www = new WWW(GD.cPost, form);

        StartCoroutine(PostCorutine(www, callback));
    }

    void SetGameScore(WWWForm form, int score, long gamekey)
    {

        string ptxname = "t001";
        AddField(form, "ptx", ptxname);
        // Added without the logging helper, so the hash never appears in the debug log.
        form.AddField("secure_key", GD.GetSecureKey());
        AddField(form, "android_id", GD.GetAndroidID());
        AddField(form, "gamescore", score);
        AddField(form, "gamekey", gamekey.ToString());
        AddField(form, "Ucountry", SingleTon<AndroidManager>.instance.GetCountryCode());
    }
}
