/*
 * Gives each MonoBehaviour subclass a static Instance and CachedTransform, found by scene search
 * on Awake or on first access. Show and Hide toggle that instance's GameObject.
 */
using UnityEngine;

public class MonoBehaviourSingleton <T> : MonoBehaviour where T : MonoBehaviour {
	
	void Awake()
	{
		Cache();
	}

	static T _instance;
	public static T Instance
	{ 
		get{
			Cache();
			return _instance; 
		}
	}

	static Transform _cachedTransform;
	public static Transform CachedTransform
	{ 
		get{
			Cache();
			return _cachedTransform;
		}
	}

	/// <summary>
	/// Searches only while no instance is held, so later accesses reuse the stored object and
	/// transform.
	/// </summary>
	static void Cache()
	{
		if (_instance == null)
		{
			_instance = (T)FindObjectOfType (typeof(T));
			if (_instance != null)
				_cachedTransform = _instance.transform; 
		}
		
	}

	public static void Show()
	{
		Instance.gameObject.SetActive(true);
	}

	public static void Hide()
	{
		Instance.gameObject.SetActive(false);
	}
}
