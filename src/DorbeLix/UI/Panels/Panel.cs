/*
 * Base class for animated panels. Show turns the canvas on and plays the show clip, while Hide
 * only plays the hide clip and leaves the canvas on. The instant variants jump straight to a final
 * clip, and InstantHide also turns the canvas off. Each missing canvas or animator is skipped.
 * Show and Hide clear isAnimationComplete, and OnAnimationComplete sets it again. Each panel
 * listens to GameManager events only while enabled, and subclasses override the empty event and
 * language hooks.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using DorbeLix.Managers;

/// <summary>
/// Contains a single canvas component with Panel group script, and an animator
/// with "Show" "Hide" "Standby" "InstantShow" animations with "View Complete" Event. via CanvasAnimation
/// </summary>

namespace DorbeLix.UI.Panels
{
	public class Panel : MonoBehaviour
	{
		//Base
		[Header("Panel Base")]
		public CanvasSwitcher _canvas;
		public Animator _animator;
		public RectTransform _rectTransform;

		//State
		public bool isAnimationComplete = false;

		#region Unity events

		public virtual void OnEnable()
		{
			// This is removed again in OnDisable, so a disabled panel stops getting game events.
			GameManager.OnGameManagerEvent += OnGameManagerEvent;
		}

		public virtual void OnDisable()
		{
			GameManager.OnGameManagerEvent -= OnGameManagerEvent;
		}

		#endregion

		#region Show / hide methods - Called from UI Manager


		public virtual void Show()
		{
			isAnimationComplete = false;

			if(_canvas != null)
			_canvas.Show();
			if(_animator != null)
			_animator.Play("Panel-Show");
		}

		public virtual void Hide()
		{
			isAnimationComplete = false;
			
			if(_animator != null)
			_animator.Play("Panel-Hide");
		}

		public virtual void InstantShow()
		{
			if(_animator != null)
			_animator.Play("Panel-InstantShow");
		}

		public virtual void InstantHide()
		{
			if(_animator != null)
			_animator.Play("Panel-Standby");

			if(_canvas != null)
			_canvas.Hide();
		}

		#endregion

		#region Public methods

		public virtual void SetAsLastSibling()
		{
			_rectTransform.SetAsLastSibling();
		}

		public virtual void OnLanguageChanged()
		{
			
		}

		public virtual void OnGameManagerEvent(GameActivity activity)
		{
			
		}

		#endregion

		/// <summary>
		/// Waits t seconds, then hides with the animation; it only runs when started with
		/// StartCoroutine.
		/// </summary>
		public virtual IEnumerator DelayAndHide(float t)
		{
			yield return new WaitForSeconds(t);

			Hide();
		}

		public virtual IEnumerator DelayAndInstantHide(float t)
		{
			yield return new WaitForSeconds(t);

			InstantHide();
		}

		private void OnAnimationComplete()
		{
			isAnimationComplete = true;
		}
	}
}
