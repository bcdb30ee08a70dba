/*
 * Turns a horizontal mouse drag into a smoothed spin around the Y axis. updateSwipe samples the
 * pointer while the primary button is held and stores a clamped per-frame horizontal delta.
 * rotateObject scales that delta to degrees, eases toward it with SmoothDamp, and rotates the
 * given transform. Call updateSwipe before rotateObject each frame so the rotation uses the
 * current delta.
 */
using UnityEngine;

namespace Assets.Source.UI.Components
{
    public class SwipeHandler {
        private float _deltaX;
        private float _velocity;
        private float _smoothedValue;
        private float _degreesToRotate;

        private Vector3 _currentPosition = Vector3.zero;
        private Vector3 _lastPosition = Vector3.zero;

        private float _smoothDelay = 0.2f;
        private float _rotationSpeed = 1000;

        private bool _isReset;

        public SwipeHandler() {
            
        }

        public void updateSwipe() {
            if (Input.GetMouseButton(0)) {
                // Dividing by Screen.width maps x to 0..1 across the screen, and the clamp keeps
                // drags past the edges in that range.
                _currentPosition = Input.mousePosition / Screen.width;
                _currentPosition.x = Mathf.Clamp(_currentPosition.x, 0, 1);

                // On the first held frame the last position is snapped to the current one, so the
                // delta starts at zero instead of jumping from the previous release point.
                if (!_isReset) {
                    _isReset = true;
                    _lastPosition = _currentPosition;
                }

                // Moving from 0.50 to 0.53 gives 0.03, which is capped to 0.01 and negated to
                // -0.01. rotateObject then turns that into a target of -10 degrees.
                _deltaX = -1 * Mathf.Clamp(Mathf.Abs(_currentPosition.x) - Mathf.Abs(_lastPosition.x), -0.01f, 0.01f);

                _lastPosition = Input.mousePosition / Screen.width;
                _lastPosition.x = Mathf.Clamp(_lastPosition.x, 0, 1);
            }
            if (Input.GetMouseButtonUp(0)) {
                _isReset = false;
                _deltaX = 0;
            }
        }

        public void rotateObject(ref Transform objectToRotate) {
            _degreesToRotate = _deltaX * _rotationSpeed;
            // SmoothDamp eases over about 0.2 s, so the spin keeps decaying for a moment after
            // release sets the delta to zero.
            _smoothedValue = Mathf.SmoothDamp(_smoothedValue, _degreesToRotate, ref _velocity, _smoothDelay);
            objectToRotate.Rotate(new Vector3(0, _smoothedValue, 0));
        }
    }   
}
