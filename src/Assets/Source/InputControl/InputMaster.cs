/*
 * Builds one Controls per frame from Unity input and hands it out through the instance singleton:
 * steering comes from the accelerometer in tilt mode, otherwise from the Horizontal axis, and gas
 * or brake always comes from the Vertical axis. Readers get the same Controls object every time,
 * and its fields are overwritten in Update.
 */
using Assets.Source.DataControl.SettingsData;
using Assets.Source.InputControl.Base;
using Assets.Source.Utilities;
using UnityEngine;

/// <summary>
/// Race scene singleton turning Unity's input into Controls, the way SettingsDataContainer says (tilt or buttons).
/// </summary>
public class InputMaster : MonoBehaviour, ISingleton
{
    public static InputMaster instance;

    private Controls _control = new Controls();
    private float _tiltVelocity;

    public Controls control
    {
        get { return _control; }
    }

    #region Monobehaviour event methods
    public void Awake()
    {
        singleton();
    }

    public void Start()
    {
        if (SettingsDataContainer.instance == null)
        {
            Debug.LogError("Settings data container is null");
        }
    }

    public void Update()
    {
        updateControls();
    }
    #endregion

    private void updateControls()
    {
        SettingsDataContainer settings = SettingsDataContainer.instance;

        if (settings != null && settings.inputType == SettingsDataContainer.INPUT_TYPE.TILT)
        {
            // accelerometer x is clamped so a strong tilt still steers at most -1 or 1.
            float tilt = Mathf.Clamp(Input.acceleration.x, -1f, 1f);

            if (settings.tiltDelay > 0f)
            {
                // tiltDelay is the SmoothDamp smooth time, and _tiltVelocity carries its speed
                // from frame to frame.
                _control.steerInput = Mathf.SmoothDamp(_control.steerInput, tilt, ref _tiltVelocity, settings.tiltDelay);
            }
            else
            {
                _control.steerInput = tilt;
            }
        }
        else
        {
            float sensitivity = settings != null ? settings.buttonsSensitivity : 1f;
            _control.steerInput = Input.GetAxis("Horizontal") * sensitivity;
            // clearing the stored velocity keeps a later switch to tilt from starting with an old
            // speed.
            _tiltVelocity = 0f;
        }

        _control.driveInput = Input.GetAxis("Vertical");
    }

    public void singleton()
    {
        if (instance != null)
        {
            // a second InputMaster removes its whole object at once, so the first one stays the
            // instance.
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;
    }
}
