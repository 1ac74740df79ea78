/// <summary>
/// Where the shark swims: at the water surface, with gravity and buoyancy, or under water without them.
/// </summary>
public enum FishState {
	WaterSurface,
	UnderWater
}
