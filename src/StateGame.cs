/// <summary>
/// Home before a run starts, RunningGame while archers may shoot, EndGame once the run is won or lost.
/// </summary>
public enum StateGame
{
    Home,
    RunningGame,
    EndGame
}
