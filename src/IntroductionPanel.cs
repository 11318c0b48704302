/*
 * Wraps the tutorial CanvasSwitcher with Show and Hide, and a close button that hides it with a
 * click sound. Its Start clears the game's first-run flag.
 */
using UnityEngine;
using UnityEngine.UI;

using DorbeLix.Managers;
using DorbeLix.UI.Panels;

/// <summary>
/// Quick tutorial panel
/// 
/// </summary>

public class IntroductionPanel : MonoBehaviour
{
	[SerializeField] private CanvasSwitcher _panel;
	[SerializeField] private Button _buttonClose;

	private void Start()
	{
		Manager.Game.SetFirstRun(false);
	}

	//Event Handles
	public void OnClick(Button button)
	{
		if(button == _buttonClose)
		{
			_panel.Hide();
			Manager.Audio.PlaySoundFx(AudioSoundFx.MenuClick);
		}
	}

	public void Hide()
	{
		_panel.Hide();
	}

	public void Show()
	{
		_panel.Show();
	}
}
