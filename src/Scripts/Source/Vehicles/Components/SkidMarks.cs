/*
 * Drives one wheel's LineRenderer skid mark and reports when the mark starts and stops showing.
 * Each frame, SkidMarksObject calls updateTurnMark. That method measures the root's sideways
 * movement since the last call and decides whether this side should skid: always while braking,
 * otherwise when the car moves toward this wheel's side faster than the threshold. The mark stays
 * visible for a short hold time after the condition ends. Each change in visibility flips
 * IsSkidding, which raises this side's static begin or end event, and BasePlayerCar listens to
 * those events to drive the skid sound.
 */
using UnityEngine;

namespace Assets.Source.Vehicles.Components
{
    public class SkidMarks {


        #region Predefined

        private LineRenderer _lineRenderer;

        private float _minimalSideSpeed = 0.4f, _offsetDelta = 0f;
        private int _signSide;
        private int _signOffset;

        private float _width = 0.075f;
        private float _showCounter = 0f;

        private Vector3 _lastPosition = Vector3.zero, _newPosition = Vector3.zero;

        /// <summary>
        /// This is the hold time in seconds during which a mark stays visible after skidding stops.
        /// </summary>
        private float _skidShowTime = 0.15f;

        /// <summary>
        /// A mark can become visible only from the hidden state, which is entered when the hold
        /// counter runs out.
        /// </summary>
        private bool _isSkidMarkHidden = false;

        public static event onSlip onSlipLeftBegin;
        public static event onSlip onSlipLeftEnd;
        public static event onSlip onSlipRightBegin;
        public static event onSlip onSlipRightEnd;
        private SkidMarksObject.SKID_SIDE side;

        private bool _isSkidding;


        #endregion Predefined

        #region Properties

        public bool IsSkidding
        {
            get
            {
                return _isSkidding;
            }

            // Events fire only on a real change, so listeners get one begin and one end per skid.
            private set
            {
                if (_isSkidding != value)
                {
                    _isSkidding = value;
                    if (value)
                    {
                        sendSkidBegin(this.side);
                    }
                    else
                    {
                        sendSkidEnd(this.side);
                    }
                }
            }
        }


        #endregion Properties

        #region MethodsPredefined

        /// <summary>
        /// The renderer is reset to two points at the origin with a fixed width, and it starts
        /// disabled.
        /// </summary>
        public SkidMarks(ref LineRenderer lineRenderer, SkidMarksObject.SKID_SIDE side, float minimalSideSpeed)
        {
            this._minimalSideSpeed = minimalSideSpeed;

            this._lineRenderer = lineRenderer;
            this.side = side;

            this._lineRenderer.SetPosition(0, Vector3.zero);
            this._lineRenderer.SetPosition(1, Vector3.zero);
            this._lineRenderer.SetWidth(_width, _width);

            lineRenderer.enabled = false;
    	}

        #endregion MethodsPredefined

        #region MethodsCustom

        /// <summary>
        /// size is passed by reference and set to 0 while the mark is hidden, so the caller's
        /// smoothed length grows again from zero. The side parameter sets the direction sign, while
        /// the stored side chooses which events fire.
        /// </summary>
        public void updateTurnMark(ref float size, Transform rootTransform, SkidMarksObject.SKID_SIDE side, bool isBraking)
        {
            this._offsetDelta = this.getOffsetDelta(rootTransform);

            bool isMovingAside = false;
            bool isSameSign = false;

            if (!isBraking)
            {
                // Take the left wheel (sign -1) with the car's x dropping by 0.2. The offset is
                // +0.6, which gives a sign of +1, so there is no match. The right wheel (+1)
                // matches, and 0.6 > 0.4 counts as moving aside, so only the right mark skids.
                this._signOffset = this._offsetDelta < 0f ? -1 : 1;
                this._signSide = side == SkidMarksObject.SKID_SIDE.LEFT ? -1 : 1;
                isMovingAside = this._offsetDelta > _minimalSideSpeed || this._offsetDelta < -_minimalSideSpeed;
                isSameSign = this._signOffset == this._signSide;
                
                this.enableSkid(isMovingAside && isSameSign);
            }
            else
            {
                // While braking, both sides skid regardless of sideways movement.
                this.enableSkid(isBraking);
            }

            if(_lineRenderer != null)
            {
                // The end point leans sideways by the offset and trails backward by the length.
                // For example, an offset of 0.6 and a size of 4 give (0.6, 0, -4).
                _lineRenderer.SetPosition(1, new Vector3(this._offsetDelta, 0f, Mathf.Abs(size) * -1f));
            }

            size = this._lineRenderer.enabled ? size : 0f;
            
            this.IsSkidding = this._lineRenderer.enabled;
        }

        /// <summary>
        /// A true input refreshes the hold counter to 0.15 seconds, but it shows the mark only if
        /// the mark was hidden. Otherwise the counter loses one frame's time, and the mark hides
        /// once the counter reaches zero. At 60 fps, a mark hides about 9 frames after skidding
        /// stops.
        /// </summary>
        private void enableSkid (bool isTurning)
        {
            this._showCounter = isTurning ? _skidShowTime : this._showCounter;

            if (this._isSkidMarkHidden && isTurning)
            {
                this._lineRenderer.enabled = true;
                this._showCounter = _skidShowTime;
                this._isSkidMarkHidden = false;
            }
            else
            {
                this._showCounter -= Time.deltaTime;

                if (this._showCounter <= 0f)
                {
                    this._lineRenderer.enabled = false;
                    this._isSkidMarkHidden = true;
                }
            }
        }
        
        private float getOffsetDelta (Transform rootTransform)
        {
            this._newPosition = rootTransform.position;

            // This is the per-call change in x, multiplied by -3, not a per-second speed. On the
            // first call _lastPosition is the origin, so the result is -3 times the current x.
            float deltaOffset = (this._newPosition.x - this._lastPosition.x) * -3f;

             this._lastPosition = rootTransform.position;

            return deltaOffset;
        }

        /// <summary>
        /// Begin events always carry true and end events false, which lets one listener per side
        /// handle both.
        /// </summary>
        private void sendSkidBegin(SkidMarksObject.SKID_SIDE side)
        {
            if(side == SkidMarksObject.SKID_SIDE.LEFT)
            {
                if(onSlipLeftBegin != null)
                {
                    onSlipLeftBegin(true);
                }
            }

            if (side == SkidMarksObject.SKID_SIDE.RIGHT)
            {
                if (onSlipRightBegin != null)
                {
                    onSlipRightBegin(true);
                }
            }
        }

        private void sendSkidEnd(SkidMarksObject.SKID_SIDE side)
        {
            if (side == SkidMarksObject.SKID_SIDE.LEFT)
            {
                if (onSlipLeftEnd != null)
                {
                    onSlipLeftEnd(false);
                }
            }

            if (side == SkidMarksObject.SKID_SIDE.RIGHT)
            {
                if (onSlipRightEnd != null)
                {
                    onSlipRightEnd(false);
                }
            }
        }

        #endregion MethodsCustom
    }
}
