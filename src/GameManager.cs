/// <summary>
/// Kept for the whole run, across scene loads: the chosen hand, the mute flag and the current
/// tool's progress.
/// </summary>
public class GameManager
{
    public static readonly GameManager Instance = new GameManager();

    // 0 is the left hand and 1 the right.
    public int Hands;
    public bool isMute;
    // End colliders counted so far by the polish or the tattoo tool.
    public int nailCounter;
}
