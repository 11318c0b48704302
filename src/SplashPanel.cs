/*
 * Shows the splash for three seconds, then requests the menu scene and plays a click. Pressing
 * next stops that timer and requests the menu at once, and every click plays the sound, even from
 * other buttons.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using DorbeLix.Managers;

/// <summary>
/// Splash Panel
///
/// </summary>

public class SplashPanel : MonoBehaviour
{
	//Inspector
	[Header("Navigation")]
	[SerializeField] private Button _buttonNext;	// Control to continue

	// Use this for initialization
	private void Start ()
	{
		StartCoroutine(DelayAndContinue(3.0f));
	}

	private IEnumerator DelayAndContinue(float t)
	{
		yield return new WaitForSeconds(t);
		Manager.Game.RequestScene(SceneNames.GameMenu);
		Manager.Audio.PlaySoundFx(AudioSoundFx.MenuClick);
	}

	public void OnClick(Button button)
	{
		if(button == _buttonNext)
		{
			StopAllCoroutines();
			Manager.Game.RequestScene(SceneNames.GameMenu);
		}
		Manager.Audio.PlaySoundFx(AudioSoundFx.MenuClick);
	}
}
