/*
 * Builds the garage paint selection panel. At Start it instantiates one slot button per paint data
 * slot, tints each button with its paint's garage color and shows a lock icon on paints that are
 * not unlocked. The button lists are filled in slot order, so index i in paintButtonsObjs and
 * paintButtons refers to paintSlotsObjects[i]. While running, the lock icons are refreshed every
 * 10 frames and the panel type is reported through onActive every 30 frames; enabling the panel
 * raises onEnable.
 */
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.DataControl.UI;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.UI.Base;
using Assets.Source.UI.Components;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Assets.Source.UI
{
//---Panel class for Paint slots---
	public class PaintPanel : BasePanel
	{
		#region [===Fields===]

		#region[---Delegates---]
		public static event onPanel	onEnable;
		public static event onPanel	onActive;
		#endregion

		#region [---Private fields---]
		private PaintDataSlot[]		paintSlotsObjects;

		private List<Button>		paintButtonsObjs =
									new List<Button>();

		private List<PaintButton>	paintButtons =
									new List<PaintButton>();

		private	int counter;
		private	int repeatCounter;
		/// <summary>
		/// Frame counts between lock refreshes and between onActive reports; initializePanel resets
		/// both countdowns to these values.
		/// </summary>
		private	int counterMax		= 10;
		private int repeatCounterMax= 30;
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
			// The order matters: initializePanel sets the panel, slotButton and paint slots that
			// spawning uses, and the last two calls index the button lists that spawnSlotButtons
			// fills.
			initializePanel();
			spawnSlotButtons();
			setButtonsAppearance();
			updateLockedButtons();
		}

		//---Update method---
		public void Update()
		{
			counter --;
			repeatCounter --;

			if(counter <= 0)
			{
				counter = counterMax;
				updateLockedButtons();
			}
			
			if(repeatCounter <= 0)
			{
				repeatCounter = repeatCounterMax;
				// Reports the inherited panelType, so listeners learn which panel is showing.
				reportActive(panelType);
			}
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
			panel			= gameObject;
			slotButton		= UiDataContainer.instance.paintSlotButton;
			paintSlotsObjects= CarsResourcesContainer.instance.paintDataSlots;
			counter			= counterMax;
			repeatCounter	= repeatCounterMax;
		}

		//---Spawn paint slot buttons at the begining---
		public override void spawnSlotButtons()
		{
			byte paintPanelButtonIndex = 0;
			
			for (int i = 0; i < paintSlotsObjects.Length; i++)
			{
				// The byte cast keeps only the low 8 bits, so an index of 256 would become 0.
				paintPanelButtonIndex = (byte)i;
				GameObject currentPaintSlotButton = Instantiate(slotButton, Vector3.zero, Quaternion.identity);
				currentPaintSlotButton.name		= "PaintSlotButton";
				currentPaintSlotButton.transform.SetParent( panel.transform, false );

				currentPaintSlotButton.GetComponent<PaintButton>().initializeButton( paintPanelButtonIndex );
				addButtons(currentPaintSlotButton.GetComponent<Button>(), currentPaintSlotButton.GetComponent<PaintButton>());
			}
		}

		//---Update locked state of buttons---
		private void updateLockedButtons()
		{
			for (int i = 0; i < paintSlotsObjects.Length; i++)
			{
				if(paintSlotsObjects[i].paintSpecs.isUnlocked == false)
				{
					// The lock image is toggled only when its state differs from the slot's unlock
					// flag.
					if(paintButtonsObjs[i].GetComponent<PaintButton>().lockImage.activeSelf == false)
					{
						paintButtonsObjs[i].GetComponent<PaintButton>().lockImage.SetActive(true);
					}
				}
				else
				{
					if(paintButtonsObjs[i].GetComponent<PaintButton>().lockImage.activeSelf == true)
					{
						paintButtonsObjs[i].GetComponent<PaintButton>().lockImage.SetActive(false);
					}
				}
			}
		}

		//---Add button to lists---
		private void addButtons(Button button, PaintButton paintButton)
		{
			paintButtonsObjs.Add(button);
			paintButtons.Add(paintButton);
		}

		//---Set Button color resembling paint color---
		private void setButtonsAppearance()
		{
			for (int i = 0; i < paintButtons.Count; i++)
			{
				paintButtons[i].paintImage.color = paintSlotsObjects[i].paintObject.garagePaintColor;
			}
		}
		#endregion
		//=========================================================[===START METHODS===]======================================================//
		//////

		public override void reportActive(object val)
		{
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
				// Sent with a null payload. OnEnable runs before Start, so listeners can be called
				// before the buttons exist.
				onEnable(null);
			}
			else
			{
				Debug.LogWarning("No listeners found for event 'onEnable'");
			}
		}
	}
}
