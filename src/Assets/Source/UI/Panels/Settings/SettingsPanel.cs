/*
 * Displays and edits the shared settings held in SettingsDataContainer. Start applies the stored
 * quality level, and Update mirrors the input type, the quality level and both volumes into button
 * labels and fill images every frame. The public button handlers change the stored values
 * directly. Apart from the volumes cached by the last Update, the panel keeps no settings of its
 * own.
 */
using Assets.Source.DataControl.SettingsData;
using Assets.Source.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.UI
{
	public class SettingsPanel : BasePanel
	{
		// Music value slider
		public Image                musicLevelFillImage;
		// Sound value slider
		public Image                soundLevelFillImage;

		public Text                 controlsButtonText;
		public Text                 qualityButtonText;

        private float                currentMusicVolume;
        private float                currentSoundFxVolume;

        /// <summary>
        /// Step applied on each button press; with 0.1, ten presses move a volume across the whole
        /// 0 to 1 fill range.
        /// </summary>
        public float                 soundIncrementValue = 0.1f;

        /////////////////////////////////
        ////////// START METHODS ////////
        /////////////////////////////////

        // Start method
        public void Start()
        {
            SettingsDataContainer.instance.applyQuality(SettingsDataContainer.instance.QualityLevel);
        }
        /////////////////////////////////
        ////////// END METHODS //////////
        /////////////////////////////////	

        // Update method
        public void Update()
        {
            controlsButtonText.text = SettingsDataContainer.instance.inputType.ToString();
            qualityButtonText.text = SettingsDataContainer.instance.QualityLevel.ToString();

            currentMusicVolume = SettingsDataContainer.instance.musicVolume;
            currentSoundFxVolume = SettingsDataContainer.instance.soundEffectsVolume;


            // Volumes are shown directly as fillAmount, which Unity clamps to the range 0 to 1.
            if (soundLevelFillImage.fillAmount != currentSoundFxVolume)
            {
                soundLevelFillImage.fillAmount = currentSoundFxVolume;
            }

            if (musicLevelFillImage.fillAmount != currentMusicVolume)
            {
                musicLevelFillImage.fillAmount = currentMusicVolume;
            }

        }

        //---Switch Quality level---
        public void switchQuality()
		{
			// Steps the enum value up by one; at HIGH it wraps back to LOW.
			if(SettingsDataContainer.instance.QualityLevel != SettingsDataContainer.QUALITY_LEVEL.HIGH)
			{
				SettingsDataContainer.instance.QualityLevel ++;
			}
			else
			{
				SettingsDataContainer.instance.QualityLevel = SettingsDataContainer.QUALITY_LEVEL.LOW;
			}
		}

        // Method to increase sound level
        public void SoundFxRise()
        {
            // The limit check uses the volume cached by the last Update, not the value the
            // container holds at this moment.
            if (currentSoundFxVolume < 1.0f)
            {
                SettingsDataContainer.instance.soundEffectsVolume += soundIncrementValue;
            }
        }

        // Method to decrease sound level
        public void SoundFxLower()
        {
            if (currentSoundFxVolume > 0.0f)
            {
                SettingsDataContainer.instance.soundEffectsVolume -= soundIncrementValue;
            }
        }
        // Method to increase music level
        public void MusicRise()
		{
			if(currentMusicVolume < 1.0f)
			{
                SettingsDataContainer.instance.musicVolume += soundIncrementValue;
			}
		}

		// Method to decrease music level
		public void MusicLower()
		{
			if(currentMusicVolume > 0.0f)
			{
                SettingsDataContainer.instance.musicVolume -= soundIncrementValue;
			}
		}

		// Control switching
		public void switchControl()
		{
			// Toggles between TILT and BUTTONS; any other input type is left unchanged.
			if(SettingsDataContainer.instance.inputType == SettingsDataContainer.INPUT_TYPE.TILT)
			{
				SettingsDataContainer.instance.inputType = SettingsDataContainer.INPUT_TYPE.BUTTONS;
				return;
			}
			if(SettingsDataContainer.instance.inputType == SettingsDataContainer.INPUT_TYPE.BUTTONS)
			{
				SettingsDataContainer.instance.inputType = SettingsDataContainer.INPUT_TYPE.TILT;
				return;
			}
        }
    }
}
