/*
 * Animates a resource gauge from an old integer value to a new one and reflects the shown value in
 * a bar width, a number and warning cues. SetValue records the start point and time, and Update
 * then moves _value toward _newValue each frame until they match. SetValueNoAnimation jumps
 * straight to the target instead. Both paths end in CheckWarning, which recolours the bar, plays
 * the warning sound, unlocks low-resource achievements and drives the animator's Warning flag.
 * _isWarning persists between calls, so the sound plays once per drop to 25 or below and is
 * re-armed only after the value climbs back to 50 or more.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gauge : MonoBehaviour
{
    [System.Serializable]
    public class UI
    {
        public RectTransform PercentageBar;
        public Image PercentageBarImage;
        public Text Text;
        public Animator Animator;
    }

    public Gauge.UI ui;
    public SpaceShipResourceType SpaceShipResourceType;
    public float UnitPerSecond = 200f;

    private int _initialValue;
    private int _newValue;
    private int _value;
    private float _startTime;
    private bool _isWarning;

    /// <summary>
    /// Bar width at a value of 100; values are treated as percentages, so 50 gives a width of 33.
    /// </summary>
    private float _initialWidth = 66;

    private void Update()
    {
        // The animation is live only while the shown value differs from the target;
        // SetValueNoAnimation sets both, which stops it.
        if (this._value != this._newValue)
        {
            float timeSinceStarted = Time.time - _startTime;
            // diff is never zero here: if the old and new values were equal, _value would already
            // equal _newValue and this block would be skipped.
            float diff = _initialValue - _newValue;
            // Elapsed time times speed over the distance, so a change takes |diff| / UnitPerSecond
            // seconds. From 80 to 60 at 200 units per second, after 0.05 s this is 200 * 0.05 / 20
            // = 0.5, giving a shown value of 70.
            float percentageComplete = UnitPerSecond * Mathf.Abs(timeSinceStarted / diff);
            percentageComplete = Mathf.Clamp(percentageComplete, 0f, 1f);
            // The cast truncates toward zero, and once the fraction is clamped to 1 the result is
            // exactly _newValue, which ends the animation.
            this._value = (int)Mathf.Lerp(_initialValue, _newValue, percentageComplete);
            ui.PercentageBar.sizeDelta = new Vector2(_initialWidth * this._value / 100, ui.PercentageBar.sizeDelta.y);
            ui.Text.text = this._value.ToString();

            CheckWarning();
        }
    }

    private void CheckWarning()
    {
        if (this._value >= 50)
        {
            this._isWarning = false;
            // At 50 or above the gauge is normal again and the warning sound is re-armed.
            ui.PercentageBarImage.color = RenderingReference.Instance.ColorNoProblem;
        }
        else // Sinon, on joue un son si on n'a pas encore échoué
        {
            if (this._isWarning == false && this._value <= 25)
            {
                SoundReference.Instance.PlayWarning();
                this._isWarning = true;
            }
            ui.PercentageBarImage.color = RenderingReference.Instance.ColorProblem;

            // Values from 1 to 5 unlock the achievement for this gauge's resource type; 0 and any
            // type other than fuel, oxygen or hull unlock nothing.
            if (this._value >= 1 && this._value <= 5)
            {
                if (this.SpaceShipResourceType == SpaceShipResourceType.Fuel)
                {
                    AchievementManager.Instance.UnlockAchievement(AchievementType.FuelBelow5);
                }
                else if (this.SpaceShipResourceType == SpaceShipResourceType.Oxygen)
                {
                    AchievementManager.Instance.UnlockAchievement(AchievementType.OxygenBelow5);
                }
                else if (this.SpaceShipResourceType == SpaceShipResourceType.Hull)
                {
                    AchievementManager.Instance.UnlockAchievement(AchievementType.HullBelow5);
                }
            }
        }

        // Set on every check so the animator follows the same below-50 rule as the colour.
        ui.Animator.SetBool("Warning", this._value < 50);
    }

    /// <summary>
    /// Restarts the animation from oldValue; the bar and text are redrawn only by the next Update.
    /// </summary>
    public void SetValue(int oldValue, int newValue)
    {
        this._startTime = Time.time;
        this._value = oldValue;
        this._initialValue = oldValue;
        this._newValue = newValue;
    }

    /// <summary>
    /// Also sets _newValue so Update sees no difference; _initialValue is left as it was.
    /// </summary>
    public void SetValueNoAnimation(int newValue)
    {
        _value = newValue;
        this._newValue = newValue;
        ui.PercentageBar.sizeDelta = new Vector2(_initialWidth * _value / 100, ui.PercentageBar.sizeDelta.y);
        ui.Text.text = this._value.ToString();

        CheckWarning();
    }
}
