/*
 * A scrollable bar of draggable tool items, each a DragDropNingu in items, positioned by the Index
 * enum. Items report clicks, drag moves and releases here. The bar maps the item's UI-camera
 * position into the background camera's world and uses Physics2D.OverlapPoint to find a collider.
 * It raises OnDragDropMove only over objects tagged ningu, and OnDragDropRelease only while the
 * item is still usable. IGetNingu runs the acquisition sequence: text, up image, showing the item,
 * and opening the bar if needed. Init must run first, because it sets manager and the background
 * camera.
 */
using Malee;
using System;
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;

/// <summary>
/// 忍具入手時の処理
/// </summary>
public class UINingu : MonoBehaviour, IUIObject
{
	#region Property
	[SerializeField] UIWidget body = null;
	/// <summary>
	/// Visibility depends on the body alpha alone: true sets alpha to 1, false sets 0, and the
	/// getter reports true only at full alpha.
	/// </summary>
	public bool IsActive
	{
		get
		{
			return body.alpha >= 1;
		}
		set
		{
			body.alpha = value ? 1: 0;
		}
	}
	#endregion

	#region Local
	[SerializeField] UnityEngine.Animator scroll_anima = null;
	[SerializeField] UIScrollView scroll = null;
	[SerializeField] UIGrid grid = null;

	/// <summary>
	/// デフォルトのタグ
	/// </summary>
	public const string DefaultTag = "Untagged";
	#region enum
	/// <summary>
	/// IGetNingu casts these values to int to index items, so the order of items must follow this
	/// enum.
	/// </summary>
	public enum Index
    {
		口寄せ = 0,
		木遁,
		火遁,
		風遁,
		水遁,
		手裏剣,
		忍者刀,

    }
    #endregion

    [Reorderable, SerializeField]
	DragDropNinguList items = null;
	[System.Serializable]
	public class DragDropNinguList : ReorderableArray<DragDropNingu> { }

	#region camera
	[SerializeField]
	Camera uicamera = null;
	Camera bgcamera = null;
	#endregion
	#endregion

	#region インデクサ
	/// <summary>
	/// 有効かどうかを取得/設定する
	/// </summary>
	public bool this[int index]
	{
		get
		{
			// An index at or beyond Count reads as false; the setter re-lays out the scroll even
			// when nothing was changed.
			bool ret = false;
			//予期せぬ値が指定された場合
			if (items.Count > index)
			{
				ret = items[index].IsActive;
			}

			return ret;
		}
		set
		{
			//予期せぬ値が指定された場合
			if (items.Count > index)
			{
				items[index].IsActive = value;
			}

			ScrollUpdate();
		}
	}
	#endregion

	#region event
	public delegate void ItemEvent(GameObject hitobj, DragDropNingu item);
	public event System.Action<DragDropNingu> OnPress;
	public event ItemEvent OnDragDropMove;
	public event ItemEvent OnDragDropRelease;

	#endregion

	public void Init(BaseGameManager _manager)
	{
		IsOpen = false;

		manager = _manager;

		// IsItemHit reads this camera, so Init must run before any drag.
		bgcamera = manager.GetCameraCon.GetBgCamera.GetCamera;

		//由紀、零次ならバーを見えなくする
		if (SceneMerge.GetActiveSceneID() == 1)
		{
			IsActive = false;
		}
	}

	#region 当たり判定
	Collider2D IsItemHit(DragDropNingu item)
	{
		//UIカメラ上の位置情報を仮想カメラから見た3次元情報に変換する
		Vector3 viewpoint
			= uicamera.WorldToViewportPoint(item.transform.position);

		// Viewport coordinates carry the item's screen-relative spot over to the background
		// camera. z is zeroed so OverlapPoint tests the 2D plane, and it returns null when no
		// collider lies there.
		Vector3 worldpoint = bgcamera.ViewportToWorldPoint(viewpoint);
		worldpoint.z = 0;

		return Physics2D.OverlapPoint(worldpoint);
	}
	#endregion

	public void GetItems(params int[] indexs)
	{
		for (int i = 0; i < indexs.Length; ++i)
		{
			// This only turns items on; items not listed keep their current state.
			items[indexs[i]].IsActive = true;
		}

		//ドラッグアイテム間隔調整
		grid.Reposition();
	}

	/// <summary>
	/// イベント伝搬対策
	/// </summary>
	void OnEvent(ItemEvent onevent, GameObject hitobj,
		DragDropNingu item)
	{
		if (onevent != null)
		{
			onevent(hitobj, item);
		}
	}

	#region ドラッグドロップイベント
	public void OnItemPress(DragDropNingu item)
	{
		if (OnPress != null)
		{
			OnPress(item);
		}
	}

	/// <summary>
	/// ドラッグ中の処理
	/// </summary>
	/// <param name="item"></param>
	public void OnItemDragDropMove(DragDropNingu item)
    {
		//判定を取る
        Collider2D hits = IsItemHit(item);

		//当たったなら
		if (hits)
        {
			GameObject hitobj = hits.gameObject;
			//1. 触れた対象があるか
			//2. 忍具を使える対象か
			if (hitobj != null && hitobj.tag == "ningu")
			{
				// Returning here leaves IsUse as it is. With no collider or a different tag, the
				// item is marked unusable, so it turns gray and its release is ignored.
				OnEvent(OnDragDropMove, hitobj, item);
				return;
			}
        }

		//使える対象に触れていない
		item.IsUse = false;
    }

