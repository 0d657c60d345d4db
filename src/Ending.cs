/*
 * Plays the ending sequence and then handles the closing buttons. Start begins the music and fades
 * the scene in, then shows four ending text pages, with sound cues and waits between them, before
 * playing the GUI "show" animation. OnHome and OnSelect share the istap guard and run OnButton to
 * leave the scene. OnButton stops the music, waits for the click sound, locks the fade and
 * transitions to the named scene.
 */
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;

public class Ending : MonoBehaviour
{
	[SerializeField]
	private UIToolBar toolbar;
	[SerializeField]
	private UITextWindow textwindow;
	[SerializeField]
	private Animator gui;

    /// <summary>
    /// Set by OnHome and OnSelect and never cleared here, so only the first accepted tap leaves the
    /// scene.
    /// </summary>
    private bool istap = false;

    private void Awake()
    {
        toolbar.Init();
        textwindow.Init();
    }
	
	IEnumerator Start()
	{
		AudioController.PlayMusic("semi_end");
		
		// A lock left by OnButton in the previous scene means that scene's fade is still in
		// progress, so it is unlocked and awaited instead of starting a new fade.
		if (CameraFade.IsFadeLock)
		{
			CameraFade.IsFadeLock = false;
			yield return new WaitWhile(() => CameraFade.IsActive);
		}
		else
		{
			CameraFade.SetCameraActive(true);
			yield return CameraFade.Start(CameraFade.Mode.Out, 2f);
		}
        yield return CoroutineCommon.Wait(2f);
        yield return textwindow.OnGameOutShow("ed","ed1");
        AudioObject weed = AudioController.Play("weed");
        // Waits the full clip length so ed2 appears only after the sound ends. If Play returns
        // null, this waits zero seconds.
        yield return CoroutineCommon.Wait(null != weed ? weed.clipLength : 0);
        yield return textwindow.OnGameOutShow("ed" ,"ed2");
        yield return CoroutineCommon.Wait(1f);
        yield return textwindow.OnGameOutShow("ed" ,"ed3");
        AudioController.Play("result");
        yield return CoroutineCommon.Wait(0.5f);
        yield return textwindow.OnGameOutShow("ed" ,"ed4");
        yield return CoroutineCommon.Wait(2f);
		gui.Play("show");
	}

	/// <summary>
	/// Plays a sound only if the AudioController singleton exists, saves a PlayerPrefs flag, sets
	/// AdInterstitial.IsExclusion and opens the URL that ActData holds under "reviewurl".
	/// </summary>
	public void OnReview()
	{
		if (SingletonMonoBehaviour<AudioController>.Instance)
        {
			AudioController.Play("item_up");
		}
		
		PlayerPrefs.SetInt("レビュー",1);
		AdInterstitial.IsExclusion = true;
		Application.OpenURL(Act.ActData.GetString("reviewurl"));
	}
	
	/// <summary>
	/// Goes through OnHome, so the same fade and istap checks apply.
	/// </summary>
	public void OnNotReview()
	{
		OnHome();
	}

	public void OnHome()
	{
		if (CameraFade.IsActive || istap)
		{
			return;
		}
		istap = true;
		StartCoroutine(OnButton("Home"));
	}

	public void OnSelect()
	{
        if (CameraFade.IsActive || istap)
        {
            return;
        }
        istap = true;
		StartCoroutine(OnButton("Select"));
	}

	public void OnMail()
	{
        AudioController.Play("btn");

        //メールの送信先アドレス
        string address = "bugreport@studio.example";
 
        //メールの標題
        string subject = PublicMethod.StringBuild(Constans.OS, " ", Constans.バンドルバージョン, " ", Constans.アプリ名, "：不具合報告");

        //改行や空白やスラッシュなどURLに使えない文字をURLで利用できる形式に置き換えて直す
        subject = PublicMethod.StringBuild(PublicMethod.MyEscapeURL(subject));

        //すべて組み込んだURL
        string url = PublicMethod.StringBuild("mailto:", address, "?subject=", subject);

        //メール起動
        Application.OpenURL(url);
    }
	
	/// <summary>
	/// Setting IsFadeLock before Trans lets the next scene's Start unlock the fade and wait for it,
	/// as Start here does.
	/// </summary>
	IEnumerator OnButton(string scenename, IEnumerator ienumerator = null)
	{
		AudioController.StopMusic(0.5f);
		var audio = AudioController.Play("btn");
		yield return new WaitForSeconds(null != audio ? audio.clipLength : 0);
		
		CameraFade.IsFadeLock = true;
		yield return CameraFade.Trans(Constans.FadeInterval, scenename);
	}
	
}
