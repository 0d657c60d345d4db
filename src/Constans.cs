/// <summary>
/// Holds app identity, build version and server endpoints as compile-time constants.
/// </summary>
public static class Constans
{
	public const string バンドル名 = "com.example.katyohugetsu";
	public const string アプリ名 = "脱出花鳥風月";
	public const string バンドルバージョン = "1.0.1";
	/// <summary>
	/// バージョン is バンドルバージョン 1.0.1 with the dots removed.
	/// </summary>
	public const string バージョン = "101";
	public const string OS = "android";
	
	public const string AppBundle = "katyohugetsu";
	public const string and_aid = "YOUR_ANDROID_APP_ID";
	public const string ios_aid = "YOUR_IOS_APP_ID";
	
	public const string baseurl = "https://games.example/";
	public const string subbaseurl ="http://lang-service.example/";
	
	/// <summary>
	/// ActPackageURL, ShareURL and the other scheme-less entries are relative paths. InstallCheck
	/// and PolicyURL are absolute URLs.
	/// </summary>
	public const string ActPackageURL = "api/escape/actpackage.php";
	public const string ShareURL="share/str.php";
	
	public const string LoadXML_a_URL = "init_and.php";
	public const string LoadXML_i_URL = "init_ios.php";
	public const string RegistryURL = "api/escape/appli_log.php";
	public const string InstallCheck = "https://games.example/api/escape/installcheck.php";
	public const string EscapeBannerURL = "api/escape/escape_icon.php";
	
	public const float FadeInterval=0.5f;
	
	public const string PolicyURL="https://games.example/api/template/escape/privacypolicy.html";
}
