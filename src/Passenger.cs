/*
 * Drives one passenger as a small state machine of standing, walking, running and dead, moving it
 * along x each frame and turning its model toward the way it moves. A standing passenger waits a
 * random time, then raises PassengerRequestStandingSpotEvent so a subscriber can set TargetPos,
 * and walks there before idling again. After each step it recomputes the car index from x and
 * moves and counts down any visible speech bubble. Outside callers change its state through
 * GetMurdered, SaySomething and RunAway.
 */
using UnityEngine;

public delegate void PassengerRequestStandingSpotEventHandler(Passenger passenger);

public class Passenger : MonoBehaviour
{
	// consts
	private const int STANDING = 0;
	private const int WALKING = 1;
	private const int RUNNING = 2;
	/// <summary>
	/// Update has no case for DEAD, so a dead passenger stays still but still updates its car and
	/// bubble.
	/// </summary>
	private const int DEAD = 3;

	private const float TURN_SPEED = 0.1f;
	/// <summary>
	/// These speeds are per frame, not per second.
	/// </summary>
	private const float WALK_SPEED = 0.12f;
	private const float RUN_SPEED = 0.2f;

	// members
	private Animator _animatorRef;
	private Transform _modelTransformRef, _transformRef;

	private int _currentState;
	private float _timeUntilNextState;

	private GameObject _speechBubble;
	private string _speechIcon;
	private float _timeToShowSpeechBubble;
	
	// getters/setters
	public int CurrentCarIndex { get; set; }
	public bool IsMurderer { get; set; }
	public Vector3 TargetPos { get; set; }

	// observer pattern
	public event PassengerRequestStandingSpotEventHandler PassengerRequestStandingSpotEvent;

	// Use this for initialization
	void Start()
	{
		_currentState = STANDING;
		// The first walk begins 1 to 4 seconds after start.
		_timeUntilNextState = Random.Range(1f, 4f);

		// cache stuff
		_transformRef = this.gameObject.transform;
		_modelTransformRef = _transformRef.GetChildByName("Model");
		_animatorRef = _modelTransformRef.GetComponent<Animator>();

		// get a spot to stand at
		_transformRef.position = RandomPosition;

		// create speech bubble
		GameObject bubblePrefab = (GameObject) Resources.Load("Entities/SpeechBubble");
		_speechBubble = Instantiate(bubblePrefab) as GameObject;
		// The bubble is parented to the passenger so it follows it; its local x is set each frame
		// while shown.
		_speechBubble.transform.parent = this.transform;
		_speechBubble.SetActive(false);
		// An empty name means no icon is active yet.
		_speechIcon = string.Empty;
	}

	// Update is called once per frame
	void Update()
	{
		_timeUntilNextState -= Time.deltaTime;

		switch (_currentState)
		{
		case STANDING:
			_modelTransformRef.rotation = Quaternion.Lerp(_modelTransformRef.rotation, Common.DEFAULT_ROTATION, Time.time * TURN_SPEED);

			if (_timeUntilNextState <= 0f)
			{
				_currentState = WALKING;
				// The handler sets TargetPos right away. With no subscriber, the passenger walks
				// toward its previous target.
				RequestNewStandingSpot();

				_animatorRef.Play("Walk2");
			}
			break;

		case WALKING:
			if (TargetPos.x < _transformRef.position.x)
			{
				_modelTransformRef.rotation = Quaternion.Lerp(_modelTransformRef.rotation, Common.LEFT_ROTATION, Time.time * TURN_SPEED);

				_transformRef.position = new Vector3(_transformRef.position.x - WALK_SPEED, _transformRef.position.y, _transformRef.position.z);
				// Arrival is detected by passing the target, so the overshoot is at most 0.12.
				if (TargetPos.x >= _transformRef.position.x)
				{
					_currentState = STANDING;
					// Pauses after a walk are longer, 7 to 20 seconds.
					_timeUntilNextState = Random.Range(7f, 20f);
					_animatorRef.Play("Idle");
				}
			}
			else
			{
				_modelTransformRef.rotation = Quaternion.Lerp(_modelTransformRef.rotation, Common.RIGHT_ROTATION, Time.time * TURN_SPEED);

				_transformRef.position = new Vector3(_transformRef.position.x + WALK_SPEED, _transformRef.position.y, _transformRef.position.z);
				if (TargetPos.x <= _transformRef.position.x)
				{
					_currentState = STANDING;
					_timeUntilNextState = Random.Range(7f, 20f);
					_animatorRef.Play("Idle");
				}
			}
			break;

		// Targets are the train bounds and newX is clamped to those same bounds, so the runner
		// stops exactly at the end and stays RUNNING.
		case RUNNING:
			if (TargetPos.x < _transformRef.position.x)
			{
				_modelTransformRef.rotation = Quaternion.Lerp(_modelTransformRef.rotation, Common.LEFT_ROTATION, Time.time * TURN_SPEED);

				float newX = Mathf.Clamp(_transformRef.position.x - RUN_SPEED, TrainBounds.LEFT_BOUND, TrainBounds.RIGHT_BOUND);
				_transformRef.position = new Vector3(newX, _transformRef.position.y, _transformRef.position.z);
			}
			else if (TargetPos.x > _transformRef.position.x)
			{
				_modelTransformRef.rotation = Quaternion.Lerp(_modelTransformRef.rotation, Common.RIGHT_ROTATION, Time.time * TURN_SPEED);

				float newX = Mathf.Clamp(_transformRef.position.x + RUN_SPEED, TrainBounds.LEFT_BOUND, TrainBounds.RIGHT_BOUND);
				_transformRef.position = new Vector3(newX, _transformRef.position.y, _transformRef.position.z);
			}
			break;
		}

		DetermineCurrentCar();
		DetermineSpeechBubbleDisplay();
	}

