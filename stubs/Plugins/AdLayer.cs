// Stand-in for the ad layer (AdExtension.Singleton<T>, AdManager, AdInterstitial, ActPackage, ...): nothing loads, every call is printed.
using System;
using System.Collections;
using UnityEngine;

namespace AdExtension
{
	/// <summary>Instance is the object of T in the scene, null when there is none.</summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;

		public static T Instance { get { return instance != null ? instance : null; } }

		protected virtual void Awake() { instance = this as T; }
	}
}

/// <summary>Ads are on when an AdManager is in the scene.</summary>
public static class AdUtility
{
	public static bool IsAd { get { return AdManager.Instance != null; } }

	internal static void Record(string call)
	{
		Host.Output?.Invoke("ad: " + call);
	}
}

public static class AdDataUtility
{
	/// <summary>There is no ad server: nothing to read.</summary>
	public static IEnumerator IDataDeserialize()
	{
		AdUtility.Record("data: nothing to load");
		yield break;
	}
}

public class AdManager : AdExtension.Singleton<AdManager>
{
	public void BannerShow(string[] bannertags)
	{
		AdUtility.Record("banner show " + string.Join(",", bannertags));
	}

	/// <summary>No tags hides every banner.</summary>
	public void BannerHide(params string[] bannertags)
	{
		AdUtility.Record("banner hide " + (bannertags.Length == 0 ? "all" : string.Join(",", bannertags)));
	}
}

public class AdInterstitial : AdExtension.Singleton<AdInterstitial>
{
	public static bool IsExclusion { get; set; }

	public void Init() { AdUtility.Record("interstitial init"); }

	public void StageSelectAdShow() { AdUtility.Record("interstitial stage select: nothing loaded"); }
}

/// <summary>Load finds nothing (OnLoaded false); Show with nothing loaded hides at once (OnHide).</summary>
public class ActPackage : MonoBehaviour
{
	public event Action OnHide;
	public event Action<bool, string> OnLoaded;

	public bool EnableDisplay() { return isActiveAndEnabled; }

	public void Load()
	{
		AdUtility.Record("package load: nothing loaded");
		if (OnLoaded != null) OnLoaded(false, "no ad network");
	}

	public void Show()
	{
		AdUtility.Record("package show: nothing loaded, hidden");
		if (OnHide != null) OnHide();
	}
}

public class AdEscapeBanner : MonoBehaviour
{
	public void Init() { AdUtility.Record("escape banner init"); }

	public void Show() { AdUtility.Record("escape banner show"); }

	public void Hide() { AdUtility.Record("escape banner hide"); }
}
