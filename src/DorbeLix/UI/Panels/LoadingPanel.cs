/*
 * Shows and hides the loading screen by forwarding both calls to its Inspector-set CanvasSwitcher.
 */
using UnityEngine;

/// <summary>
/// Loading Panel
///
/// </summary>

namespace DorbeLix.UI.Panels
{
	public class LoadingPanel : MonoBehaviour
	{
		[Header("Display")]
		[SerializeField] private CanvasSwitcher _panel;

		public void Show()
		{
			_panel.Show();
		}
		
		public void Hide()
		{
			_panel.Hide();
		}
	}
}
