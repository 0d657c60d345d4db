/*
 * Runs the home screen and its ad setup. Awake marks the home transit in BlackBord, then Start
 * sets up the escape banner and, if an interstitial exists, loads ad data first. On the first
 * entry, when transit_severcheck is unset, Start fades in itself, sets the flag and shows the
 * title. On later entries it unlocks the fade left locked by the previous scene, waits for it,
 * then shows the ad package or the banner and title. Buttons share istap and IOnButton, which
 * hides the banner, plays a sound, locks the fade and transitions.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UI;

public class Home : MonoBehaviour
{
	[SerializeField]
	private ActPackage actpackage;
	[SerializeField]
	private AdEscapeBanner escape;
	[SerializeField]
	private GameObject dialog;
	[SerializeField]
	private Animator title;

	private bool istap;
	private bool isotherescape;

	void Awake()
	{
		BlackBord.SetBool("transit_home",true);
	}
	
	IEnumerator Start()
	{
		// Only the first entry switches the fade camera on here; later entries skip this call.
		if (!BlackBord.GetBool("transit_severcheck"))
		{
			CameraFade.SetCameraActive(true);
		}
		
		GameInit();

		escape.Init();
		if (null != AdInterstitial.Instance)
		{
			yield return AdDataUtility.IDataDeserialize();
			AdInterstitial.Instance.Init();
		}
		
		if (BlackBord.GetBool("transit_severcheck"))
		{
			if (AdUtility.IsAd)
			{
				bool ispackage = false;
				
				actpackage.OnHide += () =>
				{
					OnActPackageClose();
				};
				
				// The flag is set on any load result, success or not, so the wait below always
				// ends once loading reports back.
				actpackage.OnLoaded += (bool success, string message) =>
				{
					ispackage = true;
				};

				// When display is not enabled there is no load or wait, but Show is still called
				// after the fade.
				if (actpackage.EnableDisplay())
				{
					actpackage.Load();
					yield return new WaitWhile(() => { return !ispackage; });
				}

				CameraFade.IsFadeLock = false;
				yield return new WaitWhile(() => CameraFade.IsActive);

				actpackage.Show();
			}
			else
			{
				CameraFade.IsFadeLock = false;
				yield return new WaitWhile(() => CameraFade.IsActive);
				AdShow();
			}
		}
		else
		{
			// 最初のフェードの場合.
			yield return CameraFade.Start(CameraFade.Mode.Out, Constans.FadeInterval);
			BlackBord.SetBool("transit_severcheck",true);
			AdShow();
		}
	}
	
	private void AdShow()
	{
		if (AdUtility.IsAd)
		{
			if (BlackBord.GetBool("transit_severcheck"))
			{
				escape.Show();
			}
		}
		
		title.Play("show");
	}

	private void OnActPackageClose()
	{
		AudioController.Play("btn_close");
		escape.Show();
		title.Play("show");
	}
	
	public void OnGameStart()
	{
		if (CameraFade.IsActive || istap)
		{
			return;
		}
		
		istap = true;
		StartCoroutine(IOnButton("Stage01", true));
	}
	
	/// <summary>
	/// Unlike OnGameStart, the dialog handlers skip the fade and istap checks; they set istap and
	/// start Stage01 with the start sound.
	/// </summary>
	public void OnDialogYes()
	{
		if (null != dialog)
		{
			dialog.SetActive(false);
		}
		
		istap = true;
		StartCoroutine(IOnButton("Stage01", true));
	}

	public void OnDialogNo()
	{
		if (null != dialog)
		{
			dialog.SetActive(false);
		}
		
		// The No choice first switches the character through CharaSwitch and then starts the same
		// way as Yes.
		istap = true;
		
		UI.CharaSwitch.Change();
		
		StartCoroutine(IOnButton("Stage01", true));
	}

	public void OnStageSelect()
	{
		if (CameraFade.IsActive || istap)
		{
			return;
		}
		
		istap = true;
		StartCoroutine(IOnButton("Select"));
	}
	
	public void OnOtherEscape()
	{
		isotherescape = true;
		Application.OpenURL("https://goo.gl/rHvuzf");
	}


	/// <summary>
	/// isstart picks "btn_start_next" over "btn". The banner is hidden only when an AdManager
	/// exists and ads are on.
	/// </summary>
	IEnumerator IOnButton(string scenename, bool isstart = false)
	{
		if (null != AdManager.Instance && AdUtility.IsAd)
		{
			escape.Hide();
		}
		
		AudioController.Play(isstart ? "btn_start_next" : "btn");

		CameraFade.IsFadeLock = true;
		yield return CameraFade.Trans(Constans.FadeInterval, scenename);
	}

	/// <summary>
	/// Guarded like the scene buttons but does not set istap, so it can be opened again. The
	/// subject joins OS, bundle version and app name and is escaped before going into the mailto
	/// link.
	/// </summary>
	public void OnMail()
	{
		if (CameraFade.IsActive || istap)
		{
			return;
		}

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
	/// Has no fade or istap check and uses the plain button sound.
	/// </summary>
	public void OnContinue()
	{
		StartCoroutine(IOnButton("Stage01"));
	}

	public void OpenPolicy()
	{
        if (CameraFade.IsActive || istap)
        {
            return;
        }

        AudioController.Play("btn");
        Application.OpenURL("https://game-studio.example/api/template/escape/privacypolicy.html");
    }

	private void GameInit()
	{
	}
}
