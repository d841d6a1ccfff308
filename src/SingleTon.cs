/*
 * Generic base that gives each MonoBehaviour subclass one lazily found static instance, kept
 * separately for every T. When the cached reference is null, both instance and haveInstance search
 * the scene with FindObjectOfType and cache any hit for later calls.
 */
using UnityEngine;
using System;

public abstract class SingleTon <T> : MonoBehaviour where T : MonoBehaviour
{
    protected SingleTon() { }

    private static T _instance = null;

    /// <summary>
    /// Logs an error and returns null when no object of type T exists; an exception from the search
    /// also returns null, without caching anything.
    /// </summary>
    public static T instance
    {
        get
        {
            if (SingleTon<T>._instance == null)
            {
                try
                {
                    SingleTon<T>._instance = FindObjectOfType<T>();
                }
                catch (Exception)
                {
                    return null;
                }

                if (SingleTon<T>._instance == null)
                {
                    Debug.LogError("싱글톤 에러 인스턴스가 존재하지 않음");
                }
            }
            return SingleTon<T>._instance;
        }
    }

    /// <summary>
    /// Same lookup as instance but without logging, so callers can test for an object before
    /// deciding to create one.
    /// </summary>
    public static bool haveInstance()
    {
        if (SingleTon<T>._instance == null)
        {
            try
            {
                SingleTon<T>._instance = FindObjectOfType<T>();
            }
            catch (Exception)
            {
                return false;
            }
        }
        
        return SingleTon<T>._instance != null;
    }
}
