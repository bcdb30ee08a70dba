/*
 * Callback signatures for car events with a direction, and for start.
 */
namespace Assets.Source.UI.Master
{
    public delegate void onCar(object direction);
    public delegate void onStart();
}
