/*
 * A reusable dialog that registers itself with the UI manager at Start. Show fills the header,
 * message and details text, stores the caller's callback, switches to the Okay or Yes/No buttons
 * for the type, then runs the base show animation. A click passes the matching answer to the
 * callback, hides the popup at once and plays the click sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using DorbeLix.Managers;
using DorbeLix.Settings;
using DorbeLix.UI.Panels;

/// <summary>
/// Generic banner popup with header, message, and details. Okay only or Yes And No
/// </summary>

namespace DorbeLix.UI.Popups
{
	public class GenericPopup : Panel 
	{
		[Header("Generic")]
		//Inspector
		[SerializeField] private Image _imageHeader;		// Header banner
		[SerializeField] private Image _imageBackground;	// Background image
		[SerializeField] private Text _textHeader;			// Short title
		[SerializeField] private Text _textMessage;			// More info 
		[SerializeField] private Text _textDetails;			// If we need more info!

		[Header("Navigation")]
		[SerializeField] private Button _buttonOkay;		// Simple answer
		[SerializeField] private Button _buttonYes;			// Positive answer
		[SerializeField] private Button _buttonNo;			// Negative answer

		private Action<GenericAnswer> _callback;			// Result

		private void Start()
		{
			Manager.UI.RegisterGenericPopup(this);

			OnLanguageChanged();
		}

		public void Show(string header, string message, string details, GenericType type, Action<GenericAnswer> callback)
		{
			_textHeader.text = header;
			_textMessage.text = message;
			_textDetails.text = details;
			// Only one callback is kept, so a second Show before any click replaces the first
			// caller's callback.
			_callback = callback;

			SetButtons(type);

			Show();
		}

		public void OnClick(Button button)
		{
			if(button == _buttonOkay)
			{
				// Show must have stored a non-null callback before any button here is clicked.
				_callback(GenericAnswer.Okay);
			}
			else if(button == _buttonYes)
			{
				_callback(GenericAnswer.Yes);
			}
			else if(button == _buttonNo)
			{
				_callback(GenericAnswer.No);
			}

			// This hide runs even when the button matched none of the three, so any click closes
			// the popup.
			InstantHide();
			Manager.Audio.PlaySoundFx(AudioSoundFx.MenuClick);
		}

		private void SetButtons(GenericType type)
		{
			switch(type)
			{
			case GenericType.OkayOnly:
				_buttonOkay.gameObject.SetActive(true);
				_buttonYes.gameObject.SetActive(false);
				_buttonNo.gameObject.SetActive(false);
				break;

			case GenericType.YesAndNo:
				_buttonOkay.gameObject.SetActive(false);
				_buttonYes.gameObject.SetActive(true);
				_buttonNo.gameObject.SetActive(true);
				break;
			}
		}

		public override void OnLanguageChanged()
		{
			
		}
	}
}
