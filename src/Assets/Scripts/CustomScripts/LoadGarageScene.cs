using UnityEngine;
using UnityEngine.SceneManagement;
public class LoadGarageScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Loads "garage" as soon as this object starts. That scene must be in the build settings.
		SceneManager.LoadScene("garage");
	}
	
	// Update is called once per frame
	void Update () {
	}
}
