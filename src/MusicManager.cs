/*
 * Plays background music through one looping AudioSource on a persistent singleton, which
 * registers a fixed set of clips under string ids on first access. PlayClip either launches the
 * chosen clip at once or queues it for the next beat, three-beat or four-beat boundary of the
 * playing clip, worked out from that clip's BPM and its launch time. Update launches a queued clip
 * once its time has passed, and eases the volume toward 0.6 while duckedForVoice is set or back to
 * 0.75 otherwise. All timing uses Time.realtimeSinceStartup.
 */
using UnityEngine;
using System.Collections.Generic;
using PS.Utils;

public class MusicManager : MonoBehaviour
{    
    public enum Alignment
    {
        None,
        Beat,
        ThreeBeats,
        FourBeats
    }
        
    const float volume = 0.75f;

    private static MusicManager instance = null;
    public static MusicManager Instance
    {
        get {
            if(instance == null)
            {
                GameObject newMusicManager = new GameObject("MusicManager");
                instance = newMusicManager.AddComponent<MusicManager>();

                // AddComponent runs Awake at once, while instance is still null, so Awake keeps
                // this object; instance is set by then, so these Instance calls do not create
                // another manager.
                Instance.RegisterClip("Title",
                    new MusicClip(Resources.Load("Music/Music_Title") as AudioClip, 1000)); 
                Instance.RegisterClip("Briefing",
                    new MusicClip(Resources.Load("Music/Music_Briefing") as AudioClip, 113));
                Instance.RegisterClip("Battle",
                    new MusicClip(Resources.Load("Music/Music_Battle") as AudioClip, 112)); 
                Instance.RegisterClip("BetweenBattles",
                    new MusicClip(Resources.Load("Music/Music_Between_Battles") as AudioClip, 105));
                Instance.RegisterClip("Idle",
                    new MusicClip(Resources.Load("Music/Music_Idle") as AudioClip, 111)); 
                Instance.RegisterClip("Idle",
                    new MusicClip(Resources.Load("Music/Music_Idle") as AudioClip, 111));
                Instance.RegisterClip("PressureOff",
                    new MusicClip(Resources.Load("Music/Music_Pressure_Off") as AudioClip, 74));
                Instance.RegisterClip("Dialogue",
                    new MusicClip(Resources.Load("Music/Music_Dialogue") as AudioClip, 133));
                Instance.RegisterClip("Purr",
                    new MusicClip(Resources.Load("Music/Music_Purr") as AudioClip, 133));
            }
            return instance;
        }
    }

    void Awake()
    {
        // A MusicManager that wakes after the singleton exists is destroyed, so the first one is
        // kept.
        if (instance != null)
        {
            Logger.LogWarning("MusicManager already exists. Destroying copy.");
            Destroy(gameObject);
            return;
        }

        audioSource = gameObject.AddComponent<AudioSource>();
        // Priority 0 is the highest Unity priority, and looping keeps the current track going
        // until another clip is launched.
        audioSource.priority = 0;
        audioSource.loop = true;

        DontDestroyOnLoad(gameObject);
    }
        
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        // A launch time equal to now waits one more frame; LaunchClip clears the queue, so this
        // fires once per queued clip.
        if (queuedClip != null && Time.realtimeSinceStartup > queuedClipLaunchTime)
        {
            Logger.Log(Time.realtimeSinceStartup + " " + queuedClipLaunchTime);
            LaunchClip(queuedClip);
        }

