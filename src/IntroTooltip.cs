/*
 * Forwards ReadNextMessage to the intro canvas singleton, letting this object advance the intro
 * text.
 */
using UnityEngine;

public class IntroTooltip : MonoBehaviour
{

	//-----------------------------------------------------------------

	public void ReadNextMessage()
	{
		IntroSceneCanvas.Instance.ReadNextMessage();
	}

    //-----------------------------------------------------------------
}
