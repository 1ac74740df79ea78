/// <summary>
/// Level state that outlives scene loads: the AttackedFish kills in the levels that count them.
/// </summary>
public class LevHandling {
	public static int CounterOfHuman_TopWater;
}
