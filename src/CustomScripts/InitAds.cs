/*
 * Start and Update are both empty, so attaching this component does nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;

public class InitAds : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
