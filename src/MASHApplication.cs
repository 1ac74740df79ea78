using UnityEngine.SceneManagement;

/// <summary>
/// Opens the app's scenes by name.
/// </summary>
public class MASHApplication {
	public static void LoadLevel (string sceneName) {
		SceneManager.LoadScene (sceneName);
	}
}
