/*
 * Runs the main menu: at start it hides the three sub panels, shows its own CanvasSwitcher, and
 * reopens the introduction only on a first run. Each click plays a sound, then starts the game
 * scene, opens the website or shows the info panel.
 */
using UnityEngine;
using UnityEngine.UI;

using DorbeLix.Managers;
using DorbeLix.UI.Popups;

/// <summary>
/// Main menu screen
///
/// </summary>

namespace DorbeLix.UI.Panels
{
	public class MenuPanel : MonoBehaviour
	{
		[Header("Navigation")]
		[SerializeField] private Button _buttonStart;
		[SerializeField] private Button _buttonQuanovioURL;
		[SerializeField] private Button _buttonInfo;

		[Header("Sub Panels")]
		[SerializeField] private IntroductionPanel _panelIntroduction;
		[SerializeField] private InfoPanel _panelInfo;
		[SerializeField] private LoadingPanel _panelLoading;

		// Use this for initialization
		void Start ()
		{
			_panelIntroduction.Hide();
			_panelInfo.Hide();
			_panelLoading.Hide();

			GetComponent<CanvasSwitcher>().Show();

			if(Manager.Game.firstRun)
			{
				_panelIntroduction.Show();
			}
		}

		//Event Handles
		public void OnClick(Button button)
		{
			Manager.Audio.PlaySoundFx(AudioSoundFx.MenuClick);

			if(button == _buttonStart)
			{
				// Loading is shown before the scene request, so it stays up while the request is
				// handled.
				_panelLoading.Show();
				Manager.Game.RequestScene(SceneNames.GameMain);
			}
			else if(button == _buttonQuanovioURL)
			{
				Manager.Game.RequestWebsite();
			}
			else if(button == _buttonInfo)
			{
				_panelInfo.Show();
			}
		}

	}

}
