using Assets.Source.Utilities;

namespace Assets.Source.Game.Components.Base
{
    /// <summary>
    /// Helper class to override common logic for SpawnPoint interface.
    /// Helpful when need a layer of abstraction of spawn points different realization.
    /// </summary>
    public class BaseSpawnPoint : CustomMono
    {
        //enum to work with: set tile direction by string enum only
        public enum DIRECTION { FORWARD, BACK }

        //public field will be easy to pick by inspector
        public DIRECTION direction;

        //saving this object in memory
        public BaseSpawnPoint childObject;
    }
}
