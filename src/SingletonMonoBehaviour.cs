/*
 * Generic base that gives each component type T a single reachable instance. Instance looks one up
 * in the scene with FindObjectOfType when none is stored and logs an error if none is found. Awake
 * registers the first instance, and any later duplicate removes itself.
 */
using System;
using UnityEngine;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                Type t = typeof(T);

                instance = (T)FindObjectOfType(t);

                if (instance == null)
                {
                    Debug.LogError(t + " をアタッチしているGameObjectはありません");
                }
            }

            return instance;
        }
    }

    protected virtual void Awake()
    {
        // 他のGameObjectにアタッチされているか調べる
        // アタッチされている場合は破棄する。
        CheckInstance();
    }

    protected bool CheckInstance()
    {
        if (instance == null)
        {
            instance = this as T;
            return true;
        }
        else if (Instance == this)
        {
            return true;
        }

        // Only this component is destroyed; its GameObject stays.
        Destroy(this);
        return false;
    }
}
