/*
 * Callback signatures for slip state changes and overtakes, with the score passed untyped.
 */
namespace Assets.Source.Vehicles.Components
{
    public delegate void onSlip(bool isSlipping);
    public delegate void onOvertake(object score);
}
