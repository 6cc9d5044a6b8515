/*
 * Moves the camera between train cars as the player walks, and shows left or right arrows toward
 * the car of the latest murder. Start caches the main camera and its start position, finds the
 * PlayerCharacter among this object's children, subscribes to its car-change event and looks up
 * the two alert objects under the camera. GameDirector calls ShowMurderAlert. Each car change
 * tweens the camera along x, hides the arrows once the player is in the murder car, and plays a
 * random speech clip.
 */
using UnityEngine;

public class CameraDirector : MonoBehaviour
{
    private GameObject _mainCameraRef;
    private Vector3 _mainCameraStartPos;
	private PlayerCharacter _playerCharacterRef;

    private GameObject _murderAlertLeft, _murderAlertRight;
	private int _recentMurderCarIndex;

	// initialization
	// Use this for initialization
	void Start()
	{
        _mainCameraRef = Camera.main.gameObject;
        // Every move reuses this y and z, so the camera only slides along x.
        _mainCameraStartPos = _mainCameraRef.transform.position;
		// The player must be a child of this object, since the next line subscribes to it.
		_playerCharacterRef = this.gameObject.GetComponentInChildren<PlayerCharacter>();

		_playerCharacterRef.PlayerChangesCarEvent += OnPlayerChangesCarEvent;

		_murderAlertLeft = _mainCameraRef.transform.GetChildByName("speech-alert-L").gameObject;
		_murderAlertRight = _mainCameraRef.transform.GetChildByName("speech-alert-R").gameObject;
	}

	// Update is called once per frame
	void Update()
	{
	}

	// display stuff
	public void ShowMurderAlert(int carIndex)
	{
		_recentMurderCarIndex = carIndex;

		// Only the arrow toward the latest murder shows.
		_murderAlertLeft.SetActive(false);
		_murderAlertRight.SetActive(false);

		// The sign of the car difference picks the arrow, and a zero difference leaves both
		// hidden. Example: a murder in car 1 with the player in car 3 gives -2, so the left arrow
		// shows.
		if (_recentMurderCarIndex - _playerCharacterRef.CurrentCarIndex < 0)
		{
			_murderAlertLeft.SetActive(true);
		}
		else if (_recentMurderCarIndex - _playerCharacterRef.CurrentCarIndex > 0)
		{
			_murderAlertRight.SetActive(true);
		}
	}

	// Event handler: Player changes car
	private void OnPlayerChangesCarEvent(float xPos)
	{
        // xPos is the car index times the car width, sent by PlayerCharacter; the tween lasts one
        // second.
        iTween.MoveTo(_mainCameraRef, new Vector3(xPos, _mainCameraStartPos.y, _mainCameraStartPos.z), 1f);

		// Arrows are hidden only when the player arrives in the car of the latest murder.
		if (_recentMurderCarIndex == _playerCharacterRef.CurrentCarIndex)
		{
			_murderAlertLeft.SetActive(false);
			_murderAlertRight.SetActive(false);
		}

		// random dude speech
		string gender = Random.Range(0f, 1f) <= 0.5f ? "male" : "female";
		// Integer Random.Range excludes its maximum, so variation is 0 or 1.
		int variation = Random.Range(0, 2);
        GameManager.GetInstance().soundManager.PlaySound("speech_" + gender + "_" + variation, 1f, false);
	}
}
