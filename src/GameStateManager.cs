/*
 * Keeps the live GameState being played, a table of mission data and five save slots, and persists
 * those slots. Slots 0 to 3 are written to PlayerPrefs under keys prefixed "slotN". Slot 4 is sent
 * to Google Play Games cloud save as a '|'-separated UTF-8 string. That cloud slot is read back
 * asynchronously through the OnStateLoadedListener callbacks, which fill the slot and raise
 * onCloudStateLoaded. Saving copies the current state into a slot and then rewrites every slot;
 * loading only replaces the current state in memory. Awake must run, either through Instance or
 * from a scene object, before the mission table or the slot list can be used.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using U3DXT.iOS.Data;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

/// <summary>
/// Implementing OnStateLoadedListener lets this component pass itself to
/// PlayGamesPlatform.LoadState and UpdateState and receive the load, save and conflict callbacks
/// below.
/// </summary>
public class GameStateManager : MonoBehaviour, OnStateLoadedListener {
    public delegate void CloudStateLoadedHandler();
	/// <summary>
	/// Raised from OnStateLoaded after a cloud load answers, so listeners can read GetState(4) once
	/// the asynchronous load has filled it.
	/// </summary>
	public event CloudStateLoadedHandler onCloudStateLoaded;

    /// <summary>
    /// One entry of the mission table: the story, briefing and after-mission story are given as
    /// Types, with the scene name, the skybox material path, the summary text and image path, and
    /// an optional tip text and image.
    /// </summary>
    public class MissionData {
        public Type story;
        public Type briefing;
        public string missionSceneID;
        public Type storyAfterMission;
        public string storySkyboxMaterialPath;
        public string tipText;
		public Texture2D tipImage;
        public string missionSummaryText;
        public string missionSummaryImage;

        /// <summary>
        /// The last three parameters are optional, so the plainer entries in Awake pass only the
        /// first six arguments and leave storyAfterMission, tipText and tipImage null.
        /// </summary>
        public MissionData(Type story, Type briefing, string missionSceneID, string storySkyboxMaterialPath, string missionSummaryText, string missionSummaryImage, Type storyAfterMission = null, string tipText = null, Texture2D tipImage = null) {
            this.story = story;
            this.briefing = briefing;
            this.missionSceneID = missionSceneID;
            this.storyAfterMission = storyAfterMission;
            this.storySkyboxMaterialPath = storySkyboxMaterialPath;
            this.tipText = tipText;
			this.tipImage = tipImage;
            this.missionSummaryImage = missionSummaryImage;
            this.missionSummaryText = missionSummaryText;
        }
    }

    /// <summary>
    /// Set by the Instance getter; Awake checks it to destroy a second copy of the component.
    /// </summary>
    static GameStateManager instance = null;
    /// <summary>
    /// GameState is a struct, so assigning it copies its fields, but the flags List inside is a
    /// reference that the copy shares unless it is copied explicitly.
    /// </summary>
    private GameState currentState;
    /// <summary>
    /// Indexed directly by GameState.missionNumber, so mission number 0 is the first entry (the
    /// "11" mission) and the 23 entries cover numbers 0 to 22.
    /// </summary>
    private List<MissionData> missions;
    public MissionReport currentMissionReport;

    /// <summary>
    /// Index numSlots - 1 = 4 is the cloud slot; the slot loops run over 0..3 and handle index 4
    /// separately, and OnStateLoaded writes saveSlots[4] directly.
    /// </summary>
    const int numSlots = 5; //4 local + 1 cloud;

    /// <summary>
    /// -1 means the value has not been read yet; the property replaces it with the stored
    /// preference on first access.
    /// </summary>
    float joypadSensitivity = -1;

    /// <summary>
    /// The first access creates a new GameObject and adds this component. AddComponent runs Awake,
    /// which builds the mission table and the slots, before instance is assigned here.
    /// </summary>
    public static GameStateManager Instance {
        get {
            if(instance == null) {
                GameObject go = new GameObject("GameStateManager");
                instance = go.AddComponent<GameStateManager>();
                return instance;
            }

            return instance;
        }
    }

    /// <summary>
    /// A null flags list counts as having no flags, so this returns false without creating the
    /// list.
    /// </summary>
    public bool CurrentStateHasFlag(string id) {
        if(currentState.flags == null) {
            return false;
        }

        return currentState.flags.Contains(id);
    }

    /// <summary>
    /// Creates the list on first use and adds the id only when absent, so each flag is stored at
    /// most once.
    /// </summary>
    public void CurrentStateSetFlag(string id) {
        if(currentState.flags == null) {
            currentState.flags = new List<string>();
        }

        int index = currentState.flags.IndexOf(id);
        if(index == -1) {
            currentState.flags.Add(id);
        }
    }

    /// <summary>
    /// Removes only the first match; SetFlag never adds duplicates, so that clears the flag. A null
    /// list is replaced by an empty one first.
    /// </summary>
    public void CurrentStateUnsetFlag(string id) {
        if(currentState.flags == null) {
            currentState.flags = new List<string>();
        }

        int index = currentState.flags.IndexOf(id);
        if(index != -1) {
            currentState.flags.RemoveAt(index);
        }
    }

    /// <summary>
    /// The setter stores the value as given, without the flags copy that LoadState makes, so the
    /// caller and the current state share one flags list.
    /// </summary>
    public GameState CurrentState {
        get {
            return currentState;
        }

        set {
            currentState = value;
        }
    }

    /// <summary>
    /// Returns null for a number at or past the table size, for example 23 with 23 entries.
    /// </summary>
    public MissionData GetMissionData(int mission) {
        if(mission >= missions.Count) {
            return null;
        }

        return missions[mission];
    }

    /// <summary>
    /// Builds a fresh state at the given mission that keeps only the current difficulty, with zero
    /// kills, no flags and the story not yet viewed. LoadState puts it in memory without saving it.
    /// </summary>
    public void DebugSetupState(int missionNumber) {
        GameState newState = new GameState();
        newState.missionNumber = missionNumber;
        newState.difficulty = currentState.difficulty;
        newState.playerKills = 0;
        newState.storyViewed = false;
        newState.flags = new List<string>();
        LoadState(newState);
    }

    // Store this data in the player preferences!
    public float JoypadSensitivity {
        // The stored value is read once and cached; if nothing is stored, 0.5 is returned and
        // cached without being written back.
        get {
            if(joypadSensitivity == -1) {
                joypadSensitivity = PlayerPrefs.GetFloat("JoypadSensitivity", 0.5f);
            }
            return joypadSensitivity;
        }
        // Each assignment updates the cache and writes the preference at once.
        set {
            joypadSensitivity = value;
            PlayerPrefs.SetFloat("JoypadSensitivity", joypadSensitivity);
        }
    }

    #region Default crap.
    /// <summary>
    /// Only a second instance, created while instance is already set, is destroyed; the return
    /// keeps the copy from rebuilding the mission table or the slots.
    /// </summary>
    void Awake() {
        if(instance != null) {
            PS.Utils.Logger.LogWarning("GameStateManager already exists. Destroying copy.");
            GameObject.Destroy(gameObject);
            return;
        }

        // Keeps the manager and its state alive across scene loads.
        DontDestroyOnLoad(gameObject);
        // The entries are added in play order, so the list position of each entry is the
        // missionNumber that GetMissionData and SetupStateForNextMission use.
        List<MissionData> data = new List<MissionData>();

        //11
        data.Add(new MissionData(typeof(StoryMission11), typeof(Mission11Briefing), "Mission11Tutorial", "Environments/Skyboxes/Sky1/Skybox1",
                "\nRendezvous with the freighter \"Civet\" at Waypoint Gamma. \nEscort the freighter back to Discordia.",
                "Story/MissionSummaries/SummaryImageM11", null,
                "Tip: There's a new story before each mission. \nHit [ffffff]\"View Story\"[-] first, then fly [ffffff]Mission 1[-]! \n[ffffff]\"Data Access\"[-] is for saving and loading your game."));

        //12
        data.Add(new MissionData(typeof(StoryMission12), typeof(Mission12Briefing), "Mission12", "Environments/Skyboxes/Sky1/Skybox1",
                "Fly out to scientific satellite XS-1 and pick up its data cassette. \nFlying close to the satellite will automatically start the transfer. \nWatch out for asteroids between Discordia and the satellite!",
                "Story/MissionSummaries/SummaryImageM12", null,
                "Tip: Your [ffffff]Turbo[-] button gives you a short burst \nof speed. Use it to [ffffff]maneuver[-] in dog-fights! By \ncontrast, the [ffffff]Fast Forward[-] button makes \neverything go faster, [ffffff]including your enemies[-]!",
                Resources.Load("MainGUI/MenuHub/HubTipTurbo") as Texture2D));

        //13
        data.Add(new MissionData(typeof(StoryMission13), typeof(Mission13Briefing), "Mission13Shuttle", "Environments/Skyboxes/Sky1/Skybox1",
                "Escort a shuttle to the dinosaurs' jump point. The shuttle will trace the enemy battle group's coordinates. \nPrepare to hyperjump after them and scout the area, if Sneaky Jacques requests it.",
                "Story/MissionSummaries/SummaryImageM13", null,
		        "Tip: If you [ffffff]keep your finger[-] on the [ffffff]Turbo button[-], your\nship will automatically turbo again and again."));

        //14
        data.Add(new MissionData(typeof(StoryMission14), typeof(Mission14Briefing), "Mission14", "Environments/Skyboxes/Sky1/Skybox1",
	            "We are under attack. Destroy all enemy fighters, starting with any Triferocious torpedo ships!\n\nUse your turbo to intercept the enemy torpedo ships before they reach Discordia. Discordia's damage will be displayed in a status bar at the top of your screen.",
                "Story/MissionSummaries/SummaryImageM14", null,
                "Remember: To adjust your [ffffff]speed[-], slowly [ffffff]swipe[-] up \nor down the screen. A [ffffff]display[-] will [ffffff]pop up[-] next to \nyour finger and show you how fast you're going!",
                Resources.Load("MainGUI/MenuHub/HubTipSpeed") as Texture2D));

        //21
        data.Add(new MissionData(typeof(StoryMission21), typeof(Mission21Briefing), "Mission21", "Environments/Skyboxes/Sky2/Sky2",
                "Three point patrol, scouting our vicinity. There are Tackycephalos class medium fighters at the third waypoint. Scan them before you destroy them!",
                "Story/MissionSummaries/SummaryImageM21", null,
                "Tip: Your [ffffff]shield screen[-] shows the damage to each \nsection of your ship's [ffffff]shields[-] and to your [ffffff]armor[-]. \nShields slowly regenerate, but damage to your \narmor is permanent until the mission ends.",
                Resources.Load("MainGUI/MenuHub/HubTipShields") as Texture2D));

        //22
        data.Add(new MissionData(typeof(StoryMission22), typeof(Mission22Briefing), "Mission22Satellite", "Environments/Skyboxes/Sky2/Sky2",
        		"You will take out an enemy comm relay. After an in-system hyperjump, proceed to the relay. Your route will take you through an enemy mine field. \nJump back home after destroying the installation!",
                "Story/MissionSummaries/SummaryImageM22", null,
                "Tip: Have you familiarized yourself with [ffffff]barrel rolls[-] yet? \nBarrel rolling is great for [ffffff]evading enemy fire[-], as well \nas for avoiding [ffffff]asteroids[-] and other space debris."));

        //23
        data.Add(new MissionData(typeof(StoryMission23), typeof(Mission23Briefing), "Mission23Freighters", "Environments/Skyboxes/Sky2/Sky2",
        		"Strike a pair of enemy freighters at Waypoint Omicron. \nFly there via Waypoint Alpha, taking out any enemy forces you may find there!",
                "Story/MissionSummaries/SummaryImageM23"));

        //24
        data.Add(new MissionData(typeof(StoryMission24), typeof(Mission24Briefing), "Mission24CapShip", "Environments/Skyboxes/Sky2/Sky2",
                "Sneaky Jacques will take out a Thagomizer cruiser, flying a bomber. Escort him in your Leghorn and defend him against any hostile fighters!\n\nFly close to the cruiser to scan it, before you take it out!",
                "Story/MissionSummaries/SummaryImageM24", null,
                "Tip: Don't lose your head when a [ffffff]mine[-] is flying towards you. \n[ffffff]Evasive maneuvers[-] can often [ffffff]trigger[-] other nearby mines. \nBesides, mines don't always hit their target."));

        //31
        data.Add(new MissionData(typeof(StoryMission31), typeof(Mission31Briefing), "Mission31", "Environments/Skyboxes/RedGiant/SkyRedGiant",
        		"Scout two waypoints around Discordia, destroying any enemy forces you may find. You will fly with Double-Doctor Proton's niece, Neena. Keep her safe at all cost!",
                "Story/MissionSummaries/SummaryImageM31", null,
                "Tip: You can often destroy lightly damaged [ffffff]Terrordactyls[-] by [ffffff]ramming[-] them. \nJust make sure your [ffffff]shields[-] can take the hit!"));

        //32
        data.Add(new MissionData(typeof(StoryMission32), typeof(Mission32Briefing), "Mission32LP", "Environments/Skyboxes/RedGiant/SkyRedGiant",
        		"We're sending out patrols, looking for an enemy listening post. If you find it, destroy it.\n\nKeep an eye out for enemy top pilot Baron Odious. He flies a modified Raptor and is extremely dangerous!",
                "Story/MissionSummaries/SummaryImageM32"));

        //33
        data.Add(new MissionData(typeof(StoryMission33), typeof(Mission33Briefing), "Mission33", "Environments/Skyboxes/RedGiant/SkyRedGiant",
        		"Guide a shuttle through an enemy mine field. Use your weapons to clear any mines in front of the shuttle.\n\nFly slowly and stay ahead of the shuttle. It will make a turn midway through the mine field. Make sure you're aware of where it's going at all times!",
                "Story/MissionSummaries/SummaryImageM33"));

        //34
        data.Add(new MissionData(typeof(StoryMission34), typeof(Mission34Briefing), "Mission34", "Environments/Skyboxes/RedGiant/SkyRedGiant",
        		"Transmit orders to various Terran craft! These ships will jump out as soon as they receive their orders. Defend them until they do!\n\nFly close to any Terran ship to transmit its orders.",
                "Story/MissionSummaries/SummaryImageM34"));

        //41
        data.Add(new MissionData(typeof(StoryMission41), typeof(Mission41Briefing), "Mission41", "Environments/Skyboxes/StormFar/StormFar",
        		"You will fly a Tucan class bomber. \nMake two hyperjumps to reach Waypoint Alpha, where you will rendezvous with your military escort, then take out an enemy cruiser at Waypoint Gamma!",
                "Story/MissionSummaries/SummaryImageM41"));

        //42
        data.Add(new MissionData(typeof(StoryMission42), typeof(Mission42Briefing), "Mission42", "Environments/Skyboxes/StormInner/StormInner",
        		"Rendezvous with three military pilots flying experimental Junebug class fighters at Waypoint Alpha! Take them to Waypoint Beta, where you strike a convoy of enemy freighters!\n\nThe Junebugs will jump home with you after the mission.",
                "Story/MissionSummaries/SummaryImageM42"));

        //43
        data.Add(new MissionData(typeof(StoryMission43), typeof(Mission43Briefing), "Mission43", "Environments/Skyboxes/StormInner/StormInner",
        		"We are under attack by an enemy cruiser. Shoot down every torpedo it launches at us!\n\nDon't fly into any of the enemy torpedoes. A single collision will kill you.",
                "Story/MissionSummaries/SummaryImageM43"));

        //44
        data.Add(new MissionData(typeof(StoryMission44), typeof(Mission44Briefing), "Mission44", "Environments/Skyboxes/StormInner/StormInner",
        		"You will fly a Leghorn heavy fighter against heavily damaged enemy capital ships. Take out any ships you encounter, then jump back home!",
                "Story/MissionSummaries/SummaryImageM44"));

        //51
        data.Add(new MissionData(typeof(StoryMission51), typeof(Mission51Briefing), "Mission51", "Environments/Skyboxes/BinaryGiantCloseUp/SkyboxBinaryCloseUpStation",
        		"You will fly one of our Junebug prototypes out of the atmosphere of Halcyon 4a, then jump into far orbit. Fly by a comm satellite to deliver a message to Terran HQ.\n\nThe Junebug can turbo continuously! Just keep your finger on the turbo button.",
                "Story/MissionSummaries/SummaryImageM51"));

        //52
        data.Add(new MissionData(typeof(StoryMission52), typeof(Mission52Briefing), "Mission52", "Environments/Skyboxes/BinaryGiantCloseUp/SkyboxBinaryCloseUpStation",
        		"You will escort a supply freighter back to Discordia's hiding spot in the atmosphere. It is crucial the freighter reaches us safely!\n\nThere may be a Tyrannofortress operating close by. If you encounter it, shoot it down!",
                "Story/MissionSummaries/SummaryImageM52"));

        //53
        data.Add(new MissionData(typeof(StoryMission53), typeof(Mission53Briefing), "Mission53", "Environments/Skyboxes/BinaryGiantCloseUp/SkyboxBinaryCloseUpStation",
        		"We are under attack. The attack is headed by the Horrendous Sisters, flying upgraded Tackycephalos medium fighters.\n\nAs always, shoot down the Triferocious torpedo ships first!",
                "Story/MissionSummaries/SummaryImageM53"));

        //54
        data.Add(new MissionData(typeof(PS.Dialogue.StoryMission54), typeof(Mission54Briefing), "Mission54", "Environments/Skyboxes/BinaryGiantCloseUp/SkyboxBinaryCloseUpStation",
        		"Jump into far orbit and take out an enemy cruiser! You and Genghis will fly Tucan bombers, escorted by Peterbot and Specter in Junebugs.\n\nWe will be waiting outside the atmosphere. As soon as you return, we can jump to Sol.",
                "Story/MissionSummaries/SummaryImageM54"));

        //61
        data.Add(new MissionData(typeof(PS.Dialogue.StoryMission61), typeof(Mission61Briefing), "Mission61", "Environments/Skyboxes/SolNeptune/SolNeptune",
        		"Clear out enemies along Discordia's jump route through the Sol system. \nMove to Waypoint Alpha and destroy any hostiles waiting for us there. Then jump to Saturn and clear Waypoint Beta.",
                "Story/MissionSummaries/SummaryImageM61"));

        //62
        data.Add(new MissionData(typeof(StoryMission62), typeof(Mission62Briefing), "Mission62", "Environments/Skyboxes/SolMars/SolMars",
        		"Genghis, Specter, Sneaky Jacques and you will strike the dinosaur dreadnought. We don't know what we're up against, so stay vigilant!",
                "Story/MissionSummaries/SummaryImageM62"));

        //63
        data.Add(new MissionData(typeof(StoryMission63), typeof(Mission63Briefing), "Mission63", "Environments/Skyboxes/SolEarthOuter/SolEarthOuter",
        		"We need you back in the void immediately. \nCoordinate with intel and try to find a way to take out the dinosaur death ray! \nOur bombers are standing by and will launch as soon as the cannon has been destroyed.",
                "Story/MissionSummaries/SummaryImageM63"));

        // The table is complete here; GetMissionData can be used from this point on.
        missions = data;

		// DeserializeSlots and the callbacks assign saveSlots by index, so the list must hold
		// numSlots entries before any slot is read; null marks an empty slot.
		for(int i = 0; i < numSlots; i++) {
			saveSlots.Add(null);
		}

		// Reads local slots 0 to 3 at once; the cloud slot is only requested here and is filled
		// later in OnStateLoaded.
		DeserializeSlots();
	}

    //Serialization to cloud
    private void OnICloudChangedExternally(object sender, iCloudPrefsChangedEventArgs e) {
        // Rereads every slot when the iCloud key-value store reports an outside change, with the
        // same path Awake uses.
        DeserializeSlots();
    }
    //-----------------

    void SerializeSlots() {
        // Writes slots 0 to 3 to PlayerPrefs, deleting the keys of any slot that holds null.
        for(int i = 0; i < (numSlots - 1); i++) {
            SerializeSlot(i, saveSlots[i]);
        }

         // The cloud slot goes to Play Games instead; SerializeCloudSlot returns without sending
         // anything when this slot is null.
         SerializeCloudSlot(numSlots - 1, saveSlots[numSlots - 1]);
    }

    /// <summary>
    /// Public so callers can reload the slots from storage, for example before showing a load menu.
    /// </summary>
    public void DeserializeSlots() {
        for(int i = 0; i < (numSlots - 1); i++) {
            saveSlots[i] = DeserializeSlot(i);
        }

        // Its return value is not used: the result arrives later through OnStateLoaded, which
        // stores it in saveSlots[4].
        DeserializeCloudSlot(numSlots - 1);
    }

    //Local serialization
    GameState? DeserializeSlot(int slot) {

        // Every key for a slot is this prefix plus a field name, for example "slot2MissionNumber".
        string slotName = "slot" + slot;

        // The MissionNumber key marks a slot as saved; without it the slot counts as empty and the
        // other keys are not read.
        if(!PlayerPrefs.HasKey(slotName + "MissionNumber")) {
            return null;
        }

        PS.Utils.Logger.Log("Deserializing slot " + slot);
        GameState state;
        // The restart count is not stored, so every loaded state starts from zero restarts.
        state.numRestartsInCurrentMission = 0;
        state.missionNumber = PlayerPrefs.GetInt(slotName + "MissionNumber");
        // bool.Parse accepts the "True" or "False" text that bool.ToString wrote in SerializeSlot.
        state.storyViewed = bool.Parse(PlayerPrefs.GetString(slotName + "StoryViewed"));
        state.playerKills = PlayerPrefs.GetInt(slotName + "PlayerKills");
        state.difficulty = (GameDifficulty)PlayerPrefs.GetInt(slotName + "Difficulty");
        state.lastSavedDate = PlayerPrefs.GetString(slotName + "LastSavedDate");

        if(PlayerPrefs.HasKey(slotName + "Flags")) {
            // Reverses the ';' join in SerializeSlot, so "a;b" becomes ["a", "b"]; a stored empty
            // string splits into a list holding one empty string.
            state.flags = new List<string>(PlayerPrefs.GetString(slotName + "Flags").Split(';'));
        }
        else {
            state.flags = new List<string>();
        }

        return state;
    }

    void SerializeSlot(int slot, GameState? nullableState) {

        string slotName = "slot" + slot;

        // A null slot deletes all seven keys, including GameVersion, so DeserializeSlot later sees
        // the slot as empty.
        if(!nullableState.HasValue) {
            PlayerPrefs.DeleteKey(slotName + "MissionNumber");
            PlayerPrefs.DeleteKey(slotName + "StoryViewed");
            PlayerPrefs.DeleteKey(slotName + "PlayerKills");
            PlayerPrefs.DeleteKey(slotName + "Difficulty");
            PlayerPrefs.DeleteKey(slotName + "LastSavedDate");
            PlayerPrefs.DeleteKey(slotName + "GameVersion");
            PlayerPrefs.DeleteKey(slotName + "Flags");
            return;
        }

        GameState state = nullableState.Value;
        PlayerPrefs.SetInt(slotName + "MissionNumber", state.missionNumber);
        PlayerPrefs.SetString(slotName + "StoryViewed", state.storyViewed.ToString());
        PlayerPrefs.SetInt(slotName + "PlayerKills", state.playerKills);
        PlayerPrefs.SetInt(slotName + "Difficulty", (int)state.difficulty);
        PlayerPrefs.SetString(slotName + "LastSavedDate", state.lastSavedDate);
        // The version number is written with every save; DeserializeSlot does not read it back.
        PlayerPrefs.SetInt(slotName + "GameVersion", 3);

        StringBuilder sb = new StringBuilder();
        // Each flag is followed by ';' and the final separator is trimmed below, so ["a", "b"]
        // gives "a;b;" and then "a;b". With no flags the string stays empty and nothing is
        // trimmed.
        foreach(string s in state.flags) {
            sb.Append(s + ";");
        }

        string flags = sb.ToString();
        if(flags.Length >= 1) {
            flags = flags.Substring(0, flags.Length - 1);
        }

        PS.Utils.Logger.Log("Serializing. Flags: " + flags);
        PlayerPrefs.SetString(slotName + "Flags", flags);
    }
    //-----------------
    
    //iCloud JUNK
    void SerializeICloudSlot(int slot, GameState? nullableState) {
        // Writes the same keys and formats as SerializeSlot, but to iCloudPrefs, and only while
        // IsCloudAvailable reports true; otherwise nothing is written or deleted.
        if(!IsCloudAvailable()) {
            return;
        }

        string slotName = "slot" + slot;
        if(!nullableState.HasValue) {
            iCloudPrefs.DeleteKey(slotName + "MissionNumber");
            iCloudPrefs.DeleteKey(slotName + "StoryViewed");
            iCloudPrefs.DeleteKey(slotName + "PlayerKills");
            iCloudPrefs.DeleteKey(slotName + "Difficulty");
            iCloudPrefs.DeleteKey(slotName + "LastSavedDate");
            iCloudPrefs.DeleteKey(slotName + "GameVersion");
            iCloudPrefs.DeleteKey(slotName + "Flags");
            return;
        }

        GameState state = nullableState.Value;
        iCloudPrefs.SetInt(slotName + "MissionNumber", state.missionNumber);
        iCloudPrefs.SetString(slotName + "StoryViewed", state.storyViewed.ToString());
        iCloudPrefs.SetInt(slotName + "PlayerKills", state.playerKills);
        iCloudPrefs.SetInt(slotName + "Difficulty", (int)state.difficulty);
        iCloudPrefs.SetString(slotName + "LastSavedDate", state.lastSavedDate);
        iCloudPrefs.SetInt(slotName + "GameVersion", 3);

        StringBuilder sb = new StringBuilder();
        foreach(string s in state.flags) {
            sb.Append(s + ";");
        }

        string flags = sb.ToString();
        if(flags.Length >= 1) {
            flags = flags.Substring(0, flags.Length - 1);
        }

        PS.Utils.Logger.Log("Serializing icloud. Flags: " + flags);
        iCloudPrefs.SetString(slotName + "Flags", flags);
    }

    /// <summary>
    /// Mirrors DeserializeSlot against iCloudPrefs, and returns null when the cloud check fails or
    /// the slot's MissionNumber key is missing.
    /// </summary>
    GameState? DeserializeICloudSlot(int slot) {
        if(!IsCloudAvailable()) {
            return null;
        }

        string slotName = "slot" + slot;

        if(!iCloudPrefs.HasKey(slotName + "MissionNumber")) {
            return null;
        }

        PS.Utils.Logger.Log("Deserializing slot " + slot);
        GameState state;
        state.numRestartsInCurrentMission = 0;
        state.missionNumber = iCloudPrefs.GetInt(slotName + "MissionNumber");
        state.storyViewed = bool.Parse(iCloudPrefs.GetString(slotName + "StoryViewed"));
        state.playerKills = iCloudPrefs.GetInt(slotName + "PlayerKills");
        state.difficulty = (GameDifficulty)iCloudPrefs.GetInt(slotName + "Difficulty");
        state.lastSavedDate = iCloudPrefs.GetString(slotName + "LastSavedDate");

        if(iCloudPrefs.HasKey(slotName + "Flags")) {
            state.flags = new List<string>(iCloudPrefs.GetString(slotName + "Flags").Split(';'));
        }
        else {
            state.flags = new List<string>();
        }

        return state;
    }
    //-------------------------


    //Cloud services serialization!
    void SerializeCloudSlot(int slot, GameState? nullableState) {

        // The parameter is overwritten, so whatever index the caller passes, the data always goes
        // to Play Games state slot 0.
        slot = 0;
        string cloudString = string.Empty;

        // A null slot returns before any call to Play Games, so the earlier cloud save stays
        // unchanged.
        if(!nullableState.HasValue) {
            return;
        }

        GameState state = nullableState.Value;
        // Builds alternating name and value fields, and the flags come last without a name. For
        // example, mission 5 gives
        // "GameVersion|3|MissionNumber|5|StoryViewed|False|PlayerKills|12|Difficulty|1|LastSavedDate|...|a;b",
        // which splits into the 13 parts OnStateLoaded reads.
        cloudString += "GameVersion|" + 3 + "|";
        cloudString += "MissionNumber|" + state.missionNumber + "|";
        cloudString += "StoryViewed|" + state.storyViewed.ToString() + "|";
        cloudString += "PlayerKills|" + state.playerKills + "|";
        cloudString += "Difficulty|" + (int)state.difficulty + "|";
        cloudString += "LastSavedDate|" + state.lastSavedDate + "|";

        StringBuilder sb = new StringBuilder();
        foreach(string s in state.flags) {
            sb.Append(s + ";");
        }

        string flags = sb.ToString();
        if(flags.Length >= 1) {
            flags = flags.Substring(0, flags.Length - 1);
        }
        cloudString += flags;

        
        // Play Games stores bytes, so the text is encoded as UTF-8; ByteArrayToString reverses
        // this on load.
        byte[] bytes = StringToByteArray(cloudString);
        Debug.Log("################# Cloud state saved! " + cloudString);
        ((PlayGamesPlatform)Social.Active).UpdateState(slot, bytes, this);
    }

    GameState? DeserializeCloudSlot(int slot) {
        slot = 0;

        // Unlike the save path, which casts Social.Active without checking, loading is only
        // requested when the active social platform is PlayGamesPlatform; otherwise no load starts
        // and no callback arrives.
        if(Social.Active as PlayGamesPlatform != null) {
            ((PlayGamesPlatform)Social.Active).LoadState(slot, this);
        }
        // The state is never returned here; with this component as listener, the result arrives in
        // OnStateLoaded.
        return null;
    }

    /// <summary>
    /// Receives the cloud save and stores it in saveSlots[4]. onCloudStateLoaded is raised on every
    /// outcome, whether the load failed, succeeded, found no save or the data was unusable, except
    /// when the data has fewer than 13 parts.
    /// </summary>
    public void OnStateLoaded(bool success, int slot, byte[] data) {
        if(success) {
            Debug.Log("################# Cloud state loaded");
            if(data == null || data.Length == 0) {
                Debug.Log("#### No data!");
                // An empty cloud is an answer too: listeners hide their connecting overlay.
                if(onCloudStateLoaded != null) {
                    onCloudStateLoaded();
                }
                return;
            }

            string s = ByteArrayToString(data);
            Debug.Log("#### Data: " + s);
            GameState state;
            string[] split = s.Split('|');

            // The save string splits into 13 parts, so a shorter result cannot be read;
            // saveSlots[4] is left unchanged.
            if(split.Length < 13) {
                Debug.Log("#### Can't parse data. Aborting.");
                return;
            }

            // Only values at odd indices are read, with names at even indices skipped: 3 is the
            // mission number, 5 storyViewed, 7 kills, 9 difficulty and 11 the date, while 1 holds
            // the version, which is only logged. int.Parse or bool.Parse throw on a malformed
            // value, leaving the slot unchanged and the event unraised.
            state.missionNumber = int.Parse(split[3]);
            PS.Utils.Logger.Log("Deserializing slot. Save game version: " + split[1]);
            state.numRestartsInCurrentMission = 0;
            state.storyViewed = bool.Parse(split[5]);
            state.playerKills = int.Parse(split[7]);
            state.difficulty = (GameDifficulty)(int.Parse(split[9]));
            state.lastSavedDate = split[11];
            // Part 12 is the ';'-joined flag text; an empty one gives a list holding one empty
            // string, as in DeserializeSlot.
            state.flags = new List<string>(split[12].Split(';'));

            // Index 4 is the cloud slot regardless of the Play Games slot number passed in.
            saveSlots[4] = state;
        }
        else {
        }

        // A failed load reaches this point too, with saveSlots[4] untouched, so listeners must
        // read the slot rather than assume it changed.
        if(onCloudStateLoaded != null) {
            onCloudStateLoaded();
        }
    }

    public void OnStateSaved(bool success, int slot) {

    }

    /// <summary>
    /// On a conflict the bytes from this device win and the server copy is dropped.
    /// </summary>
    public byte[] OnStateConflict(int slot, byte[] local, byte[] server) {
        // Just use the local version.
        return local;
    }

    string ByteArrayToString(byte[] bytes) {
        return Encoding.UTF8.GetString(bytes);
    }

    byte[] StringToByteArray(string str) {
        return Encoding.UTF8.GetBytes(str);
    }

    /// <summary>
    /// Reports AchievementsWrapper.authenticated; the iCloud methods above use it as their gate.
    /// </summary>
    public bool IsCloudAvailable() {
        return AchievementsWrapper.authenticated;
    }
    //-----------------------------------------

    List<GameState?> saveSlots = new List<GameState?>();

    /// <summary>
    /// The autosave always overwrites slot 0, and SaveCurrentState then writes every slot to
    /// storage.
    /// </summary>
    public void AutoSave() {
        SaveCurrentState(0);
        SerializeSlots();
    }

    public void LoadState(GameState state) {
        // Nothing is written to disk here. Call SaveCurrentState or AutoSave to persist. The flags
        // list is copied, so flag changes while playing do not reach a slot that was loaded.
        currentState = state;
        if(currentState.flags != null) {
            currentState.flags = new List<string>(currentState.flags);
        }
    }

    /// <summary>
    /// Starts the next mission from the current one, keeping difficulty, kills and flags, resetting
    /// restarts and marking the story unseen, for example moving from missionNumber 4 to 5.
    /// </summary>
    public void SetupStateForNextMission() {
        GameState newState = new GameState();
        newState.missionNumber = currentState.missionNumber + 1;
        newState.numRestartsInCurrentMission = 0;
        newState.difficulty = currentState.difficulty;
        newState.playerKills = currentState.playerKills;
        newState.storyViewed = false;
        // The same List object is handed on; LoadState gives the current state its own copy.
        newState.flags = currentState.flags;
        LoadState(newState);

		//after last mission, do not save state (game is completed)
		if (currentState.missionNumber != 23)
		{
			// The autosave is skipped when the new missionNumber is 23, which equals the number of
			// mission entries, so the state past the last mission is never saved.
			AutoSave();
		}
    }
    #endregion

    public void SaveCurrentState(int slot) {
        // The timestamp goes into the live state before the copy, so both the slot and the current
        // state carry it; the result looks like "2024/3/7 9:05" in the form of the format string.
        currentState.lastSavedDate = DateTime.Now.ToString("yyyy/M/d H:mm");
        // GameState is a struct, so the slot gets a copy of the fields. The flags list is copied
        // too, so later flag changes do not reach the slot.
        GameState savedState = currentState;
        if(savedState.flags != null) {
            savedState.flags = new List<string>(savedState.flags);
        }
        saveSlots[slot] = savedState;
        SerializeSlots();
    }

    /// <summary>
    /// Returns null both for an empty slot and for an index at or past the slot count; index 4
    /// stays null until the cloud load answers.
    /// </summary>
    public GameState? GetState(int slot) {
        if(slot < saveSlots.Count) {
            return saveSlots[slot];
        }
        return null;
    }
}
