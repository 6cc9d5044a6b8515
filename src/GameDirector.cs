/*
 * Runs one round of the murder game. Start builds standing spots along each car, wires up twenty
 * scene passengers, secretly picks one as the murderer, and fills a trait list indexed the same
 * way as the passengers. Update counts down a timer, and when the murderer is near the middle of a
 * car the player is not in, it kills another living passenger there. Each kill shortens the next
 * delay, shows the camera alert and has a witness describe one of the murderer's traits.
 * Passengers request spots through an event, and the player's accuse event ends the round and
 * reloads the intro scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameDirector : MonoBehaviour
{
	// consts
	private const int NUM_PASSENGERS = 20;

	// members
	private CameraDirector _cameraDirectorRef;
	/// <summary>
	/// Shows the round's result message; it starts empty.
	/// </summary>
	private Text _resultsTextRef;

	private PlayerCharacter _playerRef;

	private List<Passenger> _allPassengers;
	private List<PassengerTraits.Traits> _allTraits;

	private List<StandingSpot> _allStandingSpots;

	// murders
	private int _murdererIndex;
	private int _numMurders;
	private float _timeUntilMurder;


	// Use this for initialization
	void Start()
	{
		// The index is 0 to 19 and is used for both _allPassengers and _allTraits, so the two
		// lists must stay in the same order.
		_murdererIndex = Random.Range(0, NUM_PASSENGERS);
		_numMurders = 0;
		// The first murder can come after two seconds.
		_timeUntilMurder = 2f;

		_cameraDirectorRef = this.gameObject.GetComponent<CameraDirector>();
		// Needs a scene object named "Text" that has a Text component.
		_resultsTextRef = GameObject.Find("Text").GetComponent<Text>();
		_resultsTextRef.text = string.Empty;

		_playerRef = GameObject.Find("PlayerCharacter").GetComponent<PlayerCharacter>();
		_playerRef.PlayerAccusesSuspectEvent += OnPlayerAccusesSuspectEvent;

		_allStandingSpots = new List<StandingSpot>();

		// generate standing spots
		for (int i = 0; i < TrainBounds.NUM_CARS; i ++)
		{
			// Each car's spots start just past its left platform; for car 0 that is -8 + 0 + 2 =
			// -6.
			float xPos = TrainBounds.START_POS + (i * TrainBounds.WIDTH_PER_CAR) + TrainBounds.PLATFORM_WIDTH;
			// Usable width is 17 - 2 * 2 = 13, so the ten spots are 1.3 apart.
			float width = (TrainBounds.WIDTH_PER_CAR - TrainBounds.PLATFORM_WIDTH * 2f);

			for (int j = 0; j < 10; j ++)
			{
				// For car 4 the spots run from 62 to 73.7, all below RIGHT_BOUND 74.5.
				float adjustedPos = xPos + (width * 0.1f) * j;

				if (adjustedPos < TrainBounds.RIGHT_BOUND)
				{
					_allStandingSpots.Add(new StandingSpot(adjustedPos));
				}
			}
		}

		_allPassengers = new List<Passenger>();

		// hook up all passengers
		Transform passengersParentTr = this.transform.GetChildByName("Passengers");
		for (int i = 0; i < NUM_PASSENGERS; i ++)
		{
			// Children must be named Passenger0 through Passenger19, under a child named
			// Passengers.
			Transform passengerTr = passengersParentTr.GetChildByName("Passenger" + i);
			Passenger passenger = passengerTr.GetComponent<Passenger>();
			passenger.PassengerRequestStandingSpotEvent += OnPassengerRequestStandingSpotEvent;
			// Exactly one passenger gets the flag, the one at _murdererIndex.
			passenger.IsMurderer = (i == _murdererIndex);

			_allPassengers.Add(passenger);
		}

		// generate all traits
		_allTraits = new List<PassengerTraits.Traits>();
		// Entry i describes passenger i, and only the murderer's entry is read, in KillPassenger.
		// There are twenty rows, one per passenger, so keep this list the same length as
		// NUM_PASSENGERS.
		_allTraits.Add(new PassengerTraits.Traits(PassengerTraits.HAT_YELLOW, PassengerTraits.HAIR_BLONDE, PassengerTraits.SHIRT_GREEN, PassengerTraits.PANTS_WHITE, PassengerTraits.GENDER_FEMALE));
		_allTraits.Add(new PassengerTraits.Traits(PassengerTraits.HAT_YELLOW, PassengerTraits.HAIR_BLACK, PassengerTraits.SHIRT_PURPLE, PassengerTraits.PANTS_WHITE, PassengerTraits.GENDER_FEMALE));
		_allTraits.Add(new PassengerTraits.Traits(PassengerTraits.HAT_YELLOW, PassengerTraits.HAIR_BLONDE, PassengerTraits.SHIRT_PURPLE, PassengerTraits.PANTS_ORANGE, PassengerTraits.GENDER_FEMALE));
		_allTraits.Add(new PassengerTraits.Traits(PassengerTraits.HAT_YELLOW, PassengerTraits.HAIR_BLACK, PassengerTraits.SHIRT_GREEN, PassengerTraits.PANTS_WHITE, PassengerTraits.GENDER_MALE));
		_allTraits.Add(new PassengerTraits.Traits(PassengerTraits.HAT_YELLOW, PassengerTraits.HAIR_BLONDE, PassengerTraits.SHIRT_GREEN, PassengerTraits.PANTS_ORANGE, PassengerTraits.GENDER_MALE));
		_allTraits.Add(new PassengerTraits.Traits(PassengerTraits.HAT_BLUE, PassengerTraits.HAIR_BLACK, PassengerTraits.SHIRT_PURPLE, PassengerTraits.PANTS_ORANGE, PassengerTraits.GENDER_MALE));
		_allTraits.Add(new PassengerTraits.Traits(PassengerTraits.HAT_BLUE, PassengerTraits.HAIR_BLONDE, PassengerTraits.SHIRT_PURPLE, PassengerTraits.PANTS_WHITE, PassengerTraits.GENDER_MALE));
		_allTraits.Add(new PassengerTraits.Traits(PassengerTraits.HAT_BLUE, PassengerTraits.HAIR_BLONDE, PassengerTraits.SHIRT_GREEN, PassengerTraits.PANTS_ORANGE, PassengerTraits.GENDER_FEMALE));
		_allTraits.Add(new PassengerTraits.Traits(PassengerTraits.HAT_BLUE, PassengerTraits.HAIR_BLACK, PassengerTraits.SHIRT_PURPLE, PassengerTraits.PANTS_ORANGE, PassengerTraits.GENDER_FEMALE));
		_allTraits.Add(new PassengerTraits.Traits(PassengerTraits.HAT_BLUE, PassengerTraits.HAIR_BLONDE, PassengerTraits.SHIRT_PURPLE, PassengerTraits.PANTS_WHITE, PassengerTraits.GENDER_FEMALE));
		_allTraits.Add(new PassengerTraits.Traits(PassengerTraits.HAT_BLUE, PassengerTraits.HAIR_BLACK, PassengerTraits.SHIRT_GREEN, PassengerTraits.PANTS_ORANGE, PassengerTraits.GENDER_MALE));
		_allTraits.Add(new PassengerTraits.Traits(PassengerTraits.HAT_BLUE, PassengerTraits.HAIR_BLACK, PassengerTraits.SHIRT_GREEN, PassengerTraits.PANTS_WHITE, PassengerTraits.GENDER_MALE));
		_allTraits.Add(new PassengerTraits.Traits(PassengerTraits.HAT_NONE, PassengerTraits.HAIR_BLONDE, PassengerTraits.SHIRT_PURPLE, PassengerTraits.PANTS_WHITE, PassengerTraits.GENDER_FEMALE));
		_allTraits.Add(new PassengerTraits.Traits(PassengerTraits.HAT_NONE, PassengerTraits.HAIR_BLACK, PassengerTraits.SHIRT_PURPLE, PassengerTraits.PANTS_ORANGE, PassengerTraits.GENDER_FEMALE));
		_allTraits.Add(new PassengerTraits.Traits(PassengerTraits.HAT_NONE, PassengerTraits.HAIR_BLONDE, PassengerTraits.SHIRT_GREEN, PassengerTraits.PANTS_WHITE, PassengerTraits.GENDER_MALE));
		_allTraits.Add(new PassengerTraits.Traits(PassengerTraits.HAT_NONE, PassengerTraits.HAIR_BLACK, PassengerTraits.SHIRT_GREEN, PassengerTraits.PANTS_ORANGE, PassengerTraits.GENDER_MALE));
		_allTraits.Add(new PassengerTraits.Traits(PassengerTraits.HAT_NONE, PassengerTraits.HAIR_BLONDE, PassengerTraits.SHIRT_PURPLE, PassengerTraits.PANTS_ORANGE, PassengerTraits.GENDER_MALE));
		_allTraits.Add(new PassengerTraits.Traits(PassengerTraits.HAT_NONE, PassengerTraits.HAIR_BLACK, PassengerTraits.SHIRT_PURPLE, PassengerTraits.PANTS_WHITE, PassengerTraits.GENDER_MALE));
		_allTraits.Add(new PassengerTraits.Traits(PassengerTraits.HAT_NONE, PassengerTraits.HAIR_BLONDE, PassengerTraits.SHIRT_GREEN, PassengerTraits.PANTS_WHITE, PassengerTraits.GENDER_FEMALE));
		_allTraits.Add(new PassengerTraits.Traits(PassengerTraits.HAT_NONE, PassengerTraits.HAIR_BLACK, PassengerTraits.SHIRT_GREEN, PassengerTraits.PANTS_ORANGE, PassengerTraits.GENDER_FEMALE));

		// The background music loops until ReturnToIntroScene stops all channels.
		GameManager.GetInstance().soundManager.PlaySound("bgm_chuggachugga", 1f, true);
	}

	// Update is called once per frame
	void Update()
	{
		// The timer keeps falling below zero until a kill resets it.
		_timeUntilMurder -= Time.deltaTime;
		// No murder happens while the player shares the murderer's car. The expired timer then
		// lets a kill fire as soon as the player leaves.
		if (_timeUntilMurder <= 0f && _playerRef.CurrentCarIndex != _allPassengers[_murdererIndex].CurrentCarIndex)
		{
			// For car 1 the centre is -8 + 17 + 8.5 = 17.5.
			float murdererCarCenter = TrainBounds.START_POS + (_allPassengers[_murdererIndex].CurrentCarIndex * TrainBounds.WIDTH_PER_CAR) + (TrainBounds.WIDTH_PER_CAR * 0.5f);
			// Measures how far the murderer stands from the middle of its current car.
			float dist = Mathf.Abs(_allPassengers[_murdererIndex].transform.position.x - murdererCarCenter);

			// The limit is 17 * 0.35 = 5.95, so the murderer must be within about 6 units of the
			// car's centre.
			if (dist < (TrainBounds.WIDTH_PER_CAR * 0.35f))
			{
				for (int i = 0; i < _allPassengers.Count; i ++)
				{
					// Kills the first living non-murderer in that car, in list order. If nobody
					// qualifies, the timer stays expired and this check runs again next frame.
					if (_allPassengers[i].CurrentCarIndex == _allPassengers[_murdererIndex].CurrentCarIndex && _allPassengers[i].IsAlive && i != _murdererIndex)
					{
						KillPassenger(_allPassengers[i]);
						// Only one victim per kill.
						break;
					}
				}
			}
		}
	}

	private void KillPassenger(Passenger passenger)
	{
		passenger.GetMurdered();
		_numMurders ++;
		// The delay drops 3 seconds per murder with a floor of 5: 22 after one, 19 after two, and
		// 5 from seven onward.
		_timeUntilMurder = Mathf.Max(5f, 25f - _numMurders * 3f);
		// The victim is in the murderer's car, so the arrow points there.
		_cameraDirectorRef.ShowMurderAlert(passenger.CurrentCarIndex);

		GameManager.GetInstance().soundManager.PlaySound("murder_screams", 1f, false);

		// show a character talking about the murderer
		List<Passenger> nearbyDudes = new List<Passenger>();
		for (int i = 0; i < _allPassengers.Count; i ++)
		{
			// Same filter as in Update. The victim is already dead here, so it is excluded from
			// the witnesses.
			if (_allPassengers[i].CurrentCarIndex == _allPassengers[_murdererIndex].CurrentCarIndex && _allPassengers[i].IsAlive && i != _murdererIndex)
			{
				nearbyDudes.Add(_allPassengers[i]);
			}
		}

		// pick proximal dude
		if (nearbyDudes.Count > 0)
		{
			// A random witness among the living passengers in the murderer's car.
			Passenger dude = nearbyDudes[Random.Range(0, nearbyDudes.Count)];

			// say something
			PassengerTraits.Traits traits = _allTraits[_murdererIndex];
			// Values 0 to 4 map one to one onto the five trait fields.
			int variation = Random.Range(0, 5);
			switch (variation)
			{
			case 0:
				dude.SaySomething(traits.hat);
				break;
			case 1:
				dude.SaySomething(traits.hair);
				break;
			case 2:
				dude.SaySomething(traits.shirt);
				break;
			case 3:
				dude.SaySomething(traits.pants);
				break;
			case 4:
				dude.SaySomething(traits.gender);
				break;
			}
		}
	}

	// Event handler: Passenger requests standing spot
	private void OnPassengerRequestStandingSpotEvent(Passenger passenger)
	{
		// remove the previous position
		for (int i = 0; i < _allStandingSpots.Count; i ++)
		{
			// Frees the spot whose x exactly matches the passenger's current target. If none
			// matches, nothing is freed.
			if (_allStandingSpots[i].Position.x == passenger.TargetPos.x)
			{
				_allStandingSpots[i].IsOccupied = false;
				break;
			}
		}

		// request a new one
		int offset = Random.Range(0, _allStandingSpots.Count - 1);
		for (int i = 0; i < _allStandingSpots.Count; i ++)
		{
			int index = (offset + i) % _allStandingSpots.Count;
			if (!_allStandingSpots[index].IsOccupied)
			{
				_allStandingSpots[index].IsOccupied = true;
				// Passenger reads only the x of this position.
				passenger.TargetPos = _allStandingSpots[index].Position;
				break;
			}
		}
	}

	private void OnPlayerAccusesSuspectEvent()
	{
		// find closest dude
		float closestDist = 200f;
		int index = 0;
		for (int i = 0; i < _allPassengers.Count; i ++)
		{
			if (_allPassengers[i].IsAlive)
			{
				float dist = MathUtil.Distance(_playerRef.transform.position, _allPassengers[i].transform.position);

				if (closestDist >= dist)
				{
					closestDist = dist;
					index = i;
				}
			}
		}

		// no one close by
		if (closestDist >= 3f)
		{
			// Nobody is within 3 units, so clearing the flag cancels the accusation and lets the
			// player move again.
			_playerRef.IsAccusing = false;
			return;
		}

		// face towards him
		_playerRef.FaceDirection(_allPassengers[index].transform.position);

		// check if it's the murderer
		if (index == _murdererIndex)
		{
			// The sign says which side the murderer is on, so RunAway sends it to the far end away
			// from the player.
			float direction = _allPassengers[index].transform.position.x - _playerRef.transform.position.x;
			_allPassengers[index].RunAway(direction);

			GameManager.GetInstance().soundManager.PlaySound("accuse_success", 1f, false);

			_resultsTextRef.text = "You caught the murderer!";
		}
		else
		{
			// A wrong accusation kills the suspect.
			_allPassengers[index].GetMurdered();

			GameManager.GetInstance().soundManager.PlaySound("accuse_wrong", 1f, false);

			_resultsTextRef.text = "You accused the wrong suspect!";
		}

		// IsAccusing stays true, so the player stays frozen for the 4 seconds before the scene
		// change. Invoke finds the method by its string name, so renaming the method breaks this
		// call.
		Invoke("ReturnToIntroScene", 4f);
	}

	private void ReturnToIntroScene()
	{
		// Stops the looping background music before the intro loads.
		GameManager.GetInstance().soundManager.StopAllChannels();
		Application.LoadLevel("IntroScene");
	}
}
