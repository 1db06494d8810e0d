using UnityEngine;

/// <summary>
/// One live instance of T: the cached one, else the one in the scene, else a new one on its own
/// GameObject. A destroyed instance compares equal to null, so after a scene load the new scene's
/// object is found.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }
            if (_instance == null)
            {
                _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return _instance;
        }
    }
}
