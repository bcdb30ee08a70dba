/*
 * Plays the short interface sounds (purchase, upgrade and click) through the one AudioSource on
 * this object, which other code reaches through the static instance. Awake publishes the instance.
 * Start caches the source and the three clips from AudioDataContainer.instance. Both
 * AudioDataContainer and SettingsDataContainer must therefore be initialized before Start runs,
 * and no play method may be called before it.
 */
using Assets.Source.DataControl.AudioData;
using Assets.Source.DataControl.SettingsData;
using Assets.Source.Utilities;
using UnityEngine;

namespace Assets.Source.Audio.Components
{
    [RequireComponent(typeof(AudioSource))]
    public class AudioObject : CustomMono
    {
        /// <summary>
        /// Set in Awake with no check for an existing instance, so when several of these exist the
        /// last one to wake is the one this field holds.
        /// </summary>
        public static AudioObject instance;
        private AudioClip clickSoundClip;
        private AudioClip purchaseSoundClip;
        private AudioClip upgradeSoundClip;
        private AudioSource source;
        public void Awake()
        {
            instance = this;
            initializeCustomMono();
        }

        public void Start()
        {
            initializeAudioObject();
        }

        public void playPurchaseSound()
        {
            // Each play method leaves its clip assigned to source.clip, so the clip of the last
            // sound played stays on the source.
            source.clip = purchaseSoundClip;
            source.PlayOneShot(source.clip);
            source.volume = SettingsDataContainer.instance.soundEffectsVolume;
        }

        public void playUpgradeSound()
        {
            source.clip = upgradeSoundClip;
            source.PlayOneShot(source.clip);
            source.volume = SettingsDataContainer.instance.soundEffectsVolume;
        }

        public void playClickSound()
        {
            source.clip = clickSoundClip;
            source.PlayOneShot(source.clip);
            source.volume = SettingsDataContainer.instance.soundEffectsVolume;
        }

        private void initializeAudioObject()
        {
            source = cGameObject.GetComponent<AudioSource>();
            // Volume comes from the sound-effects setting here and is read again after every play
            // call.
            source.volume = SettingsDataContainer.instance.soundEffectsVolume;
            purchaseSoundClip = AudioDataContainer.instance.purchaseSound;
            clickSoundClip = AudioDataContainer.instance.buttonClickSound;
            upgradeSoundClip = AudioDataContainer.instance.upgradeClickSound;
        }
    }
}
