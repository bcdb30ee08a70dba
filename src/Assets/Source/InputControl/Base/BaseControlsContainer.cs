using UnityEngine;

namespace Assets.Source.InputControl.Base
{
    /// <summary>
    /// Input resource asset (tilt or buttons), referenced by SettingsDataContainer.
    /// </summary>
    public class BaseControlsContainer : ScriptableObject
    {
    }
}
