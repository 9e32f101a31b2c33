/*
 * Keeps one instance of T. Instance finds or creates it on demand, and Awake registers the first
 * component and destroys the GameObject of any later one. Subclasses that override Awake must call
 * this one.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	#region Fields

	public static T instance;

	[SerializeField]
	private bool dontDestroy;

	#endregion Fields

	#region Properties

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();

				if (instance == null)
				{
					GameObject obj = new GameObject(typeof(T).Name);
					instance = obj.AddComponent<T>();
				}
			}

			return instance;
		}
	}

	#endregion Properties

	public virtual void Awake()
	{
		if (instance == null || instance == this)
		{
			instance = this as T;

			if (dontDestroy)
			{
				// Detached first because DontDestroyOnLoad only works on root objects.
				transform.parent = null;
				DontDestroyOnLoad(this.gameObject);
			}
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
