/*
 * Plays the warp animation between stars and then completes the jump. LoadView switches on the
 * warp camera and the background, starts the animators, and puts the canvases in world space;
 * UnloadView puts them back. After AnimationDuration, FadeOutWhite starts a white fade that calls
 * SkipTravel when it is done, and the skip button calls it directly. _isAllreadyEnded makes the
 * jump or the game-over view happen once, whichever path arrives first.
 */
using UnityEngine;

public class WarpZone : MonoBehaviour 
{
    public float _startTimeTravel;
    public PressButton SkipButton;
    public float AnimationDuration = 4.8f;
    public bool ConsumeResource = false;
    public ViewConfiguration.ScreenTransition screenTransition;

    /// <summary>
    /// Reset in LoadView and set by the first SkipTravel. FadeOutWhite also checks it, so no fade
    /// starts after a manual skip.
    /// </summary>
    bool _isAllreadyEnded = false;

    void LoadView() 
    {
        _startTimeTravel = Time.time;
        _isAllreadyEnded = false;
		SoundReference.Instance.PlaySpaceTravel();
        View.Instance.CameraWarpZone.gameObject.SetActive(true);
        View.Instance.BackgroundStars.gameObject.SetActive(true);
        Animator warpZoneAnimator = View.Instance.CurrentMiniSpaceShip.transform.parent.GetComponent<Animator>();
        warpZoneAnimator.SetTrigger("WarpZone");
        View.Instance.AnimatorCameraBackground.Play("StretchBackground");
        View.Instance.AnimatorCameras.Play("CameraWarpZone");
        // The skip button moves to the modal canvas while the other canvases are in world space,
        // and UnloadView returns it to this object.
        SkipButton.transform.SetParent(View.Instance.CanvasModal.transform, false);
        View.Instance.Canvas.renderMode = RenderMode.WorldSpace;
        View.Instance.CanvasBackground.renderMode = RenderMode.WorldSpace;

        // The white fade starts once the animation has finished, after AnimationDuration seconds
        // (4.8 by default). One still pending from a skipped warp would end this one early.
        CancelInvoke("FadeOutWhite");
        Invoke("FadeOutWhite", AnimationDuration);
    }

    void UnloadView()
    {
        View.Instance.CameraWarpZone.gameObject.SetActive(false);
        View.Instance.BackgroundStars.gameObject.SetActive(false);
        SkipButton.transform.SetParent(transform, false);
        View.Instance.Canvas.renderMode = RenderMode.ScreenSpaceCamera;
        View.Instance.CanvasBackground.renderMode = RenderMode.ScreenSpaceCamera;
    }

    public void SkipTravel()
    {
        SkipTravel(false);
    }

    public void SkipTravel(bool manualSkip)
    {
        if (!_isAllreadyEnded)
        {
            _isAllreadyEnded = true;

            if (GameplayManager.Instance.Player.GameOver == GameOverType.None)
            {
                if (manualSkip)
                {
                    // FadeOutWhite sets this transition's NoFadeToBlack to true. A manual skip
                    // sets it back to false, because no white fade has covered the screen.
                    View.Instance.GalaxyView.ui.ViewConfiguration.ScreenTransitions[1].NoFadeToBlack = false;
                }
                View.Instance.GalaxyView.TravelToSelectedStar(ConsumeResource);
                View.Instance.GalaxyView.GetComponent<ViewConfiguration>().ChangeView();
            }
            else
            {
                // On game over the game-over view opens instead of the jump, and ConsumeResource
                // is not used.
                View.Instance.InstantiateView(RenderingReference.Instance.PrefabGameOver, true);
            }

            View.Instance.AnimatorCameras.Play("Entry");

            if (manualSkip)
            {
                SoundReference.Instance.StopSound();
            }
        }
    }

    public void FadeOutWhite()
    {
        if (!_isAllreadyEnded)
        {
            View.Instance.GalaxyView.ui.ViewConfiguration.ScreenTransitions[1].NoFadeToBlack = true;
            View.Instance.FadeToBlack.StartFadeOutWhite(SkipTravel);
        }
    }
}
