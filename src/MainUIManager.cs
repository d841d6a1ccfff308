/*
 * Runs the main menu screen. Awake caches the canvas and the rank label. The click handlers start
 * a game at the entered level, open external pages, or hand off to the ad, share and games-service
 * singletons. Show brings the menu back with music and a fresh rank request.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIManager : SingleTon<MainUIManager>
{
    Canvas canvas;
    public InputField input;
    public Text textRank;

    void Awake()
    {
        canvas = gameObject.GetComponent<Canvas>();
        // This overwrites any textRank assigned in the Inspector with the label found at this
        // child path.
        textRank = transform.FindChild("Panel").FindChild("Panel_LineMenu").FindChild("Panel_Rank").FindChild("Text").GetComponent<Text>();
    }

    /// <summary>
    /// Empty, non-numeric or non-positive input starts level 1. Values above 999 are capped, so
    /// 1500 starts level 999.
    /// </summary>
    public void OnClickGameStart()
    {
        int level;
        // TryParse leaves level at 0 when parsing fails, and the clamp below lifts that to 1.
        int.TryParse(input.text, out level);
        SingleTon<GameStateManager>.instance.GameLevel = Mathf.Clamp(level, 1, 999);
        canvas.enabled = false;
        BGMManager.instance.StopBGM();
        SingleTon<GameStateManager>.instance.SetState(GameStateManager.G_State.GameStart);
    }

    public void OnClickTV()
    {
        ADManager.instance.ShowAD();
    }

    public void OnClickGift()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
    }

    //★★★★★
    public void OnClickStar()
    {

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.cytalia.breaker");
    }


    public void OnClickFacebook()
    {
        Application.OpenURL("https://www.facebook.com/Ralsano/");
    }

    public void OnClickShare()
    {
        AndroidManager.instance.CallAndroidShare();
    }

    public void OnClickAchi()
    {
        GPSManager.instance.ShowAchi();
    }

    /// <summary>
    /// Undoes what starting a game did: it shows the canvas and restarts the background music, then
    /// asks for the rank again.
    /// </summary>
    internal void Show()
    {
        canvas.enabled = true;
        BGMManager.instance.PlayBGM(BGMManager.BGM_TYPE.bgm);

        GPSManager.instance.LoadRank();
    }

    public void ShowLeaderBoard()
    {
        GPSManager.instance.ShowLeaderBoard();
    }

    /// <summary>
    /// Writes the rank after a fixed label, so 42 shows as "Rank :42".
    /// </summary>
    internal void SetRank(int rank)
    {
        textRank.text = "Rank :" + rank.ToString();
    }
}
