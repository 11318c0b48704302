// Stand-in for the Vuforia AR SDK: no camera and no image recognition. A host sets a trackable's
// status (found, lost), and every registered handler hears of each change.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public abstract class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED, LIMITED }

        private readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
        private bool reported;

        public string TrackableName { get; set; }
        public Status CurrentStatus { get; private set; }

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) => handlers.Add(handler);

        /// <summary>What the camera sees of this target now; a change is reported to every handler.</summary>
        public void SetStatus(Status status)
        {
            Status previous = CurrentStatus;
            CurrentStatus = status;
            if (previous != status) Report(previous);
        }

        // At its first frame each trackable reports NOT_FOUND, as the camera does at launch.
        private void Update()
        {
            if (reported) return;
            reported = true;
            Report(Status.NOT_FOUND);
        }

        private void Report(Status previous) => handlers.ToList().ForEach(h => h.OnTrackableStateChanged(previous, CurrentStatus));
    }

    public abstract class ImageTargetAbstractBehaviour : TrackableBehaviour { }
    public abstract class CylinderTargetAbstractBehaviour : TrackableBehaviour { }
    public abstract class BackgroundPlaneAbstractBehaviour : MonoBehaviour { }
    public abstract class CloudRecoAbstractBehaviour : MonoBehaviour { }
    public abstract class HideExcessAreaAbstractBehaviour : MonoBehaviour { }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_INFINITY }

        public static CameraDevice Instance { get; } = new CameraDevice();

        /// <summary>There is no device to refuse a mode: every mode is accepted.</summary>
        public bool SetFocusMode(FocusMode mode) => true;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class FactorySetter : Attribute { }

    public class BehaviourComponentFactory
    {
        public static BehaviourComponentFactory Instance { get; set; }
    }

    public class VuforiaBehaviourComponentFactory : BehaviourComponentFactory { }
}
