using Assets.Source.DataControl.GameData;
using Assets.Source.Game.Components.Base;
using TrafficRacerUtility;
using UnityEngine;

namespace Assets.Source.Game.Components
{
    /// <summary>
    /// Spawn point which always faces forward.
    /// For more details fidn doc/wiki section 'Game'.
    /// </summary>
    public class ForwardSpawnPoint : BaseSpawnPoint
    {
        #region Unity callbacks

        //engine constructor method
        public void Awake()
        {
            //call for setting all references found in Customizable.cs
            initializeCustomMono();

            //only related object to super class interface variable
            childObject = this;
        }

        //engine method called once (but clearly after all Awake() methods called)
        public void Start()
        {
            // Both game types pass this check, so direction always ends as FORWARD. Any inspector
            // value is overwritten in Start.
            if (GameDataContainer.instance.GameType == GameDataContainer.GAME_TYPE.ONE_WAY ||
                GameDataContainer.instance.GameType == GameDataContainer.GAME_TYPE.TWO_WAYS)
            {
                direction = DIRECTION.FORWARD;
            }
        }

        #endregion
    }
}
