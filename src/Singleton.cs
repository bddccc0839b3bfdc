using UnityEngine;

/// <summary>
/// Base of the scene's manager components. Instance is null until an instance's Awake runs;
/// a later instance replaces the earlier one.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = this as T;
    }
}
