/*
 * Colors two lane light images: both start red, and GantryLight's start and end events turn a lane
 * green or back to red. Car 0 maps to light A, and any other car number maps to light B.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Updates hud light sprites
/// </summary>

namespace DorbeLix.UI.Widgets
{
	public class LightSwitcher : MonoBehaviour
	{
		// Inspector
		[SerializeField] private Image _imageLightA;	// Lane A light
		[SerializeField] private Image _imageLightB;	// Lane B light

		//Client guide colors!
		private Color _colorGreen = new Color32(0x27, 0xE8, 0x33, 0xFF);
		private Color _colorRed = new Color32(0xF9, 0x15, 0x2F, 0xFF);

		//attach
		private void OnEnable()
		{
			// These subscriptions are removed in OnDisable, so the static events stop calling this
			// widget while it is disabled.
			GantryLight.OnCarStartEvent += OnCarStartEvent;
			GantryLight.OnCarEndEvent += OnCarEndEvent;
		}
		
		//detatch
		private void OnDisable()
		{
			GantryLight.OnCarStartEvent -= OnCarStartEvent;
			GantryLight.OnCarEndEvent -= OnCarEndEvent;
		}

		private void Start()
		{
			_imageLightA.color = _colorRed;
			_imageLightB.color = _colorRed;
		}

		//events, update color state
		private void OnCarStartEvent(int car)
		{
			if(car == 0)
			{
				_imageLightA.color = _colorGreen;
			}
			else
			{
				_imageLightB.color = _colorGreen;
			}
		}

		private void OnCarEndEvent(int car)
		{
			if(car == 0)
			{
				_imageLightA.color = _colorRed;
			}
			else
			{
				_imageLightB.color = _colorRed;
			}
		}

	}
}
