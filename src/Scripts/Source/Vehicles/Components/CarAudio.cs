/*
 * Inspector groups of a car's audio sources and the clips they play: engine, skid, gearbox, crash,
 * hit.
 */
using System;
using UnityEngine;

namespace Assets.Source.Vehicles.Components
{
    [Serializable]
    public struct CarAudio
    {
        public AudioSource engineSource, skidSource, gearBoxSource, crashSoundSource, hitSoundSource;
        public AudioClip engineSoundClip, gearShiftSoundClip, crashSoundClip, hitSoundClip, skidSoundClip;
    }
}
