/*
 * Road tile base that keeps the prefab's connection and edge points. It moves tiles by an offset
 * and passes an edge object to every subscriber of one event shared by all tiles. Subclasses do
 * their own setup in initializeTile.
 */
using Assets.Source.Utilities;
using UnityEngine;

namespace Assets.Source.TileControl.Base
{
    /// <summary>
    /// Base of every road tile. Connection point (where the next tile starts) and edge point (road edge)
    /// are set on the prefab.
    /// </summary>
    public abstract class BaseTile : CustomMono
    {
        public static event onTileEdge onTileEdgeRef;

        public Transform connectionPoint;
        public Transform edgePoint;

        protected abstract void initializeTile();

        protected void initializeConnectionPoint()
        {
            // missing points are only logged, so later use of them can still fail on null.
            if (connectionPoint == null)
            {
                Debug.LogError("Tile connection point is null");
            }

            if (edgePoint == null)
            {
                Debug.LogError("Tile edge point is null");
            }
        }

        protected void sendReference(object edge)
        {
            // the event is static, so subscribers hear edges from every tile.
            if (onTileEdgeRef != null)
            {
                onTileEdgeRef(edge);
            }
            else
            {
                Debug.LogWarning("No listeners found for event 'onTileEdgeRef'");
            }
        }

        public Transform getTileConnectionPoint()
        {
            return connectionPoint;
        }

        /// <summary>
        /// motion is added to the current position, e.g. (0,0,60) moves a tile one tile length
        /// forward.
        /// </summary>
        public void moveTile(Vector3 motion)
        {
            transform.position += motion;
        }
    }
}
