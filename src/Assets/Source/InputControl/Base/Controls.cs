/*
 * Per-frame driver input: steering and gas or brake, each a float.
 */
using System;

namespace Assets.Source.InputControl.Base
{
    [Serializable]
    public class Controls
    {
        //-1 (left) .. 1 (right)
        public float steerInput;
        //> 0 gas, < 0 brake
        public float driveInput;
    }
}
