/*
 * Sets a uniform x and y scale on its RectTransform at start and on every enable, picking the
 * mobile or computer value by GameplayManager's mobile check. A non-zero specific field for the
 * current platform is used first, and zero falls back to RenderingReference.Instance's shared
 * scale. The z scale is always 1.
 */
using UnityEngine;

public class ScaleAdapter : MonoBehaviour {
    public float SpecificScaleMobile;
    public float SpecificScaleComputer;
    RectTransform _rectTransform;
    void OnEnable()
    {
        Start();
    }
    // Use this for initialization
    void Start()
    {
        _rectTransform = GetComponent<RectTransform>();
        if(GameplayManager.Instance.IsMobile())
        {
            if (SpecificScaleMobile != 0)
            {
                _rectTransform.localScale = new Vector3(SpecificScaleMobile, SpecificScaleMobile, 1);
            }
            else
            {
                _rectTransform.localScale = new Vector3(RenderingReference.Instance.ScaleMobile, RenderingReference.Instance.ScaleMobile, 1);
            }
        }
        else
        {
            if (SpecificScaleComputer != 0)
            {
                _rectTransform.localScale = new Vector3(SpecificScaleComputer, SpecificScaleComputer, 1);
            }
            else
            {
                _rectTransform.localScale = new Vector3(RenderingReference.Instance.ScaleComputer, RenderingReference.Instance.ScaleComputer, 1);
            }
        }
    }
}
