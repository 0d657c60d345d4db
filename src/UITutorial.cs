using System;
using UnityEngine;
using UnityEngine.UI;

public class UITutorial : MonoBehaviour
{
	#region Event
	/// <summary>
	/// チュートリアルの後に起こす処理
	/// </summary>
	public event Action OnCloseEvent;
	#endregion

	/// <summary>
	/// キャンバス
	/// </summary>
	[SerializeField] Canvas body = null;
	/// <summary>
	/// スクロールバー
	/// </summary>
	[SerializeField] ScrollRect scroll = null;
	/// <summary>
	/// テキスト
	/// </summary>
	[SerializeField]
	GameObject text = null;

	/// <summary>
	/// チュートリアル画面の表示
	/// </summary>
	public void Show()
	{
		body.enabled = true;

		//初めてチュートリアルを見たかそうでないか
		//これでステージ開始時にチュートリアルを見せる処理を出来るようにします
		if (PlayerPrefs.GetInt("tutorial", 0)==0)
		{
			PlayerPrefs.SetInt("tutorial", 1);
			text.SetActive(true);

			scroll.verticalNormalizedPosition = 1.0f;
		}
	}

	public void Hide()
	{
		AudioController.Play("btn_close");

		body.enabled = false;

		//チュートリアル初めてならテキストを非表示
		if (PlayerPrefs.GetInt("tutorial") == 1)
		{
			text.SetActive(false);
		}

		//もしチュートリアルを見せたあとに再開処理を設定したいのなら、
		//[OnCloseEvent]に再開処理を追加してください
		if (OnCloseEvent != null)
		{
			// Raised on every Hide, not just the first.
			OnCloseEvent();
		}
	}
}
