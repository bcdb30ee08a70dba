/*
 * Panel whose three handlers each write one world choice into the shared GameDataContainer; each
 * call overwrites the previous choice.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.Source.UI.Base; 
using Assets.Source.DataControl.GameData;

namespace Assets.Source.UI {
    public class LocationPanel : BasePanel {
        public void chooseLocationWorldA() {
            GameDataContainer.instance.worldType = GameDataContainer.WORLD_TYPE.WORLD_A;
        }

        public void chooseLocationWorldB() {
            GameDataContainer.instance.worldType = GameDataContainer.WORLD_TYPE.WORLD_B;
        }

        public void chooseLocationWorldC() {
            GameDataContainer.instance.worldType = GameDataContainer.WORLD_TYPE.WORLD_C;
        }
    }
}
