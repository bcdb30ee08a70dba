/*
 * Builds and maintains the chain of tile instances that TilesMaster holds in its tiles list.
 * spawnFirstTiles takes a prefab from GameDataContainer for each slot and places it at a multiple
 * of that prefab's connection-point position. It parents each instance under the master's tiles
 * parent and appends it to the list. relocateTileToTopStack recycles a tile by moving it to the
 * connection point of the tile listed before it, wrapping from the first tile to the last.
 * initializeTilesModule must run first, because every method reads tilesMaster.
 */
using Assets.Source.DataControl.GameData;
using Assets.Source.TileControl.Base;
using Assets.Source.TileControl.Components;
using Assets.Source.TileControl.Master;
using UnityEngine;

namespace Assets.Source.TileControl.System
{
    public class TilesSpawner : ITilesModule
    {
        private TilesMaster _tilesMaster;
        private GameObject tilePrefab;
        private Transform tilesParent;
        private Vector3 topStackTileSpawnPos;

        public TilesMaster tilesMaster
        {
            get
            {
                return _tilesMaster;
            }
            set
            {
                _tilesMaster = value;
            }
        }
        public void initializeTilesModule(TilesMaster master)
        {
            tilesMaster = master;
            // The parent is cached once here, so TilesMaster.tilesParent must be assigned before
            // modules are created.
            tilesParent = tilesMaster.getTilesParent();
        }

        public void updateTilesModule()
        {

        }

        public void spawnFirstTiles(byte amount)
        {
            byte index = 0;

            for (index = 0; index < amount; index++)
            {
                tilePrefab = GameDataContainer.instance.getTile().gameObject;
                BaseTile cTile = tilePrefab.GetComponent<BaseTile>();

                Vector3 offsetPosition = cTile.getTileConnectionPoint().position;
                // Slot i sits at i times the connection-point position. For example, a point at z
                // 30 gives positions z 0, 30 and 60 for three tiles.
                Vector3 tilePosition = offsetPosition * index;

                spawnTile(tilePrefab, tilePosition, "Tile_" + index);
            }
        }

        public void spawnAdditionalTile()
        {
            tilePrefab = GameDataContainer.instance.getTile().gameObject;
            byte lastTileIndex = (byte)(tilesMaster.tiles.Count - 1);
            // The new tile is placed at the current last tile's live connection point, so it
            // continues the chain from where that tile now is.
            Vector3 offsetPosition = tilesMaster.tiles[lastTileIndex].getTileConnectionPoint().position;

            spawnTile(tilePrefab, offsetPosition, "Tile_" + lastTileIndex);

        }

        public void removeTileFromList(BaseTile tile)
        {
            // Removing a tile that is not listed does nothing.
            if (tilesMaster.tiles.Contains(tile))
                tilesMaster.tiles.RemoveAt(tilesMaster.tiles.IndexOf(tile));
        }

        public void relocateTileToTopStack(BaseTile tile)
        {
            int currentTileIndex = tilesMaster.tiles.IndexOf(tile);
            // In a list of 5, index 0 takes the connection point of index 4 and index 3 takes that
            // of index 2. The first tile therefore jumps behind the last one.
            int previousTileIndex = (currentTileIndex == 0) ? tilesMaster.tiles.Count - 1 : currentTileIndex - 1;

            topStackTileSpawnPos = tilesMaster.tiles[previousTileIndex].getTileConnectionPoint().position;
            tile.transform.position = topStackTileSpawnPos;

            // This reactivates a tile that was disabled, so a recycled tile always ends visible.
            if (!tile.gameObject.activeSelf)
                tile.gameObject.SetActive(true);
        }

        private void addTileToList(BaseTile tile)
        {
            // The check keeps the list free of duplicate entries.
            if (!_tilesMaster.tiles.Contains(tile))
                _tilesMaster.tiles.Add(tile);
        }

        private void spawnTile(GameObject tilePrefab, Vector3 position, string name)
        {
            GameObject newTileToSpawn = Object.Instantiate(tilePrefab, position, Quaternion.identity);
            newTileToSpawn.name = name;
            // Parenting under the shared tiles parent keeps all tiles grouped in one hierarchy.
            newTileToSpawn.transform.parent = tilesParent;
            addTileToList(newTileToSpawn.GetComponent<BaseTile>());
        }

        private void preventTileFromLeaving()
        {
            BaseTile firstTileToCheck = tilesMaster.tiles[0];
            Transform connectionPoint = firstTileToCheck.getTileConnectionPoint();
            Vector3 offsetConnection = connectionPoint.position;
            float zOffsetValue = connectionPoint.localPosition.z;
            float distanceMagnitude = offsetConnection.magnitude;

            if (distanceMagnitude > zOffsetValue)
                relocateTileToTopStack(firstTileToCheck);
        }
    }
}
