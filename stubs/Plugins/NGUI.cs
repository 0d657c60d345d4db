// Stand-in for NGUI: widgets, sprites and atlas, labels, grid, scroll view, drag-drop item, TweenPosition, NGUITools, EventDelegate.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	public Color color = Color.white;
	int mWidth = 100, mHeight = 100;
	float aspectRatio = 1f;
	AspectRatioSource mKeep;

	public float alpha { get { return color.a; } set { color.a = value; } }
	public GameObject cachedGameObject { get { return gameObject; } }

	public AspectRatioSource keepAspectRatio
	{
		get { return mKeep; }
		set { mKeep = value; if (value != AspectRatioSource.Free) aspectRatio = mWidth / (float)mHeight; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value; if (mKeep == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(value / aspectRatio); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; if (mKeep == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(value * aspectRatio); }
	}

	/// <summary>Snaps the position to whole pixels; sprites also take their native size.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}
}

public class UI2DSprite : UIWidget { }

public class UISpriteData
{
	public string name;
	public int width, height;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name) { return spriteList.Find(s => s.name == name); }
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData data = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (data != null && data.width > 0 && data.height > 0)
		{
			width = data.width;
			height = data.height;
		}
	}
}

public class UIFont : MonoBehaviour { }

public class UILabel : UIWidget
{
	public string text;
	public UIFont font;
	public Font trueTypeFont;
}

/// <summary>Lays its active children out in one row, a cell apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public bool repositionNow;

	void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

	public void AddChild(Transform trans) { trans.parent = transform; }

	/// <summary>
	/// Unlike NGUI's UIGrid, which can also arrange vertically, wrap rows by maxPerLine and sort
	/// its children, this stub only puts the active children in one row, each at cellWidth times
	/// its index among the active ones with y 0; the third active child goes to x 400 at the
	/// default width.
	/// </summary>
	public void Reposition()
	{
		int x = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			t.localPosition = new Vector3(cellWidth * x++, 0, t.localPosition.z);
		}
	}
}

/// <summary>The stand-in has no scroll bars to move.</summary>
public class UIScrollView : MonoBehaviour
{
	/// <summary>
	/// The body is empty here, while NGUI's UpdatePosition moves the scroll view's scroll bars to
	/// match its content.
	/// </summary>
	public void UpdatePosition() { }
}

/// <summary>The host drives a drag with StartDragging, DragMove and Drop.</summary>
public class UIDragDropItem : MonoBehaviour
{
	protected Transform mTrans;
	bool mDragging;

	public void StartDragging()
	{
		if (mDragging) return;
		mTrans = transform;
		OnDragDropStart();
	}

	public void DragMove(Vector2 delta) { if (mDragging) OnDragDropMove(delta); }

	public void Drop(GameObject surface)
	{
		if (!mDragging) return;
		mDragging = false;
		OnDragDropRelease(surface);
	}

	/// <summary>A drag goes on only once this has run (NGUI's start takes the touch here).</summary>
	protected virtual void OnDragDropStart() { mDragging = true; }

	protected virtual void OnDragDropMove(Vector2 delta) { mTrans.localPosition += (Vector3)delta; }

	/// <summary>An item in a grid goes back to its cell at the grid's next Update.</summary>
	protected virtual void OnDragDropRelease(GameObject surface)
	{
		UIGrid grid = mTrans.parent != null ? mTrans.parent.GetComponent<UIGrid>() : null;
		if (grid != null) grid.repositionNow = true;
	}
}

/// <summary>Moves its transform from → to over duration while enabled; onFinished runs at either end.</summary>
public class TweenPosition : MonoBehaviour
{
	public Vector3 from, to;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor, direction = 1f;

	public Transform cachedTransform { get { return transform; } }

	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		factor = direction < 0f ? 1f : 0f;
		Sample();
	}

	/// <summary>
	/// NGUI's tweeners also have a delay, an animation curve and loop or ping-pong styles, but this
	/// stub always moves once and linearly, and it finishes in a single step when duration is 0.
	/// </summary>
	void Update()
	{
		factor = Mathf.Clamp01(factor + (duration > 0f ? Time.deltaTime / duration : 1f) * direction);
		Sample();
		if (factor == (direction > 0f ? 1f : 0f))
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	void Sample() { cachedTransform.localPosition = Vector3.Lerp(from, to, factor); }
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		go.name = prefab.name;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
}

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;

	public EventDelegate(Callback call) { callback = call; }

	public void Execute() { if (callback != null) callback(); }

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
			if (d != null) d.Execute();
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback call)
	{
		EventDelegate d = new EventDelegate(call);
		list.Add(d);
		return d;
	}
}
