/// <summary>
/// Values of InGameGUI.Mode.
/// </summary>
public class GameMode
{
    public const int Normal = 0;
}
