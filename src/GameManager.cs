/*
 * Keeps one GameManager alive across scene loads and holds the level-select layout's position and
 * scale, which LevelSelectManager reads to restore a zoomed view. Both start at zero, meaning
 * nothing is stored.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public static GameManager gameManager = null;

	private Vector3 posLevelSelectManager;
	private Vector3 scaleLevelSelectManager;

	private void Awake()
	{
		if (gameManager == null)
		{
			gameManager = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}

		// Destroy is deferred, so a duplicate still runs these lines, but they reset only its own
		// fields and leave the kept instance's stored layout intact.
		posLevelSelectManager = Vector3.zero;
		scaleLevelSelectManager = Vector3.zero;

		Time.timeScale = 1f;
	}

	public void SetLevelSelectManagerPosition(Vector3 pos)
	{
		posLevelSelectManager = pos;
	}

	public Vector3 GetLevelSelectManagerPosition()
	{
		return posLevelSelectManager;
	}

	public void SetLevelSelectManagerScale(Vector3 scale)
	{
		scaleLevelSelectManager = scale;
	}

	public Vector3 GetLevelSelectManagerScale()
	{
		return scaleLevelSelectManager;
	}
}
