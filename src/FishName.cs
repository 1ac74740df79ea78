/// <summary>
/// The kind of an enemy fish. Only AttackedFish kills are counted, in the levels that count them.
/// </summary>
public enum FishName {
	OtherFish,
	AttackedFish
}
