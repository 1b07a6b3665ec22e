/// <summary>
/// Purchasable products with implicit values 0 to 13; Diamonds20000 is 13.
/// </summary>
public enum IAPProductEnum
{
	DiamondDoubler,
	Diamonds1000,
	Diamonds10000,
	Diamonds10000More,
	Diamonds1500,
	Diamonds3000,
	Diamonds4000,
	Diamonds5000,
	ImRich,
	RemoveAds,
	Revenant,
	SpecialMusic,
	UnlockAll,
    Diamonds20000
}
