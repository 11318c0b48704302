using UnityEngine;

namespace DorbeLix.UI.Panels
{
	/// <summary>
	/// Turns the Canvas on its own object on and off.
	/// </summary>
	public class CanvasSwitcher : MonoBehaviour
	{
		public void Show()
		{
			GetComponent<Canvas>().enabled = true;
		}

		public void Hide()
		{
			GetComponent<Canvas>().enabled = false;
		}
	}
}
