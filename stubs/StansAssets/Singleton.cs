// Stand-in for Stan's Assets' Singleton pattern: Instance is the live instance, else one found in the
// scene, else a new GameObject carrying T.
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T s_instance;

		public static T Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = Object.FindObjectOfType(typeof(T)) as T;
					if (s_instance == null) s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return s_instance;
			}
		}

		protected virtual void OnApplicationQuit() { }
	}
}
