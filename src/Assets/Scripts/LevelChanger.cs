/*
 * Awake stores the instance in current; FadeToLevel only calls SceneManager.LoadScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelChanger : MonoBehaviour
{
	public static LevelChanger current;

	void Awake ()
	{
		current = this;
	}

	public void FadeToLevel (int levelIndex)
	{
		SceneManager.LoadScene (levelIndex);
	}
}
