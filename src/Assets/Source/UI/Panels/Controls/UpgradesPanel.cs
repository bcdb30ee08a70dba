/*
 * Garage panel with three upgrade buttons (speed, handling and braking), all spawned from one
 * prefab taken from UiDataContainer. Start sets up the panel, spawns the buttons and fills them
 * in. After that, Update copies each button's price and its "full" state from
 * GarageMaster.instance every frame, so the buttons follow whichever car is selected. OnEnable
 * raises the static onEnable event each time the panel is shown.
 */
using Assets.Source.DataControl.UI;
using Assets.Source.GarageSystem;
using Assets.Source.UI.Base;
using Assets.Source.UI.Components;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Source.UI
{
//---Panel class for speed, handling and braking upgrades---
	public class UpgradesPanel : BasePanel
	{
		#region [===Fields===]

		#region[---Delegates---]
		/// <summary>
		/// Static, so it is shared by every UpgradesPanel; listeners subscribe without needing a
		/// reference to a panel.
		/// </summary>
		public static event onPanel	onEnable;
		#endregion

		#region [---Private fields---]
		/// <summary>
		/// Kept in spawn order and filled only by spawnSlotButtons, so it stays empty until Start
		/// runs.
		/// </summary>
		private List<UpgradeButton>	upgradeButtons =
									new List<UpgradeButton>();
		#endregion
		#endregion
		//////
		//=========================================================[===UNITY CALLS===]=========================================================\\
		#region
		//---On Enable---
		public void OnEnable()
		{
			reportPanelEnable();
		}

		//---Start method---
		public void Start()
		{
			// initializePanel has to run first: it sets panel and slotButton, which
			// spawnSlotButtons needs. updateButtons then fills in the new buttons without waiting
			// for the first Update.
			initializePanel();
			spawnSlotButtons();
			updateButtons();
		}

		//---Update method---
		public void Update()
		{
			updateButtons();
		}
		#endregion
		//=========================================================[===UNITY CALLS]===========================================================//
		//////


		//////
		//=========================================================[===START METHODS===]======================================================\\
		#region

		//---Initialize panel---
		public override void initializePanel()
		{
			panel		= gameObject;
			panelType	= PANEL_TYPE.UPGRADES;
			slotButton	= UiDataContainer.instance.upgradeButton;

			// A null prefab is only logged here; Instantiate then throws in spawnSlotButtons.
			if (slotButton == null)
				Debug.LogError("Upgrade button prefab is null");
		}

		//---Spawn speed, handling and braking buttons---
		public override void spawnSlotButtons()
		{
			string[] names		= { "SpeedUpgradeButton", "HandlingUpgradeButton", "BrakingUpgradeButton" };
			Sprite[] sprites	= { UiDataContainer.instance.speedUpgradeSprite,
									UiDataContainer.instance.handlingUpgradeSprite,
									UiDataContainer.instance.brakingUpgradeSprite };

			for (int i = 0; i < names.Length; i++)
			{
				GameObject currentUpgradeButton = Instantiate(slotButton, Vector3.zero, Quaternion.identity);
				currentUpgradeButton.name		= names[i];
				// Passing false keeps the prefab's local layout under the panel instead of the
				// zero world position it was created at.
				currentUpgradeButton.transform.SetParent( panel.transform, false );

				UpgradeButton upgradeButton = currentUpgradeButton.GetComponent<UpgradeButton>();
				// The cast relies on UPGRADE_TYPE's values lining up with the order of names and
				// sprites, so all three must stay in the same order.
				upgradeButton.upgradeType	= (UpgradeButton.UPGRADE_TYPE)i;
				upgradeButton.initializeButton( i );

				if (upgradeButton.mainImage != null)
					upgradeButton.mainImage.sprite = sprites[i];

				upgradeButtons.Add(upgradeButton);
			}
		}
		#endregion
		//=========================================================[===START METHODS===]======================================================//
		//////

		//---Keep prices and full-upgrade images in step with the selected car---
		private void updateButtons()
		{
			GarageMaster garage = GarageMaster.instance;

			// With no GarageMaster in the scene, the buttons keep whatever they last showed.
			if (garage == null)
				return;

			for (int i = 0; i < upgradeButtons.Count; i++)
			{
				// A button whose type matches none of the three cases is left unchanged.
				switch (upgradeButtons[i].upgradeType)
				{
					case UpgradeButton.UPGRADE_TYPE.SPEED:
						updateButton(upgradeButtons[i], garage.speedUpgradePrice, garage.isCurrentSpeedUpgradeFull);
						break;

					case UpgradeButton.UPGRADE_TYPE.HANDLING:
						updateButton(upgradeButtons[i], garage.handlingUpgradePrice, garage.isCurrentHandlingUpgradeFull);
						break;

					case UpgradeButton.UPGRADE_TYPE.BRAKING:
						updateButton(upgradeButtons[i], garage.brakingUpgradePrice, garage.isCurrentBrakingUpgradeFull);
						break;
				}
			}
		}

		private void updateButton(UpgradeButton button, ushort price, bool isFull)
		{
			if (button.upgradePrice != null)
			{
				button.upgradePrice.text = price.ToString();
			}

			// SetActive is called only when the state actually changes, not every frame.
			if (button.upgradeFullImage != null && button.upgradeFullImage.gameObject.activeSelf != isFull)
			{
				button.upgradeFullImage.gameObject.SetActive(isFull);
			}
		}

		//---Event invocation to report that the panel is enabled---
		private void reportPanelEnable()
		{
			if (onEnable != null)
			{
				// Passes null because this event carries no value for the panel. With no
				// subscribers, the warning below is logged instead.
				onEnable(null);
			}
			else
			{
				Debug.LogWarning("No listeners found for event 'onEnable'");
			}
		}
	}
}
