using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SplashManager : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
		// Start runs as a coroutine. The wait uses scaled time, so it lasts 5 seconds at time
		// scale 1.
		yield return new WaitForSeconds(5);
		SceneManager.LoadScene("MainMenu");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
