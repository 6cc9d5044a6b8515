/*
 * Moves the detective along the train with the first gamepad's left stick, clamped to the train
 * bounds, and tracks which car it is in. The current car's edges are widened by TRANSITION_BUFFER.
 * Crossing either edge shifts the index by one and raises PlayerChangesCarEvent with the new
 * camera x. Releasing A sets IsAccusing, which freezes movement, and raises
 * PlayerAccusesSuspectEvent. The handler then either clears IsAccusing or leaves the player
 * frozen.
 */
using UnityEngine;

public delegate void PlayerChangesCarEventHandler(float xPos);
public delegate void PlayerAccusesSuspectEventHandler();

public class PlayerCharacter : MonoBehaviour
{
	// consts
	private const float TURN_SPEED = 0.15f;
	private const float WALK_SPEED = 0.13f;

	// members
	private Animator _animatorRef;
	private Transform _modelTransformRef, _transformRef;
	/// <summary>
	/// The widened edges of the current car; passing either one triggers a car change.
	/// </summary>
	private float _leftCarBound, _rightCarBound;
	
	// getters/setters
	public int CurrentCarIndex { get; set; }
	/// <summary>
	/// While true, Update skips all movement and input.
	/// </summary>
	public bool IsAccusing { get; set; }

	// observer pattern
	public event PlayerChangesCarEventHandler PlayerChangesCarEvent;
	public event PlayerAccusesSuspectEventHandler PlayerAccusesSuspectEvent;

	// Use this for initialization
	void Start()
	{
		// cache stuff
		_transformRef = this.gameObject.transform;
		_modelTransformRef = _transformRef.GetChildByName("Model");
		_animatorRef = _modelTransformRef.GetComponent<Animator>();

		this.IsAccusing = false;

		// start stuff: the bounds of car 0, where the detective starts
		_leftCarBound = TrainBounds.START_POS - TrainBounds.TRANSITION_BUFFER;
		// Car 0 spans -8.5 to 9.5. LEFT_BOUND (-6.5) lies inside it, so the player can never drop
		// below car 0.
		_rightCarBound = TrainBounds.START_POS + TrainBounds.WIDTH_PER_CAR + TrainBounds.TRANSITION_BUFFER;
	}

	// Update is called once per frame
	void Update()
	{
		if (this.IsAccusing)
		{
			return;
		}

		// move by left stick
		Vector2 leftStick = GamepadInput.GamePad.GetAxis(GamepadInput.GamePad.Axis.LeftStick, GamepadInput.GamePad.Index.One);
		// A full stick deflection moves 0.13 units per frame.
		float newX = Mathf.Clamp(_transformRef.position.x + leftStick.x * PlayerCharacter.WALK_SPEED, TrainBounds.LEFT_BOUND, TrainBounds.RIGHT_BOUND);
		_transformRef.position = new Vector3(newX, _transformRef.position.y, _transformRef.position.z);

		// animate character
		if (leftStick.x < 0f && _modelTransformRef.rotation.y * Mathf.Rad2Deg != Common.LEFT_ROTATION.y)
		{
			_animatorRef.Play("Walk1");
			_modelTransformRef.rotation = Quaternion.Lerp(_modelTransformRef.rotation, Common.LEFT_ROTATION, Time.time * PlayerCharacter.TURN_SPEED);
		}
		else if (leftStick.x > 0f && _modelTransformRef.rotation.y * Mathf.Rad2Deg != Common.RIGHT_ROTATION.y)
		{
			_animatorRef.Play("Walk1");
			_modelTransformRef.rotation = Quaternion.Lerp(_modelTransformRef.rotation, Common.RIGHT_ROTATION, Time.time * PlayerCharacter.TURN_SPEED);
		}
		else if (_modelTransformRef.rotation.y * Mathf.Rad2Deg != Common.DEFAULT_ROTATION.y)
		{
			_animatorRef.Play("Idle");
			_modelTransformRef.rotation = Quaternion.Lerp(_modelTransformRef.rotation, Common.DEFAULT_ROTATION, Time.time * PlayerCharacter.TURN_SPEED);
		}

		// if moving to new car
		if (_transformRef.position.x < _leftCarBound)
		{
			// The index changes by at most one car per frame.
			switchToCar(CurrentCarIndex - 1);
		}
		else if (_transformRef.position.x > _rightCarBound)
		{
			switchToCar(CurrentCarIndex + 1);
		}

		// accuses a suspect
		if (GamepadInput.GamePad.GetButtonUp(GamepadInput.GamePad.Button.A, GamepadInput.GamePad.Index.One))
		{
			AccuseASuspect();
		}
	}

	// switches to a new train car
	private void switchToCar(int carIndex)
	{
		this.CurrentCarIndex = carIndex;

		// Car 1 gives 8.5 to 26.5, so the player must go 0.5 past a seam before the index changes
		// back, which stops flicker at the edge.
		_leftCarBound = TrainBounds.START_POS + this.CurrentCarIndex * TrainBounds.WIDTH_PER_CAR - TrainBounds.TRANSITION_BUFFER;
		_rightCarBound = TrainBounds.START_POS + (this.CurrentCarIndex + 1) * TrainBounds.WIDTH_PER_CAR + TrainBounds.TRANSITION_BUFFER;

		if (PlayerChangesCarEvent != null)
		{
            // Sends the car index times 17, for example 17 for car 1, as the camera's target x.
            PlayerChangesCarEvent(this.CurrentCarIndex * TrainBounds.WIDTH_PER_CAR);
		}
	}

	// accuses
	private void AccuseASuspect()
	{
		// Set before the event fires, so the handler can clear it when nobody is close.
		this.IsAccusing = true;
		_animatorRef.Play("Interrogate");

		if (PlayerAccusesSuspectEvent != null)
		{
			PlayerAccusesSuspectEvent();
		}
	}

	// faces a position
	public void FaceDirection(Vector3 position)
	{
		// Turns toward the side the position is on; an equal x counts as right.
		if (position.x < _transformRef.position.x)
		{
			_modelTransformRef.rotation = Quaternion.Lerp(_modelTransformRef.rotation, Common.LEFT_ROTATION, Time.time * PlayerCharacter.TURN_SPEED);
		}
		else
		{
			_modelTransformRef.rotation = Quaternion.Lerp(_modelTransformRef.rotation, Common.RIGHT_ROTATION, Time.time * PlayerCharacter.TURN_SPEED);
		}
	}
}
