/*
 * Spins its transform every frame by planetRotation degrees per second on each axis, once Start
 * has cached it.
 */
using UnityEngine;
	
public class SU_Planet : MonoBehaviour
{

    public Vector3 planetRotation;
    Transform _cacheTransform;

    void Start()
    {
        _cacheTransform = transform;
    }

    void Update () 
	{
        if (_cacheTransform != null)
        {
            _cacheTransform.Rotate(planetRotation * Time.deltaTime);
        }
	}
}
