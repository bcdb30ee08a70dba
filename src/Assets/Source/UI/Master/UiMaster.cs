/*
 * Drives the garage screen's UI: it hides every listed panel except the garage panel, restores car
 * unlocks and the saved car selection from PlayerPrefs, and raises static events for car switching
 * and game start. While enabled it listens to purchase-failure, add-cash confirmation and cancel
 * events. A failed purchase spawns one cash pop-up under rootPanel, and no further pop-up appears
 * until a confirm or cancel event clears the guard flag. A finished rewarded video ad unlocks the
 * car at GarageMaster's current selection index and stores the unlock marker under that car slot's
 * name, which Start reads back on the next load.
 */
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.DataControl.UI;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.GarageSystem;
using Assets.Source.UI.Components;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Source.Utilities;
using Assets.Source.UI.Base;

namespace Assets.Source.UI.Master
{
	public class UiMaster : UnityEngine.MonoBehaviour, IMessaging
	{
		#region [===Fields===]

		#region [---Delegates---]

		public	static event onCar		onCarSwitch;
		public	static event onStart	onStartGame;
		#endregion

		/// <summary>
		/// Slot of the car selected after the last switchCar call; it decides whether the unlock
		/// button is shown.
		/// </summary>
		private CarDataSlot	_carDataSlot;
		public	GameObject	rootPanel;
		public	GameObject	garagePanel;
		public	List<BasePanel> panels;
		public	GameObject unlockCarButton;
		public	GameObject unlockCarPanel;
		public	GameObject vidoeAdNotAvailableDialog;
		/// <summary>
		/// Guard that keeps at most one add-cash pop-up alive; spawnPopUpPanel sets it and only the
		/// confirm or cancel events clear it.
		/// </summary>
		private	bool _wasPopUpPanelSpawned;
		#endregion

		//////
		//=========================================================[===UNITY CALLS===]=========================================================\\
		#region

		//---OnEnable---
		public void OnEnable()
		{
			// The events are static and outlive this object, so handlers are attached while
			// enabled and detached again in OnDisable.
			subscribe();
		}

		//---OnDisable---
		public void OnDisable()
		{
			unsubscribe();
		}

		//---Awake---
		public void Awake()
		{
			initializeObejcts();
		}

		//---Start---
		public void Start()
		{
			// Initialize Ad
			Advertisement.Initialize("YOUR_GAME_ID");

			// Initialize panels
			loadPanels();

			// Determine if the vehicle needs to be unlocked
			if (PlayerPrefs.GetInt(CarsResourcesContainer.instance.carsDataSlots[1].slotName) == 6676)
				CarsResourcesContainer.instance.carsDataSlots[1].carSpecs.isUnlocked = true;
			// PlayerPrefs.GetInt returns 0 for a missing key, so a car counts as unlocked only if
			// AdCallbackhanler earlier stored 6676 under its slot name. Only slots 1 and 2 are
			// checked, so carsDataSlots needs at least three entries.
			if (PlayerPrefs.GetInt(CarsResourcesContainer.instance.carsDataSlots[2].slotName) == 6676)
				CarsResourcesContainer.instance.carsDataSlots[2].carSpecs.isUnlocked = true;

			// Runs after the unlock flags are restored, so switchCar sees them when it decides on
			// the unlock button. The saved index goes to onCarSwitch listeners as the argument,
			// and it is 0 when nothing was saved.
			switchCar(PlayerPrefs.GetInt("SelectedCar"));
		}
		#endregion
		//=========================================================[===UNITY CALLS===]=========================================================//
		//////

        //***********************************************************************//


        //////
        //=========================================================[===START METHODS===]======================================================\\
        #region

        //---Initialize some objects---
        private void initializeObejcts()
		{
			// Only logs an empty inspector list. The list itself is used later by loadPanels and
			// openAddCashPanel.
			if(panels.Count == 0)
			{
				Debug.LogError("Panels are null");
			}
		}
		#endregion
		//=========================================================[===START METHODS===]======================================================//
		//////

		//////
		//=========================================================[===PANEL METHODS===]======================================================\\
		#region

		//---Load required panels at start---
		private void loadPanels()
		{
			// Set deftult panels
			panels.ForEach(p => p.gameObject.SetActive(false));
			// Activated after the loop, so the garage panel ends up visible even if it is also one
			// of the listed panels.
			garagePanel.SetActive(true);
		}
		#endregion
		//=========================================================[===PANEL METHODS===]======================================================//
		//////

		//////
		//=========================================================[===GARAGE FUNCTIONALLITY===]==============================================\\
		#region

		//---Spawn pop-up panel on request---
		private void spawnPopUpPanel(object info)
		{
			// A second purchase failure before confirm or cancel is ignored, so repeated taps
			// cannot stack pop-ups.
			if(!_wasPopUpPanelSpawned)
			{
				_wasPopUpPanelSpawned = true;
				// Instantiate Pop-up panel
				PopUpAddCash popUpInstance;
				GameObject popUpPrefab = UiDataContainer.instance.popUpAddCashPanel;
				GameObject popUpObject = Instantiate(popUpPrefab, Vector3.zero, Quaternion.identity);
				// Copying the prefab name drops the "(Clone)" suffix that Unity adds to
				// instantiated objects.
				popUpObject.name = popUpPrefab.name;
				// Passing false keeps the prefab's local layout values instead of preserving its
				// world position under the parent.
				popUpObject.GetComponent<RectTransform>().SetParent( rootPanel.transform, false );
				popUpInstance = popUpObject.GetComponent<PopUpAddCash>();

				// Pass cost info for displaying on items
				popUpInstance.setPanelData(info);
			}
		}

