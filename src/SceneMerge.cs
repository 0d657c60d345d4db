using UnityEngine.SceneManagement;

/// <summary>
/// Scene names and their numbers: "Stage04" is scene 4; scenes not named StageNN are 0.
/// </summary>
public static class SceneMerge {
	/// <summary>
	/// The game's stage scenes.
	/// </summary>
	const int FirstStage = 1;
	const int LastStage = 8;

	public static int GetActiveSceneID() {
		return GetSceneID(SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// The prefix followed by the active scene's number, e.g. "stage_4" in Stage04.
	/// </summary>
	public static string GetActiveSceneID(string prefix) {
		return PublicMethod.StringBuild(prefix, GetActiveSceneID());
	}

	public static bool IsStage(string scenename) {
		int id = GetSceneID(scenename);
		return FirstStage <= id && id <= LastStage;
	}

	static int GetSceneID(string scenename) {
		int id;
		if (scenename != null && scenename.StartsWith("Stage") && int.TryParse(scenename.Substring(5), out id)) {
			return id;
		}
		return 0;
	}
}
