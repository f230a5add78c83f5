/*
 * Builds the galaxy map and moves its camera. CreateGalaxy places star objects by a random walk,
 * and InitGame then sets up the start star and the four objective stars. Update runs three steps
 * each frame: a timed scroll toward a target, a timed zoom, and keyboard panning. Pointer, drag,
 * scroll and travel methods only write shared fields (StartTimeScrollingToStar, the _scrolling
 * start/end pair and the _zoom start/end values), and Update reads them; a scroll ends when
 * ScrollToStar sets StartTimeScrollingToStar back to -1, and its arrival branch picks the next
 * view and saves. Every pan or zoom position passes through CanMoveInsideTelescope, and
 * LoadView/UnloadView turn the galaxy objects on and off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Assets.Code.Utils;
using Assets.Code.Model;
using Assets.Code.Model.SolarSystem;

/// <summary>
/// OnEnable stores the most recently enabled component in the static Instance, which the rest of
/// the game reads.
/// </summary>
public class GalaxyView : MonoBehaviour
{
	/// <summary>
	/// Inspector references grouped in one serializable block; only StarShipAnimator is
	/// null-checked before use (in ShowRanges/HideRanges).
	/// </summary>
	[System.Serializable]
	public class UI
	{
		public Transform CancelButton;
		public Animator Animator;
		public PopupStar PopupStar;
		public Animator StarShipAnimator;
		public Animator GalaxyAnimator;
		public ManualAndAutoRotate SkySphereRotation;
		public Transform GreenArrow;
		public Transform BlueArrow;
		public Transform YellowArrow;
        public ViewConfiguration ViewConfiguration;
    }

    public UI ui;

	[Header("Camera")]
	public float CameraZomOut = -1000;
	/// <summary>
	/// Closest camera z: it is the upper clamp for every zoom target and the 0% point of percentZ
	/// in Zoom.
	/// </summary>
	public float CameraZoomIn = -200;
	/// <summary>
	/// Zoom sets the camera's x rotation by linear interpolation, from ZoomInAngle at CameraZoomIn
	/// to ZoomOutAngle at _minCameraZoomOut.
	/// </summary>
	public float ZoomOutAngle;
	public float ZoomInAngle = -15;
	/// <summary>
	/// z change per unit of scroll delta; a delta of 0.1 moves the target 200 units before
	/// clamping.
	/// </summary>
	public float WheelZoom = 2000;
	public float FOVZoomOut = 70;
	public float FOVZoomIn = 40;
	/// <summary>
	/// Seconds per unit of z travel; with the defaults a zoom from -1000 to -200 is given 800 * 0.1
	/// = 80 s, though EaseOutExpo puts most of the motion early.
	/// </summary>
	public float ZoomSpeed = 0.1f;
	/// <summary>
	/// Maps zoom percent (0 at CameraZoomIn, 1 at the zoom-out limit) to a vertical camera offset;
	/// code that places or targets the camera adds Evaluate(_lastPercentHeight) so the offset
	/// matches the current zoom.
	/// </summary>
	public AnimationCurve CameraZoomTranslation;

	[Header("Répartition des étoiles")]
	public int CountStar = 250;
	/// <summary>
	/// Step length of the random walk while i &lt;= 10; afterwards it is AmplitudeAfterTen + i *
	/// Spreading, e.g. i = 12 gives 80 + 12 * 0.2 = 82.4.
	/// </summary>
	public float Amplitude = 80;
	public float AmplitudeAfterTen = 80;
	public float Spreading = 0.2f;
	[Space(10)]
	public float RatioStarSizeDiscovered = 0.02f;
	public float RatioStarSizeUnDiscovered = 0.02f;

	/// <summary>
	/// Scroll speeds in units per second: ScrollToStar divides the scroll distance by one of them
	/// to get its duration.
	/// </summary>
	public float SpeedScrollingToStar = 1f;
	public float SpeedScrollingRedObjective = 1000f;

	[HideInInspector]
	public float StartTimeScrollingToStar = -1;

	public float FuelConsumptionRatio = 10f;
	public float OxygenConsumptionRatio = 50f;
	public float SpeedScrollingWithKeyboard = 10.0f;

	public static GalaxyView Instance;

	/// <summary>
	/// Camera position saved when a drag begins; Vector3.zero means nothing is saved, which OnDrag
	/// checks.
	/// </summary>
	Vector3 _initialGalaxyPosition = Vector3.zero;

	/// <summary>
	/// Path dots currently displayed; HideDots hides them and then replaces the list.
	/// </summary>
	List<Dot> _listDotToDisplay = new List<Dot>();

	/// <summary>
	/// Stars in creation order; CreateSolarSystem adds a star and advances its index together, so
	/// Stars[i].Index equals i and objectives can be looked up by index.
	/// </summary>
	public List<Star> Stars = new List<Star>();

	/// <summary>
	/// Offset subtracted from every star's spawn position in CreateSolarSystem.
	/// </summary>
	Vector3 _firstStarPosition = Vector3.zero;
	/// <summary>
	/// Endpoints that ScrollToStar interpolates the camera between.
	/// </summary>
	Vector3 _scrollingPositionStart = Vector3.zero;
	Vector3 _scrollingPositionEnd = Vector3.zero;

	/// <summary>
	/// Zoom interpolates z from _startValueZoom to _endValueZoom between the two times; with
	/// float.MinValue no zoom runs until OnScroll or a double tap sets them.
	/// </summary>
	float _startTimeZoom = float.MinValue;
	float _endTimeZoom = float.MinValue;
	float _startValueZoom = float.MinValue;
	float _endValueZoom = float.MinValue;

	/// <summary>
	/// Time of the previous pointer release, used to detect a double tap within 0.3 s on mobile.
	/// </summary>
	float _lastTimeClick = float.MinValue;

	/// <summary>
	/// Set while travelling to a star: the galaxy layers move with the camera, and the arrival
	/// logic in ScrollToStar runs when the scroll ends.
	/// </summary>
	bool _isTravelling = false;
	/// <summary>
	/// Marks a travel started by WarpToStarStart; on arrival it opens the solar system view
	/// directly and is then cleared.
	/// </summary>
	bool _isWarped = false;
	/// <summary>
	/// Selects the faster SpeedScrollingRedObjective and makes the scroll's end restore buttons and
	/// range display.
	/// </summary>
	bool _isScrollingToObjective = false;
	bool _isInitialized = false;
	/// <summary>
	/// Flipped by each mobile double tap to alternate between zooming out and in.
	/// </summary>
	bool _isZoomed = false;

	/// <summary>
	/// Zoom-out limit from ComputeMaxZoomOut; it must be computed before a zoom target is clamped.
	/// </summary>
	float _minCameraZoomOut;
	/// <summary>
	/// Zoom percent at which the current CameraZoomTranslation offset was applied, so Zoom can
	/// subtract that offset before adding the new one.
	/// </summary>
	float _lastPercentHeight;

	public void OnEnable()
	{
		GalaxyView.Instance = this;
	}

	/// <summary>
	/// The scroll runs first and the zoom second, so in a frame with both, Zoom's z, rotation and
	/// telescope clamp are applied last.
	/// </summary>
	void Update()
	{
		ScrollToStar();
		Zoom();

		MoveGalaxyWithKeyboard();
	}

	/// <summary>
	/// Panning works only with no scroll running, a telescope range above zero and no tutorial; the
	/// step is SpeedScrollingWithKeyboard per frame at full axis input, not scaled by frame time.
	/// </summary>
	void MoveGalaxyWithKeyboard()
	{
		if (StartTimeScrollingToStar == -1f && GameplayManager.Instance.Player.TelescopeRange > 0f
			&& !GameplayManager.Instance.Player.IsPlayingTutorial)
		{
			float xAxis = Input.GetAxis("Horizontal");
			float yAxis = Input.GetAxis("Vertical");

			Vector3 newPosition = new Vector3(xAxis * SpeedScrollingWithKeyboard, yAxis * SpeedScrollingWithKeyboard, 0f);
			// Adding to the camera's Vector3 and assigning to a Vector2 drops z, which is restored
			// from the camera on the write below.
			Vector2 newPos = View.Instance.CameraStars.transform.position + newPosition;
			if (DebugMode.Instance == null || DebugMode.Instance.ClampGalaxy)
			{
				CanMoveInsideTelescope(ref newPos);
			}
			View.Instance.CameraStars.transform.position = new Vector3(newPos.x, newPos.y, View.Instance.CameraStars.transform.position.z);
			// Keeps the input rect's anchored position equal to the camera's x/y, as every camera
			// move in this class does.
			View.Instance.GalaxyInput.anchoredPosition = View.Instance.CameraStars.transform.position;
		}
	}
        
	/// <summary>
	/// Lays out the galaxy as a random walk from the origin: each pass picks a step length L, draws
	/// x in [0.9L, L] and sets y = sqrt(L² − x²), so the step has length L and points mostly along
	/// x (L = 80, x = 72 gives y ≈ 34.9). It places six stars around the current point (the step,
	/// the step with x and y swapped, and versions with one axis scaled 4× and 8×), then moves by
	/// the step or the swapped step. Finally two stars are placed at fixed offsets from the star
	/// before the yellow objective.
	/// </summary>
	public void CreateGalaxy()
	{
		float localAmplitude = Amplitude;
		Vector2 currentPosition = Vector2.zero;
		int indexStar = 0;
		CreateSolarSystem(currentPosition.x, currentPosition.y, ref indexStar);

		for (int i = 0; i < CountStar; i += 6)
		{
			// From i = 12 onward the step length grows with i, so later parts of the walk spread
			// wider.
			if (i > 10)
			{
				localAmplitude = AmplitudeAfterTen + (i * Spreading);
			}
			float x = localAmplitude * Dice.Range(0.9f, 1.0f);
			// x never exceeds localAmplitude, so the value under the square root is never
			// negative.
			Vector2 deltaPos = new Vector2(x, Mathf.Sqrt(localAmplitude * localAmplitude - x * x));

			CreateSolarSystem(currentPosition.x + deltaPos.x, currentPosition.y + deltaPos.y, ref indexStar);
			CreateSolarSystem(currentPosition.x + deltaPos.y, currentPosition.y + deltaPos.x, ref indexStar);

			CreateSolarSystem(currentPosition.x + 4 * deltaPos.x, currentPosition.y + deltaPos.y, ref indexStar);
			CreateSolarSystem(currentPosition.x + deltaPos.x, currentPosition.y + 4 * deltaPos.x, ref indexStar);

			CreateSolarSystem(currentPosition.x + 8 * deltaPos.x, currentPosition.y + deltaPos.y, ref indexStar);
			CreateSolarSystem(currentPosition.x + deltaPos.y, currentPosition.y + 8 * deltaPos.x, ref indexStar);

			// Coin flip between the step and its swapped form, which makes the walk drift
			// diagonally in a jagged line.
			if (Dice.Range(0f, 1f) < 0.5f)
			{
				currentPosition += deltaPos;
			}
			else
			{
				currentPosition += new Vector2(deltaPos.y, deltaPos.x);
			}
		}

		// Reads Stars by index, so PositionYellowObjective − 2 must be a created index; the y
		// argument is negated because CreateSolarSystem negates y again when it spawns.
		Vector3 lastStarPosition = Stars[GameplayManager.Instance.PositionYellowObjective - 2].RectTransform.anchoredPosition;
		// This call's index is CountStar + 3, so CreateSolarSystem forces a black hole; the next
		// call, at CountStar + 4, gets a yellow dwarf.
		CreateSolarSystem(lastStarPosition.x + GameplayManager.Instance.DistanceYellowObjectiveBlackStar.x,
			-lastStarPosition.y + GameplayManager.Instance.DistanceYellowObjectiveBlackStar.y,
			ref indexStar);

		CreateSolarSystem(lastStarPosition.x + GameplayManager.Instance.DistanceYellowObjective.x,
				-lastStarPosition.y + GameplayManager.Instance.DistanceYellowObjective.y,
				ref indexStar);
	}

	/// <summary>
	/// Chooses the star type by index: index 0 is a red dwarf, 1, 2 and CountStar + 4 are yellow
	/// dwarfs, CountStar + 3 is a black hole, and the rest are random. A type of None creates
	/// nothing and leaves indexStar unchanged, so the next call reuses that index.
	/// </summary>
	void CreateSolarSystem(float x, float y, ref int indexStar)
	{
		SolarSystem solarSystemFound = null;

		if (indexStar == 0) //start star
		{
			solarSystemFound = Data.Instance.SolarSystems.Find(ss => ss.Type == SolarSystemType.RedDwarf);
		}
		else if (indexStar == 1 || indexStar == 2 || indexStar == CountStar + 4) //first neigbours are yellow dwarf
		{
			solarSystemFound = Data.Instance.SolarSystems.Find(ss => ss.Type == SolarSystemType.YellowDwarf);
		}
		else if (indexStar == CountStar + 3) //black hole
		{
			solarSystemFound = Data.Instance.SolarSystems.Find(ss => ss.Type == SolarSystemType.BlackHole);
		}
		else
		{
			// Picks the entry with the smallest Probability that is still at or above the roll:
			// with probabilities 100, 40 and 10, a roll of 25 matches 100 and 40 and picks 40, and
			// a roll of 5 picks 10.
			float resultDice = Dice.Range(0f, 100f);
			foreach (SolarSystem ss in Data.Instance.SolarSystems)
			{
				if (resultDice <= ss.Probability)
				{
					if (solarSystemFound == null || ss.Probability < solarSystemFound.Probability)
					{
						solarSystemFound = ss;
					}
				}
			}

			// Debug switch that replaces each random choice with the black hole entry.
			if (DebugMode.Instance != null && DebugMode.Instance.BlackHoleInAllSystem)
			{
				solarSystemFound = Data.Instance.SolarSystems.Find(ss => ss.Type == SolarSystemType.BlackHole);
			}
		}

		if (solarSystemFound.Type != SolarSystemType.None)
		{
			// y is negated at spawn; SetParent with worldPositionStays false turns this position
			// into the local position under GalaxyStars.
			Transform starFacingCamera = Instantiate(RenderingReference.Instance.PrefabStar, new Vector3(x, -y, 0) - _firstStarPosition, Quaternion.identity);
			Star newStar = starFacingCamera.GetComponent<Star>();
			Stars.Add(newStar);
			starFacingCamera.SetParent(View.Instance.GalaxyStars, false);

			newStar.Type = solarSystemFound.Type;
			// Post-increment: the star takes the current index and the counter moves on, which
			// keeps the Stars list position equal to Index.
			newStar.Index = indexStar++;
			newStar.StarSize = Dice.Range(solarSystemFound.StarSizeMin, solarSystemFound.StarSizeMax);
			// Initial scale uses the undiscovered ratio with a size drawn from the chosen type's
			// range.
			newStar.Image.transform.localScale = Vector3.one * newStar.StarSize * RatioStarSizeUnDiscovered;
		}
	}

	/// <summary>
	/// Fills layers 1 and 2 with nebula images along a diagonal. The jitter is added to x and
	/// subtracted from y, so it slides each image along that same diagonal: spacing 100 and jitter
	/// 20 at nebula 2 gives (220, -220). Tint is sampled from the layer gradient at about nebula/6,
	/// e.g. about 0.5 for nebula 3.
	/// </summary>
	void CreateNebulas()
	{
		for (int i = 1; i < 3; i++)
		{
			Transform layer = View.Instance.CanvasStars.transform.Find("Layers").Find("Layer" + i);
			// Each layer needs a NebularLayer entry with a matching LayerID; Find runs at once, so
			// the captured loop variable holds the current layer.
			NebularLayer nebularLayer = Data.Instance.Nebulas.Find(n => n.LayerID == i);

			for (int nebula = 0; nebula < nebularLayer.CountInLayer; nebula++)
			{
				float x = nebula * nebularLayer.SpaceBetweenNebula;
				float y = nebula * -nebularLayer.SpaceBetweenNebula;
				float dispersion = Dice.Range(-nebularLayer.Dispersion, nebularLayer.Dispersion);

				x += dispersion;
				y -= dispersion;

				GameObject go = new GameObject("NebulaImage");
				RawImage nebulaImage = go.AddComponent<RawImage>();
				float currentTime = nebula / 6f + Dice.Range(-0.1f, 0.1f);
				int index = Dice.Range(0, nebularLayer.Textures.Count);
				nebulaImage.texture = nebularLayer.Textures[index];
				nebulaImage.color = nebularLayer.Color.Evaluate(currentTime);
				nebulaImage.material = nebularLayer.Material;
				go.transform.SetParent(layer);

				RectTransform currentRectTransform = go.GetComponent<RectTransform>();
				float size = Dice.Range(nebularLayer.SizeMin, nebularLayer.SizeMax);
				currentRectTransform.sizeDelta = new Vector2(size, size);
				// Random rotation between 130 and 350 degrees, so images made from the same
				// texture look different.
				currentRectTransform.rotation = Quaternion.Euler(0f, 0f, Dice.Range(130f, 350f));
				currentRectTransform.localPosition = new Vector3(x, y, 0);
			}
		}
	}

	/// <summary>
	/// Must run after CreateGalaxy: it sets up the start star, adds nebulas, initialises the
	/// player, then the objectives. When loading a saved game it leaves CurrentStar as restored and
	/// shows the buttons and range icon.
	/// </summary>
	public void InitGame()
	{
        // Child order under GalaxyStars follows creation, so element 0 is the red-dwarf start star
        // created first.
        Star startStar = View.Instance.GalaxyStars.GetComponentsInChildren<Star>()[0];
        if (!GameplayManager.Instance.Player.IsLoadingGame)
        {            
            GameplayManager.Instance.Player.CurrentStar = startStar;
        }
        startStar.Index = 0;
		startStar.IsExplored = true;
		startStar.ShowStarSprite();
		startStar.IsInitialized = false;
		startStar.CreateSolarSystem();
        if (GameplayManager.Instance.Player.IsLoadingGame)
        {
            View.Instance.MainView.ShowButtons();
            ShowRangeIcon();
        }

        CreateNebulas();
		GameplayManager.Instance.Player.Init();
		InitObjectivePosition();
		// A null event means a scroll delta of 0, which only clamps the current z into the allowed
		// zoom range; if InitObjectivePosition just started the red-objective scroll,
		// StartTimeScrollingToStar is no longer -1 and this call returns without changing the
		// zoom.
		OnScroll(null);

		_isInitialized = true;
	}

	/// <summary>
	/// Debug switches first move objectives to indices near the start; the stars at the configured
	/// indices are then flagged, given a fixed type and have their markers placed on them. Each
	/// index must exist in Stars.
	/// </summary>
	void InitObjectivePosition()
	{
		if (DebugMode.Instance != null && DebugMode.Instance.NearGreenObjective)
		{
			GameplayManager.Instance.PositionGreenObjective = 4;
		}
		if (DebugMode.Instance != null && DebugMode.Instance.NearBlueObjective)
		{
			GameplayManager.Instance.PositionBlueObjective = 3;
		}
		if (DebugMode.Instance != null && DebugMode.Instance.NearRedObjective)
		{
			GameplayManager.Instance.PositionRedObjective = 6;
		}
		if (DebugMode.Instance != null && DebugMode.Instance.NearYellowObjective)
		{
			GameplayManager.Instance.PositionYellowObjective = 2;
		}

		//assignement des étoiles à des positions fixe configurée dans GameplayManageer
		Star newStar;

		newStar = Stars[GameplayManager.Instance.PositionBlueObjective];
		newStar.IsBlueObjective = true;
		// The type is overwritten after creation, so the sprite size drawn earlier came from the
		// star's original random type.
		newStar.Type = SolarSystemType.NeutronStar;
		View.Instance.BlueObjective.anchoredPosition = newStar.GetComponent<RectTransform>().anchoredPosition;
		// Restores the arrow for a story event already seen, such as in a loaded game.
		if (GameplayManager.Instance.Player.IsFirstContactBlueViewed)
		{
			ui.BlueArrow.gameObject.SetActive(true);
		}

		newStar = Stars[GameplayManager.Instance.PositionGreenObjective];
		newStar.IsGreenObjective = true;
		newStar.Type = SolarSystemType.YellowDwarf;
		View.Instance.GreenObjective.anchoredPosition = newStar.GetComponent<RectTransform>().anchoredPosition;
		if (GameplayManager.Instance.Player.IsNightBeaconGreenViewed)
		{
			ui.GreenArrow.gameObject.SetActive(true);
		}

		newStar = Stars[GameplayManager.Instance.PositionRedObjective];
		newStar.IsRedObjective = true;
		newStar.Type = SolarSystemType.RedDwarf;
		View.Instance.RedObjective.anchoredPosition = newStar.GetComponent<RectTransform>().anchoredPosition;

		newStar = Stars[GameplayManager.Instance.PositionYellowObjective];
		newStar.IsYellowObjective = true;
		newStar.Type = SolarSystemType.YellowDwarf;
		View.Instance.YellowObjective.anchoredPosition = newStar.GetComponent<RectTransform>().anchoredPosition;
		if (GameplayManager.Instance.Player.IsSOSYellowViewed)
		{
			ui.YellowArrow.gameObject.SetActive(true);
		}

		// On a new game the camera shows the red objective and scrolls back to the start, unless
		// the debug switch turns it off.
		if (DebugMode.Instance == null || DebugMode.Instance.ShowTravellingObjective)
		{
			if (!GameplayManager.Instance.Player.IsLoadingGame)
			{
				TravellingToObjective(View.Instance.RedObjective);
			}
		}
	}

	/// <summary>
	/// Hides ranges, icon and buttons and sets the scroll to start 2 s from now. Until then
	/// ScrollToStar's percent is negative and clamps to 0, so the camera sits on the objective
	/// before scrolling back to its current position. Only the red objective also adds the zoom
	/// offset to the end point.
	/// </summary>
	void TravellingToObjective(Transform objective)
	{
		HideRanges();
		HideRangeIcon();
		MainView.Instance.HideButtons();
		_isScrollingToObjective = true;

		StartTimeScrollingToStar = Time.time + 2f;
		_scrollingPositionStart = objective.position;
		_scrollingPositionEnd = new Vector3(View.Instance.CameraStars.transform.position.x, View.Instance.CameraStars.transform.position.y, 0f);
		_scrollingPositionStart += new Vector3(0f, CameraZoomTranslation.Evaluate(_lastPercentHeight), 0f);

		if (objective == View.Instance.RedObjective)
		{
			_scrollingPositionEnd += new Vector3(0f, CameraZoomTranslation.Evaluate(_lastPercentHeight), 0f);
		}
	}

	/// <summary>
	/// Previews a route: clears old dots, scrolls the camera toward the star and draws new dots
	/// from the current star.
	/// </summary>
	public void ScrollToStarStart(Star star)
	{
		HideDots();

		ComputeTravelPositions(star);
		CreateDots();
	}

	/// <summary>
	/// Sets both flags before ComputeTravelPositions so it takes the travel branch (offset, no
	/// clamp); no dots are drawn for a warp.
	/// </summary>
	public void WarpToStarStart(Star star)
	{
		HideDots();

		_isTravelling = true;
		_isWarped = true;
		_initialGalaxyPosition = Vector3.zero;

		ComputeTravelPositions(star);
	}

	/// <summary>
	/// Three cases. While travelling, the end is the star plus the zoom offset, unclamped. With no
	/// travel and a telescope range of 0, the end equals the start, so ScrollToStar sees zero
	/// distance and finishes on its next run. Otherwise the end is the star plus the offset, pulled
	/// back inside the telescope area.
	/// </summary>
	void ComputeTravelPositions(Star star)
	{
		StartTimeScrollingToStar = Time.time;
		_scrollingPositionStart = new Vector3(View.Instance.CameraStars.transform.localPosition.x, View.Instance.CameraStars.transform.localPosition.y, 0f);
		_scrollingPositionEnd = star.transform.localPosition;

		if (!_isTravelling && GameplayManager.Instance.Player.TelescopeRange == 0)
		{
			_scrollingPositionEnd = _scrollingPositionStart;
		}

		if (_isTravelling || GameplayManager.Instance.Player.TelescopeRange != 0)
		{
			Vector3 zChanger = new Vector3(0f, CameraZoomTranslation.Evaluate(_lastPercentHeight), 0f);
			_scrollingPositionEnd += zChanger;
		}

		if (!_isTravelling && GameplayManager.Instance.Player.TelescopeRange != 0)
		{
			Vector2 newPos = _scrollingPositionEnd.ToVector2();
			CanMoveInsideTelescope(ref newPos);
			_scrollingPositionEnd = new Vector3(newPos.x, newPos.y, _scrollingPositionEnd.z);
		}
	}
		
	/// <summary>
	/// In black-hole mode travel is free. Otherwise the cost comes from the scaled distance between
	/// current and selected star, and if fuel or oxygen falls short, the apply method is handed to
	/// ShowPopupLastChance instead of running now.
	/// </summary>
	public void AbstractTravelToSelectesStar()
	{
		if (GameplayManager.Instance.IsInBlackHoleMode)
		{
			ApplyAbstractTravelToSelectesStar(false);
		}
		else
		{
			float distanceStarToStar = Constant.DistanceToFuel * Vector3.Distance(GameplayManager.Instance.Player.CurrentStar.transform.position, GameplayManager.Instance.Player.SelectedStar.transform.position);
			int fuelCost = GameplayManager.Instance.ComputeFuelConsumptionTravelToStar(distanceStarToStar);
			int oxygenCost = GameplayManager.Instance.ComputeOxygenConsumptionTravelToStar(distanceStarToStar);

			if (fuelCost > GameplayManager.Instance.Player.Fuel || oxygenCost > GameplayManager.Instance.Player.Oxygen)
			{
				GameplayManager.Instance.ShowPopupLastChance(ApplyAbstractTravelToSelectesStar);
			}
			else
			{
				ApplyAbstractTravelToSelectesStar(true);
			}
		}
	}

	/// <summary>
	/// Either opens the warp view, with the consume flag stored on it, or skips the animation and
	/// travels at once.
	/// </summary>
	public void ApplyAbstractTravelToSelectesStar(bool consumeResource)
	{
        if (!GameplayManager.Instance.Parameters.SkipTravelAnimation)
        {
            View.Instance.WarpZone.ConsumeResource = consumeResource;
            View.Instance.WarpZone.GetComponent<ViewConfiguration>().ChangeView();
        }
        else
        {
            TravelToSelectedStar(consumeResource);
        }
	}

	/// <summary>
	/// Parameterless form that always consumes resources.
	/// </summary>
	public void TravelToSelectedStar()
	{
		TravelToSelectedStar(true);
	}

	/// <summary>
	/// Clears the orbit selection first; leaving black-hole mode makes this jump free of cost and
	/// brings the main buttons back.
	/// </summary>
	public void TravelToSelectedStar(bool consumeResources)
	{
        GameplayManager.Instance.Player.SelectedSpatialObjectInfo = null;
        GameplayManager.Instance.Player.IndexOrbitSpatialObject = -1;

        if (GameplayManager.Instance.IsInBlackHoleMode)
		{
			GameplayManager.Instance.IsInBlackHoleMode = false;
			MainView.Instance.ShowButtons();
			ApplyTravelToSelectedStar(false);
		}
		else
		{
			ApplyTravelToSelectedStar(consumeResources);
		}
	}

	/// <summary>
	/// Order matters here. The cost and GalaxyMoveable placement use the departing CurrentStar,
	/// _isTravelling is set before ComputeTravelPositions so it takes the travel branch, and only
	/// after that does CurrentStar become SelectedStar. Resources of the departing star's objects
	/// are reset to their initial tons.
	/// </summary>
	void ApplyTravelToSelectedStar(bool consumeResources)
	{
		if (consumeResources)
		{
			//consume fuel and oxygen
			float distanceStarToStar = Constant.DistanceToFuel * Vector3.Distance(GameplayManager.Instance.Player.CurrentStar.transform.position, GameplayManager.Instance.Player.SelectedStar.transform.position);
			int fuelCost = GameplayManager.Instance.ComputeFuelConsumptionTravelToStar(distanceStarToStar);
			int oxygenCost = GameplayManager.Instance.ComputeOxygenConsumptionTravelToStar(distanceStarToStar);

			GameplayManager.Instance.ChangeFuel(-fuelCost, fuelCost, true);
			GameplayManager.Instance.ChangeOxygen(-oxygenCost, oxygenCost, true);
		}

		foreach (SpatialObjectInfo item in GameplayManager.Instance.Player.CurrentStar.ListSpatialObjectInfos)
		{
			IHasResources iHasResources = item as IHasResources;

			if (iHasResources != null)
			{
				foreach (ResourceQuantity quantity in iHasResources.ListResourceQuantity)
				{
					quantity.Tons = quantity.InitialTons;
				}
			}
		}

		_isTravelling = true;

		// GalaxyMoveable is set to the negated position of the departing star; ScrollToStar then
		// drags it along the same path as the camera.
		View.Instance.GalaxyMoveable.position = -GameplayManager.Instance.Player.CurrentStar.transform.localPosition;
		View.Instance.GalaxyRange.position = View.Instance.GalaxyMoveable.position;
		// Snaps the camera onto the departing star plus the zoom offset, keeping its z, so the
		// travel scroll starts from there.
		View.Instance.CameraStars.transform.position = GameplayManager.Instance.Player.CurrentStar.transform.localPosition + new Vector3(0, CameraZoomTranslation.Evaluate(_lastPercentHeight), View.Instance.CameraStars.transform.position.z);
		ComputeTravelPositions(GameplayManager.Instance.Player.SelectedStar);
		View.Instance.SelectedStarSprite.GetComponent<Animator>().SetBool("Selected", false);
		GameplayManager.Instance.Player.SelectedStar.ShowStarSprite();

		GameplayManager.Instance.Player.CurrentStar = GameplayManager.Instance.Player.SelectedStar;

		HideRanges();
		// true hides dots in list order, so the dot nearest the departing star gets the lowest
		// delay index.
		HideDots(true);

	}

	/// <summary>
	/// Runs each frame: percent = elapsed / (distance / speed), so a 400-unit scroll at 200 per
	/// second takes 2 s and is at 0.5 after 1 s, before the ease curve. The end of a travel then
	/// runs the arrival logic below.
	/// </summary>
	public void ScrollToStar()
	{
		if (StartTimeScrollingToStar > 0)
		{
			float percent = 1f;
			float distance = Vector3.Distance(_scrollingPositionStart, _scrollingPositionEnd);

			// For a zero-length scroll percent stays 1, so it completes in the same frame without
			// moving the camera.
			if (distance > float.Epsilon)
			{
				float speedScrolling = _isScrollingToObjective ? SpeedScrollingRedObjective : SpeedScrollingToStar;
				percent = (Time.time - StartTimeScrollingToStar) / (distance / speedScrolling);
				percent = Mathf.Clamp(percent, 0f, 1f);

				if (percent == float.NaN)
				{
					percent = 0f;
				}

				percent = percent.EaseInOutSin();	

				// x/y are set in local space while z is taken from the world position, so the zoom
				// depth is kept.
				View.Instance.CameraStars.transform.localPosition = Vector3.Lerp(_scrollingPositionStart, _scrollingPositionEnd, percent) + new Vector3(0f, 0f, View.Instance.CameraStars.transform.position.z);
				View.Instance.GalaxyInput.anchoredPosition = View.Instance.CameraStars.transform.position;

				if (_isTravelling)
				{
					Vector3 zChanger = new Vector3(0f, CameraZoomTranslation.Evaluate(_lastPercentHeight), 0f);
					// During travel GalaxyMoveable follows the same path minus the zoom offset;
					// the range and inverted-colour layers copy it, the latter 50 units further in
					// z.
					View.Instance.GalaxyMoveable.localPosition = Vector3.Lerp(_scrollingPositionStart, _scrollingPositionEnd, percent) - zChanger;
					GameplayManager.Instance.Player.SelectedStar.SetPositionSelectStarRing();
					View.Instance.GalaxyRange.localPosition = View.Instance.GalaxyMoveable.localPosition;
					View.Instance.GalaxyInvertColor.localPosition = View.Instance.GalaxyMoveable.localPosition + new Vector3(0, 0, 50);
				}
			}

			if (percent == 1f)
			{
				// Reset first so input handlers and new scrolls work again even if a later branch
				// returns early.
				StartTimeScrollingToStar = -1f;

				if (_isScrollingToObjective)
				{
					_isScrollingToObjective = false;
					MainView.Instance.ShowButtons();
					ShowRanges();
					ShowRangeIcon();

					if (TutorialView.Instance != null)
					{
						// Step 21 is sent only after an objective scroll; step 40 is sent after
						// every scroll.
						TutorialView.Instance.NextStep(21);
					}
				}

				if (TutorialView.Instance != null)
				{
					TutorialView.Instance.NextStep(40);
				}

				if (_isTravelling)
				{
					// The next scroll sets _scrollingPositionStart again.
					_scrollingPositionStart = GameplayManager.Instance.Player.CurrentStarPosition;
					_isTravelling = false;

					// When the game is over, arrival handling stops here.
					if (GameplayManager.Instance.ShowGameOver())
					{
						return;
					}

					// Only the first arrival at an unexplored star adds to the visit count.
					if (!GameplayManager.Instance.Player.SelectedStar.IsExplored)
					{
						GameplayManager.Instance.Player.CountVisitedStars++;
					}
					// First match wins: the green event once the count reaches NightBeaconGreen,
					// then the blue event at FirstContactBlue, then an adventure for an ordinary
					// unexplored star, then the solar system view for a black hole or objective.
					// Warped arrivals open the solar system view, and already explored stars only
					// show ranges and save. If green and blue thresholds are both met, blue waits
					// for a later unexplored star.
					if (!_isWarped && !GameplayManager.Instance.Player.SelectedStar.IsExplored
						&& GameplayManager.Instance.Player.CountVisitedStars >= GameplayManager.Instance.NightBeaconGreen
						&& GameplayManager.Instance.Player.SelectedStar.Type != SolarSystemType.BlackHole
						&& !GameplayManager.Instance.Player.IsNightBeaconGreenViewed)
					{
						GameplayManager.Instance.Player.SelectedStar.IsExplored = true;
						ShowNightBeaconGreen();
					}
					else if (!_isWarped && !GameplayManager.Instance.Player.SelectedStar.IsExplored
							 && GameplayManager.Instance.Player.CountVisitedStars >= GameplayManager.Instance.FirstContactBlue
							 && GameplayManager.Instance.Player.SelectedStar.Type != SolarSystemType.BlackHole
							 && !GameplayManager.Instance.Player.IsFirstContactBlueViewed)
					{
						GameplayManager.Instance.Player.SelectedStar.IsExplored = true;
						ShowFirstContactBlue();
					}
					else if (!_isWarped && !GameplayManager.Instance.Player.SelectedStar.IsExplored
							 && GameplayManager.Instance.Player.SelectedStar.Type != SolarSystemType.BlackHole
							 && !GameplayManager.Instance.Player.SelectedStar.IsObjective)
					{
						GameplayManager.Instance.Player.SelectedStar.IsExplored = true;
						ShowAdventure();
					}
					else if (!_isWarped && !GameplayManager.Instance.Player.SelectedStar.IsExplored
							 && (GameplayManager.Instance.Player.SelectedStar.Type == SolarSystemType.BlackHole
								 || GameplayManager.Instance.Player.SelectedStar.IsObjective))
					{
						GameplayManager.Instance.Player.SelectedStar.IsExplored = true;
						ShowRanges();
						View.Instance.SolarSystemView.GetComponent<ViewConfiguration>().ChangeView();
						SoundReference.Instance.NextMusicType = SoundReference.MusicType.Star;
						SaveManager.Instance.SaveGame();
					}
					else if (_isWarped)
					{
						//send star to solar system view
						GameplayManager.Instance.Player.SelectedStar.IsExplored = true;
						GameplayManager.Instance.Player.CurrentStar.CreateSolarSystem();
						GameplayManager.Instance.Player.CurrentStar.ShowStarSprite();
						ShowRanges();
						SoundReference.Instance.NextMusicType = SoundReference.MusicType.Star;
						View.Instance.SolarSystemView.GetComponent<ViewConfiguration>().ChangeView();
						SaveManager.Instance.SaveGame();
					}
					else
					{
						GameplayManager.Instance.Player.SelectedStar.IsExplored = true;
						ShowRanges();
						SoundReference.Instance.NextMusicType = SoundReference.MusicType.Star;
						SaveManager.Instance.SaveGame();
					}
					_isWarped = false;

					// Thresholds are checked on each arrival: reaching index 85 unlocks the 10, 30
					// and 80 achievements together.
					if (GameplayManager.Instance.Player.SelectedStar.Index >= 10)
					{
						AchievementManager.Instance.UnlockAchievement(AchievementType.ReachStar10);
					}

					if (GameplayManager.Instance.Player.SelectedStar.Index >= 30)
					{
						AchievementManager.Instance.UnlockAchievement(AchievementType.ReachStar30);
					}

					if (GameplayManager.Instance.Player.SelectedStar.Index >= 80)
					{
						AchievementManager.Instance.UnlockAchievement(AchievementType.ReachStar80);
					}

					if (GameplayManager.Instance.Player.SelectedStar.Index >= 120)
					{
						AchievementManager.Instance.UnlockAchievement(AchievementType.ReachStar120);
					}

					if (GameplayManager.Instance.Player.SelectedStar.Index >= 140)
					{
						AchievementManager.Instance.UnlockAchievement(AchievementType.ReachStar140);
					}

					// CountStar + 2 is the highest index the generation loop gives with the
					// default count (252).
					if (GameplayManager.Instance.Player.SelectedStar.Index == CountStar + 2)
					{
						AchievementManager.Instance.UnlockAchievement(AchievementType.ReachLastStar);
					}
				}
			}
		}
	}

	public void ShowPopupStar(bool showTravelButton, bool isInTelescopeRange)
	{
		ui.PopupStar.Show(showTravelButton, isInTelescopeRange);
	}

	public void HidePopupStar()
	{
		ui.PopupStar.Hide();
	}

	/// <summary>
	/// Places dots every 40 units along the line from the current to the selected star, from 80
	/// units out and stopping before the target. A distance of 300 gives dot = 2..6, five dots at
	/// 80..240; at 120 or less none are drawn.
	/// </summary>
	public void CreateDots()
	{
		Vector3 directionToCurrentStar = GameplayManager.Instance.Player.SelectedStar.transform.position - GameplayManager.Instance.Player.CurrentStar.transform.position;
		float distance = directionToCurrentStar.magnitude;
		directionToCurrentStar.Normalize();
		float dotSpace = 40f;

		for (int dot = 2; dot < distance / dotSpace - 1; dot++)
		{
			Transform currentDot = Instantiate(RenderingReference.Instance.Dot, GameplayManager.Instance.Player.CurrentStar.transform.position + dot * dotSpace * directionToCurrentStar, Quaternion.identity);
			currentDot.SetParent(View.Instance.GalaxyDots);
			Dot dotNext = currentDot.GetComponent<Dot>();
			dotNext.Show(dot, _isTravelling);
			_listDotToDisplay.Add(dotNext);
		}
	}

	/// <summary>
	/// SelectedStar is kept while the warp view is current, since the warp still travels to it.
	/// </summary>
	public void DeselectStar()
	{
		View.Instance.SelectedStarSprite.GetComponent<Animator>().SetBool("Selected", false);
		if (View.Instance.CurrentView != View.Instance.WarpZone.transform)
		{
			GameplayManager.Instance.Player.SelectedStar = null;
		}
	}

	/// <summary>
	/// Adapters taking BaseEventData so they can be bound to event triggers; each casts and
	/// forwards to the typed handler.
	/// </summary>
	public void PointerDown(BaseEventData eventData)
	{
		OnPointerDown((PointerEventData)eventData);
	}

	public void PointerUp(BaseEventData eventData)
	{
		OnPointerUp((PointerEventData)eventData);
	}

	public void Drag(BaseEventData eventData)
	{
		OnDrag((PointerEventData)eventData);
	}
         
    public void Scroll(BaseEventData eventData)
    {
        OnScroll((PointerEventData)eventData);
    }
    /// <summary>
    /// On desktop only the left button counts. With no scroll running, it saves the camera position
    /// as the drag origin and closes the popup, selection and route dots.
    /// </summary>
    public void OnPointerDown(PointerEventData pointerData)
	{		
		if (!GameplayManager.Instance.IsMobile() && pointerData.button != PointerEventData.InputButton.Left)
		{
			return;
		}

        if (StartTimeScrollingToStar == -1f)
        {
            _initialGalaxyPosition = View.Instance.CameraStars.transform.position;
            HidePopupStar();
            DeselectStar();
            HideDots();
        }
    }

    /// <summary>
    /// On mobile two releases under 0.3 s apart, with a working telescope, start a zoom: the first
    /// double tap targets CameraZomOut (clamped to the limit) and the next targets CameraZoomIn.
    /// _lastTimeClick updates on every counted release, so a third quick tap toggles again.
    /// </summary>
    public void OnPointerUp(PointerEventData pointerData)
    {
        if (!GameplayManager.Instance.IsMobile() && pointerData.button != PointerEventData.InputButton.Left)
        {
            return;
        }

        _initialGalaxyPosition = Vector3.zero;
        float clickTime = Time.time;

        if (GameplayManager.Instance.IsMobile() && StartTimeScrollingToStar == -1f && clickTime - _lastTimeClick < 0.3f
            && GameplayManager.Instance.Player.SpaceShip.HasWorkingTechnology(TechnologyType.Telescope))
        {
            ComputeMaxZoomOut();

            if (_isZoomed)
            {
                _endValueZoom = CameraZoomIn;
            }
            else
            {
                _endValueZoom = CameraZomOut;
            }
            _isZoomed = !_isZoomed;

            _startValueZoom = View.Instance.CameraStars.transform.position.z;
            _endValueZoom = Mathf.Clamp(_endValueZoom, _minCameraZoomOut, CameraZoomIn);
            _startTimeZoom = Time.time;
            // Duration is the change in |z| times ZoomSpeed: from -800 to -200 at 0.1 that is 60
            // s, eased by EaseOutExpo.
            _endTimeZoom = _startTimeZoom + Mathf.Abs(Mathf.Abs(_endValueZoom) - Mathf.Abs(_startValueZoom)) * ZoomSpeed;
        }

        _lastTimeClick = clickTime;
    }

    /// <summary>
    /// Camera = drag origin + (press position − current position), so content follows the pointer;
    /// screen pixels are added to camera units directly.
    /// </summary>
    public void OnDrag(PointerEventData pointerData)
	{
        if (!Application.isMobilePlatform && pointerData.button != PointerEventData.InputButton.Left)
        {
            return;
        }

		if (StartTimeScrollingToStar == -1f && GameplayManager.Instance.Player.TelescopeRange > 0)
        {   
            // If the press came during a scroll no origin was saved, so the first drag after it
            // saves one.
            if(_initialGalaxyPosition == Vector3.zero)
                _initialGalaxyPosition = View.Instance.CameraStars.transform.position;

            Vector3 deltaPosition = (Vector3)pointerData.pressPosition - (Vector3)pointerData.position;
            Vector2 newPos = _initialGalaxyPosition + deltaPosition;
            
			if (DebugMode.Instance == null || DebugMode.Instance.ClampGalaxy) 
			{
				//trying to stay in telescope range
				CanMoveInsideTelescope(ref newPos);
			}

			View.Instance.CameraStars.transform.position = new Vector3(newPos.x, newPos.y, View.Instance.CameraStars.transform.position.z);
			View.Instance.GalaxyInput.anchoredPosition = View.Instance.CameraStars.transform.position;
        }
    }

	/// <summary>
	/// Pushes a camera position back so the view trapezium stays inside the telescope trapezium. It
	/// moves cameraPosition in place and returns true only when no correction was needed. Without a
	/// working telescope it returns false and does not clamp at all.
	/// </summary>
	bool CanMoveInsideTelescope(ref Vector2 cameraPosition)
	{
		if (GameplayManager.Instance.Player.SpaceShip != null 
			&& !GameplayManager.Instance.Player.SpaceShip.HasWorkingTechnology(TechnologyType.Telescope))
		{
			return false;
		}

		CameraStars cameraStars = CameraStars.Instance;

		// Before the trapezium data exists, the position is accepted unchanged.
		if (cameraStars.BigTrapezium.Count == 0)
		{
			return true;
		}

		bool isCameraInsideBigTrapezium = true;
		// Moves trapezium points from their center frame to the candidate camera position; it is
		// recomputed in each pass because cameraPosition can change within the loop.
		Vector2 viewOffset = -cameraStars.PointCenter + cameraStars.PointCenterZero + cameraPosition;
		//traverse big trapezium for 4 point and find the point that is in little trapezium
		for (int bigTrapeziumIndex = 0; bigTrapeziumIndex < 4; bigTrapeziumIndex++)
		{
			viewOffset = -cameraStars.PointCenter + cameraStars.PointCenterZero + cameraPosition;
			// First pass: a big-trapezium corner inside the little trapezium shifts the camera by
			// that corner's gap to the next little-trapezium corner; several corners can shift it
			// in one call.
			bool pointInPolygon = MathOutThere.PointInPolygon(cameraStars.BigTrapezium[bigTrapeziumIndex] - viewOffset, cameraStars.LittleTrapezium);
			if (pointInPolygon)
			{
				int nextIndex = (bigTrapeziumIndex + 1) % 4;
				Vector2 deltaPoints = cameraStars.LittleTrapezium[nextIndex] + viewOffset - cameraStars.BigTrapezium[bigTrapeziumIndex];
				cameraPosition -= deltaPoints;
				isCameraInsideBigTrapezium = false;
			}
		}

		// If the first pass corrected anything, the edge pass is skipped until the next call.
		if(!isCameraInsideBigTrapezium)
		{
			return isCameraInsideBigTrapezium;
		}

		//traverse little trapezium for 4 point and find the point that is not in big trapezium
		for (int littleTrapeziumIndex = 0; littleTrapeziumIndex < 4; littleTrapeziumIndex++)
		{
			viewOffset = -cameraStars.PointCenter + cameraStars.PointCenterZero + cameraPosition;
			bool pointALittleInBigPolygon = MathOutThere.PointInPolygon(cameraStars.LinesLittleTrapezium[littleTrapeziumIndex].PointA + viewOffset, cameraStars.BigTrapezium);
			bool pointBLittleInBigPolygon = MathOutThere.PointInPolygon(cameraStars.LinesLittleTrapezium[littleTrapeziumIndex].PointB + viewOffset, cameraStars.BigTrapezium);
			// Second pass: a little-trapezium edge with both ends outside the big one is pushed
			// back along the perpendicular from its point A to the matching big edge.
			if (!pointALittleInBigPolygon && !pointBLittleInBigPolygon)
			{
				Line perpendicular = cameraStars.LinesLittleTrapezium[littleTrapeziumIndex].GetPerpendicularLine(cameraStars.LinesLittleTrapezium[littleTrapeziumIndex].PointA + viewOffset);
				Vector2 intersection = perpendicular.Intersection(cameraStars.LinesBigTrapezium[littleTrapeziumIndex]);
				Vector2 deltaPointAnIntersection = cameraStars.LinesLittleTrapezium[littleTrapeziumIndex].PointA + viewOffset - intersection;
				// Draws a marker at each correction point.
				cameraStars.DrawSquare(intersection, Color.white, 30f);

				cameraPosition -= deltaPointAnIntersection;
				isCameraInsideBigTrapezium = false;
			}
		}

		return isCameraInsideBigTrapezium;
	}

    /// <summary>
    /// Ignored during a scroll or without a working telescope. A null event means delta 0, which
    /// only re-clamps. At z -600 a delta of -0.1 targets -800, clamped to [_minCameraZoomOut,
    /// CameraZoomIn], over |800 − 600| * 0.1 = 20 s.
    /// </summary>
    public void OnScroll(PointerEventData pointerData)
    {
        if (StartTimeScrollingToStar != -1f || !GameplayManager.Instance.Player.SpaceShip.HasWorkingTechnology(TechnologyType.Telescope))
        {
            return;
        }

        float scrollDeltaY = 0f;
        if (pointerData != null)
        {
            scrollDeltaY = pointerData.scrollDelta.y;
        }
        ComputeMaxZoomOut();

        _startValueZoom = View.Instance.CameraStars.transform.position.z;
        _endValueZoom = _startValueZoom +  WheelZoom * scrollDeltaY;
        _endValueZoom = Mathf.Clamp(_endValueZoom, _minCameraZoomOut, CameraZoomIn);
        _startTimeZoom = Time.time;
        _endTimeZoom = _startTimeZoom + Mathf.Abs(Mathf.Abs(_endValueZoom) - Mathf.Abs(_startValueZoom)) * ZoomSpeed;
    }

	/// <summary>
	/// Zoom-out limit from telescope range and field of view: with viewRange 1000 and a 60° FOV,
	/// distanceToCenter = sqrt(1e6 / 1.5) ≈ 816.5, and sqrt(816.5² − 500²) ≈ 645.5; divided by a
	/// 16:9 aspect that is −363.1, × 0.999 ≈ −362.7, and max with -1000 keeps −362.7. A smaller
	/// range gives a closer limit.
	/// </summary>
	void ComputeMaxZoomOut()
	{
		float viewRange = (GameplayManager.Instance.Player.TelescopeRange + CameraStars.Instance.Marge) * 2;
		float angleRadians = View.Instance.CameraStars.fieldOfView / 180f * Mathf.PI;
		float distanceToCenter = Mathf.Sqrt(viewRange * viewRange / (2 - Mathf.Cos(angleRadians)));
		float yDiv2 = -Mathf.Sqrt(distanceToCenter * distanceToCenter - Mathf.Pow(viewRange / 2f, 2));
		yDiv2 /= View.Instance.CameraStars.aspect;

		_minCameraZoomOut = Mathf.Max(CameraZomOut, yDiv2 * 0.999f);
	}

	/// <summary>
	/// Runs while a timed zoom is active, or once at a fixed percent when percentDefault &gt; 0, as
	/// LoadView does with 1.
	/// </summary>
	void Zoom(float percentDefault = 0f)
	{		
		if (_endTimeZoom > Time.time || percentDefault > 0f)
		{
			float percent = percentDefault;

			if (percentDefault == 0f)
			{
				percent = (Time.time - _startTimeZoom) / (_endTimeZoom - _startTimeZoom);
				percent = percent.EaseOutExpo();
			}
						
			float newZ = Mathf.Lerp(_startValueZoom, _endValueZoom, percent);

			View.Instance.CameraStars.transform.position = new Vector3(View.Instance.CameraStars.transform.position.x, View.Instance.CameraStars.transform.position.y, newZ);
			// Linear in z: FOVZoomIn at CameraZoomIn and FOVZoomOut at _minCameraZoomOut; it is
			// applied to CameraSpace, not the star camera.
			float newFov = FOVZoomIn + (-newZ + CameraZoomIn) * ((FOVZoomOut - FOVZoomIn) / (CameraZoomIn - _minCameraZoomOut));
			View.Instance.CameraSpace.fieldOfView = newFov;

			float percentZ = (newZ - CameraZoomIn) / (_minCameraZoomOut - CameraZoomIn);
			View.Instance.CameraStars.transform.rotation = Quaternion.Euler(ZoomInAngle + (percentZ * (ZoomOutAngle - ZoomInAngle)), 0, 0);

			// Removes the offset applied at the previous percent and adds the one for the new
			// percent, so the offset never stacks.
			Vector3 newDelta = View.Instance.CameraStars.transform.position - new Vector3(0f, CameraZoomTranslation.Evaluate(_lastPercentHeight), 0f);
			_lastPercentHeight = percentZ;
			View.Instance.CameraStars.transform.position = newDelta + new Vector3(0f, CameraZoomTranslation.Evaluate(percentZ), 0f);

			Vector2 newPos = View.Instance.CameraStars.transform.position;
			if (DebugMode.Instance == null || DebugMode.Instance.ClampGalaxy)
			{
				CanMoveInsideTelescope(ref newPos);
			}
			View.Instance.CameraStars.transform.position = new Vector3(newPos.x, newPos.y, View.Instance.CameraStars.transform.position.z);
			View.Instance.GalaxyInput.anchoredPosition = View.Instance.CameraStars.transform.position;
		}
	}

	/// <summary>
	/// By default the last dot gets delay index 0, so dots vanish from the far end back;
	/// inverseConsumption reverses that order.
	/// </summary>
	public void HideDots(bool inverseConsumption = false)
	{
		float currentIndex = 0;

		foreach (Dot dot in _listDotToDisplay)
		{
			if (!inverseConsumption)
			{
				dot.Hide(_listDotToDisplay.Count - 1 - currentIndex, _isTravelling);
			}
			else
			{
				dot.Hide(currentIndex, _isTravelling);
			}
			currentIndex++;
		}

		_listDotToDisplay = new List<Dot>();
	}

	public void ClickToCurrentStar()
	{
		GameplayManager.Instance.Player.CurrentStar.onClick();		
	}

	/// <summary>
	/// Leaves black-hole mode and returns to the orbital black-hole view with the main buttons
	/// shown.
	/// </summary>
	public void ReturnToBlackHole()
	{
		GameplayManager.Instance.IsInBlackHoleMode = false;
		MainView.Instance.ShowButtons();
		View.Instance.OrbitalBlackHoleView.ChangeView();
	}

	/// <summary>
	/// Debug switch NoAdventure suppresses the adventure view.
	/// </summary>
	public void ShowAdventure()
	{
		if (DebugMode.Instance == null || !DebugMode.Instance.NoAdventure)
		{
			View.Instance.AdventureView.GetComponent<ViewConfiguration>().ChangeView();
		}
	}

	/// <summary>
	/// The viewed flag is set first so the arrival chain in ScrollToStar never repeats this event,
	/// and so InitObjectivePosition can restore the green arrow later.
	/// </summary>
	void ShowNightBeaconGreen()
	{
		GameplayManager.Instance.Player.IsNightBeaconGreenViewed = true;

		View.Instance.InstantiateView(RenderingReference.Instance.PrefabNightBeaconGreen, true);
	}

	void ShowFirstContactBlue()
	{
		GameplayManager.Instance.Player.IsFirstContactBlueViewed = true;

		View.Instance.InstantiateView(RenderingReference.Instance.PrefabFirstContactBlue, true);
	}

	void ShowGreenEnding()
	{
		View.Instance.InstantiateView(RenderingReference.Instance.PrefabGreenEnding, true);
	}

	void ShowBlueEnding()
	{
		View.Instance.InstantiateView(RenderingReference.Instance.PrefabBlueEnding, true);
	}

	void ShowRedEnding()
	{
		View.Instance.InstantiateView(RenderingReference.Instance.PrefabRedEnding, true);
	}

	/// <summary>
	/// Show/hide triggers on the starship animator; with no animator assigned they do nothing.
	/// </summary>
	public void ShowRanges()
	{
		if (ui.StarShipAnimator != null)
		{
			ui.StarShipAnimator.SetTrigger("Show");			
		}
	}

	public void HideRanges()
	{
		if (ui.StarShipAnimator != null)
		{
			ui.StarShipAnimator.SetTrigger("Hide");
		}
	}

	/// <summary>
	/// Without a telescope the camera sits 300 units in front of the current star, and Zoom(1)
	/// applies the matching angle, FOV and offset at once. Once initialised, OnScroll(null)
	/// re-clamps, and start = end makes any running zoom hold its target value rather than ease
	/// toward it.
	/// </summary>
	public void LoadView()
	{
		if (!GameplayManager.Instance.Player.SpaceShip.HasWorkingTechnology(TechnologyType.Telescope))
		{
			View.Instance.CameraStars.transform.position = GameplayManager.Instance.Player.CurrentStar.transform.localPosition + new Vector3(0f, 0f, -300f) + new Vector3(0f, CameraZoomTranslation.Evaluate(_lastPercentHeight), 0f);
			_startValueZoom = View.Instance.CameraStars.transform.position.z;
			_endValueZoom = View.Instance.CameraStars.transform.position.z;
			Zoom(1f);
		}

		if (_isInitialized)
		{
			OnScroll(null);
			_startValueZoom = _endValueZoom;
		}

		View.Instance.GalaxyDots.gameObject.SetActive(true);
		View.Instance.GalaxyMoveable.gameObject.SetActive(true);
		View.Instance.GalaxyRange.gameObject.SetActive(true);
		View.Instance.GalaxyInput.gameObject.SetActive(true);
		View.Instance.GalaxyObjectives.gameObject.SetActive(true);

		MainView.Instance.UpdateBlackHoleRendering();

		// Black-hole mode inverts the ship, circle and selection images, hides the space-folder
		// range and the main buttons, and shows the cancel button; normal mode undoes each of
		// these.
		if (GameplayManager.Instance.IsInBlackHoleMode)
		{
			View.Instance.GalaxyInvertColor.gameObject.SetActive(true);
			View.Instance.GalaxyStarShip.GetComponent<Image>().material = RenderingReference.Instance.InvertCurrentImageColor;
			View.Instance.GalaxyStarShipCircle.GetComponent<Image>().material = RenderingReference.Instance.InvertCurrentImageColor;
			View.Instance.SelectedStarSprite.GetComponent<Image>().material = RenderingReference.Instance.InvertCurrentImageColor;
			View.Instance.SpaceFolderRange.gameObject.SetActive(false);
			StartCoroutine(ShowStars());

            MainView.Instance.HideButtons();
			ui.CancelButton.gameObject.SetActive(true);
		}
		else
		{
			View.Instance.GalaxyInvertColor.gameObject.SetActive(false);
			View.Instance.GalaxyStarShip.GetComponent<Image>().material = null;
			View.Instance.GalaxyStarShipCircle.GetComponent<Image>().material = null;
			View.Instance.SelectedStarSprite.GetComponent<Image>().material = null;
			View.Instance.SpaceFolderRange.gameObject.SetActive(true);
			StartCoroutine(ShowStars());

            // Buttons return only when no scroll is running and InitGame has finished.
            if (StartTimeScrollingToStar == -1f && _isInitialized)
			{
				MainView.Instance.ShowButtons();
			}
			ui.CancelButton.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Activates stars near the current star first (within twice max(800, telescope range), on
	/// distances scaled by 1.1275), then the rest, 20 per frame. 255 stars take 13 yields. In
	/// black-hole mode only black holes are active and unexplored ones get the inverted material.
	/// </summary>
	IEnumerator ShowStars()
	{
		int cmp = 0;
		List<int> nearIndex = new List<int>();
		List<int> farIndex = new List<int>();

		float range = 800;
		if (range < GameplayManager.Instance.Player.TelescopeRange)
			range = GameplayManager.Instance.Player.TelescopeRange;		
		range *= 2;

		for (int i = 0; i < Stars.Count; i++)
		{
			float distanceToStar = 1.1275f * Vector3.Distance(Stars[i].RectTransform.anchoredPosition, GameplayManager.Instance.Player.CurrentStar.RectTransform.anchoredPosition);

			if (distanceToStar <= range)
			{
				nearIndex.Add(i);
			}
			else
			{
				farIndex.Add(i);
			}
		}

		nearIndex.AddRange(farIndex);

		if (GameplayManager.Instance.IsInBlackHoleMode)
		{
			for (int i = 0; i < nearIndex.Count; i++)
			{
				Star star = Stars[nearIndex[i]];
				cmp++;
				star.gameObject.SetActive(star.Type == SolarSystemType.BlackHole);

				if (!star.IsExplored)
					star.Image.material = RenderingReference.Instance.InvertCurrentImageColor;

				if (cmp == 20)
				{
					yield return null;
					cmp = 0;
				}
			}
		}
		else
		{
			for (int i = 0; i < nearIndex.Count; i++)
			{
				Star star = Stars[nearIndex[i]];
				cmp++;
				star.gameObject.SetActive(true);
				star.Image.material = null;

				if (cmp == 20)
				{
					yield return null;
					cmp = 0;
				}
			}
		}

		yield return null;
	}

	/// <summary>
	/// Closes the popup and selection, hides every star and galaxy layer, and destroys the dot
	/// objects under GalaxyDots.
	/// </summary>
	public void UnloadView()
	{
        HidePopupStar();
        ui.PopupStar.Deactivate();

        DeselectStar();

        foreach (Star star in Stars)
        {
            star.gameObject.SetActive(false);
        }

        View.Instance.GalaxyDots.gameObject.SetActive(false);
        View.Instance.GalaxyMoveable.gameObject.SetActive(false);
        View.Instance.GalaxyRange.gameObject.SetActive(false);
        View.Instance.GalaxyInput.gameObject.SetActive(false);
        View.Instance.GalaxyObjectives.gameObject.SetActive(false);

        // Destroy takes effect at the end of the frame, so childCount does not shrink during this
        // loop and every child is visited.
        for (int child = 0; child < View.Instance.GalaxyDots.childCount; child++)
        {
            Transform item = View.Instance.GalaxyDots.GetChild(child);
            Destroy(item.gameObject);
        }
    }

	public void UpdateSpaceFolderRange()
	{
		// Marker scale is range / 320, so a range of 640 doubles it.
		float scale = GameplayManager.Instance.Player.SpaceFolderRange / 320f;
		View.Instance.SpaceFolderRange.localScale = new Vector3(scale, scale, scale);
	}

	public void UpdateTelescopeRange()
	{
		// Marker scale is range / 960, e.g. 480 gives 0.5; the inverted-colour layer copies it so
		// both cover the same area.
		float scale = GameplayManager.Instance.Player.TelescopeRange / 960f;
		View.Instance.TelescopeRange.localScale = new Vector3(scale, scale, scale);
		View.Instance.GalaxyInvertColor.localScale = View.Instance.TelescopeRange.localScale;
	}

	public void ShowRangeIcon()
	{
		ui.GalaxyAnimator.Play("RangeIcon_Show");
	}

	public void HideRangeIcon()
	{
		ui.GalaxyAnimator.Play("RangeIcon_Hide");
	}

	/// <summary>
	/// Parameterless forms for the green, yellow and blue objectives always travel to the objective
	/// as well.
	/// </summary>
	public void ShowGreenObjective()
	{
		ShowGreenObjective(true);
	}

	public void ShowYellowObjective()
	{
		ShowYellowObjective(true);
	}

	/// <summary>
	/// Plays the reveal animation, shows the arrow and, if asked, runs the 2 s hold and scroll from
	/// TravellingToObjective.
	/// </summary>
	public void ShowYellowObjective(bool travelling)
	{
		ui.Animator.Play("YellowObjective_Show");
		ui.YellowArrow.gameObject.SetActive(true);
		if (travelling)
		{
			TravellingToObjective(View.Instance.YellowObjective);
		}
	}

	public void ShowGreenObjective(bool travelling)
	{
		ui.Animator.Play("GreenObjective_Show");
		ui.GreenArrow.gameObject.SetActive(true);
		if (travelling)
		{
			TravellingToObjective(View.Instance.GreenObjective);
		}
	}

	public void ShowBlueObjective()
	{
		ShowBlueObjective(true);
	}

	public void ShowBlueObjective(bool travelling)
	{
		ui.Animator.Play("BlueObjective_Show");
		ui.BlueArrow.gameObject.SetActive(true);
		if (travelling)
		{
			TravellingToObjective(View.Instance.BlueObjective);
		}
	}

	/// <summary>
	/// Puts the camera on the red objective with the zoom offset and current z and sets start =
	/// end, so no scroll runs from here; the marker stays hidden until AnimateRedObjectiveTutorial.
	/// </summary>
	public void ShowRedObjectiveTutorial()
	{
		_scrollingPositionStart = View.Instance.RedObjective.transform.position + new Vector3(0f, CameraZoomTranslation.Evaluate(_lastPercentHeight), 0f) + new Vector3(0f, 0f, View.Instance.CameraStars.transform.localPosition.z);
		_scrollingPositionEnd = _scrollingPositionStart;
		View.Instance.CameraStars.transform.localPosition = _scrollingPositionStart;
		View.Instance.GalaxyInput.anchoredPosition = View.Instance.CameraStars.transform.localPosition;

		View.Instance.RedObjective.gameObject.SetActive(false);
	}

	/// <summary>
	/// Snaps the camera onto the first star under GalaxyStars (the start star), shows the red
	/// marker, then scrolls from the objective back to that star after the 2 s hold.
	/// </summary>
	public void AnimateRedObjectiveTutorial()
	{
		Star star = View.Instance.GalaxyStars.GetChild(0).GetComponent<Star>();
		View.Instance.CameraStars.transform.localPosition = star.transform.localPosition + new Vector3(0f, 0f, View.Instance.CameraStars.transform.localPosition.z);
		View.Instance.RedObjective.gameObject.SetActive(true);
		ui.Animator.Play("RedObjective_Show");
		TravellingToObjective(View.Instance.RedObjective);
	}
}
