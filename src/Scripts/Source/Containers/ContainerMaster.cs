/*
 * Holds scene-wide references to the transforms that group triggers, spawn points, traffic and
 * tiles, and shares them through a static instance. Awake first enforces a single instance. It
 * then logs an error for each reference left unassigned, but does not stop.
 */
using Assets.Source.Utilities;
using UnityEngine;

namespace Assets.Source.Containers
{
    public class ContainerMaster : MonoBehaviour, ISingleton
    {
        public static ContainerMaster instance;
        public Transform triggersContainer;
        public Transform spawnPointsContainer;
        public Transform trafficContainer;
        public Transform tilesContainer;

        public void Awake()
        {
            singleton();
            intialize();
        }

        private void intialize()
        {
            if (triggersContainer == null)
            {
                Debug.LogError("Triggers container is null");
            }

            if (spawnPointsContainer == null)
            {
                Debug.LogError("Spawn points container is null");
            }

            if (trafficContainer == null)
            {
                Debug.LogError("Traffic container is null");
            }

            if (tilesContainer == null)
            {
                Debug.LogError("Tiles container is null");
            }
        }
        /// <summary>
        /// The first instance to wake keeps the static slot. Any later instance destroys its own
        /// game object at once.
        /// </summary>
        public void singleton()
        {
            if (instance != null)
            {
                DestroyImmediate(gameObject);
                return;
            }

            instance = this;
        }
    }
}
