/*
 * Two callback signatures: one with no arguments for initialization, and one told whether Unity is
 * shown.
 */
namespace Facebook.Unity
{
    using UnityEngine;

    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);
}
