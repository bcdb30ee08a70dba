/*
 * A per-wheel component that feeds a SkidMarks instance every frame. It smooths a target mark
 * length, the absolute shared tile speed divided by lengthDenominator, using SmoothDamp. It treats
 * negative drive input as braking and passes both values to updateTurnMark, which sets the length
 * back to zero while no mark shows.
 */
using UnityEngine;

using Assets.Source.Utilities;
using Assets.Source.DataControl.GameData;

namespace Assets.Source.Vehicles.Components
{
    public class SkidMarksObject : CustomMono
    {
        #region Enums

        public enum SKID_SIDE { LEFT, RIGHT };

        #endregion Enums

        #region Variables

        public SKID_SIDE skidMarkSide;

        public float minimalSideSpeed = 0.4f; 
        public float appearanceDelay = 12f;
        public float lengthDenominator = 3f;

        #region Private
        private float _currentLength, _lengthVelocity;
        private float _speedFactorValue, _targetLength;
        public bool _isBraking = false;

        private LineRenderer _lineRenderer;
        private SkidMarks skidMarks;

        #endregion Private
        #endregion Variables


        #region Methods

        public void Awake()
        {
            this.initializeCustomMono();
        }

        public void Start()
        {
            // A LineRenderer must be on the same object, because SkidMarks uses it right away in
            // its constructor.
            this._lineRenderer = this.GetComponent<LineRenderer>();
            this.skidMarks = new SkidMarks(ref this._lineRenderer, this.skidMarkSide, this.minimalSideSpeed);
        }

        public void Update ()
        {
            if (InputMaster.instance != null)
            {
                this._speedFactorValue = Mathf.Abs(GameDataContainer.instance.tilesMoveSpeed);
                // For example, a tile speed of -12 with a denominator of 3 gives a target length
                // of 4.
                this._targetLength = this._speedFactorValue / this.lengthDenominator;
                // The smoothing time scales with the frame time, so at 60 fps 12 × 0.0167 gives
                // about 0.2 seconds.
                this._currentLength = Mathf.SmoothDamp(this._currentLength, this._targetLength, ref this._lengthVelocity, Time.deltaTime * this.appearanceDelay);
                this._isBraking = InputMaster.instance.control.driveInput < 0;

                this.skidMarks.updateTurnMark(ref this._currentLength, this.cTransform, this.skidMarkSide, this._isBraking);
            }
        }

        #endregion Methods
    }
}
