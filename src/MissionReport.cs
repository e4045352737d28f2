/// <summary>
/// The report card of the last mission: BaseMission.CreateMissionReport fills it and
/// LandingScreen shows it.
/// </summary>
public struct MissionReport
{
    public string name;
    public string kills;
    public string mission;
    public string report;
    public string lesson;
    public int stars;
    public MissionEndSummary.Signature signature;
}
