using UnityEngine;
using UnityEngine.UI;

using DorbeLix.Managers;
using DorbeLix.UI.Panels;
using DorbeLix.UI.Popups;

/// <summary>
/// Main gameplay panels
/// ** Contains:
/// - Speedcontrol
/// - Lights
/// - Button(s)
/// - Vehicle Counter

/// </summary>

public class MainPanel : MonoBehaviour
{
	//Inspector
	[Header("Navigation")]
	[SerializeField] private Button _buttonBack;

	// Use this for initialization
	void Start ()
	{
		
	}

	public void OnClick(Button button)
	{
		if(button == _buttonBack)
		{
			Manager.Game.RequestScene(SceneNames.GameMenu);
		}
		// The click sound plays for any button passed in, not just back, after the scene request.
		Manager.Audio.PlaySoundFx(AudioSoundFx.MenuClick);
	}
}
