/*
 * Lists ad networks for banners, rectangles, interstitials and video, each enum starting with None
 * = 0. It also defines banner placement flags, plus the delegates and state enums that report
 * video and banner events. Numbers differ between enums for the same network: Admob is 5 for
 * banners and rectangles but 8 for interstitials. Convert between these enums by name, not by
 * casting.
 */
namespace AdExtension
{
	//--------------------------------------------------------
	/// <summary>
	/// 広告タイプ
	/// </summary>
	//--------------------------------------------------------
	public enum AdBannerType
	{
		None = 0,
		Nend = 1,
		Imobile = 2,
		Zucks = 3,
		WebView = 4,
		Admob = 5,
		Fluct = 6,
		ImobileAdx = 7,
	}

	//--------------------------------------------------------
	/// <summary>
	/// 広告タイプ
	/// </summary>
	//--------------------------------------------------------
	public enum AdRectangleType
	{
		None = 0,
		Nend = 1,
		WebView = 2,
		Imobile = 3,
		Zucks = 4,
		Admob = 5,
		Five = 6,
		Fluct = 7,
		ADX = 8
	}

	//--------------------------------------------------------
	/// <summary>
	/// 画面表示タイミング
	/// </summary>
	//--------------------------------------------------------
	public enum AdInsteShowTiming
	{
		BACKGROUND = 0,
		SELECT = 1,
	}

	//--------------------------------------------------------
	/// <summary>
	/// インステタイプ
	/// </summary>
	//--------------------------------------------------------
	public enum AdInsteType
	{
		None = 0,
		Nend = 1,
		Imobile = 2,
		ImobileText = 3,
		GoodAd = 4,
		Zucks = 5,
		UnityAds = 6,
		Five = 7,
		Admob = 8,
		ImobileBig = 9,
		NendFull = 10,
		Fluct = 11,
		ImobileAdx = 12,
		NendInsteMovie = 13
	}

	//--------------------------------------------------------
	/// <summary>
	/// 動画広告タイプ
	/// </summary>
	//--------------------------------------------------------
	public enum AdMovieType
	{
		None = 0,
		Imobile = 1,
		Maio = 2,
		UnityAds = 3,
		Adfurikun = 4,
		Vungle = 5,
		Nend = 6
	}

	[System.FlagsAttribute]
	public enum AdBannerPoint
	{
		NONE = 0x0,

		//------------------------------------------

		TOP = 0x1,
		BOTTOM = 0x2,

		UP_BOTTOM = 0x4,
		/// <summary>
		/// ALL is TOP | BOTTOM, value 3. It leaves out UP_BOTTOM (4), so ALL and UP_BOTTOM share no
		/// bit.
		/// </summary>
		ALL = 0x1 | 0x2,
	}

	/// <summary>
	/// 動画の通知デリゲート
	/// </summary>
	public delegate void MovieEvent( string movietype , MovieState state , object log );
	public enum MovieState
	{
		NOT_LOAD,
		LOAD_COMPLETE,
		PLAY,
		FINISH,
		SKIP,
		FAILD,
		CLOSE,
		LOG
	}

	/// <summary>
	/// バナーの通知デリゲート
	/// </summary>
	public delegate void BannerEvent( string bannertype , BannerState state );
	public enum BannerState
	{
		LOAD_COMPLETE,
		FAILD,
		CLICK,
		BACKED,
		CLOSE
	}
}
