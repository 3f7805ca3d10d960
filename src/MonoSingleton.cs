/*
 * Lazily finds or creates one component of type T for global access, keeping a created one across
 * scene loads and clearing the reference on quit.
 */
using UnityEngine;
using LitJson;

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T instance = null;
	#region function

	public static T Instance
	{
		get
		{
			if(instance == null)
			{
				// An existing component in the scene is reused before a new one is made.
				instance = GameObject.FindObjectOfType(typeof(T)) as T;
				if (instance == null)
				{
					instance = new GameObject (typeof(T).Name).AddComponent<T> ();
					DontDestroyOnLoad(instance);
					Debug.Log("GARDETEC SDK V1.0.8");
				}
			}
			return instance;
		}
	}

	void OnApplicationQuit(){
		if (instance != null) instance = null;
	}

	#endregion
}
