using UnityEngine;

public class MonoBehaviourSingleton <T> : MonoBehaviour where T : MonoBehaviour {
	
	void Awake()
	{
		Cach();
	}

	static T _instance;
	public static T Instance
	{ 
		get{
			Cach();
			return _instance; 
		}
	}

	static Transform _cachedTransform;
	public static Transform CachedTransform
	{ 
		get{
			Cach();
			return _cachedTransform;
		}
	}

	static void Cach()
	{
		// FindObjectOfType skips inactive objects, so Instance is null until an active T exists.
		// Once found, it stays cached even after Hide.
		if (_instance == null)
		{
			_instance = (T)FindObjectOfType (typeof(T));
			if (_instance != null)
				_cachedTransform = _instance.transform; 
		}
		
	}

	public static void Show()
	{
		// Show and Hide throw if no instance has been found.
		Instance.gameObject.SetActive(true);
	}

	public static void Hide()
	{
		Instance.gameObject.SetActive(false);
	}
}
