/// <summary>
/// PixelTexture particles are emitted one by one with their own size, speed and angle.
/// </summary>
public enum ParticleType
{
	Default,
	PixelTexture
}
