// Stand-in for the iTween tweening library: MoveTo only, moving evenly over game time.
using UnityEngine;

public class iTween : MonoBehaviour
{
	private Vector3 _from, _to;
	private float _duration, _elapsed;

	// moves the object to position over that many seconds; a new MoveTo takes over the running one
	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		iTween tween = target.GetComponent<iTween>();
		if (tween == null)
		{
			tween = target.AddComponent<iTween>();
		}
		tween._from = target.transform.position;
		tween._to = position;
		tween._duration = time;
		tween._elapsed = 0f;
	}

	void Update()
	{
		if (_elapsed >= _duration)
		{
			return;
		}
		_elapsed += Time.deltaTime;
		float t = Mathf.Clamp(_elapsed / _duration, 0f, 1f);
		this.transform.position = _from + new Vector3((_to.x - _from.x) * t, (_to.y - _from.y) * t, (_to.z - _from.z) * t);
	}
}
