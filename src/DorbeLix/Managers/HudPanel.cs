using UnityEngine;
using UnityEngine.UI;

using DorbeLix.Managers;

/// <summary>
/// HUD panel
/// ** Contains:
/// - Speedcontrol
/// - Button(s)
/// - Vehicle Counter

/// </summary>

namespace DorbeLix.Managers
{
	public class HudPanel : MonoBehaviour
	{
		[SerializeField] private RectTransform _rectNeedle;			// Analog speedometer
		[SerializeField] private Button _buttonWheel;				// Change wheel
		[SerializeField] private Text _textDetails;					// Vehicles

	    [SerializeField] private PathMovement pathManager;
		
		private void Update()
		{
			Refresh();
		}

		/// <summary>
		/// Needle turns clockwise by 180 degrees times Manager.Score.speed, so a speed of 0.5 gives
		/// -90 on z and 1 gives -180.
		/// </summary>
		private void Refresh()
		{
			// Update speedometer
			_rectNeedle.rotation = Quaternion.Euler(0f, 0f, -(180f * Manager.Score.speed));

	        // The n0 format adds group separators and drops decimals, such as 12,345 in en-US.
	        _textDetails.text = string.Format("{0:n0} Vehicles", Manager.Score.vehicles);	// Update vehicle count
		}

		public void OnClick(Button button)
		{
			if(button == _buttonWheel)
			{
				Debug.Log("HudPanel: Got wheel press");
			}
		}


	}
}
