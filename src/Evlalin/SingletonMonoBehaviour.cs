/*
 * Lazily created singleton: Instance returns the cached component, else finds one in the scene,
 * else adds one to a new GameObject named after T. OnDestroy clears the cache.
 */
using UnityEngine;

namespace Evlalin
{
	public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		protected static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = (T)FindObjectOfType(typeof(T));

					if (_instance == null)
					{
						GameObject singleton = new GameObject();
						singleton.name = typeof(T).ToString();
						_instance = singleton.AddComponent<T>();
					}
				}
				return _instance;
			}
		}

		protected SingletonMonoBehaviour(){}
		
		protected virtual void OnDestroy()
		{
			// A destroyed duplicate must not clear the cache of the live instance.
			if (SingletonMonoBehaviour<T>._instance == this)
			{
				SingletonMonoBehaviour<T>._instance = null;
			}
        }
	}
}
