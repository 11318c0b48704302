/*
 * Handles Vuforia tracking changes for the marker on this object. When the marker is found, it
 * enables child renderers and colliders and starts the content tied to the marker's name: the race
 * HUD and countdown, the logo animation or a marker animation. When the marker is lost, it stops
 * that content and hides the children. Start sets the camera focus and registers the handler.
 * Music calls depend on startScan, which Update sets once more than 0.1 s has passed, so earlier
 * tracking changes affect only the visuals.
 */
using UnityEngine;

namespace Vuforia
{
    public class CustomTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES

        /// <summary>
        /// Found in Start; if it is missing, the handler is never registered and gets no state
        /// changes.
        /// </summary>
        private TrackableBehaviour mTrackableBehaviour;

        [Header("RFID")]
        [SerializeField] private PathMovement pathManager;
        [SerializeField] private AIManager aiManager;
        [SerializeField] private GameObject HUD;
        [SerializeField] private Animator logoAnimator;
        [SerializeField] private Animator countdownAnimator;
        [SerializeField] private GameObject ReplayBtn;

        [Header("Rennelor")]
        [SerializeField] private MarkerAnimHandler animHandler;

        /// <summary>
        /// Stays false for about the first 0.1 s. The timer never resets, so once true it stays
        /// true.
        /// </summary>
        private bool startScan;
        private float timer;

        #endregion // PRIVATE_MEMBER_VARIABLES



        #region UNTIY_MONOBEHAVIOUR_METHODS


        void Start()
        {
            // A failure to set the focus mode is only logged, and setup continues.
            var success = CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_INFINITY);
            if (!success)
            {
                Debug.Log("Failed to set focus mode (unsupported mode).");
            }

            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }

            timer = 0f;
            startScan = false;
        }
        #endregion // UNTIY_MONOBEHAVIOUR_METHODS

        #region PUBLIC_METHODS

        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            // Any status other than these three, such as NOT_FOUND, runs the lost path and hides
            // the content.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED )
            {               
                OnTrackingFound();                            
            }
            else
            {               
                OnTrackingLost();                           
            }
        }


        private void Update()
        {
            timer += Time.deltaTime;
            if(timer > 0.1f) {
                startScan = true;
            }                   
        }


        #endregion // PUBLIC_METHODS



        #region PRIVATE_METHODS


        private void OnTrackingFound()
        {
            // includeInactive is true, so children on inactive objects are enabled too.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);


            // Enable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = true;                
            }


            // Enable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = true;                
            }

            // The names must match exactly. Because of the branch order, animHandler is used only
            // for other marker names.
            if(mTrackableBehaviour.TrackableName == "table-marker-01_markerRes01")
            {
                HUD.SetActive(true);
                // Stopping and then playing from normalized time 0 restarts the countdown from the
                // start each time the marker is found.
                countdownAnimator.StopPlayback();
                countdownAnimator.Play("CountdownAnim", 0, 0f);

                if (startScan)
                {
                    DorbeLix.Managers.Manager.Audio.StartMusic();
                }
            }

            else if (mTrackableBehaviour.TrackableName == "QuanoVio-trigger_final")
            {
                logoAnimator.StopPlayback();
                logoAnimator.Play("Take 001");               
            }

            else if (animHandler != null)
            {
                animHandler.BeginAnim();

                if (startScan)
                {
                    DorbeLix.Managers.Manager.Audio.StartMarkerMusic();
                }
            }

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
        }


        private void OnTrackingLost()
        {        
            // Losing the race marker stops the countdown, hides the HUD, stops the path movement
            // and puts the AI back at the start of the path, so finding the marker again starts
            // the race over.
            if (mTrackableBehaviour.TrackableName == "table-marker-01_markerRes01")
            {
                if(countdownAnimator != null)
                    countdownAnimator.StopPlayback();

                if(HUD != null)
                    HUD.SetActive(false);
             
                DorbeLix.Managers.Manager.UI.stopCountdown();

                if(pathManager != null)
                    pathManager.stopGame();

                if(aiManager != null)
                    aiManager.ResetAI();
            }
            
            else if( mTrackableBehaviour.TrackableName == "QuanoVio-trigger_final")
            {
                // Returns the logo to its Idle state and hides the replay button, so the next find
                // plays the logo animation again.
                if (logoAnimator != null)
                    logoAnimator.Play("Idle");

                if (ReplayBtn != null)
                    ReplayBtn.SetActive(false);     
            }            

            else if (animHandler != null)
            {
                animHandler.ResetAnim();
            }

            // Applies to every marker, so losing any of them fades out whatever music is playing.
            if (startScan)
            {
                DorbeLix.Managers.Manager.Audio.StopMusic();
            }

            // Children are hidden only after their content has been stopped.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);


            // Disable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = false;
            }

            // Disable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = false;
            }

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
        }

        #endregion // PRIVATE_METHODS
    }
}
