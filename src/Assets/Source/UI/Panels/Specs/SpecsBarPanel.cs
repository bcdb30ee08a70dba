/*
 * Draws three garage stat bars for speed, handling and braking from GarageMaster's current and
 * limit values. Awake sets each fill image to horizontal fill, Start draws the bars once, and
 * Update redraws them every half second of scaled time. Each bar shows the current value as fill
 * length and as text, with a color blended from beginColor to endColor. A separate marker is
 * placed at the limit value.
 */
using Assets.Source.GarageSystem;
using System;
using UnityEngine;
using UnityEngine.UI;
using Assets.Source.UI.Base;
using TrafficRacerUtility;

namespace Assets.Source.UI
{
	public class SpecsBarPanel : BasePanel
	{
		#region [===Fields===]

		#region [---Speed bar UI elements---]
		[Header("Speed bar elements")]
		public RectTransform	speedBarParent;
		public Image			speedBarFillImage;
		public Image			speedBarMarkerImage;
		public Text				speedBarValueText;
		#endregion

		#region [---Handling bar UI elements---]
		[Header("Handling bar elements")]
		public RectTransform	handlingBarParent;
		public Image			handlingBarFillImage;
		public Image			handlingBarMarkerImage;
		public Text				handlingBarValueText;
		#endregion

		#region [---Braking bar UI elements---]
		[Header("Braking bar elements")]
		public RectTransform	brakingBarParent;
		public Image			brakingBarFillImage;
		public Image			brakingBarMarkerImage;
		public Text				brakingBarValueText;
		#endregion

		#region [---Private fields---]
		/// <summary>
		/// Scratch values that each updateBar call overwrites before use; they carry nothing from
		/// one call to the next.
		/// </summary>
		private float	_mappedValue;

		[Header("Colors")]
		public Color	beginColor		= Color.green;
		public Color	endColor		= Color.red;
		private Color	_applyColor		= Color.white;
		#endregion
		#endregion

		/// <summary>
		/// Seconds until the next redraw, counted with Time.deltaTime, so the countdown stops while
		/// Time.timeScale is 0.
		/// </summary>
		private float	_counter		= 0.5f;

		//////
		//=========================================================[===UNITY CALLS===]=========================================================\\
		#region
		#region [---Unity Awake method---]
		public void Awake()
		{
			initializePanel();
		}
		#endregion

		#region [---Unity Start method---]
		public void Start()
		{
			// Drawn in Start so the bars are correct on the first frame, instead of only after the
			// first half second.
			updateBar(speedBarParent,		speedBarFillImage,		speedBarMarkerImage,	speedBarValueText,		GarageMaster.instance.speedLimitVal,	GarageMaster.instance.speed);
			updateBar(handlingBarParent,	handlingBarFillImage,	handlingBarMarkerImage,	handlingBarValueText,	GarageMaster.instance.handlingLimitVal,	GarageMaster.instance.handling);
			updateBar(brakingBarParent,		brakingBarFillImage,	brakingBarMarkerImage,	brakingBarValueText,	GarageMaster.instance.brakingLimitVal,	GarageMaster.instance.braking);

		}
		#endregion

		#region [---Unity Update method---]
		public void Update()
		{
			_counter -= Time.deltaTime;
			if(_counter <= 0)
			{
				_counter = 0.5f;

				updateBar(speedBarParent,		speedBarFillImage,		speedBarMarkerImage,	speedBarValueText,		GarageMaster.instance.speedLimitVal,	GarageMaster.instance.speed);
				updateBar(handlingBarParent,	handlingBarFillImage,	handlingBarMarkerImage,	handlingBarValueText,	GarageMaster.instance.handlingLimitVal,	GarageMaster.instance.handling);
				updateBar(brakingBarParent,		brakingBarFillImage,	brakingBarMarkerImage,	brakingBarValueText,	GarageMaster.instance.brakingLimitVal,	GarageMaster.instance.braking);

			}
		}
		#endregion
		#endregion
		//=========================================================[===UNITY CALLS===]=========================================================//
		//////

