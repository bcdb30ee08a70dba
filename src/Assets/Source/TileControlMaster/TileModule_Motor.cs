/*
 * Scrolls every tile in TilesMaster.tiles toward negative z each frame by the configured
 * tilesMoveSpeed scaled by frame time. TilesMaster calls updateTilesModule only while the race is
 * on, and initializeTilesModule must run first.
 */
using Assets.Source.DataControl.GameData;
using Assets.Source.TileControl.Base;
using Assets.Source.TileControl.Components;
using Assets.Source.TileControl.Master;
using UnityEngine;

namespace Assets.Source.TileControl.System
{
    public class TilesMotor : ITilesModule
    {
        private TilesMaster _tilesMaster;
        /// <summary>
        /// This vector is reused each frame. Only z is written, so x and y stay zero.
        /// </summary>
        private Vector3 motionDirection = Vector3.zero;

        private float _time;
        private float _speed;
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
        }

        public void updateTilesModule()
        {
            moveTiles();
        }

        private void moveTiles()
        {
            _time = Time.deltaTime;
            _speed = GameDataContainer.instance.tilesMoveSpeed;

            // For example, speed 20 with a 0.016 s frame gives z -0.32, which keeps the distance
            // per second independent of frame rate.
            motionDirection.z = _speed * _time * -1;

            foreach (BaseTile tile in tilesMaster.tiles)
            {
                tile.moveTile(motionDirection);
            }
        }
    }
}
