/*
 * Positions its RectTransform from RectMobile or RectComputer, chosen by GameplayManager's mobile
 * check. The rect position becomes anchoredPosition and its size becomes sizeDelta, both at start
 * and on every enable.
 */
using UnityEngine;

public class RectAdapter : MonoBehaviour {

    public Rect RectComputer;
    public Rect RectMobile;



    RectTransform _rectTransform;

    void OnEnable()
    {
        Start();
    }
	// Use this for initialization
	void Start () {
        _rectTransform = GetComponent<RectTransform>();
        if(GameplayManager.Instance.IsMobile())
        {
            _rectTransform.anchoredPosition = RectMobile.position;
            _rectTransform.sizeDelta = RectMobile.size;
        }
        else
        {
            _rectTransform.anchoredPosition = RectComputer.position;
            _rectTransform.sizeDelta = RectComputer.size;
        }
	}
	
	
}
