/*
 * Runs one mission as a Unity component. On Awake it checks that it sits on a root object named
 * Mission and activates the first waypoint; on Start it sets up sound, environment and music,
 * caches the GUI, player and carrier from MainGame, and counts the attempt. Other game objects
 * then report events into its virtual On... handlers, which subclasses override for mission logic.
 * Failure sets gameOver and shows the failure screen after a delay. Once missionComplete is set,
 * entering the landing point schedules CommenceLanding, which writes the mission report and moves
 * to the landing screen.
 */
using System.Collections.Generic;
using UnityEngine;
using PS.Utils;

public class BaseMission : MonoBehaviour {

    /// <summary>
    /// Set only by OnMissionFailed and not cleared anywhere here; while true it hides
    /// MissionComplete and blocks CommenceLanding.
    /// </summary>
    protected bool gameOver;
    public bool GameOver {
        get {
            return gameOver;
        }
    }

    /// <summary>
    /// Resource path of the launch effect; subclasses override it to use a different sequence.
    /// </summary>
    public virtual string PathToLaunchSequence {
        get {
            return "FX/LaunchSequence/LaunchSequenceLight1";
        }
    }

    /// <summary>
    /// Public, so Unity serializes it and the list can be filled in the editor; Awake activates
    /// element 0 and NextWaypoint walks the list in order.
    /// </summary>
    public List<Waypoint> waypoints = new List<Waypoint>();

    /// <summary>
    /// These three are assigned only in Start, so OnWaypointReached, OnHyperjump, CommenceLanding
    /// and ActiveObjectAtPlayerPos must not run before Start has.
    /// </summary>
    protected InGameGUI inGameGUI;
    protected BaseFighter player;
    protected FriendlyCarrier carrier;
    
    /// <summary>
    /// Raised through IncreasePlayerKillCount and written as text into the mission report.
    /// </summary>
    protected int numKills;
    public void IncreasePlayerKillCount() {
        numKills++;
    }
    
    // Waypoints
    private int currentWaypointIndex;
    private Waypoint currentWaypoint;
    /// <summary>
    /// The setter does not touch currentWaypointIndex, so NextWaypoint still advances from the
    /// index last passed to SetActiveWaypoint.
    /// </summary>
    public Waypoint CurrentWaypoint {
        get {
            return currentWaypoint;
        }
        set {
            currentWaypoint = value;
        }
    }

    /// <summary>
    /// Holds the reason between OnMissionFailed and the delayed ShowMissionFailedScreen call; null
    /// when no reason was given.
    /// </summary>
    private string missionFailedReason;
    protected bool missionComplete;
    /// <summary>
    /// Set once landing has been scheduled, so later entries into the landing point do not schedule
    /// it again.
    /// </summary>
    protected bool waitingForLanding;
    
    /// <summary>
    /// Gets a value indicating whether this <see cref="BaseMission"/> mission complete.
    /// </summary>
    /// <value><c>true</c> if mission complete; otherwise, <c>false</c>.</value>
    public virtual bool MissionComplete {
        get {
            // A failed mission never reports completion, even if missionComplete was already set.
            if(gameOver) {
                return false;
            }
            return missionComplete;
        }
    }

    public bool WaitingForLanding {
        get {
            return waitingForLanding;
        }
    }
    
    protected virtual void Awake() {
        
        DialogueCharacter.InitializeCharacters();

        // Clears timed calls still pending through GlobalTime, such as a failure screen or landing
        // from an earlier run, before this mission schedules its own.
        GlobalTime.CancelAllInvocations();

        // The check only logs an error; the mission still goes on to initialize when it fails.
        if( gameObject.name != "Mission"
                || this.gameObject.transform.parent != null ) {

            Logger.LogError("Mission must be attached to a root GameObject named \"Mission\"!");
        }
        
        // Activate first waypoint
        if(waypoints.Count > 0) {
            // Passing true hides every other waypoint, so only the first is visible at start.
            SetActiveWaypoint(0, true);
        }

    }
    
    protected virtual void Start() {
        
        Logger.Log("Starting mission");

        // Ambient sound
        InitializeAmbientSound();
        InitializeEnvironment();
        
        inGameGUI = MainGame.Instance.inGameGUI;
        player = MainGame.Instance.Player;
        carrier = MainGame.Instance.Carrier;
        
		InitializeStartMusic();

        SetDifficultyFlag();
        
        // The analytics event fires only on the first attempt. The counter is 0 before the first
        // Start, so zero-based mission 2 logs "3". After a restart the counter is 1 and nothing is
        // logged.
        if(GameStateManager.Instance.CurrentState.numRestartsInCurrentMission == 0) {
            FlurryAgent.Instance.logEvent("Mission-Start", "Mission", 
                                          (GameStateManager.Instance.CurrentState.missionNumber + 1).ToString());
        }
    
        // The counter is changed on a local copy and assigned back, so the update goes through the
        // CurrentState setter.
        GameState tmp = GameStateManager.Instance.CurrentState;
        tmp.numRestartsInCurrentMission++;
        GameStateManager.Instance.CurrentState = tmp;
    }

