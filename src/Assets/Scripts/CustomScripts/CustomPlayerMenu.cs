/*
 * Holds references to tyre, renderer and animator objects; WheelDown and WheelUp only write a
 * debug log, and Start and Update are empty.
 */
using UnityEngine;

public class CustomPlayerMenu : MonoBehaviour {
	public GameObject tyreObj;
	public SkinnedMeshRenderer frontTyre;
	public SkinnedMeshRenderer backTyre;
	public Animator mainMenuAnimator;
	public Animator gamePlayAnimator;
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void WheelDown()
	{
		Debug.Log("Wheel is dowing Now");
	}

	public void WheelUp()
	{
		Debug.Log("Wheel is Up Now");
	}
}
