/*
 * Lazily supplies one shared component of type T. The first read of Instance searches the loaded
 * scene for a T. If none exists, it creates a new GameObject named after T and adds T to it.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Component
{
    private static T _instance;

    private static readonly object syslock = new object();

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syslock)
                {
                    _instance = FindObjectOfType(typeof (T)) as T;
                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject(typeof(T).Name);
                        _instance = singleton.AddComponent(typeof (T)) as T;
                    }
                }
            }

            return _instance;
        }
    }
}
