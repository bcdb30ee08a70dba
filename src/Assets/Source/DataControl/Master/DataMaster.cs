using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Source.DataControl.Base;
using UnityEngine;

namespace Assets.Source.DataControl.Master
{
    /// <summary>
    /// Global data management master class.
    /// Controls the process of initializing, saving and loading.
    /// </summary>
    [ExecuteInEditMode]
    public class DataMaster : MonoBehaviour
    {
        //=== (C) ==================================================================

        //an instance of this class
        public static DataMaster instance;

        //=== (I) ==================================================================

        //raw collection of up-to-date data containers
        public BaseDataContainer[] dataContainers;

        //=== (M) ==================================================================

        public void Awake()
        {
            // Containers run first so that every static instance exists before a reset or load
            // touches them.
            initializeContainers();

            // ExecuteInEditMode also runs Awake in the editor. Reset, load and save are limited to
            // play mode so that editing the scene never overwrites player data.
            if (Application.isPlaying)
            {
                // On the first launch the containers are reset here, and OnEnable then loads.
                // Unity runs Awake before OnEnable, so a reset never follows a load.
                if (IsFirstRun())
                {
                    globalReset();
                }
            }
        }

        public void OnEnable()
        {

            if (Application.isPlaying)
                loadData();
        }

        /// <summary>
        /// Saves whenever the object is disabled or destroyed, including on quit.
        /// </summary>
        public void OnDisable()
        {
            if (Application.isPlaying)
                saveData();
        }

        /// <summary>
        /// Runs every frame, in edit mode as well as in play mode.
        /// </summary>
        public void Update()
        {
            updateContainers();
        }

        private void initializeContainers()
        {
            // An empty array is only logged. Initialisation continues and does nothing.
            if (dataContainers.Length == 0)
                Debug.LogError("Data containers array is null");

            //array of containers root in Unity editor makes their init methods
            //when first made run before Awake() and OnEnable() which are breaks the logic of posterior
            //update methods. Those cannot be avoided with that 'settings' technique, however
            //those methods should be always called at awaken or enabling the gameobject

            Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes"); //due to using Dictionary in containers
            // Containers are initialised in array order. A null element in the array throws and
            // stops the rest.
            dataContainers.ToList().ForEach((c) => c.initializeContainer());
        }

        private void updateContainers()
        {
            dataContainers.ToList().ForEach((c) => c.updateEditor());
        }

        //=== (U) ==================================================================

        //write data from containers to file
        public void saveData()
        {
            dataContainers.ToList().ForEach((c) => c.saveContainer());
        }

        //get data from files and feed containers with it
        public void loadData()
        {
            dataContainers.ToList().ForEach((c) => c.loadContainer());
        }

        //reset all containers
        public void globalReset()
        {
            dataContainers.ToList().ForEach((c) => c.resetContainer());
        }

        //=== (P) ==================================================================

        //check if current session is first of this version
        private bool IsFirstRun()
        {
            // Returns true only when the key is absent. It then sets the key, so every later
            // launch returns false.
            var hasRunBefore = PlayerPrefs.HasKey("run0");
            
            if (!hasRunBefore)
            {
                PlayerPrefs.SetString("run0", "check");
                Debug.Log("First launch. Resetting all data containers.");
                return true;
            }

            Debug.Log("Data will be loaded from disk.");
            return false;
        }
    }
}
