/// <summary>
/// Three-value enum that keys the interstitial calls on IAdsProvider.
/// </summary>
public enum POPs
{
	B,
	G,
	L
}
