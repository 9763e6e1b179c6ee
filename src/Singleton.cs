using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One instance per type. A duplicate made by a scene reload removes itself; an instance marked
/// IsPersistent survives reloads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    private static T s_Instance;

    public bool IsPersistent;

    public static T Instance
    {
        get { return s_Instance; }
    }

    public virtual void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = (T)this;

            if (IsPersistent)
            {
                DontDestroyOnLoad(gameObject);
            }
        }
        else if (s_Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public virtual void OnEnable()
    {
        if (s_Instance == this)
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
    }

    public virtual void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    public virtual void OnSceneLoaded(Scene i_Scene, LoadSceneMode i_LoadSceneMode)
    {
    }
}
