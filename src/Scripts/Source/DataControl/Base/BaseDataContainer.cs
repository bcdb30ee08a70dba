/*
 * Base asset type for data containers. Every lifecycle hook is virtual and does nothing here, so a
 * subclass overrides only the hooks it needs.
 */
using UnityEngine;

namespace Assets.Source.DataControl.Base
{
    public class BaseDataContainer : ScriptableObject
    {
        public virtual void initializeContainer()
        {
        }

        public virtual void updateEditor()
        {
        }

        public virtual void saveContainer()
        {
        }

        public virtual void loadContainer()
        {
        }

        public virtual void createContainerData()
        {
        }

        public virtual void resetContainer()
        {
        }
    }
}
