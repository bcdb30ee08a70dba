/*
 * Serializable holder for the four wheel anchor transforms: front left, front right, rear left and
 * rear right. The parameterless constructor leaves all four null until they are assigned in the
 * inspector or set through the other constructor.
 */
using System;
using UnityEngine;

namespace Assets.Source.Vehicles.Components
{
    [Serializable]
    public class WheelsAnchors
    {
        [SerializeField]
        public Transform anchorFL;
        [SerializeField]
        public Transform anchorFR;
        [SerializeField]
        public Transform anchorRL;
        [SerializeField]
        public Transform anchorRR;

        public WheelsAnchors () { }

        public WheelsAnchors (Transform anchorFL, Transform anchorFR, Transform anchorRL, Transform anchorRR)
        {
            this.anchorFL = anchorFL;
            this.anchorFR = anchorFR;
            this.anchorRL = anchorRL;
            this.anchorRR = anchorRR;
        }
    }
}
