using UnityEngine;

/// <summary>
/// Base of the game's managers: the instance makes itself, on an object of its own, when first
/// asked for, and outlives scene changes.
/// </summary>
public class Manager<T> : MonoBehaviour where T : Manager<T>
{
    private static T instance;

    public static T GetInstance()
    {
        if (instance == null)
        {
            instance = new GameObject(typeof(T).Name).AddComponent<T>();
            DontDestroyOnLoad(instance.gameObject);
        }
        return instance;
    }
}
