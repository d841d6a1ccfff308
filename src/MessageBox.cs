/*
 * Shows one modal popup at a time, either an exit confirmation or an end-of-game result, each with
 * an ad banner. The static isEnable flag gates the static Show methods. These reuse the live
 * instance or spawn the prefab, pick a panel and scale it in. Close scales the panel out, and
 * Destroy hides it and clears the flag. The ad link and image are fetched at most once, because
 * inited is static, and the image is shared by both panels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using LitJson;

public class MessageBox : SingleTon < MessageBox >
{
    private const string exitAdUrl = "http://www.zenravan.example/breaker/Exit_AD.asp";
    enum TYPE {Exit , Result };

    /// <summary>
    /// Shared across instances and true while a popup is open, so a second Show call is ignored
    /// until Destroy or ReSet clears it.
    /// </summary>
    static bool isEnable = false;
    /// <summary>
    /// Set before the download starts, so the ad request is made at most once even if Awake runs on
    /// several instances.
    /// </summary>
    static bool inited = false;
    /// <summary>
    /// Records which popup is open; it is read when the scale-in finishes to decide whether the
    /// result-only extras run.
    /// </summary>
    static TYPE type;

    /// <summary>
    /// Link and image address taken from the ad response; both stay null if the request or the
    /// parsing fails.
    /// </summary>
    string adUrl;
    string adImg;

    Image adImage1;
    Image adImage2;

    Transform Panel_ExitBox;
    Transform Panel_ResultBox;

    Transform boxPanel;

    Text textLevel;
    Text textScore;
    Text textRank;

    public delegate void MessageBoxCallBack(int buttonIndex);
    public delegate void MessageBoxCallBackMsg(int buttonIndex, string msg);

    /// <summary>
    /// Keeps the object alive across scene loads and caches both panels' widgets by child path
    /// before starting the ad fetch.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
        Panel_ExitBox = transform.FindChild("Panel_BG").FindChild("Panel_ExitBox");
        Panel_ResultBox = transform.FindChild("Panel_BG").FindChild("Panel_ResultBox");

        adImage1 = Panel_ExitBox.FindChild("Panel_Inbox").FindChild("Image_Banner").GetComponent<Image>();
        adImage2 = Panel_ResultBox.FindChild("Panel_Inbox").FindChild("Image_Banner").GetComponent<Image>();
        textScore = Panel_ResultBox.FindChild("Panel_Inbox").FindChild("Text_Score").GetComponent<Text>();
        
        textLevel = Panel_ResultBox.FindChild("Panel_Inbox").FindChild("Number_Level").FindChild("Text").GetComponent<Text>();
        textRank = Panel_ResultBox.FindChild("Panel_Inbox").FindChild("Number_Rank").FindChild("Text").GetComponent<Text>();
        InitExitAd();
    }

    void InitExitAd()
    {
        if (inited)
        {
            return;
        }

        inited = true;
        StartCoroutine(LoadAdInfo());
    }

    /// <summary>
    /// Downloads the ad description and reads its URL and img fields, then downloads the image and
    /// shows it in both banners.
    /// </summary>
    IEnumerator LoadAdInfo()
    {
        WWW www = new WWW(exitAdUrl);
        yield return www;
        
        GD.Log("www text : " + www.text);
        try
        {
            JsonData json = JsonMapper.ToObject(www.text);
            // An array response is reduced to its first element, so either a single object or a
            // list of them is accepted.
            if (json.IsArray)
            {
                json = JsonMapper.ToObject(json[0].ToJson());
            }

            adUrl = json["URL"].ToString();
            adImg = json["img"].ToString();
        }catch(System.Exception e)
        {
            GD.E_Log(e.Message);
        }

        // With no image address there is nothing to show, so the banners keep their current
        // sprites.
        if (string.IsNullOrEmpty(adImg))
        {
            yield break;
        }

        WWW wwwimg = new WWW(adImg);
        yield return wwwimg;

        // The sprite covers the whole downloaded texture, with its pivot at the bottom-left corner
        // because the vector is zero.
        Sprite spr = Sprite.Create(wwwimg.texture, new Rect(0, 0, wwwimg.texture.width, wwwimg.texture.height), new Vector2());
        adImage1.sprite = spr;
        adImage2.sprite = spr;
    }

    public void OnClickAD()
    {
        print("OnClickAD : " + adUrl);
        System.Uri uri;
        // Only absolute http or https links are opened; a null, relative or other-scheme adUrl is
        // ignored, which is what happens before the ad has loaded.
        if (!System.Uri.TryCreate(adUrl, System.UriKind.Absolute, out uri)
            || (uri.Scheme != System.Uri.UriSchemeHttp && uri.Scheme != System.Uri.UriSchemeHttps))
        {
            return;
        }
        Application.OpenURL(adUrl);
    }

    /// <summary>
    /// Clears the open flag without touching the UI.
    /// </summary>
    internal static void ReSet()
    {
        isEnable = false;
    }

    public  static bool IsEnable
    {
        get
        {
            return isEnable;
        }
    }

    /// <summary>
    /// The popup is marked open before it is shown. An existing MessageBox is reused, otherwise the
    /// prefab is instantiated; Awake of an active prefab runs inside Instantiate, so the panel
    /// fields are set before ShowExitBox.
    /// </summary>
    internal static void ShowExitPopup()
    {
        if(isEnable)
        {
            GD.Log("이미 메세지 박스가 열여 있습니다");
            return;
        }
        isEnable = true;
        type = TYPE.Exit;
        MessageBox msgBox;
        if( MessageBox.haveInstance())
        {
            msgBox = MessageBox.instance;
        }else
        {
            GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Common/MessageBox"));
            msgBox = go.GetComponent<MessageBox>();
        }
        msgBox.ShowExitBox( );
    }

    void ShowExitBox()
    {
        GetComponent<Canvas>().enabled = true;
        Panel_ExitBox.gameObject.SetActive(true);
        Panel_ResultBox.gameObject.SetActive(false);

        // boxPanel records the visible panel, so the animation and Close act on it.
        boxPanel = Panel_ExitBox;
        StartCoroutine(StartAnimation());
    }

    /// <summary>
    /// Uses the same gating and instance lookup as ShowExitPopup, but opens the result panel with
    /// the given numbers.
    /// </summary>
    internal static void ShowResultPopup(int level , int score , int rank)
    {
        if (isEnable)
        {
            GD.Log("이미 메세지 박스가 열여 있습니다");
            return;
        }
        isEnable = true;
        type = TYPE.Result;
        MessageBox msgBox;
        if (MessageBox.haveInstance())
        {
            msgBox = MessageBox.instance;
        }
        else
        {
            GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Common/MessageBox"));
            msgBox = go.GetComponent<MessageBox>();
        }
        msgBox.ShowResultBox(level, score, rank);
    }


    void ShowResultBox(int level, int score, int rank)
    {
        GetComponent<Canvas>().enabled = true;
        Panel_ExitBox.gameObject.SetActive(false);
        Panel_ResultBox.gameObject.SetActive(true);
        
        boxPanel = Panel_ResultBox;
        textLevel.text = level.ToString();
        textScore.text = score.ToString();
        textRank.text = rank.ToString();

        StartCoroutine(StartAnimation());
    }

    /// <summary>
    /// When time is frozen, the panel appears at full size at once, because a DOTween tween on
    /// scaled time would not advance. Otherwise it starts at zero, waits one frame and grows over
    /// 0.3 seconds.
    /// </summary>
    IEnumerator StartAnimation()
    {
        if (Time.timeScale == 0)
        {
            boxPanel.localScale = new Vector3(1, 1, 1);
        }else
        {
            boxPanel.localScale = new Vector3(0, 0, 0);
            yield return null;

            boxPanel.transform.DOScale(1, 0.3f).OnComplete(() =>
            {
                // Only the result popup triggers an ad and the ending sound, and only after the
                // grow animation completes, so a result popup opened while time is frozen skips
                // both.
                if(type == TYPE.Result)
                {
                    ADManager.instance.ShowAD();
                    SoundManager.PlaySound(SoundManager.SOUND_TYPE.ending);
                }
            });

        }
    }

    public void OnClickExit()
    {
        GD.Log("OnClickExit : ");
        Close();
    }

    public void OnClickButtonQuit()
    {
        GD.Log("OnClick : ");
        Close();
        Application.Quit();
    }

    public void OnClickButtonHome()
    {
        GD.Log("OnClick : ");
        SingleTon<GameStateManager>.instance.GoHome();
        Close();
    }

    public void OnClickButtonReplay()
    {
        GD.Log("OnClick : ");
        SingleTon<GameStateManager>.instance.RePlay();
        Close();
    }

    /// <summary>
    /// Mirrors StartAnimation: the popup hides at once when time is frozen, and otherwise shrinks
    /// over 0.2 seconds and hides when done.
    /// </summary>
    void Close()
    {
        if (Time.timeScale == 0)
        {
            Destroy();
        }
        else
        {
            boxPanel.transform.DOScale(0, 0.2f).OnComplete(() =>
            {
                Destroy();
            });
        }
    }

    /// <summary>
    /// Hides the popup instead of destroying the GameObject, so the instance and its loaded ad
    /// sprite stay for the next popup.
    /// </summary>
    public void Destroy()
    {
        isEnable = false;
        boxPanel.gameObject.SetActive(false);
        GetComponent<Canvas>().enabled = false;
    }

    /// <summary>
    /// Closes whichever MessageBox FindObjectOfType returns, with the same animation as Close.
    /// </summary>
    internal static void CloseBox()
    {
        FindObjectOfType<MessageBox>().Close();
    }
}
