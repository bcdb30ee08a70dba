/*
 * Callback signature for the tile edge event, with the edge as a plain object.
 */
namespace Assets.Source.TileControl.Base
{
    public delegate void onTileEdge(object edge);
}
