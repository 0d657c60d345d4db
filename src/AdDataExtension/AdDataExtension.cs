/*
 * Defines ad-related value types: an off/on switch, five banner anchor points ordered from top to
 * bottom, and four banner sizes named width by height. It also declares the IAdData interface,
 * whose only member deletes all ad codes in the editor.
 */
using UnityEngine;

namespace AdDataExtension
{
	//--------------------------------------------------------
	/// <summary>
	/// 広告リストに入っているもの
	/// </summary>
	//--------------------------------------------------------
	public enum SwitchType{
		/// <summary>
		/// With OFF = 0 and ON = 1, the value casts directly to and from an int flag.
		/// </summary>
		OFF = 0,
		ON = 1
	}

	//--------------------------------------------------------
	/// <summary>
	/// バナー広告ポイント
	/// </summary>
	//--------------------------------------------------------
	public enum BannerPoint
	{
		TOP_CENTER = 0,
		TOP_CENTER_HALF = 1,
		MIDDLE_CENTER = 2,
		BOTTOM_CENTER_HALF = 3,
		BOTTOM_CENTER = 4
	}

	//--------------------------------------------------------
	/// <summary>
	/// バナー広告のサイズ
	/// </summary>
	//--------------------------------------------------------
	public enum BannerSize
	{
		SIZE_320x50 = 0,
		SIZE_320x100 = 1,
		SIZE_300x100 = 2,
		SIZE_300x250 = 3,
	}

	//--------------------------------------------------------
	/// <summary>
	/// 広告リストに入っているもの
	/// </summary>
	//--------------------------------------------------------
	public interface IAdData{
		void Editor_AdCodeAllDelete();
	}

}
