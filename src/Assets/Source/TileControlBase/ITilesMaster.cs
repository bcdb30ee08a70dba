/*
 * Interface with one method, getTilesParent, returning a Transform for tiles.
 */
using UnityEngine;

namespace Assets.Source.TileControl.Base
{
    public interface ITilesMaster
    {
        Transform getTilesParent();
    }
}
