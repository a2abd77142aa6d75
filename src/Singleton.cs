using UnityEngine;

/// <summary>
/// One object of T for the whole game: found in the scene or made on first use, kept across scene
/// loads, and given one Init call.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                T[] found = FindObjectsOfType<T>();
                instance = found.Length > 0 ? found[0] : new GameObject(typeof(T).Name).AddComponent<T>();
                DontDestroyOnLoad(instance.gameObject);
                instance.Init();
            }
            return instance;
        }
    }

    public virtual void Init()
    {
    }
}
