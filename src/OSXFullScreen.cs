using UnityEngine;

public class OSXFullScreen : MonoBehaviour {

    public string NextScene;
	// Use this for initialization
	void Start () {
            // Loads scene index 1 at startup; NextScene is not read here.
            Application.LoadLevel(1);
      }
	
	
}
