/*
 * A tool item in the bar that UINingu runs, which can be clicked or dragged. Clicks and drag
 * starts are passed on only while the manager is unlocked. While dragging, the plain sprite is
 * swapped for move_sprite and the item is drawn at double scale. Each drag move and the release
 * are handed to the manager. The manager sets IsUse to false whenever the item is off a valid
 * target. On release the sprites and scale are restored, and IsUse is set back to true only after
 * the manager has acted on the drop.
 */
using UnityEngine;

public class DragDropNingu : UIDragDropItem
{
	[SerializeField]
	UINingu manager = null;
	#region UI
	[SerializeField] UI2DSprite self = null;
	/// <summary>見た目</summary>
	[SerializeField] Sprite init_sprite = null;
	[SerializeField] Color init_color;
	[SerializeField] UI2DSprite move_sprite = null;

	/// <summary>使用不可タグ： [ユーザー向け]</summary>
	[SerializeField] UI2DSprite notuse = null;
	#endregion

	#region Property
	/// <summary>オンオフ</summary>
	public bool IsActive
	{
		get
		{
			if (self != null)
			{
				return self.cachedGameObject.activeSelf;
			}
			return false;
		}
		set
		{
			if (self != null)
			{
				self.SetActive(value);
			}
		}
	}

	/// <summary>
	/// Starts true, so the notuse tag and the gray tint stay off until a drag leaves a valid
	/// target. The setter ignores a repeated value, so the visuals change only on a real change.
	/// </summary>
	bool isuse = true;
	/// <summary>使用可能かどうか： 不可ならnotuseをオンにそうでなければオフにする</summary>
	public bool IsUse
	{
		get
		{
			return isuse;
		}
		set
		{
			if(isuse != value)
			{
				isuse = value;
				if (notuse != null)
				{
					notuse.enabled = !isuse;
				}

				if(move_sprite != null)
				{
					move_sprite.color =
						isuse ? init_color : Color.gray;
				}
			}
		}
	}

	/// <summary>大きさ</summary>
	public Vector3 LocalScale
	{
		get
		{
			return mTrans.localScale;
		}
		set
		{
			mTrans.localScale = value;
		}
	}

	/// <summary>マネージャー上の番号</summary>
	public int Index
	{
		get
		{
			return index;
		}
	}
	#endregion

	/// <summary>マネージャー上の番号： 同じ用途の列挙型をもらい値が一致しているかどうか</summary>
	[SerializeField] int index;
	/// <summary>
	/// マネージャー上の番号： 同じ用途の列挙型をもらい値が一致しているかどうか
	/// </summary>
	public bool IsIndexCheck(UINingu.Index value)
	{
		// True only when the serialized index equals the enum value cast to int.
		return index == (int)value;
	}

	void OnItemClick()
    {
		if (manager.IsLock)
		{
			return;
		}
		manager.OnItemPress(this);
	}

	protected override void OnDragDropStart()
	{
		// When the manager is locked, the base drag start is skipped as well, so neither the
		// sprite swap nor UIDragDropItem's own start handling runs.
		if (manager.IsLock)
		{
			return;
		}

		move_sprite.enabled = true;

		self.enabled = false;

		base.OnDragDropStart();
	}

	/// <summary>タッチ移動中</summary>
	protected override void OnDragDropMove(Vector2 delta)
	{
		LocalScale = Vector3.one * 2.0f;

		base.OnDragDropMove(delta);

        manager.OnItemDragDropMove(this);
    }

    /// <summary>タッチ移動終了</summary>
    protected override void OnDragDropRelease(GameObject surface)
    {
		LocalScale = Vector3.one;

		move_sprite.enabled = false;

		self.enabled = true;

		base.OnDragDropRelease(surface);

		// The manager reads IsUse here before it is reset below, so a release that ended off a
		// valid target raises no event.
		manager.OnItemDragDropRelease(surface, this);

		IsUse = true;
	}
}
