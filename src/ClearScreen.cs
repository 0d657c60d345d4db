using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The stage-clear screen (its own object, hidden until shown): runs the OnShow steps, then shows
/// itself and saves the progress.
/// </summary>
public class ClearScreen : MonoBehaviour
{
    BaseGameManager manager;
    float fadetime;
    Action onfinish;

    /// <summary>
    /// Steps run before the screen shows, in order; each is handed the action that continues.
    /// </summary>
    public event Func<Action, IEnumerator> OnShow;

    /// <summary>
    /// Shown now.
    /// </summary>
    public bool IsShow { get { return gameObject.activeSelf; } }

    public void Init(BaseGameManager _manager)
    {
        manager = _manager;
        gameObject.SetActive(false);
    }

    public void FadeInit(float _fadetime, Action _onfinish)
    {
        fadetime = _fadetime;
        onfinish = _onfinish;
    }

    /// <summary>
    /// Fades to white over fadetime, runs the action given to FadeInit under the full cover and
    /// fades back.
    /// </summary>
    public void FadeStart()
    {
        manager.StartCoroutine(CameraFade.Trans(fadetime, 0f, Color.white, onfinish));
    }

    public void EventStart()
    {
        manager.StartCoroutine(IEventStart());
    }

    IEnumerator IEventStart()
    {
        manager.EventLock(true, true);
        if (OnShow != null)
        {
            foreach (Func<Action, IEnumerator> step in OnShow.GetInvocationList())
            {
                bool isnext = false;
                yield return step(() => isnext = true);
                yield return new WaitWhile(() => !isnext);
            }
        }
        gameObject.SetActive(true);
        SetData();
    }

    /// <summary>
    /// Saves this stage as cleared and the next one as released.
    /// </summary>
    public void SetData()
    {
        int stageid = SceneMerge.GetActiveSceneID();
        PlayerPrefs.SetInt(PublicMethod.StringBuild("stage", stageid, "_clear"), 1);
        PlayerPrefs.SetInt(PublicMethod.StringBuild("stage", stageid + 1, "_release"), 1);
        Session.SetBool(PublicMethod.StringBuild("st", stageid, "_clear"), true);
    }
}
