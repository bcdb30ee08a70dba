/*
 * Holds one garage car's stats, unlock state, price, body paint and wheel choices, and switches
 * which wheel model is shown. Each stat is kept as a default, limit and current value. The four
 * wheel lists hold one entry per wheel model for each corner. visibleWheels picks one model index
 * and shows that entry in all four lists, hiding the rest. getPaint and setPaint read and write
 * the body renderer's material colour.
 */
using Assets.Source.Vehicles.Components;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Source.GarageSystem.Components
{
    [Serializable]
    public class GarageCar : MonoBehaviour
    {
        /// <summary>
        /// Each stat is a default, limit and current value stored as ushort, so each holds whole
        /// numbers from 0 to 65535.
        /// </summary>
        [HideInInspector]
        public ushort speedDefalutVal, speedLimitVal, speed;
        [HideInInspector]
        public ushort handlingDefaultVal, handlingLimitVal, handling;
        [HideInInspector]
        public ushort brakingDefaultVal, brakingLimitVal, braking;
        [HideInInspector]
        public bool isUnlocked;
        [HideInInspector]
        public ushort price;

        public MeshRenderer bodyMeshObject;
        public Transform partsParentTransform;
        [SerializeField]
        public WheelsAnchors wheelsAnchors;
        /// <summary>
        /// The four corner lists are parallel: index i in each list is the same wheel model.
        /// visibleWheels takes its count from wheelsFL only, so the other three lists need at least
        /// as many entries.
        /// </summary>
        [HideInInspector]
        public List<GameObject> wheelsFL = new List<GameObject>();
        [HideInInspector]
        public List<GameObject> wheelsFR = new List<GameObject>();
        [HideInInspector]
        public List<GameObject> wheelsRL = new List<GameObject>();
        [HideInInspector]
        public List<GameObject> wheelsRR = new List<GameObject>();

        public WheelsAnchors getResourceObject()
        {
            return wheelsAnchors;
        }

        /// <summary>
        /// Clamps the index to the last model, then shows that entry and hides every other entry in
        /// each corner list. With 3 models and index 5, lastIndex is 2, so the models at 0 and 1
        /// are hidden and model 2 is shown.
        /// </summary>
        public void visibleWheels(byte index)
        {
            byte i;
            byte totalWheels = (byte)wheelsFL.Count;
            // With an empty wheelsFL, the byte cast turns 0 - 1 into 255 and no loop runs, so
            // nothing changes.
            byte lastIndex = (byte)(totalWheels - 1);
            if (index > lastIndex)
            {
                index = lastIndex;
            }
            if (index < 0)
            {
                index = 0;
            }
            i = 0;
            for (; i < totalWheels; i++)
            {
                if (i != index)
                {
                    // SetActive is called only when the state actually differs, so objects already
                    // in the right state are left alone.
                    if (wheelsFL[i].activeSelf)
                    {
                        wheelsFL[i].SetActive(false);
                    }
                }
                else
                {
                    if (!wheelsFL[i].activeSelf)
                    {
                        wheelsFL[i].SetActive(true);
                    }
                }
            }
            i = 0;
            for (; i < totalWheels; i++)
            {
                if (i != index)
                {
                    if (wheelsFR[i].activeSelf)
                    {
                        wheelsFR[i].SetActive(false);
                    }
                }
                else
                {
                    if (!wheelsFR[i].activeSelf)
                    {
                        wheelsFR[i].SetActive(true);
                    }
                }
            }
            i = 0;
            for (; i < totalWheels; i++)
            {
                if (i != index)
                {
                    if (wheelsRL[i].activeSelf)
                    {
                        wheelsRL[i].SetActive(false);
                    }
                }
                else
                {
                    if (!wheelsRL[i].activeSelf)
                    {
                        wheelsRL[i].SetActive(true);

                    }
                }
            }
            i = 0;
            for (; i < totalWheels; i++)
            {
                if (i != index)
                {
                    if (wheelsRR[i].activeSelf)
                    {
                        wheelsRR[i].SetActive(false);
                    }
                }
                else
                {
                    if (!wheelsRR[i].activeSelf)
                    {
                        wheelsRR[i].SetActive(true);
                    }
                }
            }
        }
        /// <summary>
        /// Reading Renderer.material gives this renderer its own material instance, so the colour
        /// belongs to this car alone.
        /// </summary>
        public Color getPaint()
        {
            return bodyMeshObject.material.color;
        }
        public void setPaint(Color paint)
        {
            if (bodyMeshObject.material.color != paint)
            {
                bodyMeshObject.material.color = paint;
            }
        }
    }
}