    protected virtual void SetDifficultyFlag() {
        if(GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal) {
            GameStateManager.Instance.CurrentStateSetFlag("normalDifficultyUsed");
        }
    }

	protected virtual void InitializeStartMusic() {
		MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.Beat);
	}

	protected virtual void InitializeEnvironment() {
        MainGame.Instance.Environment = Environment.System1;
	}

    protected virtual void InitializeAmbientSound() {
        SoundManager.Instance.audio.clip = Resources.Load("SFX/SpaceAmbient1") as AudioClip;
        SoundManager.Instance.audio.Play();
    }

    /// <summary>
    /// Sets the active waypoint. If <paramref name="deactivateOthers"/> is <c>true</c> then all other
    /// waypoints but the active one will be deactivated.
    /// </summary>
    /// <param name='index'>
    /// Waypoint index
    /// </param>
    /// <param name='deactivateOthers'>
    /// Deactivate others.
    /// </param>
    protected void SetActiveWaypoint(int index, bool deactivateOthers) {
    
        // The index is stored even when it matches no element. For example, index 5 in a list of 3
        // activates nothing and leaves CurrentWaypoint unchanged.
        currentWaypointIndex = index;

        for(int i = 0; i < waypoints.Count; i++) {
            
            if(i != currentWaypointIndex) {
                // With deactivateOthers false, waypoints that are already active stay active
                // beside the new one.
                if(deactivateOthers) {
                    waypoints[i].gameObject.SetActive(false);
                }
            }
            else {
                waypoints[i].gameObject.SetActive(true);
                CurrentWaypoint = waypoints[i];
            }            
        }
    }
    
    /// <summary>
    /// Advances and wraps: with 3 waypoints, index 2 becomes 3, which is reset to 0. It passes
    /// false, so earlier waypoints are not hidden. With an empty list the index stays 0 and nothing
    /// changes.
    /// </summary>
    protected void NextWaypoint() {
        currentWaypointIndex++;
        if(currentWaypointIndex >= waypoints.Count) {
            currentWaypointIndex = 0;
        }
        SetActiveWaypoint(currentWaypointIndex, false);
        Logger.Log("Set active waypoint: " + currentWaypointIndex);
    }

    /// <summary>
    /// Event for when a waypoint has been reached.
    /// </summary>
    /// <param name='waypoint'>
    /// Waypoint which has been reached.
    /// </param>
    public virtual void OnWaypointReached(Waypoint waypoint) {
        inGameGUI.ShowSingleLineMessage("Waypoint reached!", Color.green, false);
        NextWaypoint();
    }

    public virtual void OnGroupDestroyed(string groupID) {
        Logger.Log("Group destroyed: " + groupID);
    }

    /// <summary>
    /// Reports a group only for a BaseShip that carries a WingGroupMember, and only when no member
    /// of its group is still non-null and active; ships outside a group are ignored. An empty
    /// member list counts as destroyed.
    /// </summary>
    protected virtual void CheckIfGroupDestroyed(Combatant comb) {
        if(comb is BaseShip && comb.GetComponent<WingGroupMember>() != null) {
            Logger.Log("Check if group destroyed");
            
            string groupID = comb.GetComponent<WingGroupMember>().groupID;
            List<BaseShip> members = WingGroupManager.Instance.GetMembers(groupID);
            
            foreach(BaseShip member in members) {
                // A single live member is enough to end the check without reporting.
                if(member != null && member.gameObject != null && member.gameObject.active) {
                    return;
                }
            }
            
            OnGroupDestroyed(groupID);            
        }
    }

    public virtual void OnCombatantDestroyed(Combatant comb) {
        Logger.Log("Combatant destroyed: " + comb.name);
        
        CheckIfGroupDestroyed(comb);
    }
    
    /// <summary>
    /// Leaving range is treated like destruction: either can finish off a group.
    /// </summary>
    public virtual void OnShipGotOutOfRange(Combatant comb) {
        Logger.Log("Combatant out of range: " + comb.name);
        
        CheckIfGroupDestroyed(comb);
    }
    
    /// <summary>
    /// Called when certain actions occure, such as certain story events.
    /// </summary>
    public virtual void OnEventTriggered(IEventTrigger trigger) {
    }

    /// <summary>
    /// Called when the player performs a hyperjump.
    /// </summary>
    public virtual void OnHyperjump() {
        Logger.Log("Mission: Hyperjump");

        // Sets the target speed, not the current speed.
        player.SpeedTarget = player.SpeedMax;
    }

    public virtual void EnableJump() {
        MainGame.Instance.inGameGUI.bnHyperjump.gameObject.SetActive(true);
    }

    /// <summary>
    /// Called when the mission has failed.
    /// </summary>
    public virtual void OnMissionFailed(string reason = null) {
        if(gameOver) {
            // Don't handle this twice
            return;
        }

        gameOver = true;

        MainGame.Instance.MainCameraBehaviour.EnterGameOverState();

        Logger.Log("Mission Failed!");        
        
        MainGame.Instance.InGameGUI.DeactivateUI(true);

        missionFailedReason = reason;
        // ShowMissionFailedScreen is called by name two seconds later, so renaming that method
        // breaks the call. Awake's CancelAllInvocations clears it if still pending.
        GlobalTime.Invoke(this.gameObject, "ShowMissionFailedScreen", 2, false);
    }

    private void ShowMissionFailedScreen() {
        MainGame.Instance.ShowMissionFailedScreen(missionFailedReason);
    }
    
    /// <summary>
    /// Called when the player has launched.
    /// </summary>
    public virtual void OnPlayerLaunched() {
        Logger.Log("Player launched");        
    }
    
    /// <summary>
    /// Landing is scheduled only for a completed mission that has not failed; otherwise the warning
    /// is shown on every entry.
    /// </summary>
    public virtual void OnPlayerEntersLandingPoint() {
        // Only commence landing if the mission was completed
        if(MissionComplete) {
            if(!waitingForLanding) {

                MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA,
							"You are cleared to land!\nWelcome home!", Color.green, false, false, null, false);

                // CommenceLanding is invoked by name five seconds later.
                GlobalTime.Invoke(base.gameObject, "CommenceLanding", 5, false);
                waitingForLanding = true;
            }
        } else {
            MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "Mission incomplete!\nDo [ffffff]not[-] land!", Color.red, false, true, null, false);
        }
    }
    
    /// <summary>
    /// Commences the landing sequence.
    /// </summary>
    public virtual void CommenceLanding() {        
        // A failure between clearance and the five-second landing timer blocks the landing, and
        // its pending failure screen still shows.
        if(!gameOver) {
            // Drops any other timed calls still queued on this object before leaving the mission.
            GlobalTime.CancelInvoke(base.gameObject);
            Logger.Log("Commence landing");

            CreateMissionReport();
            
            MainGame.Instance.GoToLandingScreen();
            
            // Reports the achievement when landing with less than a third of max armor. For
            // example, 30 of 100 gives 0.3, which is below 0.333333 and reports.
            if ( player.Armor / player.MaxArmor < 0.333333f ) {
                AchievementsWrapper.ReportProgress( "YOUR_ACHIEVEMENT_ID", 100 );
            }
        }
        else {
            Logger.Log("Can't land, because player has failed.");            
        }
    }

    /// <summary>
    /// Called when player exits y = 0 zone (play area).
    /// </summary>
    public virtual void OnPlayerExitsLandingPoint() {
        
    }
    
    public virtual void CreateMissionReport() {
        
        // missionNumber is zero-based (Start logs it plus one), so missions 0 to 4 get the first
        // title and later ones the second.
        if(GameStateManager.Instance.CurrentState.missionNumber < 5) {
            GameStateManager.Instance.currentMissionReport.name = "Proton Intern Ace Ferrara";
        }
        else {
            GameStateManager.Instance.currentMissionReport.name = "Expendable Ace Ferrara";
        }
            
        GameStateManager.Instance.currentMissionReport.kills = "" + numKills;
        GameStateManager.Instance.currentMissionReport.mission = "TODO";
        GameStateManager.Instance.currentMissionReport.report = "TODO";
        GameStateManager.Instance.currentMissionReport.lesson = "TODO";
        GameStateManager.Instance.currentMissionReport.stars = 0;
        GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Peterbot;
    
    }

    /// <summary>
    /// Moves the object to the player's position passed through MathUtils.FlattenAlongY, then
    /// activates it and all its children; it needs the player cached in Start.
    /// </summary>
    protected void ActiveObjectAtPlayerPos(GameObject obj) {

        obj.transform.position = MathUtils.FlattenAlongY(player.CachedTransform.position);
        obj.SetActiveRecursively(true);
    }

}
