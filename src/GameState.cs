using System.Collections.Generic;

/// <summary>
/// The campaign state that GameStateManager keeps live and copies into the save slots.
/// </summary>
public struct GameState
{
    /// <summary>
    /// Zero-based index into GameStateManager's mission table.
    /// </summary>
    public int missionNumber;
    public GameDifficulty difficulty;
    public int playerKills;
    public bool storyViewed;
    public List<string> flags;
    /// <summary>
    /// Display text, "yyyy/M/d H:mm".
    /// </summary>
    public string lastSavedDate;
    /// <summary>
    /// Not saved; every loaded state starts at zero.
    /// </summary>
    public int numRestartsInCurrentMission;
}