        // Unlock car by watching video ad
        public void UnlockCarByWatchingVideoAd()
        {
            ShowAd();
        }

        // Show Ad for watching
        public void ShowAd()
        {
			string zoneId = "rewardedVideo";

            ShowOptions options = new ShowOptions();
            // One callback handles the finished, skipped and failed results.
            options.resultCallback = AdCallbackhanler;

            // When the rewarded placement is not ready, the player gets the not-available dialog
            // instead of an ad, and no callback runs.
            if (Advertisement.IsReady(zoneId))
            {
                Advertisement.Show(zoneId, options);
            }
            else
            {
                vidoeAdNotAvailableDialog.SetActive(true);
            }
        }

        private void AdCallbackhanler(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    // The selection index is read when the callback runs, so the car unlocked is
                    // whichever one is selected when the ad finishes. A car that is already
                    // unlocked is left as it is, and nothing is written.
                    if(CarsResourcesContainer.instance.
                        carsDataSlots[GarageMaster.instance.carSelectionIndex].carSpecs.isUnlocked == false)
                    {
                        CarsResourcesContainer.instance.
                            carsDataSlots[GarageMaster.instance.carSelectionIndex].carSpecs.isUnlocked = true;

                        // Persists the marker that Start compares against on the next load.
                        PlayerPrefs.SetInt(CarsResourcesContainer.instance.
                            carsDataSlots[GarageMaster.instance.carSelectionIndex].slotName,
                            6676);
                    }
                    Debug.Log("Ad Finished. Rewarding player...");
                    break;
                // A skipped ad grants nothing.
                case ShowResult.Skipped:
                    Debug.Log("Ad Skipped");
                    break;
                case ShowResult.Failed:
					vidoeAdNotAvailableDialog.SetActive(true);
                    Debug.Log("Ad failed");
                    break;
            }
        }

        //---Method is triggered when event 'Add Cash' is confirmed in 'ConfirmButton' class---
        private void openAddCashPanel(object val)
        {
			// Every inactive AddCashPanel in the list is activated; panels that are already active
			// are left unchanged.
			foreach (BasePanel panel in panels)
			{
				if(panel is AddCashPanel && !panel.gameObject.activeSelf)
				{
					panel.gameObject.SetActive(true);
				}
			}
        }

        //---Set condition before Pop-up panel is spawned---
        private void resetPopUpPanelSpawnCondition( object val )
        {
            _wasPopUpPanelSpawned = false;
        }
        #endregion
        //=========================================================[===GARAGE FUNCTIONALLITY===]==============================================//
        //////

        //////
        //=========================================================[===UI EVENTS===]==========================================================\\
        #region

        //---Event invocation for switching cars---
        public void switchCar(int dir)
        {
            // Listeners run first, so they can update GarageMaster.instance.carSelectionIndex
            // before it is read below. With no listeners nothing else happens, and the unlock
            // button is not updated either.
            if (onCarSwitch != null)
            {
                onCarSwitch(dir);

                var activeCarSlotInde = GarageMaster.instance.carSelectionIndex;

                _carDataSlot = CarsResourcesContainer.instance.carsDataSlots[activeCarSlotInde];

                // Only slot 1 can show the unlock button here. For that slot the button is turned
                // on when the car is locked and otherwise keeps its current state; every other
                // slot hides it.
                if (activeCarSlotInde == 1)
                {
                    if (_carDataSlot.carSpecs.isUnlocked == false)
                    {
                        unlockCarButton.SetActive(true);
                    }
                }
                else
                {
                    unlockCarButton.SetActive(false);
                }
            }
            else
            {
                Debug.LogWarning("No listeners found for event 'onCarSwitch'");
            }
        }

        // Save car selection info
        public void SaveSelectedCar()
        {
            // Start reads this value back and passes it to switchCar.
            PlayerPrefs.SetInt("SelectedCar", GarageMaster.instance.carSelectionIndex);
        }

        //---Event invocation for starting the game---
        public void startGame()
        {
            if (onStartGame != null)
            {
                onStartGame();
            }
            else
            {
                Debug.LogWarning("No listeners found for event 'onStartGame'");
            }
        }
        #endregion
        //=========================================================[===UI EVENTS===]==========================================================//
        //////

        //////
        //=========================================================[===EVENTS===]=============================================================\\
        #region
        //---Subscribe to events---
        public void subscribe()
        {
            GarageMerchant.onPurchaseFailed += spawnPopUpPanel;
            ConfirmButton.onConfirmAddCash += openAddCashPanel;
            // Subscribed after openAddCashPanel, so on confirmation the add-cash panel opens
            // before the pop-up guard is cleared.
            ConfirmButton.onConfirmAddCash += resetPopUpPanelSpawnCondition;
            CancelButton.onCancelClose += resetPopUpPanelSpawnCondition;
        }

        //---Unsubscribe from events---
        public void unsubscribe()
        {
            GarageMerchant.onPurchaseFailed -= spawnPopUpPanel;
            ConfirmButton.onConfirmAddCash -= openAddCashPanel;
            ConfirmButton.onConfirmAddCash -= resetPopUpPanelSpawnCondition;
            CancelButton.onCancelClose -= resetPopUpPanelSpawnCondition;
        }
        #endregion
        //=========================================================[===EVENTS===]=============================================================//
        //////
    }
}
