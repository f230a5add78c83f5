/*
 * Shakes the object around the position it had when first enabled. Every DurationBetweenShack
 * seconds a target is picked inside a circle whose radius Amplitude gives for the elapsed fraction
 * of Duration. The object then moves linearly toward that target.
 */
using UnityEngine;

public class Shacking : MonoBehaviour {

    float _startTime ;
    public float Duration = 6;
    float _nextShack = float.MaxValue;
    public float DurationBetweenShack = 0.1f;
    Vector3 _initialPosition = Vector3.zero;
    Vector3 _startPosition= Vector3.zero;
    Vector3 _endPosition = Vector3.zero;
    public AnimationCurve Amplitude = AnimationCurve.Linear(0, 0, 1, 10);
    void OnEnable()
    {
        _startTime = Time.time;
        _nextShack = Time.time + DurationBetweenShack;
        // Zero doubles as unset, so an object first enabled at the world origin re-reads its
        // position on every enable.
        if(_initialPosition == Vector3.zero)
        {
            _initialPosition = transform.position;
        }
        // Until the first shake the object stays where it is.
        _startPosition = _endPosition = transform.position;
    }
	// Update is called once per frame
	void Update () 
    {
        if(_nextShack <= Time.time)
        {
            _nextShack = Time.time + DurationBetweenShack;

            float lTime = (Time.time - _startTime) / Duration;

            Vector2 lInsideUnit = Random.insideUnitCircle;
            Vector3 lDirection = new Vector3(lInsideUnit.x, lInsideUnit.y);


            _startPosition = transform.position;
            _endPosition = _initialPosition + lDirection * Amplitude.Evaluate(lTime);
        }
       

        // With 0.1 s between shakes and 0.03 s left, the blend is 1 - 0.3 = 0.7.
        float lTimePercent = 1- ((_nextShack - Time.time) / DurationBetweenShack);
        transform.position = Vector3.Lerp(_startPosition, _endPosition, lTimePercent);
    }
}
