/*
 * Plays menu and game sound effects and three music streams, each on an AudioSource created in
 * Start and routed to a mixer group, with snapshot transitions for the fades. StartMusic plays an
 * intro on the track source. Update then starts a random loop clip whenever that source falls
 * silent, until StopMusic or StartLogoMusic sets the outro flag. StopMusic puts the outro on the
 * playing logo or track source and fades to the Black snapshot. The sources exist only after
 * Start, so play calls depend on it having run.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace DorbeLix.Managers
{
    public class AudioManager : MonoBehaviour
    {
        [Header("Mixer")]
        [SerializeField] private float fadeInTime;
        [SerializeField] private float fadeOutTime;

        [SerializeField] private AudioMixer mixer;
        [SerializeField] private AudioMixerGroup Logo;
        [SerializeField] private AudioMixerGroup Track;
        [SerializeField] private AudioMixerGroup Marker;
        public AudioMixerGroup CarFx;
        [SerializeField] private AudioMixerSnapshot LogoSS;
        [SerializeField] private AudioMixerSnapshot TrackSS;
        [SerializeField] private AudioMixerSnapshot Black;
        [SerializeField] private AudioMixerSnapshot MarkerSS;

        [Header("UI Menu")]
        [SerializeField] private AudioClip _menuClick;
        [SerializeField] private AudioClip _menuBack;

        [Header("Game SFX")]
        [SerializeField] private AudioClip _CountdownOngoing;
        [SerializeField] private AudioClip _CountdownDone;
        [SerializeField] private AudioClip _Gantry;

        [Header("BGM")]
        [SerializeField] private AudioClip _musicIntro;
        [SerializeField] private AudioClip _musicOutro;
        [SerializeField] private AudioClip _LogoBGM;
        [SerializeField] private AudioClip _markerBGM;
        [SerializeField] private AudioClip[] _musicLoops;
        [Header("Not Set")]
        [SerializeField] private AudioClip _soundFxNotSet;

        /// <summary>
        /// Read from the PlayerPrefs key "fxVolume" with a default of 0.75, and applied to the menu
        /// and game effect sources.
        /// </summary>
        public float soundFxVolume { get; private set; }
        public float bgmVolume { get; private set; }

        private AudioSource _menuSoundEffects;
        private AudioSource _logoBgmSource;
        private AudioSource _trackBgmSource;
        private AudioSource _markerBgmSource;
        private AudioSource _gameSFX;

        /// <summary>
        /// Caches the clip chosen for the last menu sound, so a repeated request skips the lookup.
        /// </summary>
        private AudioClip _request;
        private AudioClip _requestGame;

        /// <summary>
        /// Set to NotSet in Start, so a first request for NotSet skips the lookup while _request is
        /// still null, and nothing plays.
        /// </summary>
        private AudioSoundFx _previousSound;

        private bool _isPlayingIntro;
        /// <summary>
        /// While true, Update does not manage the track music.
        /// </summary>
        private bool _isPlayingOutro;

        public float maxPitch;
        public float minPitch;


        private void Start()
        {
            // Without this, the default false would let Update start track loops before StartMusic
            // is called.
            _isPlayingOutro = true;

            LoadPrefs();

            _menuSoundEffects = gameObject.AddComponent<AudioSource>();
            _menuSoundEffects.volume = soundFxVolume;

            _logoBgmSource = gameObject.AddComponent<AudioSource>();
            _logoBgmSource.loop = false;
            _logoBgmSource.outputAudioMixerGroup = Logo;

            _trackBgmSource = gameObject.AddComponent<AudioSource>();
            _trackBgmSource.loop = false;
            _trackBgmSource.outputAudioMixerGroup = Track;

            
            _markerBgmSource = gameObject.AddComponent<AudioSource>();
            _markerBgmSource.loop = false;
            _markerBgmSource.outputAudioMixerGroup = Marker;

            _gameSFX = gameObject.AddComponent<AudioSource>();
            _gameSFX.volume = soundFxVolume;

            _previousSound = AudioSoundFx.NotSet;
        }

        private void Update()
        {
            if (!_isPlayingOutro)
            {
                if (_isPlayingIntro && !_trackBgmSource.isPlaying)
                {
                    NextLoop();
                }

                // The sources do not loop, so the track music goes on only through this check
                // after the intro or a loop ends; the random pick may repeat the same clip.
                if (!_trackBgmSource.isPlaying)
                {
                    NextLoop();
                }

                // Space stops the music only while the track music is being managed.
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    StopMusic();
                }
            }
        }

        private void NextLoop()
        {
            _isPlayingIntro = false;

            // The int overload of Random.Range excludes its upper bound, so the index runs from 0
            // to Length − 1.
            _trackBgmSource.clip = _musicLoops[Random.Range(0, _musicLoops.Length)];
            _trackBgmSource.Play();
        }

        public void StartMusic()
        {
            TrackSS.TransitionTo(fadeInTime);
            _isPlayingIntro = true;
            _isPlayingOutro = false;

            _trackBgmSource.clip = _musicIntro;
            _trackBgmSource.Play();
        }

        public void StartLogoMusic()
        {
            LogoSS.TransitionTo(fadeInTime);
            // Sets the outro flag so that Update does not start track loops over the logo music.
            _isPlayingOutro = true;

            _logoBgmSource.clip = _LogoBGM;
            _logoBgmSource.Play();
        }

        public void StartMarkerMusic()
        {
            // Leaves both flags as they are, so a track loop already being managed keeps running.
            MarkerSS.TransitionTo(fadeInTime);

            _markerBgmSource.clip = _markerBGM;
            _markerBgmSource.Play();
        }

        public void StopMusic()
        {
            _isPlayingOutro = true;

            // The logo source is checked first, and the outro replaces only the source that is
            // playing. If neither is playing, or only the marker source is, the Black fade alone
            // ends the music.
            if (_logoBgmSource.isPlaying)
            {
                _logoBgmSource.clip = _musicOutro;
                _logoBgmSource.Play();
            }
            else if(_trackBgmSource.isPlaying)
            {
                _trackBgmSource.clip = _musicOutro;
                _trackBgmSource.Play();
            }

            Black.TransitionTo(fadeOutTime);
        }

        public void PlaySoundFx(AudioSoundFx sound)
        {
            // For example, two MenuClick requests in a row reuse the cached _menuClick clip.
            if (_previousSound != sound)
            {
                switch (sound)
                {
                    case AudioSoundFx.MenuClick: _request = _menuClick; break;
                    case AudioSoundFx.MenuBack: _request = _menuBack; break;

                    // Any other sound gets the fallback clip; if that clip is unassigned, the
                    // Unity null check below skips playback.
                    default:
                        _request = _soundFxNotSet;
                        break;
                }

                _previousSound = sound;
            }

            if (_request)
                _menuSoundEffects.PlayOneShot(_request);
        }

        public void PlayGameFx(AudioSoundFx sound)
        {
            // Unlike PlaySoundFx, this resolves the clip again on every call.
            switch (sound)
            {
                case AudioSoundFx.CountdownOngoing: _requestGame = _CountdownOngoing; break;
                case AudioSoundFx.CountdownEnd: _requestGame = _CountdownDone; break;
                case AudioSoundFx.Gantry: _requestGame = _Gantry; break;

                default:
                    _requestGame = _soundFxNotSet;
                    break;
            }

            if (_requestGame)
                _gameSFX.PlayOneShot(_requestGame);
        }
                       

        private void LoadPrefs()
        {
            soundFxVolume = PlayerPrefs.GetFloat("fxVolume", 0.75f);
        }

        /// <summary>
        /// Writes to the same key that LoadPrefs reads.
        /// </summary>
        private void SavePrefs()
        {
            PlayerPrefs.SetFloat("fxVolume", soundFxVolume);
            PlayerPrefs.Save();
        }
    }
}
