/*
 * Drives the drill popup's slider for choosing an amount. Each new slider value is stored, written
 * into the localized "mineFuel" description and the fuel text as a truncated integer, and used to
 * colour the slide bar. Add and Subtract step the slider by one. _value starts as a float.MinValue
 * sentinel, so the first Awake uses 5.
 */
using Assets.Code.Utils;
using UnityEngine;
using UnityEngine.UI;

public class PopupDrill : Popup
{
    [System.Serializable]
    public class UI
    {
        public Slider Slider;
        public Text Description;
        public Text FuelText;
        public Image SlideBar;
    }

    public PopupDrill.UI ui;
    private float _value = float.MinValue; // Valeur par défaut du slider, et mémoire de la dernière valeur

    public override void Awake()
    {
        base.Awake();
        if (_value == float.MinValue)
        {
            _value = 5f;
        }
        // Applied on Awake so the texts and colour match the stored value before the popup is
        // used.
        this.Slider_ValueChanged(_value);
    }

    public void Add()
    {
        this.ui.Slider.value += 1f;
    }

    public void Subtract()
    {
        this.ui.Slider.value -= 1f;
    }

    public void Slider_ValueChanged(float value)
    {
        _value = value;
        // Without the dictionary only _value is updated and the texts and colour keep their old
        // state.
        if (LanguageDictionary.Instance != null)
        {
            this.ui.Description.text = string.Format(LanguageDictionary.Instance.GetInterfaceDesc("mineFuel"), (int) value);
            this.ui.FuelText.text = ((int)value).ToString();
            Color color = RenderingReference.Instance.ColorNoProblem;
            // The colour uses the raw float while the texts truncate: 7.5 shows 7 but is coloured
            // as a problem, 6 is a warning and 4 is no problem.
            if (value > 7)
            {
                color = RenderingReference.Instance.ColorProblem;
            }
            else if (value > 4)
            {
                color = RenderingReference.Instance.ColorWarning;
            }
            this.ui.SlideBar.color = color;
        }
    }
}
