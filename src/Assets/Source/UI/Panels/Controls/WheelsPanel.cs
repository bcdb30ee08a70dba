/*
 * Garage panel with one button per wheel slot in CarsResourcesContainer, each spawned from
 * UiDataContainer's wheel slot prefab. Start sets up the panel, spawns the buttons and sets their
 * lock images. After that, Update re-syncs each lock image with its slot's isUnlocked flag and
 * raises the static onActive event with this panel's type on every frame. OnEnable raises onEnable
 * each time the panel is shown.
 */
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.DataControl.UI;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.UI.Base;
using Assets.Source.UI.Components;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Source.UI
{
//---Panel class for Wheel slots---
	public class WheelsPanel : BasePanel
	{
		#region [===Fields===]

		#region[---Delegates---]
		public static event onPanel	onEnable;
		/// <summary>
		/// Raised from Update with panelType as its value, unlike onEnable, which passes null.
		/// </summary>
		public static event onPanel	onActive;
		#endregion

		#region [---Private fields---]
		private List<WheelButton>	wheelButtons =
									new List<WheelButton>();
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
			initializePanel();
			spawnSlotButtons();
			updateLockedButtons();
		}

		//---Update method: every frame, so BuyButton always holds the current wheel---
		public void Update()
		{
			updateLockedButtons();
			reportActive(panelType);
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
			panelType	= PANEL_TYPE.WHEELS;
			slotButton	= UiDataContainer.instance.wheelSlotButton;

			if (slotButton == null)
				Debug.LogError("Wheel slot button prefab is null");
		}

		//---Spawn wheel slot buttons at the begining---
		public override void spawnSlotButtons()
		{
			byte wheelPanelButtonIndex = 0;
			WheelDataSlot[] wheelSlots = CarsResourcesContainer.instance.wheelsDataSlots;

			for (int i = 0; i < wheelSlots.Length; i++)
			{
				// Button i is bound to wheel slot i. The byte cast keeps only the low 8 bits, so
				// slot 256 would get index 0.
				wheelPanelButtonIndex = (byte)i;
				GameObject currentWheelSlotButton = Instantiate(slotButton, Vector3.zero, Quaternion.identity);
				currentWheelSlotButton.name		= "WheelSlotButton" + i;
				// Passing false keeps the prefab's local layout under the panel instead of the
				// zero world position.
				currentWheelSlotButton.transform.SetParent( panel.transform, false );

				WheelButton wheelButton = currentWheelSlotButton.GetComponent<WheelButton>();
				wheelButton.initializeButton( wheelPanelButtonIndex );
				wheelButtons.Add(wheelButton);
			}
		}
		#endregion
		//=========================================================[===START METHODS===]======================================================//
		//////

		//---Update locked state of buttons---
		private void updateLockedButtons()
		{
			WheelDataSlot[] wheelSlots = CarsResourcesContainer.instance.wheelsDataSlots;

			// Bounded by both lengths, so a mismatch between the button count and the slot count
			// never indexes past either one.
			for (int i = 0; i < wheelButtons.Count && i < wheelSlots.Length; i++)
			{
				// A locked slot shows its lock image. As in UpgradesPanel, SetActive runs only
				// when the state changes.
				bool isLocked = !wheelSlots[i].wheelSpecs.isUnlocked;

				if (wheelButtons[i].lockImage != null && wheelButtons[i].lockImage.activeSelf != isLocked)
				{
					wheelButtons[i].lockImage.SetActive(isLocked);
				}
			}
		}

		public override void reportActive(object val)
		{
			// Skipped without a warning when nobody listens, unlike reportPanelEnable.
			if (onActive != null)
			{
				onActive(val);
			}
		}

		//---Event invocation to report that the panel is enabled---
		private void reportPanelEnable()
		{
			if (onEnable != null)
			{
				onEnable(null);
			}
			else
			{
				Debug.LogWarning("No listeners found for event 'onEnable'");
			}
		}
	}
}
