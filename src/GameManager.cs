using UnityEngine;

/// <summary>
/// One instance for the whole run, made on first use on a GameObject of its own that survives scene
/// loads. It holds the SoundManager.
/// </summary>
public class GameManager : MonoBehaviour
{
	// members
	private static GameManager _instance;

	public SoundManager soundManager;

	// getters
	public static GameManager GetInstance()
	{
		if (_instance == null)
		{
			GameObject gameManagerObject = new GameObject("GameManager");
			DontDestroyOnLoad(gameManagerObject);

			_instance = gameManagerObject.AddComponent<GameManager>();
			_instance.soundManager = gameManagerObject.AddComponent<SoundManager>();
		}

		return _instance;
	}
}
