using UnityEngine;

public class IntroDirector : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// Fires on button release, not press.
		if (GamepadInput.GamePad.GetButtonUp(GamepadInput.GamePad.Button.Start, GamepadInput.GamePad.Index.One))
		{
			Application.LoadLevel("GameScene");
		}
	}
}
