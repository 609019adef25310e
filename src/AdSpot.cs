/// <summary>
/// Holds an ad spot's kind, app start or in-game, and its delay unit.
/// </summary>
public class AdSpot {
    private enum SpotType {AppStart, Ingame};
    private enum DelayType {Seconds, Clicks};

    private SpotType spotType;
    private DelayType delayType;
}