	/// <summary>
	/// ドラッグ終了時の処理
	/// </summary>
	/// <param name="surface"></param>
    public void OnItemDragDropRelease(GameObject surface, DragDropNingu item)
    {
		//使用できるものでないなら中断
		if (item.IsUse == false)
		{
			return;
		}

		Collider2D hits = IsItemHit(item);

		//当たった処理
		if (hits)
		{
			GameObject hitobj = hits.gameObject;
			//最終的に当たる
			if(item.IsUse == true)
			{
				OnEvent(OnDragDropRelease, hitobj, item);
			}
		}
		ScrollUpdate();
    }
    #endregion

	#region スクロール
	public bool IsOpen { get; set; }
	/// <summary>
	/// スクロールボタンを押したときの処理
	/// </summary>
	public void OnScroll()
	{
		// Presses are ignored while the animation plays or the bar is locked, so IsOpen can't flip
		// twice before OpenFinish or CloseFinish clears IsPlaying.
		if (IsPlaying == true || IsLock == true)
			return;

		ScrollSwitch();
	}

	public bool IsPlaying
    {
		get; private set;
    }

    public void ScrollSwitch()
	{
		// IsPlaying stays true until OpenFinish or CloseFinish runs; nothing in this method clears
		// it.
		IsPlaying = true;

		//自分の現在地から開くか閉じるかを判断
		string message
			= IsOpen == false ? "open" : "close";

		// IsOpen flips at once, before the animation ends, so it always reports the target state.
		IsOpen = !IsOpen;

		if (AudioController.IsPlaying("scroll"))
		{
			AudioController.Stop("scroll");
		}

		AudioController.Play("scroll");

		scroll_anima.Play( message );
	}

	/// <summary>アイテム並び調整</summary>
	void ScrollUpdate()
	{
		//スクロールバーを調整
		scroll.UpdatePosition();

		//アイテムの整列
		grid.Reposition();
	}

	/// <summary>
	/// 開いた後
	/// </summary>
	void OpenFinish()
	{
		IsPlaying = false;
		ScrollUpdate();
	}

	/// <summary>
	/// 閉じた後
	/// </summary>
	void CloseFinish()
	{
		IsPlaying = false;
	}
	#endregion

	/// <summary>
	/// バーのロック
	/// </summary>
	public bool IsLock { get; set; }

	#region 共通処理
	/// <summary>
	/// パネル開く->よってもらう->パネル閉じるを行うコルーチン
	/// </summary>
	public IEnumerator IGetNingu(Index index, string calltag)
	{
		// Input stays locked through every step and is released only at the end.
		manager.EventLock(true, true);

		//忍具入手の説明
		//コモンから始まる説明文がない場合はただの待機のようになります
		//ですが、コルーチン化の整合性を保つためにこの処理は必要とします
		if (string.IsNullOrEmpty(calltag) == false)
		{
			yield return manager.TextWindowEventShow_Stage(calltag);
		}
		else
		{
			yield return CoroutineCommon.Wait(0.5f);
		}

		manager.EventLock(true, true);

		//由紀、零次ならバーを見えるようにする
		if (SceneMerge.GetActiveSceneID() == 1)
		{
			IsActive = true;
		}

		yield return CoroutineCommon.Wait(0.5f);

		//アップオブジェ名はpngファイル名
		string upname = string.Empty;
		// Maps each Index to its up object name. All seven values are covered, so upname stays
		// empty only for a value outside the enum.
		if (index == Index.口寄せ)
		{
			upname = "口寄せ(忍具)";
		}
		else if (index == Index.忍者刀)
		{
			upname = "忍者刀(忍具)";
        }
		else if (index == Index.手裏剣)
		{
			upname = "手裏剣(忍具)";
		}
		else if (index == Index.木遁)
		{
			upname = "木遁(忍具)";
		}
		else if (index == Index.水遁)
		{
			upname = "水遁(忍具)";
		}
		else if (index == Index.火遁)
		{
			upname = "火遁(忍具)";
		}
		else if (index == Index.風遁)
		{
			upname = "風遁(忍具)";
		}

		//忍具取得時の説明文(何もしないとずっと止まる)
		manager.GetUpScreen.Show(false, upname);

		manager.EventLock(true, true);

		//入手した忍具を表示する
		items[(int)index].IsActive = true;

		//バーを開く
		if (IsOpen == false)
		{
			//スクロールのスイッチ
			ScrollSwitch();

			//開くまでループする
			yield return new WaitWhile(() => IsPlaying == true);
		}

		//ドラッグアイテム間隔調整
		grid.Reposition();

		yield return null;

		//操作不能取り消し
		manager.EventLock(false, true);
	}
	#endregion

	/// <summary>
	/// Set only in Init; IGetNingu calls through it, so Init must come first.
	/// </summary>
	BaseGameManager manager = null;
}
