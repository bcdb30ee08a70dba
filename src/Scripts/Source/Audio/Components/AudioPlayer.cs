/*
 * Plays background music as an endless random shuffle from either the menu list or the race list,
 * chosen by playerType, and is driven every frame from Update. The inspector play flag is the only
 * control: playTrack starts or pauses the AudioSource to match it. When a clip ends on its own,
 * the IsCurrentlyPlaying setter swaps in another random clip, which the next frame starts.
 * controlPlayBack copies the music volume from the settings and exposes the current time and the
 * clip length for display.
 */
using Assets.Source.DataControl.AudioData;
using Assets.Source.DataControl.SettingsData;
using Assets.Source.Utilities;
using UnityEngine;

namespace Assets.Source.Audio.Components
{
    [RequireComponent(typeof(AudioSource))]
    public class AudioPlayer : CustomMono
    {
        public enum PLAYER_TYPE
        {
            MENU_GARAGE,
            RACE
        }

        public PLAYER_TYPE playerType;

        [Header("Controls")]
        public bool play;
        [ShowOnly]public float playBackCurrentTime;
        [ShowOnly]public float playBackLength;

        private AudioSource audioSource;
        private AudioClip[] audioClips;
        private AudioClip currentAudioClip;
        private bool _isCurrentlyPlaying;

        /// <summary>
        /// A shuffle happens only when this property changes, not when the backing field does.
        /// playTrack writes _isCurrentlyPlaying directly when it starts or pauses, so those two
        /// transitions keep the current clip.
        /// </summary>
        private bool IsCurrentlyPlaying
        {
            get { return _isCurrentlyPlaying; }
            set
            {
                if (_isCurrentlyPlaying != value)
                {
                    _isCurrentlyPlaying = value;
                    shuffleTrack();
                }
            }
        }
        public void Awake()
        {
            initializeCustomMono();
        }

        public void Start()
        {
            initializePlayer();
            currentAudioClip = getRandomClip(audioClips);
            audioSource.clip = currentAudioClip;
        }

        public void Update()
        {
            playTrack();
            controlPlayBack();
        }

        public void controlPlayBack()
        {
            if (audioSource != null)
            {
                audioSource.volume = SettingsDataContainer.instance.musicVolume;
                // Both readouts drop to zero whenever the player is not playing, including while
                // it is paused.
                playBackCurrentTime = IsCurrentlyPlaying ? audioSource.time : 0.0f;

                if (audioSource.clip != null)
                {
                    playBackLength = IsCurrentlyPlaying ? audioSource.clip.length : 0.0f;
                }
            }
        }

        public AudioClip getRandomClip(AudioClip[] audioClips)
        {
            // Random.Range with int arguments excludes the upper bound, so a 3-clip array yields
            // index 0, 1 or 2. For an empty array it returns 0, and that index is out of range.
            return audioClips[Random.Range(0, audioClips.Length)];
        }

        private void initializePlayer()
        {
            audioSource = GetComponent<AudioSource>();

            if (audioSource == null)
            {
                Debug.LogError("Audio Source component on the game object is null");
            }

            audioSource.volume = SettingsDataContainer.instance.musicVolume;

            if (AudioDataContainer.instance.menuMusicClips.Length == 0)
            {
                Debug.LogError("Menu music array is null");
            }

            if (AudioDataContainer.instance.raceMusicClips.Length == 0)
            {
                Debug.LogError("Race music array is null");
            }

            if (playerType == PLAYER_TYPE.MENU_GARAGE)
            {
                audioClips = AudioDataContainer.instance.menuMusicClips;
            }

            if (playerType == PLAYER_TYPE.RACE)
            {
                audioClips = AudioDataContainer.instance.raceMusicClips;
            }

            //so we can play audio by Inspector and START button
            audioSource.playOnAwake = play;
        }

        private void playTrack()
        {
            if (audioSource != null)
            {
                if (play)
                {
                    if (!IsCurrentlyPlaying)
                    {
                        _isCurrentlyPlaying = true;
                        audioSource.Play();
                    }

                    // This stays true while the clip runs. Once the clip ends, isPlaying turns
                    // false and the setter shuffles. On the next frame the branch above plays the
                    // new clip.
                    IsCurrentlyPlaying = audioSource.isPlaying;
                }

                else if (IsCurrentlyPlaying)
                {
                    _isCurrentlyPlaying = false;
                    audioSource.Pause();
                }
            }
        }

        private void shuffleTrack()
        {
            audioSource.Stop();
            currentAudioClip = getRandomClip(audioClips);
            audioSource.clip = currentAudioClip;
        }
    }
}
