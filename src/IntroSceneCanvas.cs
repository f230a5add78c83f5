/*
 * Runs the intro slideshow. Start plays the intro music, parses Text/intro from Resources and
 * shows message 0, and each ReadNextMessage call shows the next entry in the current language.
 * NextMessage only fires the Show animation trigger, while IntroTooltip forwards to
 * ReadNextMessage. Escape loads scene 1 and LoadGameChoice loads scene 3.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class IntroSceneCanvas : MonoBehaviour
{

	//-----------------------------------------------------------------
		
	[Serializable]
	public class UI
	{
		public Transform ToolTip;
		public Text Text;
		public Animator Animator;

		public Animator AnimatorZoomOut;

		public Transform Panel;
	}
	
	//--------------------------------------------------------
	
	public UI ui;

	public AudioClip IntroMusic;

	//-----------------------------------------------------------------

	int _currentMessage;

	//-------------

	SimpleJSON.JSONNode _node;
	
	//-----------------------------------------------------------------

	public static IntroSceneCanvas Instance;
	
	//-----------------------------------------------------------------

	void OnEnable()
	{
		Instance = this;
	}
	
	//-----------------------------------------------------------------
	
	void Start()
	{
		PlayIntroMusic();
		ReadIntroText();

		// ReadNextMessage reads this index, then advances it.
		_currentMessage = 0;
		ReadNextMessage();
	}

	//-----------------------------------------------------------------

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel(1);
		}
	}

	//-----------------------------------------------------------------

	void PlayIntroMusic()
	{
		if (Audio.Instance != null)
			Audio.Instance.PlayMusic(IntroMusic, transition:2.0f);
	}

	//-----------------------------------------------------------------

	void ReadIntroText()
	{
		string path = string.Format ("Text/{0}", "intro");
		TextAsset json = (TextAsset)Resources.Load(path);

		_node = SimpleJSON.JSON.Parse (json.text);
		
	}

	//-----------------------------------------------------------------

	public void NextMessage()
	{
		ui.Animator.SetTrigger("Show");
	}

	//-----------------------------------------------------------------

	public void ReadNextMessage()
	{
		// Each entry's text is keyed by the Language enum name, so with Language.fr the node path
		// is [index][text][fr].
		ui.Text.text = _node [_currentMessage] ["text"] [GameplayManager.Instance.Parameters.Language.ToString ()].Value;

		_currentMessage++;

		// After the seventh message, at indices 0 to 6, the view zooms out and the tooltip hides;
		// the equality test fires this only once.
		if (_currentMessage == 7)
		{
			ui.AnimatorZoomOut.SetTrigger("ZoomOut");
			ui.ToolTip.gameObject.SetActive(false);
		}
	}

	//-----------------------------------------------------------------

	public void SkipIntroScene()
	{
		ui.AnimatorZoomOut.SetTrigger("ZoomOut");
	}

	//-----------------------------------------------------------------

	public void LoadGameChoice()
	{
		Application.LoadLevel(3);
	}						
}
