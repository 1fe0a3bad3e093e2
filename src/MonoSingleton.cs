using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_instance;
	
	// the one in the scene, else a new object with T; kept across scene loads
	public static T instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = FindObjectOfType<T>();
				if(m_instance == null)
				{
					m_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				DontDestroyOnLoad(m_instance.gameObject);
			}
			return m_instance;
		}
	}
	
	protected void Awake()
	{
		if(m_instance == null)
		{
			m_instance = this as T;
			DontDestroyOnLoad(gameObject);
		}
		else if(m_instance != this)
		{
			Destroy(gameObject);
		}
	}
}
