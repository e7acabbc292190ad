// Stand-in for the WJ platform SDK's WJApplication: the SDK's application object, a MonoBehaviour
// whose instance events tell scripts when the app goes to the background and comes back. They are
// raised from OnApplicationPause(bool) (the stand-in player sends it on Player.Pause) and, for
// hosts and tests, from the stand-in-only RaiseEnterBackground / RaiseEnterForeground.
using UnityEngine;

public class WJApplication : MonoBehaviour
{
    public delegate UnityEngine.Event ApplicationEventHandler();

    public event ApplicationEventHandler onApplicationDidEnterBackground;
    public event ApplicationEventHandler onApplicationWillEnterForeground;

    static WJApplication s_instance;

    static WJApplication()
    {
        Player.Resetting += () => s_instance = null;
    }

    // Created on first use (a GameObject "WJApplication" kept across scenes) unless one already woke up.
    public static WJApplication AppInstance
    {
        get
        {
            if (!s_instance)
            {
                var go = new GameObject("WJApplication");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<WJApplication>();
            }
            return s_instance;
        }
    }

    void Awake()
    {
        if (!s_instance) s_instance = this;
    }

    void OnApplicationPause(bool paused)
    {
        if (paused) onApplicationDidEnterBackground?.Invoke();
        else onApplicationWillEnterForeground?.Invoke();
    }

    public static void RaiseEnterBackground() { AppInstance.OnApplicationPause(true); }
    public static void RaiseEnterForeground() { AppInstance.OnApplicationPause(false); }
}
