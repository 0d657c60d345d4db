/*
 * Declares the asset path for the act settings and three small enums. They tag JSON data, switch
 * settings loading on or off, and choose a device ad media tag, either for all devices or for
 * Android or iOS.
 */
namespace Act.Extensions
{
	public static class ActConstans{
		public const string SETTING_PATH = "Assets/Resources/Data/ActDataAsset.asset";
	}

	//--------------------------------------------------------
	/// <summary>
	/// アプリケーションで使用しているJSON定型のDATA TAG
	/// </summary>
	//--------------------------------------------------------
	public enum DATA_TYPE
	{
		APPLI,
		GAME
	}

	//--------------------------------------------------------
	/// <summary>
	/// アプリ設定ファイルのロードタイプ
	/// </summary>
	//--------------------------------------------------------
	public enum LOAD_TYPE
	{
		ON,
		OFF
	}

	//--------------------------------------------------------
	/// <summary>
	/// 各端末の広告メディアタグの種類、デバッグ時の端末メディアタグの取得で使用する
	/// </summary>
	//--------------------------------------------------------
	public enum DEVICE_TYPE
	{
		ALL,
		ANDROID,
		IOS
	}
}
