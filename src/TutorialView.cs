/*
 * Runs a scripted tutorial made of TutorialSteps configured in the inspector. Update starts it on
 * the first frame the player is flagged as playing it. Each NextStep then shows the step at
 * CurrentStep: it moves the popup, tooltip and arrows, turns off the previous step's controls and
 * turns on this step's, and hooks the step's NextStepTrigger so that using it calls NextStep
 * again. ReadStep adds scene changes keyed by step index. _textId walks the tutorial texts in the
 * order the steps use them, and the final ReadStep case hands every button back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets.Code.Model.SolarSystem;

public class TutorialView : MonoBehaviour 
{
    [Serializable]
    public class UI
    {
        public Popup PopupTutorial;
        public Popup TooltipTutorial;
        public RectTransform Arrow1;
        public RectTransform Arrow2;
        /// <summary>
        /// ChangeStateButtons never touches these buttons, so they stay usable while whole canvases
        /// are switched off.
        /// </summary>
        public List<Button> ButtonsException;
    }


    public UI ui;
    public List<TutorialStep> Steps;
    /// <summary>
    /// Index of the next step to show. NextStep increments it after showing a step, so while a step
    /// is on screen this value is one past it.
    /// </summary>
    public int CurrentStep;

    public static TutorialView Instance;
    private bool _firstUpdate = true;
    /// <summary>
    /// Each step that shows the popup uses one text, and each step that shows the tooltip uses the
    /// next one. Texts must therefore be stored popup before tooltip, step by step.
    /// </summary>
    private int _textId = 0;
    /// <summary>
    /// These keep the listeners added by SetNextStepTrigger, so the following NextStep can remove
    /// them from the old trigger.
    /// </summary>
    private UnityAction _prevDelegate = null;
    private UnityAction<BaseEventData> _prevDelegateTrigger = null;

    public void OnEnable()
    {
        Instance = this;
    }

    public void LoadView()
    {
    }

	// Update is called once per frame
    void Update() 
    {
        // _firstUpdate is never reset, so this component starts the tutorial at most once.
        if (_firstUpdate && GameplayManager.Instance.Player.IsPlayingTutorial)
        {
            _firstUpdate = false;
            NextStep();
        }
	}

    public void ReadText()
    {
        // This re-reads the text of the step just shown. CurrentStep and _textId have both already
        // moved past that step, _textId past its tooltip text too when it shows one.
        TutorialStep step = Steps[CurrentStep - 1];

        // Example: step 0 shows only the popup and uses text 0. Step 1 shows both and uses texts 1
        // and 2, leaving _textId at 3. Reading after step 1 gives the popup 3-2=1 and the tooltip
        // 3-1=2.
        if (step.ShowPopupTutorial)
        {
            ui.PopupTutorial.Description.text = AdventureReader.ReadTutorial(_textId - (step.ShowTooltipTutorial ? 2 : 1));
        }

        if (step.ShowTooltipTutorial)
        {
            ui.TooltipTutorial.Description.text = AdventureReader.ReadTutorial(_textId - 1);
        }
    }

    public void NextStep()
    {
        // Past the last step, only ReadStep runs and CurrentStep keeps growing.
        if (CurrentStep < Steps.Count)
        {
            TutorialStep currentStep = Steps[CurrentStep];
            TutorialStep previousStep = null;

            if (CurrentStep > 0)
            {
                previousStep = Steps[CurrentStep - 1];
            }

            if (currentStep.Animator != null)
            {
                currentStep.Animator.Play(currentStep.AnimationName);
            }

            if (previousStep != null)
            {
                // The popup is hidden only when a step leaves it and shown only when a step enters
                // it. Consecutive popup steps swap the text without replaying Show. The tooltip
                // below follows the same rule.
                if (previousStep.ShowPopupTutorial && !currentStep.ShowPopupTutorial)
                {
                    ui.PopupTutorial.Hide();
                }
            }

            if (currentStep.ShowPopupTutorial)
            {
                if (previousStep == null || !previousStep.ShowPopupTutorial)
                {
                    ui.PopupTutorial.Show();
                }
                ui.PopupTutorial.Description.text = AdventureReader.ReadTutorial(_textId);
                _textId++;
            }

            if (previousStep != null)
            {
                if (previousStep.ShowTooltipTutorial && !currentStep.ShowTooltipTutorial)
                {
                    ui.TooltipTutorial.Hide();
                }
            }

            if (currentStep.ShowTooltipTutorial)
            {
                if (previousStep == null || !previousStep.ShowTooltipTutorial)
                {
                    ui.TooltipTutorial.Show();
                }
                ui.TooltipTutorial.Description.text = AdventureReader.ReadTutorial(_textId);
                _textId++;
            }

            //Set line Arrow 1
            if (currentStep.Target != null)
            {
                // The arrow is reparented to the target, then given a new anchored position and
                // rotation, so PositionArrow1 is measured in the target's space.
                ui.Arrow1.SetParent(currentStep.Target, true);
                ui.Arrow1.anchoredPosition = currentStep.PositionArrow1;
                ui.Arrow1.rotation = Quaternion.Euler(0, 0, currentStep.RotationArrow1);
                ui.Arrow1.gameObject.SetActive(true);
            }
            else
            {
                ui.Arrow1.gameObject.SetActive(false);
            }

            //Set line Arrow 2
            if (currentStep.Target2 != null)
            {
                ui.Arrow2.SetParent(currentStep.Target2, true);
                ui.Arrow2.anchoredPosition = currentStep.PositionArrow2;
                ui.Arrow2.rotation = Quaternion.Euler(0, 0, currentStep.RotationArrow2);
                ui.Arrow2.gameObject.SetActive(true);
            }
            else
            {
                ui.Arrow2.gameObject.SetActive(false);
            }

            //Disable interactive objects of previous step
            if (previousStep != null)
            {
                // Previous controls are turned off before current ones are turned on, so an object
                // used by both steps ends up enabled. The previous trigger is turned off after
                // that, so it ends disabled unless it is also the current trigger.
                for (int i = 0; i < previousStep.InteractiveObjects.Count; i++)
                {
                    ChangeStateButtons(previousStep.InteractiveObjects[i], false);
                }
            }

            //Enable interactive object of current step
            for (int i = 0; i < currentStep.InteractiveObjects.Count; i++)
            {
                ChangeStateButtons(currentStep.InteractiveObjects[i], true);
            }

            //Disable button 
            if (previousStep != null)
            {
                // SetNextStepTrigger hooked only the first Button and the first entry of the first
                // EventTrigger, so these are where the stored delegates are removed.
                if (previousStep.NextStepTrigger != null)
                {
                    ChangeStateButtons(previousStep.NextStepTrigger, false);
                    Button[] buttons = previousStep.NextStepTrigger.GetComponentsInChildren<Button>(true);

                    if (buttons.Length > 0 && _prevDelegate != null)
                    {
                        buttons[0].onClick.RemoveListener(_prevDelegate);
                    }

                    EventTrigger[] triggers = previousStep.NextStepTrigger.GetComponentsInChildren<EventTrigger>(true);

                    if (triggers.Length > 0 && _prevDelegateTrigger != null)
                    {
                        triggers[0].delegates[0].callback.RemoveListener(_prevDelegateTrigger);
                    }
                }
            }

            //Enable button 
            if (currentStep.NextStepTrigger != null)
            {
                ChangeStateButtons(currentStep.NextStepTrigger, true);
                SetNextStepTrigger(currentStep.NextStepTrigger);
            }
        }

        // ReadStep sees CurrentStep before the increment, so its case k runs while step k is
        // shown.
        ReadStep();
        CurrentStep++;
    }

    public void NextStep(BaseEventData eventData)
    {
        NextStep();
    }

    /// <summary>
    /// Advances only when the caller names the step that is about to be shown. Stale or repeated
    /// events for an older step are ignored.
    /// </summary>
    public void NextStep(int nextStep)
    {
        if (nextStep == CurrentStep)
        {
            NextStep();
        }
    }

    public void ReadStep()
    {
        if (CurrentStep == 0)
        {
            // Step 0 prepares the scene. It sets the gauges, puts the reactor out of service, and
            // switches to the solar system view. Once that view is ready, it disables every button
            // on the three canvases except the popup's own button.
            GameplayManager.Instance.Player.Fuel = 100;
            GameplayManager.Instance.SetGaugeValues(100, 100, 100);
            TechnologyItem interplanetaryReactor = GameplayManager.Instance.Player.SpaceShip.GetTechnology(TechnologyType.InterplanetaryReactor);
            interplanetaryReactor.SetOutOfService();
            View.Instance.GalaxyView.UnloadView();
            View.Instance.GalaxyView.gameObject.SetActive(false);
            View.Instance.SolarSystemView.GetComponent<ViewConfiguration>().ChangeView(delegate
            {
                ChangeStateButtons(View.Instance.Canvas.transform, false);
                ChangeStateButtons(View.Instance.CanvasStars.transform, false);
                ChangeStateButtons(View.Instance.CanvasModal.transform, false);
                ui.PopupTutorial.GetComponentInChildren<Button>().enabled = true;
            });
            GameplayManager.Instance.ChangeFuel(-20, true);
            // These targets come from the player's ship instance at this moment. The indices here
            // and in the cases below are positions in Steps, so adding or removing a step in the
            // inspector shifts all of them.
            Steps[5].Target = GameplayManager.Instance.Player.SpaceShip.GetTechnology(TechnologyType.InterplanetaryReactor).ParentSlot.transform;
            Steps[5].NextStepTrigger = Steps[5].Target;
            SlotItem laserCanon = GameplayManager.Instance.Player.SpaceShip.GetSlotItems()[0];
            Steps[9].Target = laserCanon.ParentSlot.transform;
            Steps[9].InteractiveObjects[0] = laserCanon.transform;
            Steps[11].Target = GameplayManager.Instance.Player.SpaceShip.GetSlotItems()[1].transform;
            Steps[12].Target = GameplayManager.Instance.Player.SpaceShip.GetSlotItems()[2].transform;
            Steps[26].Target = GameplayManager.Instance.Player.SpaceShip.ui.ListEmptySlot[6].transform;
            Steps[26].NextStepTrigger = Steps[26].Target;
            Steps[30].Target = GameplayManager.Instance.Player.SpaceShip.GetTechnology(TechnologyType.Cryonics).ParentSlot.transform;
            Steps[30].NextStepTrigger = Steps[30].Target;
            Steps[32].Target = GameplayManager.Instance.Player.SpaceShip.ui.ListEmptySlot[3].transform;
            Steps[32].NextStepTrigger = Steps[32].Target;
            Steps[33].Target = GameplayManager.Instance.Player.SpaceShip.ui.ListEmptySlot[4].transform; 
            Steps[33].NextStepTrigger = Steps[33].Target;
        }
        else if (CurrentStep == 1)
        {
            ChangeStateButtons(SolarSystemView.Instance.ListSpatialObjects[1].transform, true);
        }
        else if (CurrentStep == 8)
        {
            ui.TooltipTutorial.Hide();
        }
        else if (CurrentStep == 10)
        {
            ChangeStateButtons(GameplayManager.Instance.Player.SpaceShip.transform, false);
        }
        else if (CurrentStep == 15)
        {
            SolarSystemView.Instance.ListSpatialObjects[1].Select();
            ChangeStateButtons(SolarSystemView.Instance.ListSpatialObjects[1].transform, true);
        }
        else if (CurrentStep == 19)
        {
            View.Instance.GalaxyView.GetComponent<ViewConfiguration>().ChangeView(View.Instance.GalaxyView.ShowRedObjectiveTutorial);
        }
        else if (CurrentStep == 20)
        {
            View.Instance.GalaxyView.AnimateRedObjectiveTutorial();
        }
        else if (CurrentStep == 21)
        {
            View.Instance.SpaceStationView.GetComponent<ViewConfiguration>().ChangeView();
        }
        else if (CurrentStep == 22)
        {
            // Shows one result with an empty callback. The targets of steps 27 and 34 are then
            // taken from technology bar 5, which exists once this result has been shown.
            List<Result> results = new List<Result>();
            results.Add(new Result("learn", "cosmicFolder"));
            AdventureView.Instance.ShowResultValues(results, delegate
            {
            });
            Steps[27].Target = View.Instance.PopupTechnology.ui.TechnologyBar[5].ui.ResourceQuantities[1].transform;
            Steps[34].Target = View.Instance.PopupTechnology.ui.TechnologyBar[5].ui.BuildButton.transform;
        }
        else if (CurrentStep == 28)
        {
            // Step 28 makes every technology bar read-only. Step 35 below re-enables only the
            // SpaceFolder bar's build button.
            TechnologyBar[] technologyBars = View.Instance.PopupTechnology.ui.Panel.GetComponentsInChildren<TechnologyBar>();
            for(int i = 0; i < technologyBars.Length; i++)
            {
                technologyBars[i].ui.BuildButton.enabled = false;
                technologyBars[i].ui.DescriptionButton.enabled = false;
            }
        }
        else if (CurrentStep == 31)
        {
            View.Instance.PopupTechnologyOptions.ui.RepareButton.enabled = true;
            View.Instance.PopupTechnologyOptions.ui.RepareButton.enabled = false;
        }
        else if (CurrentStep == 32)
        {
            ChangeStateButtons(GameplayManager.Instance.Player.SpaceShip.transform, false);
        }
        else if (CurrentStep == 35)
        {
            TechnologyBar[] technologyBars = View.Instance.PopupTechnology.ui.Panel.GetComponentsInChildren<TechnologyBar>();
            for (int i = 0; i < technologyBars.Length; i++)
            {
                if (technologyBars[i].TechnologyType != TechnologyType.SpaceFolder)
                {
                    technologyBars[i].ui.BuildButton.enabled = false;
                }
                else
                {
                    technologyBars[i].ui.BuildButton.enabled = true;
                }
                technologyBars[i].ui.DescriptionButton.enabled = false;
            }
        }
        else if (CurrentStep == 37)
        {
            // The current view is set to the ship view before switching to the galaxy. Only
            // GalaxyInput stays usable, because all stars are turned off.
            View.Instance.CurrentView = View.Instance.SpaceShipView.transform;
            View.Instance.GalaxyView.GetComponent<ViewConfiguration>().ChangeView(View.Instance.GalaxyView.ShowRangeIcon);
            ChangeStateButtons(View.Instance.GalaxyStars, false);
            ChangeStateButtons(View.Instance.GalaxyInput, true);
        }
        else if (CurrentStep == 39)
        {
            // Children 1 and 2 of GalaxyStars are turned back on after step 37 turned off all
            // stars.
            Transform selectStar = View.Instance.GalaxyStars.GetChild(1);
            Transform currentStar = View.Instance.GalaxyStars.GetChild(2);

            ChangeStateButtons(selectStar, true);
            ChangeStateButtons(currentStar, true);
        }
        else if (CurrentStep == 41)
        {
            // Deactivating the object stops Update, and clearing IsPlayingTutorial keeps the
            // tutorial from starting again.
            gameObject.SetActive(false);
            GameplayManager.Instance.Player.IsPlayingTutorial = false;
            ChangeStateButtons(View.Instance.Canvas.transform, true);
            ChangeStateButtons(View.Instance.CanvasStars.transform, true);
            ChangeStateButtons(View.Instance.CanvasModal.transform, true);
        }
    }
    
    /// <summary>
    /// Turns every Button under parent on or off, including ones on inactive objects, except those
    /// in ButtonsException. It also switches the listeners of every EventTrigger entry.
    /// </summary>
    private void ChangeStateButtons(Transform parent, bool enabled)
    {
        Button[] buttons = parent.GetComponentsInChildren<Button>(true);

        for (int i = 0; i < buttons.Length; i++)
        {
            if (!ui.ButtonsException.Contains(buttons[i]))
            {
                buttons[i].enabled = enabled;
            }
        }

        EventTrigger[] triggers = parent.GetComponentsInChildren<EventTrigger>(true);

        for (int j = 0; j < triggers.Length; j++)
        {
            for (int i = 0; i < triggers[j].delegates.Count; i++)
            {
                // Only listeners set in the inspector are switched, between RuntimeOnly and Off.
                // Listeners added with AddListener, such as those from SetNextStepTrigger, keep
                // firing.
                for (int k = 0; k < triggers[j].delegates[i].callback.GetPersistentEventCount(); k++)
                {
                    if (enabled)
                    {
                        triggers[j].delegates[i].callback.SetPersistentListenerState(k, UnityEventCallState.RuntimeOnly);
                    }
                    else
                    {
                        triggers[j].delegates[i].callback.SetPersistentListenerState(k, UnityEventCallState.Off);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Makes the trigger's first Button, and the first entry of its first EventTrigger, call
    /// NextStep. Each new delegate replaces the stored one, so only the latest of each kind can be
    /// removed later.
    /// </summary>
    private void SetNextStepTrigger(Transform nextStepTrigger)
    {
        Button[] buttons = nextStepTrigger.GetComponentsInChildren<Button>(true);

        if (buttons.Length > 0)
        {
            _prevDelegate = delegate
            {
                NextStep();
            };
            buttons[0].onClick.AddListener(_prevDelegate);
        }

        EventTrigger[] triggers = nextStepTrigger.GetComponentsInChildren<EventTrigger>(true);

        if (triggers.Length > 0)
        {
            _prevDelegateTrigger = delegate(BaseEventData eventData)
            {
                NextStep(eventData);
            };
            triggers[0].delegates[0].callback.AddListener(_prevDelegateTrigger);
        }
    }

    [Serializable]
    public class TutorialStep
    {
        public string Name;
        [Header("Arrow1")]
        public Vector2 PositionArrow1;
        public float RotationArrow1;
        public Transform Target;
        [Header("Arrow2")]
        public Vector2 PositionArrow2;
        public float RotationArrow2;
        public Transform Target2;
        [Header("Information")]
        public bool ShowPopupTutorial;
        public bool ShowTooltipTutorial;
        [Space(10)]
        public List<Transform> InteractiveObjects;
        [Space(10)]
        public Transform NextStepTrigger;

        [Header("Animation")]
        public Animator Animator;
        public string AnimationName;

        public bool ShowUpOnMobile = true;
    }
}
