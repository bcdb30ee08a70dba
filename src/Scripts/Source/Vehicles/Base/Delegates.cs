/*
 * Callback signature for player events, with the player passed untyped as object.
 */
namespace Assets.Source.Vehicles.Base
{
    public delegate void onPlayer(object player);
}
