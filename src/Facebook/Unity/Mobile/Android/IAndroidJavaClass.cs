/*
 * Wraps static calls on a Java class, with and without a typed return value.
 */
namespace Facebook.Unity.Mobile.Android
{
    using UnityEngine;

    interface IAndroidJavaClass
    {
        T CallStatic<T>(string methodName);

        void CallStatic(string methodName, params object[] args);
    }
}
