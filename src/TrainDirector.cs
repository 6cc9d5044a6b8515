using UnityEngine;

public class TrainDirector : MonoBehaviour
{
	// members
	private Transform _transformRef;
	private Vector3 _startingPos;
	private Vector3 _currentPos;

	// Use this for initialization
	void Start()
	{
		_transformRef = this.gameObject.transform;
		_startingPos = _transformRef.position;
		_currentPos = new Vector3();
	}

	// Update is called once per frame
	void Update()
	{
		// Bobs the train by ±0.03 units about its starting position. The period is 2π/8, about
		// 0.79 seconds.
		_currentPos.y = Mathf.Cos(Time.time * 8f) * 0.03f;
		_transformRef.position = _startingPos + _currentPos;
	}
}