	// determines the train car index
	private void DetermineCurrentCar()
	{
		// Example: x = 20 gives floor((20 + 8) / 17) = 1.
		CurrentCarIndex = Mathf.FloorToInt((_transformRef.position.x - TrainBounds.START_POS) / TrainBounds.WIDTH_PER_CAR);
	}

	// determines speech bubble display
	private void DetermineSpeechBubbleDisplay()
	{
		if (_timeToShowSpeechBubble > 0f)
		{
			float carCenter = TrainBounds.START_POS + CurrentCarIndex * TrainBounds.WIDTH_PER_CAR + (TrainBounds.WIDTH_PER_CAR * 0.5f);
			// Moves the bubble 15% of the way toward the car's centre. At x = 12 in car 1 (centre
			// 17.5) it shifts 0.825 to the right.
			float xOffset = (carCenter - _transformRef.position.x) * 0.15f;

			_speechBubble.transform.localPosition = new Vector3(xOffset, _speechBubble.transform.localPosition.y, _speechBubble.transform.localPosition.z);

			_timeToShowSpeechBubble -= Time.deltaTime;
			if (_timeToShowSpeechBubble <= 0f)
			{
				_speechBubble.SetActive(false);
			}
		}
	}

	// requests a standing spot
	private void RequestNewStandingSpot()
	{
		// Raising the event is skipped when nobody is subscribed.
		if (PassengerRequestStandingSpotEvent != null)
		{
			PassengerRequestStandingSpotEvent(this);
		}
	}

	// is murdered ya'll
	public void GetMurdered()
	{
		_currentState = DEAD;
		_animatorRef.Play("Death");
	}

	// says something
	public void SaySomething(string iconName)
	{
		_speechBubble.SetActive(true);
		// The bubble shows for 16 seconds, and the same 16 seconds delays the next walk.
		_timeToShowSpeechBubble = 16f;

		// Stops the passenger in place while it talks.
		_currentState = STANDING;
		_timeUntilNextState = 16f;

		if (_speechIcon != string.Empty)
		{
			// Hides the previous icon first, so only one icon is visible.
			Transform iconTr = _speechBubble.transform.GetChildByName(_speechIcon);

			if (iconTr != null)
			{
				iconTr.gameObject.SetActive(false);
			}
		}

		_speechIcon = iconName;
		// The icon child's name must equal the trait string, or nothing is shown.
		Transform newIconTr = _speechBubble.transform.GetChildByName(_speechIcon);

		if (newIconTr != null)
		{
			newIconTr.gameObject.SetActive(true);
		}
	}

	// runs away!
	public void RunAway(float direction)
	{
		if (direction > 0f)
		{
			TargetPos = new Vector3(TrainBounds.RIGHT_BOUND, _transformRef.position.y, _transformRef.position.z);
		}
		else
		{
			TargetPos = new Vector3(TrainBounds.LEFT_BOUND, _transformRef.position.y, _transformRef.position.z);
		}

		_currentState = RUNNING;
		_animatorRef.Play("Run");
	}

	// getters
	public Vector3 RandomPosition
	{
		get
		{
			// Integer Random.Range excludes its maximum, so spotIndex is 0 to 3.
			int spotIndex = Random.Range(0, TrainBounds.NUM_CARS - 1);
			// Measured from LEFT_BOUND; car 2 gives -6.5 + 34 + 0.5 = 28, plus up to 17.
			float xStart = TrainBounds.LEFT_BOUND + TrainBounds.WIDTH_PER_CAR * spotIndex + TrainBounds.TRANSITION_BUFFER;
			float xOffset = Random.Range(0f, TrainBounds.WIDTH_PER_CAR);

			// Keeps the current y and z.
			return new Vector3(xStart + xOffset, _transformRef.position.y, _transformRef.position.z);
		}
	}

	public bool IsAlive
	{
		get
		{
			return (_currentState != DEAD);
		}
	}
}
