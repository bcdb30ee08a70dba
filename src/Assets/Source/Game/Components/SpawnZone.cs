using Assets.Source.Utilities;
using UnityEngine;

namespace Assets.Source.Game.Components
{
    /// <summary>
    /// Class inherited by traffic spawn zones component.
    /// For more details fidn doc/wiki section 'Game'.
    /// </summary>
    public class SpawnZone : CustomMono
    {
        //keystone to prevent spawning another traffic car while this zone is busy
        [SerializeField] private bool _isBusy;

        public bool IsBusy
        {
            get { return _isBusy; }
            private set { _isBusy = value; }
        }

        public void Awake()
        {
            initializeCustomMono();
        }

        public void Start()
        {
            // The layer is forced at Start, so the inspector value is overwritten.
            cGameObject.layer = (int)PhysicsLayer.SPAWN_ZONES;
        }

        public void Update()
        {
            // Recomputed every frame: the zone is busy while any collider in the given mask
            // overlaps the sphere of spawnRadius.
            IsBusy = Physics.CheckSphere(cTransform.position, GameManager.Instance.spawnRadius, (int)PhysicsLayerBinder.SPAWN_ZONE);
        }

        public void OnDrawGizmos()
        {
            // OnDrawGizmos also runs in the editor before Awake has set cTransform, so the null
            // check prevents an exception there.
            if (cTransform != null)
            {
                Gizmos.color = IsBusy ? Color.red : Color.green;
                Gizmos.DrawWireSphere(cTransform.position, GameManager.Instance.spawnRadius);
            }
        }
    }
}
