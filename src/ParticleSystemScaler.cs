/*
 * Sets a ParticleSystem's start size and start speed to the stored initial values times Scale, a 0
 * to 1 slider, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleSystemScaler : MonoBehaviour {


    [Range(0f, 1f)]
    public float Scale = 1;
    public ParticleSystem Particlesystem;

    public float _initialStartSize;
    public float _initialStartSpeed;
    public float _initialStartLifetime;

    public bool _isInitialized;

    public void UpdateParticleSize()
    {

        Particlesystem.startSize = _initialStartSize * Scale;
        Particlesystem.startSpeed = _initialStartSpeed * Scale;

    }
}
