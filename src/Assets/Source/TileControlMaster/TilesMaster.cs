/*
 * Owns the scrolling tile track. It keeps the list of live tiles, creates a spawner and a motor
 * module bound to itself, and updates them each frame while RaceMaster reports a running race.
 * Awake only checks the tiles parent reference. Start builds the modules and then spawns
 * tilesPoolSize tiles, so the parent must already be assigned. While enabled, it listens to
 * TilesTrigger.onTriggerEnter and hands each reported tile to the spawner to be moved to the far
 * end of the chain.
 */
using System.Collections.Generic;
using Assets.Source.DataControl.GameData;
using Assets.Source.Game.Race;
using Assets.Source.TileControl.Base;
using Assets.Source.TileControl.Components;
using Assets.Source.TileControl.System;
using Assets.Source.Utilities;
using UnityEngine;

namespace Assets.Source.TileControl.Master
{
    public class TilesMaster : CustomMono, ITilesMaster, IMessaging
    {
        private TilesSpawner _tileSpawner;
        private TilesMotor _tileMotor;

        /// <summary>
        /// This list is shared with the modules: the spawner adds and reads entries, and the motor
        /// moves every entry each frame.
        /// </summary>
        public List<BaseTile> tiles = new List<BaseTile>();
        public List<BaseTile> tilesObjects = new List<BaseTile>();
        public Transform tilesParent;

        /// <summary>
        /// Modules are updated in array order, spawner first and then motor.
        /// </summary>
        private ITilesModule[] modules;

        public TilesSpawner tilesSpawner
        {
            get
            {
                return _tileSpawner;
            }
            set
            {
                _tileSpawner = value;
            }
        }
        public TilesMotor tilesMotor
        {
            get
            {
                return _tileMotor;
            }
            set
            {
                _tileMotor = value;
            }
        }
        public void OnEnable()
        {
            subscribe();
        }

        public void OnDisable()
        {
            unsubscribe();
        }
        public void Awake()
        {
            initializeCustomMono();
            initializeElements();
        }

        public void Start()
        {
            createTileModules();
            createTiles();
        }
        public void Update()
        {
            // Both checks keep the modules idle when there is no RaceMaster or the race has not
            // started.
            if (RaceMaster.instance != null)
                if (RaceMaster.instance.IsGameOn)
                    updateModules(modules);
        }
        private void updateModules(ITilesModule[] modules)
        {
            foreach (ITilesModule module in modules)
                module.updateTilesModule();

        }
        private void initializeElements()
        {
            if (tilesParent == null)
                Debug.LogError("Tiles Parent is null");
        }
        public void createTileModules()
        {
            tilesSpawner = new TilesSpawner();
            tilesMotor = new TilesMotor();

            // Each module stores this master. The spawner also reads the tiles parent here, so
            // that reference must be set in the inspector.
            tilesSpawner.initializeTilesModule(this);
            tilesMotor.initializeTilesModule(this);

            modules = new ITilesModule[] { tilesSpawner, tilesMotor };
        }
        private void createTiles()
        {
            // The pool size is a byte, so at most 255 tiles are spawned.
            byte poolSize = GameDataContainer.instance.tilesPoolSize;
            tilesSpawner.spawnFirstTiles(poolSize);
        }
        private void recycleTiles(BaseTile tile)
        {
            tilesSpawner.relocateTileToTopStack(tile);
        }

        public Transform getTilesParent()
        {
            return tilesParent;
        }
        public void subscribe()
        {
            // Subscribing in OnEnable and removing in OnDisable stops a disabled master from
            // receiving the static event.
            TilesTrigger.onTriggerEnter += recycleTiles;
        }

        public void unsubscribe()
        {
            TilesTrigger.onTriggerEnter -= recycleTiles;
        }

    }
}
