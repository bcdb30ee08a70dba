/*
 * Callback signatures for triggers, one passing the traffic car that was disabled.
 */
using UnityEngine;

namespace Assets.Source.Game.Components
{
    public delegate void onTrigger();
    public delegate void onDisableTrigger(GameObject trafficCar);
    public delegate void onEnableTrigger();
}
