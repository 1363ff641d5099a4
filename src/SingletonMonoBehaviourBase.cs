/*
 * Generic singleton base: the first instance of T to run Awake becomes Instance and survives scene
 * loads, and any later instance destroys its own GameObject.
 */
using UnityEngine;

public class SingletonMonoBehaviourBase<T> : MonoBehaviour where T : SingletonMonoBehaviourBase<T>
{
    private static T mInstance;

    public static T Instance
    {
        get { return mInstance; }
        private set { mInstance = value; }
    }

    protected void Awake()
    {
        if (Instance == null)
        {
            Instance = (T)this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
