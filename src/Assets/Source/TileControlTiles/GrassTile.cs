/*
 * Grass variant of BaseTile. Awake sets up the cached components, and Start first sets up the
 * connection point and then passes edgePoint to sendReference.
 */
using Assets.Source.TileControl.Base;
using UnityEngine;

namespace Assets.Source.TileControl.Tiles
{
    public class GrassTile : BaseTile
    {
        public void Awake()
        {
            initializeCustomMono();
        }

        public void Start()
        {
            initializeTile();
        }

        protected override void initializeTile()
        {
            initializeConnectionPoint();
            sendReference(edgePoint);
        }
    }
}
