/// <summary>
/// Six identifiers naming pooled object kinds, numbered 0 to 5 in declaration order.
/// </summary>
public enum SBDXPoolIdentifiers
{
	Diamond,
	ScoreFloater,
	Line100,
	Line200,
	Line300,
	DiamondCollectSprite
}
