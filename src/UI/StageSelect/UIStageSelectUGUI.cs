/*
 * Runs the stage-select screen. Awake makes sure stage 1 is unlocked. Start then sets up each
 * listed button from its saved unlock and clear flags, fades the camera, and may show an
 * interstitial ad. OnStage and OnHome both lead into one transition coroutine, and the istap flag
 * stops any further taps once a transition starts.
 */
using Malee;
using System.Collections;
using UnityEngine;

namespace UI.StageSelect
{
	public class UIStageSelectUGUI : MonoBehaviour
	{
		bool istap;
		[Reorderable][SerializeField] UIStageLevelUGUIList buttons;

		void Awake(){
			if(!PlayerPrefs.HasKey("stage1_release"))
				PlayerPrefs.SetInt("stage1_release",1);
		}

		IEnumerator Start()
		{
			if(!CameraFade.IsActive)
				CameraFade.SetCameraActive(true);

			yield return StartCoroutine (Init ());

			// IOnButton sets this lock before changing scene, so a scene reached that way skips
			// the fade-out once and clears the lock.
			if(!CameraFade.IsFadeLock)
				yield return CameraFade.Start(CameraFade.Mode.Out,Constans.FadeInterval);
			else
				CameraFade.IsFadeLock = false;

			// With the default rate of 50, only rolls 0–49 show the ad, so about half of all
			// visits show it.
			if(AdInterstitial.Instance != null && Random.Range(0, 100) < Act.ActData.GetInt("stselect_showrate", 50))
				AdInterstitial.Instance.StageSelectAdShow ();
		}

		IEnumerator Init()
		{
			for(int i = 0; i < buttons.Count; i++)
			{
				if(buttons[i] == null)
					continue;

				// Buttons are zero-based but the keys are one-based, so element 0 reads the same
				// stage 1 key that Awake seeds.
				string releasekey = PublicMethod.StringBuild ("stage", i + 1, "_release");
				string clearkey = PublicMethod.StringBuild ("stage", i + 1, "_clear");

				bool isrelease = PlayerPrefs.GetInt (releasekey, 0) == 1;
				bool isclear = PlayerPrefs.GetInt (clearkey, 0) == 1;

				buttons [i].Index = i + 1;
				buttons [i].IsRelease = isrelease;
				buttons [i].IsClear = isclear;

				buttons[i].OnLevelClick += OnStage;
			}
			yield return null;
		}

		/* 스테이지 버튼 */
		public void OnStage(UIStageLevelUGUI button)
		{
			if (CameraFade.IsActive || istap || !button.IsRelease)
				return;
			
			AdInterstitial.IsExclusion = false;
			// An Index of 3 formatted with "d2" becomes "03", so this asks for the scene
			// "Stage03".
			string scenename = PublicMethod.StringBuild("Stage" , button.Index.ToString ("d2"));
			StartCoroutine (IOnButton (scenename));
		}
		public void OnHome()
		{
			if (CameraFade.IsActive || istap)
				return;
			AdInterstitial.IsExclusion = false;
			StartCoroutine (IOnButton ("Home"));
		}

		IEnumerator IOnButton(string scenename)
		{
			AudioController.StopMusic (0.5f);
			// Nothing in this class resets istap, so only the first tap starts a transition.
			istap = true;

			AudioController.Play ("btn");
			CameraFade.IsFadeLock = true;
			yield return CameraFade.Trans (1, scenename);
		}
	}
}
