/*
 * Carries the player and parameters across scenes and holds the game's core rules: gauge changes
 * for fuel, oxygen and hull, mining, consumption and damage formulas, last-chance rolls, score
 * publishing and scene changes. Every gauge change funnels into ChangeGaugeValue, which clamps the
 * player's stored value to 0–100, animates the matching View gauge, spawns floating text and
 * records a GameOver type when a gauge drains. ShowGameOver later reads that recorded type and
 * opens the matching end view, so draining a gauge and showing its screen are separate steps. Most
 * methods go through the static Instance rather than this, so the live manager is whichever one
 * OnEnable assigned last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Code.Model;
using Assets.Code.Model.SolarSystem;
using AssemblyCSharp;
using Assets.Code.Utils;


public class GameplayManager : MonoBehaviour
{
	public Player Player;
	public Parameters Parameters;

    [HideInInspector]
    public EmptySlot CurrentEmptySlot;

    private ResourceItem _selectedResourceItem;

    /// <summary>
    /// Setting the selection also sets the spaceship view's interaction-zone count to 1 for an item
    /// and 0 for null, so assign through this property rather than the backing field.
    /// </summary>
    [HideInInspector]
    public ResourceItem SelectedResourceItem
    {
        get { return _selectedResourceItem; }
        set
        {
            _selectedResourceItem = value;
            View.Instance.SpaceShipView.CountInteractionZone = value != null ? 1 : 0;
        }
    }

    [HideInInspector]
    public bool IsInBlackHoleMode;
	
	[Header("Objective position")]
	public int PositionGreenObjective = 180;
	public int PositionBlueObjective  = 200;
	public int PositionRedObjective   = 240;
	public int PositionYellowObjective= 254;
	public Vector2 DistanceYellowObjectiveBlackStar = new Vector2(1000, 1000);
	public Vector2 DistanceYellowObjective          = new Vector2(1200, 1200);
	
	[Header("Cutscene position")]
	public int NightBeaconGreen      = 15;
	public int FirstContactBlue      = 30;
	
	[Header("Score")]
	public int ScoreGreenEnding = 20000;
	public int ScoreBlueEnding  = 40000;
	public int ScoreRedEnding   = 60000;
	public int ScoreYellowEnding= 50000;
	public int ScorePerHuman = 1000;
	public int CountSpaceShipViewedForArche = 3;

	/// <summary>
	/// Rebuilt by each SearchResource call with the tons actually extracted; an extraordinary probe
	/// result may retype every entry to Helium afterwards.
	/// </summary>
	[HideInInspector]
	public List<ResourceQuantity> ListResourceFound = new List<ResourceQuantity>();
	[HideInInspector]
	public int LevelMine = -1; //The level of the mine on the spatial object that the spaceship is currently orbiting
    [HideInInspector]
    public int LastGardenVisited= -1;
	
	public static GameplayManager Instance;

    public bool IsDemo = true;

    /// <summary>
    /// Stored by ShowPopupLastChance and consumed by OkPopupLastChance, which clears it after
    /// invoking; while it is null, OK does nothing.
    /// </summary>
    private Action<bool> _actionPopupLastChanceOnOk;

    public void OnEnable()
    {
        // When another manager already exists, the newcomer copies the loading, tutorial and
        // start-time flags and the Parameters from it, destroys the old object and keeps itself
        // across scene loads.
        if (this != Instance && Instance != null)
        {

            Player.IsLoadingGame = Instance.Player.IsLoadingGame;
            Player.IsPlayingTutorial = Instance.Player.IsPlayingTutorial;
            Player.StartTime = Instance.Player.StartTime;
            Parameters = Instance.Parameters;
            Destroy(Instance.gameObject);
            // Only a replacement manager is marked persistent here; the first manager to reach
            // this method is not.
            DontDestroyOnLoad(this);
        }

        Instance = this;
    }

	public void ShowMainMenu()
	{
		Application.LoadLevel(1);
	}
	
	/// <summary>
	/// Every branch passes canLeadToGameOver as false, so this route can drain a gauge to zero
	/// without recording a GameOver; other resource types are ignored.
	/// </summary>
	public void ChangeSpaceShipResource(SpaceShipResourceType spaceShipResourceType, int totalValue)
	{
		switch (spaceShipResourceType)

		{
			case SpaceShipResourceType.Fuel:
				ChangeFuel(totalValue, false);
				break;
			case SpaceShipResourceType.Oxygen:
				ChangeOxygen(totalValue, false);
				break;
			case SpaceShipResourceType.Hull:
				ChangeHull(totalValue, false);
				break;
			default:
				break;
		}
	}

    /// <summary>
    /// Change the fuel with a total value. If abs(unitValue) inferior to abs(totalValue), a number of text floating will be displayed. Ok : ChangeFuel(999)
    /// </summary>
    /// <param name="totalValue"></param>
    /// <param name="canLeadToGameOver"></param>
    /// <returns>Value empty</returns>
	public int ChangeFuel(int totalValue, bool canLeadToGameOver = true)
	{
	    // Using the absolute total as the unit yields at most one floating text carrying the whole
	    // change, e.g. -15 shows a single "-15"; a total of 0 shows none.
	    return ChangeFuel(totalValue, Mathf.Abs(totalValue), canLeadToGameOver);
	}

    /// <summary>
    /// Change the oxygen with a total value. If abs(unitValue) inferior to abs(totalValue), a number of text floating will be displayed. Ok : ChangeOxygen(999)
    /// </summary>
    /// <param name="totalValue"></param>
    /// <param name="canLeadToGameOver"></param>
    /// <returns>Value empty</returns>
    public int ChangeOxygen(int totalValue, bool canLeadToGameOver = true)
	{
        return ChangeOxygen(totalValue, Mathf.Abs(totalValue), canLeadToGameOver);
	}

    /// <summary>
    /// Change the hull with a total value. If abs(unitValue) inferior to abs(totalValue), a number of text floating will be displayed. Ok : ChangeHull(999)
    /// </summary>
    /// <param name="totalValue"></param>
    /// <param name="canLeadToGameOver"></param>
    /// <returns>Value empty</returns>
	public int ChangeHull(int totalValue, bool canLeadToGameOver = true)
	{
		return ChangeHull(totalValue, Mathf.Abs(totalValue), canLeadToGameOver);
	}

    /// <summary>
    /// Change the fuel with a total value. If abs(unitValue) inferior to abs(totalValue), a number of text floating will be displayed. Ok : ChangeFuel(999, 0)
    /// </summary>
    /// <param name="totalValue"></param>
    /// <param name="unitValue"></param>
    /// <param name="canLeadToGameOver"></param>
    /// <returns>Value empty</returns>
	public int ChangeFuel(int totalValue, int unitValue, bool canLeadToGameOver = true)
	{
        // Fuel is passed by ref so ChangeGaugeValue writes the clamped result straight into the
        // player, always through Instance.Player rather than this component's Player field.
        return ChangeGaugeValue(View.Instance.GaugeFuelTextValues, totalValue, unitValue, View.Instance.GaugeFuel, canLeadToGameOver, ref Instance.Player.Fuel);
	}

    /// <summary>
    /// Change the oxygen with a total value. If abs(unitValue) inferior to abs(totalValue), a number of text floating will be displayed. Ok : ChangeFuel(999, 0)
    /// </summary>
    /// <param name="totalValue"></param>
    /// <param name="unitValue"></param>
    /// <param name="canLeadToGameOver"></param>
    /// <returns>Value empty</returns>
    public int ChangeOxygen(int totalValue, int unitValue, bool canLeadToGameOver = true)
	{
        return ChangeGaugeValue(View.Instance.GaugeOxygenTextValues, totalValue, unitValue, View.Instance.GaugeOxygen, canLeadToGameOver, ref Instance.Player.Oxygen);
	}

    /// <summary>
    /// Change the hull with a total value. If abs(unitValue) inferior to abs(totalValue), a number of text floating will be displayed. Ok : ChangeFuel(999, 0)
    /// </summary>
    /// <param name="totalValue"></param>
    /// <param name="unitValue"></param>
    /// <param name="canLeadToGameOver"></param>
    /// <returns>Value empty</returns>
	public int ChangeHull(int totalValue, int unitValue, bool canLeadToGameOver = true)
	{
		return ChangeGaugeValue(View.Instance.GaugeHullTextValues, totalValue, unitValue, View.Instance.GaugeHull, canLeadToGameOver, ref Instance.Player.Hull);
	}

    /// <summary>
    /// Applies a change to one resource so the stored value stays within 0 to 100, animates the
    /// gauge, spawns floating texts under parent and, if allowed, records a game over; the return
    /// value is the part that would have gone above 100.
    /// </summary>
    private int ChangeGaugeValue(Transform parent, int totalValue, int unitValue, Gauge gauge, bool canLeadToGameOver, ref int playerValue)
    {
        int emptyValue = 0;
        bool isGameOver = false;

        // Check if the value exceed limits
        if (playerValue + totalValue < 0)
        {
            // Going below zero empties the gauge and flags a game over, e.g. value 10 with total
            // -25 becomes total -10 and ends at 0.
            totalValue = -playerValue;
            isGameOver = true;
        }
        else if (playerValue + totalValue > 100)
        {
            // Overflow is cut off and returned, e.g. value 90 with total +25 applies 10 and
            // returns 15.
            emptyValue = playerValue + totalValue - 100;
            totalValue = 100 - playerValue;
        }
        // The gauge animates from the old value before playerValue is updated, so this must come
        // first.
        gauge.SetValue(playerValue, playerValue + totalValue);
        playerValue += totalValue;

        // unitValue is the size of each floating text. totalValue -30 with unitValue 10 shows
        // three "-10" texts. A unit larger than the total is reduced to the size of the total.
        if (Mathf.Abs(unitValue) > Mathf.Abs(totalValue))
        {
            unitValue = Mathf.Abs(totalValue);
        }
        // Integer division drops any remainder, e.g. total -25 with unit 10 shows two "-10" texts
        // and the last 5 gets none; a zero total reduces the unit to 0, so no text is shown.
        int count = 0;
        if (unitValue > 0)
        {
            count = Mathf.Abs(totalValue / unitValue);
        }

        //Instantiate text based on the number

        for (int i = 0; i < count; i++)
        {
            // Pour chaque etat On charge un prefab de statut, on lui donne un nom, un parent, une position
            Transform item = Instantiate(RenderingReference.Instance.PrefabTextValue, parent.position, Quaternion.identity);
            item.SetParent(parent);
            TextValue tv = item.GetComponent<TextValue>();
            int sign = Math.Sign(totalValue);
            tv.InitTextValue(unitValue * sign, i);
        }

        // To GameOver scene
        if (canLeadToGameOver && isGameOver)
        {
            // A game over is only recorded here and shown later by ShowGameOver; NoGameOver can
            // suppress it only when a DebugMode instance exists, which the shown DebugMode code
            // allows only in the editor.
            if (DebugMode.Instance == null || !DebugMode.Instance.NoGameOver)
            {
                switch (gauge.SpaceShipResourceType)
                {
                    case SpaceShipResourceType.Fuel:
                        Instance.Player.GameOver = GameOverType.OutOfFuel;
                        break;
                    case SpaceShipResourceType.Oxygen:
                        Instance.Player.GameOver = GameOverType.OutOfOxygen;
                        break;
                    case SpaceShipResourceType.Hull:
                        Instance.Player.GameOver = GameOverType.OutOfHull;
                        break;
                    default:
                        break;
                }
            }
        }

        return emptyValue;
	}
	

	
	/// <summary>
	/// Returns true at once if IsGameOver is already set by ShowGameOverView; otherwise it opens
	/// the end view for a recorded out-of-fuel, oxygen, hull or end-of-demo type, and a GiveUp type
	/// opens nothing here but still returns true.
	/// </summary>
	public bool ShowGameOver()
	{
	    if (Instance.Player.IsGameOver)
	    {
	        return true;
	    }

		switch (Instance.Player.GameOver)
		{
		    case GameOverType.None:
				break;
		    case GameOverType.OutOfFuel:
			    MainView.Instance.ShowEndOutOfFuel();
				break;
            case GameOverType.OutOfOxygen:
				MainView.Instance.ShowEndOutOfOxygen();
			    break;
		    case GameOverType.OutOfHull:
			    MainView.Instance.ShowEndOutOfHull();
			    break;
            case GameOverType.EndOfDemo:
                MainView.Instance.ShowEndOfDemo();
                break;
		    default:
		        break;
		}

	    return Instance.Player.GameOver != GameOverType.None;
	}

	/// <summary>
	/// Mines the selected spatial object at the given level, moving a share of each resource into
	/// ListResourceFound, then rolls for a broken tool, a destroyed tool or an extraordinary find.
	/// The selected object must implement IHasResources, since the cast throws otherwise.
	/// </summary>
	public void SearchResource(float level)
	{
		SpatialObjectInfo spatialObjectInfo = Instance.Player.SelectedSpatialObjectInfo;

        IHasResources hasResources = (IHasResources)Instance.Player.SelectedSpatialObjectInfo;
		Instance.ListResourceFound = new List<ResourceQuantity>();

		foreach (ResourceQuantity resourceQuantity in hasResources.ListResourceQuantity)
		{
			Resource resource = Data.Instance.Resources.Find(r => r.Type == resourceQuantity.ResourceType);
			bool found = true;
			// Common resources are always found; rare ones depend on a Dice.Roll whose second
			// argument is the level times 10.
			if (resource.IsRare)
			{
				found = Dice.Roll(100, level*10);
			}

			if (found)
			{
				float gaugeMinePower = 10;
				if (Instance.Player.SelectedSpatialObjectInfo.Type == SpatialObjectType.GardenPlanet || Instance.Player.SelectedSpatialObjectInfo.Type == SpatialObjectType.TerrestrialPlanet)
				{
					// Surface planets divide the base power of 10 by the drill capacity, so a
					// bigger capacity takes more per level; e.g. capacity 2 gives power 5, and 50
					// tons at level 4 then yields 40.
					gaugeMinePower = 10 / Instance.Player.DrillCapacity;
				}
				ResourceQuantity rq = new ResourceQuantity();
				rq.ResourceType = resourceQuantity.ResourceType;
				// At least 1 ton is taken while any is left. For example, 50 tons at level 4 with
				// power 10 gives 20 tons, leaving 30.
				rq.Tons = Mathf.Min(Mathf.Max((int) (resourceQuantity.Tons*level/gaugeMinePower), 1), resourceQuantity.Tons);
				// Extracted tons leave the object's own stock, so repeated mining yields less;
				// once the stock is 0 the Min forces rq.Tons to 0 and nothing is listed.
				resourceQuantity.Tons -= rq.Tons;


				if (rq.Tons > 0)
				{
					Instance.ListResourceFound.Add(rq);
					if (rq.ResourceType == ResourceType.Gold)
					{
						AchievementManager.Instance.UnlockAchievement(AchievementType.GetGold);
					}
				}
			}
		}

        // Draw the outcome of the research

	    int levelBreak = 60; //% of the level
	    int levelDestroy = 40;
	    int levelExtraordinary = 70;
	    TechnologyItem technologyToBreak = null;
	
	    string keyDestroyed = string.Empty;
	    string keyBroken = string.Empty;
	    string keyExtraordinary = string.Empty;

	    //Hydrogen probe vs drill if gasplanet
	    if (spatialObjectInfo.Type == SpatialObjectType.GasPlanet || spatialObjectInfo.Type == SpatialObjectType.Star)
	    {
		    // Gas planets and stars put the hydrogen probe at risk, or the ultraprobe when it is
		    // working; other bodies put the drill at risk, or PlanetaryExpansion when it is
		    // working.
		    keyDestroyed = "mineProbeDestroyed";
		    keyBroken = "mineProbeBroken";
		
		    //HydrogenProbe
		    technologyToBreak = Instance.Player.SpaceShip.GetTechnology(TechnologyType.HydrogenProbe);

            //UltraProbeDestruction
            TechnologyItem ultraProbe = Instance.Player.SpaceShip.GetTechnology(TechnologyType.Ultraprobe);
            if (ultraProbe != null && ultraProbe.IsWorking)
            {
                technologyToBreak =ultraProbe;
            }
	    }
	    else
	    {
		    keyDestroyed = "mineDrillDestroyed";
		    keyBroken = "mineDrillBroken";
		    //Drill
            technologyToBreak = Instance.Player.SpaceShip.GetTechnology(TechnologyType.Drill);

            //UltraDrillDestruction
            TechnologyItem ultraDrill = Instance.Player.SpaceShip.GetTechnology(TechnologyType.PlanetaryExpansion);
            if (ultraDrill != null && ultraDrill.IsWorking)
            {
                technologyToBreak = ultraDrill;
            }
	    }
	
	    // Each outcome is tried only if the previous one failed, with a fresh roll against level
	    // squared minus its threshold; at level 9 that is 21 for a break, 41 for destruction and
	    // 11 for an extraordinary find, and at level 6 all three are negative.
	    if (Dice.Range(0f, 100f) < level*level - levelBreak)
	    {
	        // The result screen is deferred until the popup closes, reading technologyToBreak at
	        // that time.
	        Action action =()=> 
                {
			        List<Result> listResult = new List<Result>();
			        listResult.Add(new Result("break", technologyToBreak.Technology.abbreviation));
			        AdventureView.Instance.ShowResultValues(listResult, () => { });
			    };



            // Only the plain drill unlocks this achievement; when a working PlanetaryExpansion is
            // the part at risk, it does not.
            if (technologyToBreak != null && technologyToBreak.Technology.Type == TechnologyType.Drill)
            {
                AchievementManager.Instance.UnlockAchievement(AchievementType.BreakDrill);
            }
            View.Instance.ShowPopup(keyBroken, action);
	    }
	    else if (Dice.Range(0f, 100f) < level*level - levelDestroy)
	    {
		    View.Instance.ShowPopup(keyDestroyed,() =>
                {
			        List<Result> listResult = new List<Result>();
			        listResult.Add(new Result("destroy", technologyToBreak.Technology.abbreviation));
			        AdventureView.Instance.ShowResultValues(listResult, () => { });
			    });
	    }
	    else if (Dice.Range(0f, 100f) < level*level - levelExtraordinary)
	    {
		    if (spatialObjectInfo.Type == SpatialObjectType.GasPlanet || spatialObjectInfo.Type == SpatialObjectType.Star)
            {
	            keyExtraordinary = "mineProbeExtraordinary";
			    // The probe's extraordinary result turns everything found in this search into
			    // Helium, keeping the tons.
			    foreach (ResourceQuantity rq in Instance.ListResourceFound)
			    {
				    rq.ResourceType = ResourceType.Helium;
			    }
		    }
		    else
		    {
			    keyExtraordinary = "mineDrillExtraordinary";
			    // The drill's extraordinary result refuels by 100, which ChangeGaugeValue caps at
			    // a full gauge.
			    Instance.ChangeFuel(100);
		    }
		    View.Instance.ShowPopup(keyExtraordinary);
	    }
	}
	

	/// <summary>
	/// Snaps the three gauge displays without animation; the player's stored values are not
	/// changed.
	/// </summary>
	public void SetGaugeValues(int fuel, int oxygen, int hull)
	{
		View.Instance.GaugeFuel.SetValueNoAnimation(fuel);
		View.Instance.GaugeOxygen.SetValueNoAnimation(oxygen);
		View.Instance.GaugeHull.SetValueNoAnimation(hull);
	}
	
	// Consumption computation
	public int ComputeFuelConsumptionTravelToStar(float distance)
	{
		// Rounds up power × bonus × 2 × distance, e.g. power 1.2, bonus 1 and distance 3 give
		// ceil(7.2) = 8.
		return Mathf.CeilToInt(Instance.Player.SpaceShip.Power*Instance.Player.SpaceShip.BonusPower*2*distance);
	}

	public int ComputeOxygenConsumptionTravelToStar(float distance)
	{
		// Oxygen uses a tenth of the same form, e.g. ecosystem 2, bonus 1 and distance 3 give
		// ceil(1.2) = 2.
		return Mathf.CeilToInt(Instance.Player.SpaceShip.Ecosystem*Instance.Player.SpaceShip.BonusEcosystem*2*distance / 10);
	}


	public int ComputeFuelConsumptionTravelToSpatialObject()
	{
		// A flat cost of five times the power product, independent of distance.
		return Mathf.CeilToInt(Instance.Player.SpaceShip.Power*Instance.Player.SpaceShip.BonusPower*5);
	}

	public int ComputeOxygenConsumptionTravelToSpatialObject()
	{
		return Mathf.CeilToInt(Instance.Player.SpaceShip.Ecosystem*Instance.Player.SpaceShip.BonusEcosystem);
	}

	public int ComputeFuelConsumptionLandOnRocky()
	{
		return Mathf.CeilToInt(Instance.Player.SpaceShip.Power*Instance.Player.SpaceShip.BonusPower*2);
	}

	public int ComputeFuelConsumptionLandOnGarden()
	{
		return Mathf.CeilToInt(Instance.Player.SpaceShip.Power*Instance.Player.SpaceShip.BonusPower*2);
	}

	public int ComputeDamagesLandOnGarden()
	{
		// Landing damage falls as resistance rises, e.g. resistance 2 with bonus 1 gives ceil(100
		// / 10) = 10.
		return Mathf.CeilToInt(100 / (Instance.Player.SpaceShip.Resistance * Instance.Player.SpaceShip.BonusResistance * 5));
	}

	public int ComputeFuelConsumptionLeaveRocky()
	{
		return Mathf.CeilToInt(Instance.Player.SpaceShip.Power*Instance.Player.SpaceShip.BonusPower*2);
	}

	public int ComputeOxygenConsumptionLeaveRocky()
	{
		return Mathf.CeilToInt(Instance.Player.SpaceShip.Ecosystem*Instance.Player.SpaceShip.BonusEcosystem);
	}

	public int ComputeFuelConsumptionLeaveGarden()
	{
		return Mathf.CeilToInt(Instance.Player.SpaceShip.Power*Instance.Player.SpaceShip.BonusPower*2);
	}

	public int ComputeOxygenConsumptionLeaveGarden()
	{
		return Mathf.CeilToInt(Instance.Player.SpaceShip.Ecosystem * Instance.Player.SpaceShip.BonusEcosystem);
	}

	/// <summary>
	/// Orbit damage is a Dice.Range roll from 1 to a cap that scales inversely with resistance ×
	/// bonus; the base is 100 for gas planets and red dwarfs, 150 for blue giants, 200 for stars
	/// and 300 for neutron stars.
	/// </summary>
	public int ComputeDamagesOrbitGasPlanet()
	{
		return Dice.Range(1, Mathf.CeilToInt(100 / (Instance.Player.SpaceShip.Resistance * Instance.Player.SpaceShip.BonusResistance)));
	}

	public int ComputeDamagesOrbitStar()
	{
		return Dice.Range(1, Mathf.CeilToInt(200 / (Instance.Player.SpaceShip.Resistance * Instance.Player.SpaceShip.BonusResistance)));
	}

	public int ComputeDamagesOrbitNeutronStar()
	{
		return Dice.Range(1, Mathf.CeilToInt(300 / (Instance.Player.SpaceShip.Resistance * Instance.Player.SpaceShip.BonusResistance)));
	}

	public int ComputeDamagesOrbitRedDwarf()
	{
		return Dice.Range(1, Mathf.CeilToInt(100 / (Instance.Player.SpaceShip.Resistance * Instance.Player.SpaceShip.BonusResistance)));
	}

	public int ComputeDamagesOrbitBlueGiant()
	{
		return Dice.Range(1, Mathf.CeilToInt(150 / (Instance.Player.SpaceShip.Resistance * Instance.Player.SpaceShip.BonusResistance)));
	}

	public int ComputeDamagesOrbitBlackHole()
	{
		// Black-hole damage is fixed rather than rolled: 15 over resistance × bonus, rounded up.
		return Mathf.CeilToInt(15 / (Instance.Player.SpaceShip.Resistance * Instance.Player.SpaceShip.BonusResistance));
	}



    /// <summary>
    /// Runs action only when the ship has the technology working; otherwise it shows an "isBroken"
    /// or "isMissing" popup naming the technology, handing actionOnPopupClose to that popup, and
    /// action is not run.
    /// </summary>
    public void DoActionWithTechnology(TechnologyType technologyType, Action action, Action actionOnPopupClose = null)
	{
	    if (Instance.Player.SpaceShip.HasWorkingTechnology(technologyType))
	    {
	        action();
	    }
	    else
	    {
	        Technology technology = Data.Instance.Technologies.Find(t => t.Type == technologyType);

	        if (Instance.Player.SpaceShip.IsTechnologyBroken(technologyType))
	        {
	            View.Instance.ShowPopup(string.Format(LanguageDictionary.Instance.GetInterfaceDesc("isBroken"),
	                LanguageDictionary.Instance.GetTechnologyName(technology.abbreviation)), actionOnPopupClose);
			}
			else
			{
                View.Instance.ShowPopup(string.Format(LanguageDictionary.Instance.GetInterfaceDesc("isMissing"),
                    LanguageDictionary.Instance.GetTechnologyName(technology.abbreviation)), actionOnPopupClose);
			}
			
	    }
	}

    /// <summary>
    /// An ending's score plus ScorePerHuman for each ton of Human in the cargo.
    /// </summary>
    public void PublishScore(int scoreEnding)
    {
        // E.g. 3 tons of Human across the cargo with ScorePerHuman 1000 adds 3000 to the ending
        // score.
        int tonsOfHuman = Player.SpaceShip.GetResources().FindAll(r => r.Resource.Type == ResourceType.Human).Sum(r => r.Tons);
        LeaderBoardManager.Instance.PublishScore(scoreEnding + tonsOfHuman * ScorePerHuman);
    }

    /// <summary>
    /// Calling this again before OK replaces the earlier callback.
    /// </summary>
    public void ShowPopupLastChance(Action<bool> actionOnOk = null)
    {
        _actionPopupLastChanceOnOk = actionOnOk;
        View.Instance.PopupLastChance.Show();
    }


    /// <summary>
    /// On success the callback gets false after the success popup closes; on failure it gets true
    /// at once; either way it is then cleared.
    /// </summary>
    public void OkPopupLastChance()
    {
        if (_actionPopupLastChanceOnOk != null)
        {
            bool isSuccessful = TestLastChance();
            if (isSuccessful)
            {
                View.Instance.ShowPopup("lastChanceSuccessful", () =>
                {
                    _actionPopupLastChanceOnOk(false);
                    _actionPopupLastChanceOnOk = null;
                }, TextAnchor.UpperLeft);
            }
            else
            {
                _actionPopupLastChanceOnOk(true);
                _actionPopupLastChanceOnOk = null;
            }
        }
    }

    /// <summary>
    /// Counts every attempt, then succeeds when the roll is below LastChance.
    /// </summary>
    public bool TestLastChance()
    {
        Instance.Player.LastChanceUsed++;
        int dice = Dice.Range(0, 100);
        if (dice < Instance.Player.LastChance)
        {
            // Each success halves the chance, rounding down, e.g. 25 becomes 12, so later attempts
            // are harder.
            Instance.Player.LastChance = (int)Mathf.Floor(Instance.Player.LastChance / 2f);
            AchievementManager.Instance.UnlockAchievement(AchievementType.SurviveLastChance);
            return true;
        }
        else
        {
            return false;
        }

    }

	public void RestartGame()
	{
		// These flags are cleared first because a manager enabled in the loaded scene copies them
		// from this one in OnEnable.
		Instance.Player.IsLoadingGame = false;
		Instance.Player.IsPlayingTutorial = false;
		Application.LoadLevel(4);
	}
	
	public bool IsBlueObjectiveVisible()
	{
		return Instance.Player.IsFirstContactBlueViewed;
	}

	/// <summary>
	/// Giving up happens only once the confirm popup accepts; the handler records GiveUp and opens
	/// the game-over view without setting IsGameOver.
	/// </summary>
	public void GiveUp()
	{
        View.Instance.PopupConfirm.Show(HidePanelPauseAndgiveUp);
	}

	private void HidePanelPauseAndgiveUp()
	{
	    Instance.Player.GameOver = GameOverType.GiveUp;
	    View.Instance.MainView.HidePausePanel();
		View.Instance.InstantiateView(RenderingReference.Instance.PrefabGameOver);
	}	
	
	/// <summary>
	/// Setting IsGameOver makes later ShowGameOver calls return true without opening an end view
	/// again.
	/// </summary>
	public void ShowGameOverView()
	{
	    Instance.Player.IsGameOver = true;
		View.Instance.InstantiateView(RenderingReference.Instance.PrefabGameOver);
	}


	public void BackToMainMenu()
	{
		View.Instance.PopupConfirm.Show	(LanguageDictionary.Instance.GetInterfaceDesc("confirmQuit"), BackToMainMenuImmediate);
	}

	public void BackToMainMenuImmediate()
	{
		Application.LoadLevel(1);
	}

	public void QuitGame()
	{
		Application.Quit();
	}

	public void RefreshLanguageInGame()
	{
		Instance.Parameters.Save();
		LanguageDictionary.Instance.RefreshDictionary();

		// FindObjectsOfTypeAll also returns inactive objects, so hidden panels get the new
		// language too.
		LanguageDictionaryItem[] ldis = Resources.FindObjectsOfTypeAll<LanguageDictionaryItem>();

		foreach (var ldi in ldis)
		{
			ldi.RefreshLanguage();
		}
		
		Font font = RenderingReference.Instance.NormalFont;
		
		// Russian uses its own font; every other language uses NormalFont.
		if (Instance.Parameters.Language == Language.ru)
		{
			font = RenderingReference.Instance.RussianFont;
		}
		
		UnityEngine.UI.Text[] texts = Resources.FindObjectsOfTypeAll<UnityEngine.UI.Text>();
		
		foreach (var text in texts)
		{
			// Fonts are compared by name, so a text whose font already has that name is left
			// alone.
			if (text.font.name != font.name)
			{
				text.font = font;
			}		
		}
		
		if (Instance.Player.IsPlayingTutorial)
		{
			TutorialView.Instance.ReadText();
		}
	}

    /// <summary>
    /// True on mobile platforms, or wherever DebugMode.Instance exists with IsMobileMode ticked.
    /// </summary>
    public bool IsMobile()
    {
        return Application.isMobilePlatform || (DebugMode.Instance != null && DebugMode.Instance.IsMobileMode);

    }
}
