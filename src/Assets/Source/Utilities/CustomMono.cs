/*
 * Base MonoBehaviour that stores its object, transform, box collider and rigidbody in fields,
 * filled when a subclass calls initializeCustomMono.
 */
using UnityEngine;

namespace Assets.Source.Utilities
{
    public abstract class CustomMono : MonoBehaviour
    {
        #region Cached components
        private Transform _cTransform;
        protected GameObject cGameObject;
        protected BoxCollider cBoxCollider;
        protected Rigidbody cRigidBody;

        public Transform cTransform
        {
            get { return _cTransform; }
        }
        #endregion

        /// <summary>
        /// until this runs the cached fields stay null; collider and rigidbody also stay null if
        /// the object has none.
        /// </summary>
        protected void initializeCustomMono()
        {
            cGameObject = gameObject;
            _cTransform = transform;
            cBoxCollider = GetComponent<BoxCollider>();
            cRigidBody = GetComponent<Rigidbody>();
        }
    }
}
