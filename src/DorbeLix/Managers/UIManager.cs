using UnityEngine;

using DorbeLix.UI.Popups;

namespace DorbeLix.Managers
{
    public class UIManager : MonoBehaviour
    {
        private GenericPopup _genericPopup;

        public void RegisterGenericPopup(GenericPopup popup)
        {
            _genericPopup = popup;
        }

        /// <summary>
        /// Puts the loaded scene's countdown back to idle, so its remaining beeps and end event do not
        /// play. The countdown may sit under an inactive HUD.
        /// </summary>
        public void stopCountdown()
        {
            CountdownCueHandler countdown = FindObjectOfType<CountdownCueHandler>(true);
            if (countdown != null)
            {
                countdown.GetComponent<Animator>().Play("Idle");
            }
        }
    }
}
