/*
 * Draws speed lines behind the player car with LineRenderers. The car is received through the
 * static BasePlayerCar.onPlayerRef event, subscribed in OnEnable and removed in OnDisable. Start
 * sets each trail to bendPointsNumber local-space points at the origin. Each frame point 0 stays
 * at the origin and every later point is pushed back along -Z in proportion to its index, a
 * smoothed length and the raw speed; the length grows toward extensionLength above
 * neededSpeedForEffect real speed and shrinks toward 0 below it.
 */
using Assets.Source.Utilities;
using Assets.Source.Vehicles.Base;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Source.Vehicles.Components
{
    public class SpeedTrailObejct : CustomMono, IMessaging
    {
        private Vector3 _updatedPointPosition = Vector3.zero;

        /// <summary>
        /// One smoothed length and velocity are shared by all trails and points, so SmoothDamp runs
        /// once per point per trail each frame.
        /// </summary>
        private float _smoothTrailLength;
        private float _trailLengthVel;

        private BasePlayerCar playerCarReference;

        public float startWidth = 0.075f;
        public float endWidth = 0.001f;

        public int bendPointsNumber = 3;

        public List<LineRenderer> trails = new List<LineRenderer>();

        public float trailSway = 0.34f;

        public Color startColor;
        public Color endColor;

        public float neededSpeedForEffect = 60f;
        public float extensionLength;
        public float smoothExtensionDelay = 10f;

        public void OnEnable ()
        {
            subscribe();
        }

        public void OnDisable ()
        {
            unsubscribe();
        }

        public void Awake ()
        {
            initializeCustomMono();
        }

        public void Start ()
        {
            intializeComponents();
        }

        public void Update ()
        {
            updateSpeedTrailObject();
        }

        private void intializeComponents ()
        {
            // An empty list only logs the error; the ForEach below then does nothing.
            if (trails.Count == 0)
            {
                UnityEngine.Debug.LogError("Trails objects list is empty | null");
            }
            trails.ForEach(t =>
           {
               t.SetVertexCount(bendPointsNumber);
               t.SetWidth(startWidth, endWidth);
               t.SetColors(startColor, endColor);
               // Local space makes the points follow this object's transform.
               t.useWorldSpace = false;

               for (int i = 0; i < bendPointsNumber; i++)
               {
                   t.SetPosition(i, Vector3.zero);
               }
           });
        }

        void updateSpeedTrailObject ()
        {
            trails.ForEach(t =>
            {
                for (int i = 0; i < bendPointsNumber; i++)
                {
                    // Reads playerCarReference, so the car must have been received through
                    // onPlayerRef before the first Update.
                    if (playerCarReference.RealDrivingSpeed > neededSpeedForEffect)
                    {
                        // Point 0 is never moved and stays the anchor at the origin.
                        if (i > 0)
                        {
                            _smoothTrailLength = Mathf.SmoothDamp(_smoothTrailLength, extensionLength, ref _trailLengthVel, (smoothExtensionDelay * Time.deltaTime));

                            // Set the offset on opposite axis that the car is running
                            _updatedPointPosition.z = (_smoothTrailLength * i) * -1f * playerCarReference.RawDrivingSpeed * Time.deltaTime;

                            t.SetPosition(i, _updatedPointPosition);
                        }
                    }
                    else
                    {
                        if (i > 0)
                        {
                            // Below the threshold the length eases back to 0, so the points gather
                            // at the origin rather than vanishing at once.
                            _smoothTrailLength = Mathf.SmoothDamp(_smoothTrailLength, 0, ref _trailLengthVel, (smoothExtensionDelay * Time.deltaTime));

                            // Set the offset on opposite axis that the car is running
                            _updatedPointPosition.z = (_smoothTrailLength * i) * -1f * playerCarReference.RawDrivingSpeed * Time.deltaTime;

                            t.SetPosition(i, _updatedPointPosition);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Handler for onPlayerRef; the payload is cast to BasePlayerCar.
        /// </summary>
        void receivePlayerCarReference (object val)
        {
            playerCarReference = (BasePlayerCar)val;
        }

        public void subscribe ()
        {
            BasePlayerCar.onPlayerRef += receivePlayerCarReference;
        }

        public void unsubscribe ()
        {
            BasePlayerCar.onPlayerRef -= receivePlayerCarReference;
        }
    }
}