        // Ducking lowers volume by 10 per second down to 0.6, and restoring raises it by 4 per
        // second up to 0.75. Going from 0.75 to 0.6 takes about 0.015 s, and the return about 0.04
        // s.
        if (duckedForVoice) {
            if(audioSource.volume > 0.6f) {
                audioSource.volume = Mathf.Max(audioSource.volume - Time.smoothDeltaTime * 10, 0.6f);
            }
        } else {
            if(audioSource.volume < volume) {
                audioSource.volume = Mathf.Min(audioSource.volume + Time.smoothDeltaTime * 4, volume);
            }
        }

	}

    public void RegisterClip(string id, MusicClip clip)
    {
        if(registeredClips.ContainsKey(id))
        {
            Logger.LogWarning("A clip with " + id + " is already registered. Overwriting.");
        }

        registeredClips[id] = clip; 
    }

    public void PlayClip(string id, Alignment beatAlignment = Alignment.None)
    {
        if(debugMute)
        {
            return;
        }

        if(!registeredClips.ContainsKey(id))
        {
            Logger.LogWarning("No clip with " + id + " has been registered. Doing nothing.");
            return;
        }

        MusicClip newClip = registeredClips[id];

        // Compared by reference, since MusicClip does not override equality; requesting the clip
        // already playing also cancels any clip still queued.
        if(newClip == currentClip)
        {
            Logger.Log("Clip " + id + " already playing. Doing nothing");
            queuedClip = null;
            queuedClipLaunchTime = 0;
            return;
        }

        Logger.Log("Queueing up: " + id);

        // With no clip playing or a BPM of 0 there is no beat grid, so the switch happens
        // immediately.
        if(currentClip == null || currentClip.BPM == 0) {
            beatAlignment = Alignment.None;
        }

        if(beatAlignment != Alignment.None)
        {
            float clipTimeQuant = 60/currentClip.BPM;

            if(beatAlignment == Alignment.ThreeBeats) {
                clipTimeQuant *= 3;
            }
            if (beatAlignment == Alignment.FourBeats) {
                clipTimeQuant *= 4;
            }

            float currentClipRunningTime = Time.realtimeSinceStartup - clipStartTime;             
            // Rounds the time since the current clip launched up to the next whole quantum.
            // Example: BPM 112 with FourBeats gives 60/112*4 ≈ 2.14 s; at 5.0 s in, 5.0/2.14 ≈
            // 2.33 rounds up to 3, so the new clip starts 6.43 s after clipStartTime. A later
            // PlayClip overwrites this queue.
            float newTime = Mathf.Ceil(currentClipRunningTime / clipTimeQuant) * clipTimeQuant + clipStartTime;

            queuedClipLaunchTime = newTime;
            queuedClip = newClip;
        }
        else
        {
            LaunchClip(newClip);
        }
    }

    private void LaunchClip(MusicClip clip){
        Logger.Log("Launching clip.");

        clipStartTime = Time.realtimeSinceStartup;
        currentClip = clip;
        queuedClip = null;
        queuedClipLaunchTime = 0;

        audioSource.clip = clip.clip;
        // Volume jumps back to 0.75 here; if duckedForVoice is set, Update then eases it down
        // again.
        audioSource.volume = volume;
        audioSource.Play();
    }


    /// <summary>
    /// While true, PlayClip returns before touching the queue or the playing clip.
    /// </summary>
    bool debugMute;
    private Dictionary<string, MusicClip> registeredClips = new Dictionary<string, MusicClip>();

    float clipStartTime;

    AudioSource audioSource;

    MusicClip currentClip;
    MusicClip queuedClip;
    float queuedClipLaunchTime;
    /// <summary>
    /// Public switch read every Update to fade the music down to the ducked level or back up.
    /// </summary>
    public bool duckedForVoice;
}


public class MusicClip
{
    public MusicClip(AudioClip clip, float BPM, List<float> startPositions = null)
    {
        // startPositions defaults to a one-element list holding 0; a list passed in replaces it by
        // reference.
        this.startPositions = new List<float>();
        this.startPositions.Add(0);
        this.clip = clip;
        this.BPM = BPM;

        if(startPositions != null)
        {
            this.startPositions = startPositions;
        }
    }

    public float BPM;
    public List<float> startPositions;
    public AudioClip clip;
}
