/*
 * Physics layer numbers, and a one-bit mask of the traffic car layer (8192).
 */
namespace Assets.Source.Utilities
{
    public enum PhysicsLayer
    {
        TILE_TRIGGERS = 11,
        SPAWN_ZONES = 12,
        TRAFFIC_CARS = 13
    }

    public enum PhysicsLayerBinder
    {
        SPAWN_ZONE = 1 << (int)PhysicsLayer.TRAFFIC_CARS
    }
}
