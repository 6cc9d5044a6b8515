using UnityEngine;

/**
 * Convenience class for quicker, extended access to the things specified,
 * are cached, and some other helper functions.
 */
public class ExtendedMonoBehaviour: MonoBehaviour
{
	// member vars
	protected GameObject _cachedGameObject;
	protected Transform _cachedTransform;
	protected Rigidbody _cachedRigidBody;
	
	// Initialization: overides Awake()
	private void Awake()
	{
		_cachedGameObject = this.gameObject;
		_cachedTransform = this.transform;
		_cachedRigidBody = this.GetComponent<Rigidbody>();
	}
	
	//
	// custom methods for convenience
	//
	protected void trace(params object[] args)
	{
		// Joins the arguments with ", ", for example trace(1, "a") logs "1, a".
		string traceString = string.Empty;
		string delimiter = ", ";
		for (int i = 0; i < args.Length; i ++)
		{
			if (i > 0)
			{
				traceString += delimiter;
			}
			
			traceString += args[i];
		}
		
		Debug.Log(traceString);
	}
}
