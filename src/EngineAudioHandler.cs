/*
 * Loops an engine sound through the car-effects mixer group, with its pitch set from the speed
 * passed on each call to enginePitch.
 */
using DorbeLix.Managers;
using UnityEngine;

public class EngineAudioHandler : MonoBehaviour {

    [SerializeField] private AudioClip engineFx;
    [SerializeField] private AudioSource _engineSource;
    public float maxPitch;
    public float minPitch;

    private float pitch;

    private void Start()
    {
        _engineSource.loop = true;
        _engineSource.outputAudioMixerGroup = Manager.Audio.CarFx;
    }

    public void enginePitch(float vel)
    {
        // The pitch rises linearly with speed: 0 gives 0.9, and 0.5 gives 0.9 + 0.2625 = 1.1625.
        pitch = 0.9f + 0.525f * vel;

        if (!_engineSource.isPlaying)
            _engineSource.PlayOneShot(engineFx);

        _engineSource.pitch = pitch;
    }
}
