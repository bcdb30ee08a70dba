/*
 * Parameterless callback signature used for traffic car hit and accident events.
 */
namespace Assets.Source.Vehicles.TrafficCars
{
    public delegate void onTrafficCar();
}
