using UnityEngine;

/// <summary>
/// One live component of type T. Instance gives the one in the scene, or creates a GameObject named
/// after T with that component and runs Init once on it, after the instance is set.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    _instance.Init();
                }
            }
            return _instance;
        }
    }

    protected virtual void Init()
    {
    }
}
