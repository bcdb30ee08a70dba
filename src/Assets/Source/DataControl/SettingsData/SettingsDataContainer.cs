using Assets.Source.DataControl.Base;
using Assets.Source.InputControl.Base;
using TrafficRacerUtility;
using UnityEngine;

namespace Assets.Source.DataControl.SettingsData
{
    /// <summary>
    /// General settings data class for user preferences.
    /// Just contains sensitivity data and input control type (buttons/tilt supported)
    /// For more details fidn doc/wiki section 'Game'.
    /// </summary>
    public class SettingsDataContainer : BaseDataContainer
    {
        //types of supported input method
        public enum INPUT_TYPE { TILT, BUTTONS }

        //graphics quality settings
        public enum QUALITY_LEVEL { LOW, MID, HIGH }

        //references
        public static SettingsDataContainer instance;

        [Header("Input type")]
        public INPUT_TYPE inputType;

        [Header("Quality settings")]
        [SerializeField]
        private QUALITY_LEVEL _qualityLevel;

        //property to auto-update graphics quality settings when component set
        public QUALITY_LEVEL QualityLevel
        {
            get { return _qualityLevel; }

            set
            {
                // applyQuality runs only on a real change. Editing _qualityLevel in the inspector
                // bypasses this setter.
                if (_qualityLevel != value)
                {
                    _qualityLevel = value;
                    applyQuality(value);
                }
            }
        }

        [Header("Input resources")]
        public BaseControlsContainer accelerometerControls;
        public BaseControlsContainer buttonsControls;

        [Header("Input sensitivity")]
        //physical buttons sensitivity
        public float buttonsSensitivity = 1f;
        public float tiltDelay = 0.05f;

        public float soundEffectsVolume = 0.5f;

        public float musicVolume = 0.5f;
         
        /// <summary>
        /// Switch private serialized variable to build-in Unity quality setting.
        /// </summary>
        /// <param name="level"></param>
        public void applyQuality(QUALITY_LEVEL level)
        {
            // Maps the enum to indices in the project's quality list: LOW to 0, MID to 2, HIGH to
            // 5. Passing true applies expensive changes immediately. An index beyond the
            // configured list has no matching level.
            switch (level)
            {
                case QUALITY_LEVEL.LOW:
                    QualitySettings.SetQualityLevel(0, true); 
                    break;
                case QUALITY_LEVEL.MID:
                    QualitySettings.SetQualityLevel(2, true);
                    break;
                case QUALITY_LEVEL.HIGH:
                    QualitySettings.SetQualityLevel(5, true);
                    break;
                
            }
        }

        /// <summary>
        /// Besides setting the instance, this sets global frame options on every container init.
        /// </summary>
        public override void initializeContainer()
        {
            instance = this;

            //optimize for mobile
            Profiler.maxNumberOfSamplesPerFrame = -1;
            // vSync is turned off because the targetFrameRate of 75 is ignored while vSync is
            // active.
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 75;
        }

        /// <summary>
        /// Save, load and create are empty, so these settings are never persisted by this
        /// container. They come from the inspector on each launch.
        /// </summary>
        public override void saveContainer()
        {
        }

        public override void loadContainer()
        {
        }

        public override void createContainerData()
        {
        }
    }
}
