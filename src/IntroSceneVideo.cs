/*
 * Plays the intro movie with its audio, stopping any menu music. Each ReadNextMessage call shows
 * the next subtitle entry from Text/introVideo, starting at index 2. Any mouse click, or holding
 * the Validation button, loads scene 3 to skip the video.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroSceneVideo : MonoBehaviour
{
    //-----------------------------------------------------------------

    public Text _text;

    //-------------

    SimpleJSON.JSONNode _node;

	int _currentMessage = 2;

	//-----------------------------------------------------------------

	void Start()
	{
		Renderer renderer = GetComponent<Renderer>();
		// The renderer's main texture must be a MovieTexture, or the cast fails.
		MovieTexture movie = (MovieTexture)renderer.material.mainTexture;

		AudioSource audio = GetComponent<AudioSource>();

        if (Audio.Instance != null)
            Audio.Instance.StopMusic();

		movie.Play();
		audio.Play();
	}

    //-----------------------------------------------------------------

    void ReadIntroText()
    {
        string path = string.Format("Text/{0}", "introVideo");
        TextAsset json = (TextAsset)Resources.Load(path);
        string content = json.text;

        _node = SimpleJSON.JSON.Parse(content);
    }

    //-----------------------------------------------------------------

    public void ReadNextMessage()
    {
        // The subtitle file is parsed lazily on the first call and kept afterwards.
        if (_node == null)
            ReadIntroText();

        string message = _node[_currentMessage]["text"][GameplayManager.Instance.Parameters.Language.ToString()].Value;
        _text.text = message;

        _currentMessage++;
    }

    //-----------------------------------------------------------------

    public void ClearMesssage()
    {
        _text.text = string.Empty;
    }

    //-----------------------------------------------------------------

    void Update()
	{
		// GetButton is true while the button is held, unlike the click checks, which fire on the
		// press frame.
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetButton("Validation"))
			LoadGame();
	}

	//-----------------------------------------------------------------
	
	public void LoadGame()
	{
		Application.LoadLevel(3);
	}		
}
