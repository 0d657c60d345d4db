using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Full-screen fade on an object that survives scene loads, created on first use. Only one fade
/// runs at a time: starting a new one ends the one running.
/// </summary>
public class CameraFade : MonoBehaviour {
	public enum Mode {
		/// <summary>Covers the screen.</summary>
		In,
		/// <summary>Uncovers the screen.</summary>
		Out,
	}

	static CameraFade instance;

	int current;
	bool isactive;
	bool isfadelock;
	float alpha;

	static CameraFade Instance {
		get {
			if (instance == null) {
				GameObject go = new GameObject("CameraFade");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<CameraFade>();
			}
			return instance;
		}
	}

	/// <summary>
	/// True from the start of a fade until the screen is uncovered or covered as asked.
	/// </summary>
	public static bool IsActive {
		get { return instance != null && instance.isactive; }
	}

	/// <summary>
	/// While true, a scene transition keeps the new scene covered; the new scene releases it once
	/// it is ready.
	/// </summary>
	public static bool IsFadeLock {
		get { return instance != null && instance.isfadelock; }
		set { Instance.isfadelock = value; }
	}

	/// <summary>
	/// How much the cover hides the screen: 0 clear, 1 covered.
	/// </summary>
	public static float Alpha {
		get { return instance != null ? instance.alpha : 0f; }
	}

	public static void SetCameraActive(bool isactive) {
		Instance.gameObject.SetActive(isactive);
	}

	/// <summary>
	/// Mode.Out uncovers from a full cover, Mode.In covers from clear, over time seconds.
	/// </summary>
	public static IEnumerator Start(Mode mode, float time) {
		CameraFade self = Begin();
		return self.Play(self.IStart(self.current, mode, time));
	}

	/// <summary>
	/// Covers, loads the scene, and uncovers once IsFadeLock is off; time is each half.
	/// </summary>
	public static IEnumerator Trans(float time, string scenename) {
		return Trans(time, scenename, 0f);
	}

	/// <summary>
	/// As Trans(time, scenename), waiting wait seconds fully covered before the load.
	/// </summary>
	public static IEnumerator Trans(float time, string scenename, float wait) {
		CameraFade self = Begin();
		return self.Play(self.ITrans(self.current, time, wait, () => SceneManager.LoadScene(scenename), true));
	}

	/// <summary>
	/// Covers in color, runs fadeevent, waits wait seconds, and uncovers; time is each half.
	/// </summary>
	public static IEnumerator Trans(float time, float wait, Color color, Action fadeevent) {
		CameraFade self = Begin();
		return self.Play(self.ITrans(self.current, time, wait, fadeevent, false));
	}

	static CameraFade Begin() {
		CameraFade self = Instance;
		self.current++;
		self.isactive = true;
		return self;
	}

	/// <summary>
	/// Runs the fade on the fade object, so it outlives the caller's scene, and gives the caller a
	/// routine that ends with it.
	/// </summary>
	IEnumerator Play(IEnumerator fade) {
		StartCoroutine(fade);
		return IWait(current);
	}

	IEnumerator IWait(int id) {
		while (this != null && id == current && isactive) {
			yield return null;
		}
	}

	IEnumerator IStart(int id, Mode mode, float time) {
		alpha = mode == Mode.Out ? 1f : 0f;
		yield return IFade(id, 1f - alpha, time);
		End(id);
	}

	IEnumerator ITrans(int id, float time, float wait, Action fadeevent, bool isscene) {
		yield return IFade(id, 1f, time);
		if (0f < wait) {
			yield return new WaitForSeconds(wait);
		}
		if (id != current) { yield break; }
		if (fadeevent != null) {
			fadeevent();
		}
		if (isscene) {
			// The new scene's objects start on the next frame; a locked fade waits for them.
			yield return null;
			while (isfadelock && id == current) {
				yield return null;
			}
		}
		yield return IFade(id, 0f, time);
		End(id);
	}

	IEnumerator IFade(int id, float to, float time) {
		float from = alpha;
		float elapsed = 0f;
		while (elapsed < time && id == current) {
			yield return null;
			elapsed += Time.deltaTime;
			alpha = Mathf.Lerp(from, to, elapsed / time);
		}
		if (id == current) {
			alpha = to;
		}
	}

	void End(int id) {
		if (id == current) {
			isactive = false;
		}
	}
}
