/*
 * Declares onPurchase, a void delegate taking one value of type object.
 */
namespace Assets.Source.GarageSystem
{
    public delegate void onPurchase(object value);
}
