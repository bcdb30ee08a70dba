/*
 * Callback signature for a trigger that reports which road tile it belongs to.
 */
using Assets.Source.TileControl.Base;

namespace Assets.Source.TileControl.Components
{
    public delegate void onTrigger(BaseTile tile);
}
