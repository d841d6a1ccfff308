// Stand-in for the Facebook SDK: Init makes it initialised and calls back; no account is reached.
using System;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp() { Console.WriteLine("[facebook] activate"); }
    }

    public class AccessToken { }

    public interface IFacebookCallbackHandler { }
}
