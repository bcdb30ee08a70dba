/*
 * Base loading screen that maps loadingTarget to a scene name and loads that scene asynchronously,
 * holding back activation for delay seconds. Subclasses call initializeLoadingScreen first and
 * then loadScene, which starts the coroutine. asyncOperation is protected so subclasses can read
 * the load progress.
 */
using Assets.Source.Utilities;

using System.Collections;

using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Source.UI.Loading.Base {
    public class BaseLoadingScreen : CustomMono {

        public enum LOADING_TARGET { MENU_SCENE, GARAGE_SCENE, RACE_SCENE }
        public LOADING_TARGET loadingTarget;

        protected AsyncOperation asyncOperation;

        public float delay = 4; //Used to guarantee the smooth transition from black screen to the loading screen by delaying the loading

        protected virtual void initializeLoadingScreen() {
            initializeCustomMono();
        }

        protected void loadScene() {
            switch(loadingTarget) {
                case LOADING_TARGET.MENU_SCENE: {
                    StartCoroutine(loadScene("menu"));
                    break;
                }

                case LOADING_TARGET.GARAGE_SCENE: {
                    StartCoroutine(loadScene("garage"));
                    break;
                }

                case LOADING_TARGET.RACE_SCENE: {
                    StartCoroutine(loadScene("race"));
                    break;
                }
            }
        }

        IEnumerator loadScene(string name) {
            asyncOperation = SceneManager.LoadSceneAsync(name); 
            // With activation off, Unity loads the scene in the background but does not switch to
            // it yet.
            asyncOperation.allowSceneActivation = false;

            // The delay counts from the start of the load. If loading takes longer than the delay,
            // the switch waits for the load to finish.
            yield return new WaitForSeconds(delay);

            asyncOperation.allowSceneActivation = true;
            
            // Waits until the scene is loaded and activated.
            yield return asyncOperation;
        }
    }
}
