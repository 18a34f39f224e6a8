/*
 * A push button with a pause prefab field and no overridden behavior.
 */
using UnityEngine;

public class ButtonPauseGame : PushButton
{
	public GameObject pauseGamePrefab;
}
