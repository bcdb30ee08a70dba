/*
 * Garage paint shop: each paint button is bought once with profile cash, and each car's chosen
 * color index is saved in PlayerPrefs under the car object's name. Start hides the first two
 * children of every bought button and reapplies each car's saved color. SetPaint buys the paint if
 * needed, then paints the car currently selected in GarageMaster. customCars is indexed by
 * carSelectionIndex, while customColors and paintPrice are indexed by button, so these arrays must
 * line up.
 */
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.DataControl.Profile;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.GarageSystem;
using UnityEngine;
public class CustomPaintPanel : MonoBehaviour
{
    CarDataSlot _carDataSlot;
    byte _carIndex;
    public GameObject[] customCars = new GameObject[0];
    public Color[] customColors = new Color[0];
    public int[] paintPrice = new int[0];
    public Transform[] paintButton = new Transform[0];

    void Start()
    {
        // Starts at 1 because paint 0 is never bought; SetPaint skips the purchase step for index
        // 0.
        for (int i = 1; i < paintButton.Length; i++)
        {
            if (PlayerPrefs.GetInt(paintButton[i].name) == 6676)
            {
                paintButton[i].GetChild(0).gameObject.SetActive(false);
                paintButton[i].GetChild(1).gameObject.SetActive(false);
            }
        }
        for (int k = 0; k < customCars.Length; k++)
        {
            int index = PlayerPrefs.GetInt(customCars[k].name);
            // A car with no saved value reads 0 and gets customColors[0]. Setting sharedMaterial
            // changes every renderer that uses that material.
            customCars[k].transform.GetChild(1).transform.FindChild("BodyMesh").gameObject.GetComponent<Renderer>().sharedMaterial.color = customColors[index];
        }
    }

    public void SetPaint(int index)
    {
        // Proceeds when the player can afford the paint or has already bought it; otherwise the
        // call does nothing.
        if (ProfileDataContainer.instance.getUserCash() >= paintPrice[index] || PlayerPrefs.GetInt(paintButton[index].name) == 6676)
        {
            if (index > 0)
            {
                if (PlayerPrefs.GetInt(paintButton[index].name) == 0)
                {
                    PlayerPrefs.SetInt(paintButton[index].name, 6676);
                    paintButton[index].GetChild(0).gameObject.SetActive(false);
                    paintButton[index].GetChild(1).gameObject.SetActive(false);
                    // Because of the ushort cast, prices are valid only from 0 to 65535.
                    ProfileDataContainer.instance.subtractCash((ushort)paintPrice[index]);
                }
            }

            _carIndex = GarageMaster.instance.carSelectionIndex;
            _carDataSlot = CarsResourcesContainer.instance.carsDataSlots[_carIndex];

            Debug.Log(customCars[_carIndex].transform.GetChild(1).name);
            customCars[_carIndex].transform.GetChild(1).transform.FindChild("BodyMesh").gameObject.GetComponent<Renderer>().sharedMaterial.color = customColors[index];
            PlayerPrefs.SetInt(customCars[_carIndex].name, index);
            Debug.Log("Index\t" + PlayerPrefs.GetInt(customCars[_carIndex].name));

        }
    }
    public void SendPaint()
    {
    }
}
