/*
 * Drives a legacy ParticleEmitter by hand. At start it pre-warms by emitting and simulating in
 * fixed 0.02-second steps, and each FixedUpdate then emits at the emitter's minimum rate, carrying
 * fractions over between steps. On the lowest quality level the emitter and renderer are switched
 * off, so neither pre-warm nor later emission runs. PixelTexture particles get a random size and
 * rotation, with a velocity direction at an angle between 0 and pi.
 */
using UnityEngine;

public class ParticleEmitterPreWarm : MonoBehaviour {

    public ParticleEmitter particleEmitter;
    public ParticleRenderer particleRenderer;

    public ParticleType ParticleType;
	public float EmitterSize =0.5f;
	public float DurationPreWarm =0;
	
	// Use this for initialization
	void Start () {

        if (QualitySettings.GetQualityLevel() == 0)
        {
            particleEmitter.enabled = false;
            particleRenderer.enabled = false;
            return;
        }

        float lDurationPreWarm = DurationPreWarm;
        const float lTimeBySimulate = 0.02f;

        if (lDurationPreWarm <= 0)
        {
            // A zero or negative DurationPreWarm means pre-warming for maxEnergy seconds.
            lDurationPreWarm = particleEmitter.maxEnergy;
        }

        float lGetEmissionCountCalculed = 0;
        float lTime = 0;
        while(lTime < lDurationPreWarm)
        {
            // Fractional emissions accumulate between steps: only the whole part is emitted and
            // the remainder below one is kept. For example, a rate of 30 gives 0.6 per step, so
            // one particle goes out about every second step.
            lGetEmissionCountCalculed += Dice.Range(particleEmitter.minEmission, particleEmitter.maxEmission) * lTimeBySimulate;
            Emit((int)(lGetEmissionCountCalculed));
            lGetEmissionCountCalculed %= 1;
            particleEmitter.Simulate(lTimeBySimulate);
            lTime += lTimeBySimulate;
            
        }

        
	}

    /// <summary>
    /// The emitter and renderer are enabled only at quality level exactly 1, and any other level
    /// turns both off.
    /// </summary>
    void QualityChange()
    {
        particleEmitter.enabled = QualitySettings.GetQualityLevel() == 1;
        particleRenderer.enabled = particleEmitter.enabled;
    }

    float _lastTimeEmit;

    void FixedUpdate()
    {
        if (!particleEmitter.enabled)
        {
            return;
        }

        _lastTimeEmit += Time.fixedDeltaTime;


        // Only minEmission sets the rate here. With minEmission 10 and 0.12 s accumulated the
        // count is 1.2, so one particle is emitted and 0.2 / 10 = 0.02 s carries over.
        float lGetEmissionCountCalculated = ((_lastTimeEmit) * particleEmitter.minEmission);


        if (lGetEmissionCountCalculated >= 1)
        {
            // keep the time of the fractional part, discard the integral as we have used it.
            _lastTimeEmit = (lGetEmissionCountCalculated - Mathf.Floor(lGetEmissionCountCalculated)) / particleEmitter.minEmission;
            Emit((int)(lGetEmissionCountCalculated));
        }
     
        
    }

    void Emit(int count)
    {
        
        // EmitterSize is multiplied by the current star's size and passed to every PixelTexture
        // particle. Other particle types use the emitter's own Emit settings.
        float lEmitterSize = GameplayManager.Instance.Player.CurrentStar.StarSize * EmitterSize;
        for(int i =0; i < count; i++)
        {
            if (ParticleType == ParticleType.PixelTexture)
            {
                float lSize = Dice.Range(particleEmitter.minSize, particleEmitter.maxSize);
                float lAngleInC = Dice.Range(0f, Mathf.PI);

                float lAngle = Dice.Range(0f, 360f);

                Vector3 lVelocity = Vector3.zero;
                // The angle lies between 0 and pi, so the velocity never points below the x axis,
                // and worldVelocity.x gives its length.
                Vector3 lVelocityEmit = new Vector3(Mathf.Cos(lAngleInC) * particleEmitter.worldVelocity.x, Mathf.Sin(lAngleInC) * particleEmitter.worldVelocity.x, 0);
                particleEmitter.Emit(lVelocity, lVelocityEmit, lSize, lEmitterSize, Color.white, lAngle, particleEmitter.angularVelocity);
            }
            else
            {
                particleEmitter.Emit();
            }
        }

        
    }
}
