/*
 * An asset that holds the music and sound-effect clips and exposes itself through a static
 * instance. Only initializeContainer sets the instance, so it stays null until that method is
 * called. The audio components read it in Start.
 */
using Assets.Source.DataControl.Base;
using UnityEngine;

namespace Assets.Source.DataControl.AudioData
{
    public class AudioDataContainer : BaseDataContainer
    {
        [Header("Music")]
        public AudioClip[] menuMusicClips;
        public AudioClip[] raceMusicClips;

        [Header("Sounds")]
        public AudioClip purchaseSound;
        public AudioClip buttonClickSound;
        public AudioClip upgradeClickSound;
        public AudioClip engineSound;
        public AudioClip[] crashSounds;
        public AudioClip hitSound;
        public AudioClip gearShiftSound;
        public AudioClip skidSound;
        public static AudioDataContainer instance;

        public AudioClip getCrashSound()
        {
            return crashSounds[Random.Range(0, crashSounds.Length)];
        }

        public override void initializeContainer()
        {
            instance = this;
        }
    }
}