        //////
        //=========================================================[===START METHODS===]======================================================\\
        #region
        
        #region [---Initialize panel---]
        public override void initializePanel()
		{
			initializeBars();
		}
		

			#region [---Initialize Bars---]
			private void initializeBars()
			{
				// Speed bar initialization
				if( speedBarParent == null		||
					speedBarFillImage == null	||
					speedBarMarkerImage == null	||
					speedBarValueText == null
				)
				{
					Debug.LogError("Some Speed bar UI element is null");
				}
				// fillAmount shortens the bar only on a Filled image, so each fill image is set to
				// that type with horizontal fill.
				speedBarFillImage.type			= Image.Type.Filled;
				speedBarFillImage.fillMethod	= Image.FillMethod.Horizontal;

				// Handling bar initialization
				if( handlingBarParent == null		||
					handlingBarFillImage == null	||
					handlingBarMarkerImage == null	||
					handlingBarValueText == null
				)
				{
					Debug.LogError("Some Handling bar UI element is null");
				}
				handlingBarFillImage.type			= Image.Type.Filled;
				handlingBarFillImage.fillMethod	= Image.FillMethod.Horizontal;

				// Braking bar initialization
				if( brakingBarParent == null		||
					brakingBarFillImage == null	||
					brakingBarMarkerImage == null	||
					brakingBarValueText == null
				)
				{
					Debug.LogError("Some Handling bar UI element is null");
				}
				brakingBarFillImage.type			= Image.Type.Filled;
				brakingBarFillImage.fillMethod	= Image.FillMethod.Horizontal;
			}
			#endregion
		#endregion
		#endregion
		//=========================================================[===START METHODS===]======================================================//
		//////

		//////
		//=========================================================[===CLASS METHODS===]======================================================\\
		#region

		//---Update bar according to car characteristics---
		public void updateBar(RectTransform parentTransform, Image barFillImage, Image markerImage, Text valueText, ushort garageValueMax, ushort garageValCurrent)
		{
			// Values are on a 0 to 100 scale; for example, 65 fills 0.65 of the bar.
			float fillVal = garageValCurrent * 0.01f;
			if(barFillImage.fillAmount != fillVal)
			{
				barFillImage.fillAmount	= fillVal;
			}
			// The value getMappedValue returns for the current value over the 0 to max range
			// becomes the blend fraction, and Color.Lerp clamps it to the range 0 to 1.
			_mappedValue				= UtilityMethods.getMappedValue(garageValCurrent, 0, garageValueMax, 0, 1.0f);

			_applyColor					= Color.Lerp(beginColor, endColor, _mappedValue);
			if(barFillImage.color != _applyColor)
			{
				barFillImage.color			= _applyColor;
			}
			
			
			Vector3 tempPos;

			float lenght		= garageValueMax;
			float parentSize	= parentTransform.sizeDelta.x;
			float halfSize		= parentSize / 2;
			// Maps the limit to an x offset running from +halfSize at 0 to -halfSize at 100, which
			// is negated below. Example: a width of 200 and a limit of 75 give finalPos = 0.75 ×
			// -200 + 100 = -50, so the marker sits at x 50. With the parent centred on its pivot,
			// that is three quarters of the way from the left edge at -100.
			float finalPos		= lenght / 100f * (-halfSize-halfSize)+ halfSize;

			// Only x changes; the marker keeps the y it has in the layout.
			tempPos				= new Vector3( -finalPos, markerImage.rectTransform.localPosition.y, 0);
			markerImage.rectTransform.localPosition = tempPos;

			// The text shows the current value, not the limit the marker points at.
			valueText.text = garageValCurrent.ToString();
		}
		#endregion
		//=========================================================[===CLASS METHODS===]======================================================//
		//////
	}
}
