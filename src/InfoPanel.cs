/*
 * Wraps a CanvasSwitcher popup with Show and Hide. The close button hides it and plays the menu
 * click sound; other buttons do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

using DorbeLix.Managers;
using DorbeLix.UI.Panels;

/// <summary>
/// Additional info panel
/// </summary>

public class InfoPanel : MonoBehaviour
{
	//Inspector
	[SerializeField] private CanvasSwitcher _popup;
	[SerializeField] private Button _buttonClose;

	//Event Handles
	public void OnClick(Button button)
	{
		if(button == _buttonClose)
		{
			Hide();
			Manager.Audio.PlaySoundFx(AudioSoundFx.MenuClick);
		}
	}

	public void Hide()
	{
		_popup.Hide();
	}

	public void Show()
	{
		_popup.Show();
	}
}
