/*
 * Plays a scripted briefing scene as one coroutine. After the briefing environment loads, a
 * texture on its background panel switches between still images of an unseen speaker while that
 * speaker's lines run. On-stage characters are created for single interjections and then removed
 * again. The environment load, every pause and every line are started by name through
 * StartCoroutine and awaited with yield return, so slides, lines and pauses happen strictly in
 * written order. Start sets up the skip button, and pressing it ends the story through the same
 * EndStory call the coroutine makes at its end.
 */
using System.Collections;
using UnityEngine;
using PS.Utils;

namespace PS.Dialogue
{
    public class StoryMission54 : BaseBriefing
    {
        #region Dialogue

        public override IEnumerator BeginDialogue()
        {
            // setup backdrop
            slideFadeDuration = 0.1f;

            Logger.Log("Starting Dialogue");

            // Awaited so that currentEnvironmentGO refers to the loaded briefing environment
            // before the slide panel is looked up below.
            yield return StartCoroutine("SetEnvironment", StoryEnvironment.Briefing);


            // UGLY BRIEFING SPECIFIC HACKS
            const string SL_OPEN_CLOSE = "Story/DesastorSlides/MouthOpenClose";
            // The image path constants are local to the coroutine. The R-suffixed set is used only
            // from the speaker's line addressed to his sister onward, and the two Nefaris images
            // only in the closing sequence.
            const string SL_OPEN_FAR = "Story/DesastorSlides/MouthOpenFar";

            const string SL_CLOSED_CLOSE = "Story/DesastorSlides/MouthClosedClose";
            const string SL_CLOSED_FAR = "Story/DesastorSlides/MouthClosedFar";

            const string SL_CONF_CLOSE = "Story/DesastorSlides/ConfoundedClose";
            const string SL_CONF_FAR = "Story/DesastorSlides/ConfoundedFar";

            const string SL_OPEN_CLOSE_R = "Story/DesastorSlides/MouthOpenCloseR";
            const string SL_OPEN_FAR_R = "Story/DesastorSlides/MouthOpenFarR";

            const string SL_CLOSED_CLOSE_R = "Story/DesastorSlides/MouthClosedCloseR";
            const string SL_CLOSED_FAR_R = "Story/DesastorSlides/MouthClosedFarR";

            const string SL_CONF_CLOSE_R = "Story/DesastorSlides/ConfoundedCloseR";
            const string SL_CONF_FAR_R = "Story/DesastorSlides/ConfoundedFarR";

            const string SL_NEF_1 = "Story/DesastorSlides/Nefaris1";
            const string SL_NEF_2 = "Story/DesastorSlides/Nefaris2";



            // The environment must contain a BGPanel/Slide child with a UITexture. Find returns
            // null otherwise, and the GetComponent call would then throw.
            briefingSlide = currentEnvironmentGO.transform.Find("BGPanel/Slide").GetComponent<UITexture>();
            // Resources.Load combined with as yields null if the asset is missing or is not a
            // Material. The next two lines dereference it, so the asset must be present.
            briefingSlide.material = Resources.Load("Story/DesastorSlides/DesastorSlide") as Material;
            briefingSlide.material.SetFloat("_Progress", 1);
            // Clearing mainTexture means the first image shown is the one SetSlide assigns next,
            // with _Progress already at 1.
            briefingSlide.material.mainTexture = null;

            // The image is chosen before FadeIn, so the scene opens on the closed-mouth far image.
            SetSlide(SL_CLOSED_FAR);

            yield return StartCoroutine("Pause", .1f);

            FadeIn();

            // Two consecutive 0.5 s pauses hold the opened scene for 1 s before the first line.
            yield return StartCoroutine("Pause", 0.5f);
         
            yield return StartCoroutine("Pause", 0.5f);


            // Desastor Begin Monologue :: In Panel
            CreateCharacter(DialogueCharacter.DINO_PRINCE_INVISIBLE, "SlotNone", false);
            SetSlide(SL_OPEN_FAR);
            // Say receives a single object[] holding the speaker, the text and an optional flag.
            // The text carries NGUI colour markup, from [ffffff] to [-], plus bracketed tokens
            // such as [p0.4] that are left in the string for Say to handle.
            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.DINO_PRINCE_INVISIBLE, "Mankind[p0.4]! You have [ffffff]witnessed[-] \n" +
                "the awesome [p0.4]- [ffffff]nay[p0.3], [p0.4]clawsome![-] - \n" +
                "power of our [ffffff]ginormous \n" +
                "freaking raygun[-]!", 
                SPECIAL_NO_BUBBLE_ARROW 
            });

            yield return StartCoroutine("Pause", 0.5f);

            SetSlide(SL_OPEN_CLOSE);

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.DINO_PRINCE_INVISIBLE, "Your [ffffff]reign[-] over [ffffff]Earth[-] is \n" +
                "coming to an [ffffff]end[-][p0.5]! And-[p0.3]- and \n" +
                "it's going to be a [ffffff]total blast[-][p0.4]! \n" +
                "With [ffffff]maulings[-][p0.6]! And [ffffff]hard rock[-]!", 
                SPECIAL_NO_BUBBLE_ARROW 
            });



            SetSlide(SL_CLOSED_CLOSE);

            // Interjections follow one pattern: create the character in Slot4 with an emotion
            // resource, await the line, pause 0.2 s, then remove it. Each interjector is removed
            // before the next is created, so Slot4 holds at most one at a time.
            CreateCharacter(DialogueCharacter.SPECTER, "Slot4", true, "Story/StoryCharacters/StoryCharacterSpecterMad");
            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.SPECTER, "Despicable!"
            });
            yield return StartCoroutine("Pause", 0.2f);
            RemoveCharacter(DialogueCharacter.SPECTER, true);

            SetSlide(SL_OPEN_FAR);
            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.DINO_PRINCE_INVISIBLE, "You're going to be all[p0.3], \"Aww no, " +
                "\n" + "man[p0.2], [ffffff]don't destroy us[-]!\"[p0.4], and \n" +
                "we'll be [ffffff]stomping[-] around like \n" +
                "we got [ffffff]no mercy[-][p0.3]. At all!", 
                SPECIAL_NO_BUBBLE_ARROW 
            });

            SetSlide(SL_CONF_FAR);

            CreateCharacter(DialogueCharacter.PETERBOT, "Slot4", true, "Story/StoryCharacters/StoryCharacterPeterDefault");
            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.PETERBOT, "Such [ffffff]heinousness[-]!"
            });
            yield return StartCoroutine("Pause", 0.2f);
            RemoveCharacter(DialogueCharacter.PETERBOT, true);

            SetSlide(SL_CONF_CLOSE);
            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.DINO_PRINCE_INVISIBLE, "And then I'll sit on a [ffffff]throne[-] \n" +
                "made out of [ffffff]broken battleships[-][p0.4]. \n" +
                "And-[p0.4]- and I'll have a [ffffff]keytar[-]!", 
                SPECIAL_NO_BUBBLE_ARROW 
            });

            SetSlide(SL_CLOSED_FAR);

            // Neena stays on stage through the player's following line. Both are removed only
            // after the shared 0.2 s pause.
            CreateCharacter(DialogueCharacter.NEENA, "Slot2", true, "Story/StoryCharacters/StoryCharacterNeenaAndRangerConfounded");


            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.NEENA, "If we [ffffff]ignore[-] him[p0.2], maybe he'll \n" +
                "[ffffff]stop bothering[-] us[p0.6]? Sometimes \n" +
                "they [ffffff]lose interest[-][p0.1], because \n" +
                "they were [ffffff]just trying[-] to get a \n" +
                "[ffffff]rise[-] out of you...",
            });


            SetSlide(SL_CONF_FAR);




            CreateCharacter(DialogueCharacter.PLAYER, "Slot1", true, "Story/StoryCharacters/StoryCharacterAceConfounded");
            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.PLAYER, "Neena[p0.4], it's a [ffffff]good idea[-][p0.3], but \n" +
                "Desastor is the [ffffff]Prince[-] of \n" +
                "[ffffff]Terror[-] and [ffffff]Doom[-][p0.5]! He [ffffff]won't[-] " +
                "\njust go away."
            });
            yield return StartCoroutine("Pause", 0.2f);

            RemoveCharacter(DialogueCharacter.NEENA, true);
            RemoveCharacter(DialogueCharacter.PLAYER, true);

            SetSlide(SL_OPEN_CLOSE);

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.DINO_PRINCE_INVISIBLE, "Or maybe a [ffffff]giant drum kit[-][p0.5]! And \n" +
                "I'll [ffffff]play[-] it with [ffffff]human bones[-][p0.5]! " +
                "\nHow-[p0.3]- how [ffffff]freakin' rad[-] would \n" +
                "that be?", 
                SPECIAL_NO_BUBBLE_ARROW 
            });

            SetSlide(SL_CONF_CLOSE);

            CreateCharacter(DialogueCharacter.JACQUES, "Slot4", true, "Story/StoryCharacters/StoryCharacterJacquesMad");
            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.JACQUES, 
                "Ace is right[p0.4]. He's a [ffffff]criminal \n" +
                "mastermind[-][p0.6]. His kind belongs \n" +
                "[ffffff]behind force-fields[-]."
            });
            yield return StartCoroutine("Pause", 0.2f);
            RemoveCharacter(DialogueCharacter.JACQUES, true);

            SetSlide(SL_OPEN_FAR_R);

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.DINO_PRINCE_INVISIBLE, "Hey[p0.4]! Hey [ffffff]sis[-][p0.5]! Can I have \n" +
                "a [ffffff]giant drum kit[-][p0.4]? And \n" +
                "some [ffffff]human bones[-]?", 
                SPECIAL_NO_BUBBLE_ARROW 
            });

            SetSlide(SL_CLOSED_FAR_R);

            // The closed-mouth image is held for 0.6 s with no line, between two spoken lines.
            yield return StartCoroutine("Pause", 0.6f);

            SetSlide(SL_OPEN_FAR_R);

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.DINO_PRINCE_INVISIBLE, "Whaddaya [ffffff]mean[-][p0.5]? [p0.2].[p0.2].[p0.7]. Well[p0.2], " +
                "\n" + "can we [ffffff][p0.2]GET[-] some?", 
                SPECIAL_NO_BUBBLE_ARROW 
            });

            SetSlide(SL_CLOSED_CLOSE_R);

            CreateCharacter(DialogueCharacter.LADYFELICE, "Slot4", true);
            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.LADYFELICE, "This [ffffff]villainy[-] can not [ffffff]stand[-][p0.6]! \n" +
                "Whatever the cost[p0.2], we \n" + 
                "must [ffffff][p0.2]stop[-] this foe and his \n" +
                "[ffffff]dastardly designs[-]!"
            });
            yield return StartCoroutine("Pause", 0.2f);
            RemoveCharacter(DialogueCharacter.LADYFELICE, true);


            SetSlide(SL_OPEN_FAR_R);

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.DINO_PRINCE_INVISIBLE, "Oh[p0.2], and anything you want to \n" +
                "[ffffff]say[-] to the [ffffff]humans[-][p0.2], sis[p0.7]? Yeah, " + 
                "\nI'm [ffffff]talking[-] to them [ffffff]right now[-][p0.7]! " +
                "\nYeah, it's [ffffff]still on[-]!", 
                SPECIAL_NO_BUBBLE_ARROW 
            });

            SetSlide(SL_CLOSED_FAR_R);

		
			// The closing images run as 0.8 s, first image, 0.8 s, second image, then 1.1 s, which
			// is 2.7 s in total before the slide is cleared.
			yield return StartCoroutine("Pause", 0.8f);
			SetSlide(SL_NEF_1);
			yield return StartCoroutine("Pause", 0.8f);
			SetSlide(SL_NEF_2);
            yield return StartCoroutine("Pause", 1.1f);
			
			// The texture is emptied first and the UITexture is disabled 0.05 s later. A further 1
			// s pause follows before the last on-stage character appears.
			SetSlide(null);
			yield return StartCoroutine("Pause", 0.05f);
			briefingSlide.enabled = false;
			
            yield return StartCoroutine("Pause", 1f);


            // The Specter returns in Slot2 with no emotion resource, unlike its earlier Slot4
            // interjection.
            CreateCharacter(DialogueCharacter.SPECTER, "Slot2", true);

            yield return StartCoroutine("Pause", 0.3f);

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.SPECTER, "I'll go [ffffff]talk[-] to [ffffff]Captain Rogers[-][p0.4]. " +
                "\nThere's got to be " +
                "\n[ffffff]something[-] we can do to " +
                "\n[ffffff]get out of here[-] faster."
            });
            yield return StartCoroutine("Pause", 0.2f);
            RemoveCharacter(DialogueCharacter.SPECTER, true);

            yield return StartCoroutine("Pause", 0.3f);

            // Closing order: DimmerOff, 0.1 s, FadeOut, 0.5 s, then EndStory.
            DimmerOff();

            yield return StartCoroutine("Pause", 0.1f);

            FadeOut();

            yield return StartCoroutine("Pause", 0.5f);

            EndStory(); 
        }

        #endregion


        #region Overrides

        protected override void Start()
        {
            // base.Start runs before the skip button's anchor and label are changed.
            base.Start();
            SetSkipButtonAnchor(UIAnchor.Side.TopRight);
            // The label is picked once, from whether a joystick is connected when Start runs.
            if( InputManager.Instance.JoystickConnected ) {
                SetSkipButtonText("Skip $");
            } else {
                SetSkipButtonText("Skip");
            }
        }

        #region Music
        
        protected override void StartMusic()
        {
            // Dialogue music is started with Beat alignment.
            MusicManager.Instance.PlayClip("Dialogue", MusicManager.Alignment.Beat);
        }
        
        #endregion

        #region Buttons
        protected override void OnButtonPressed ( GameObject bn, bool state )
        {
            // CHECK FOR BUTTONS IN THIS OBJECT FIRST
            if ( bn.name == "BnSkip" ) 
            {
                // Only the call with state false ends the story. The BnSkip call with state true
                // does nothing and does not reach the base handler either.
                if ( !state ) 
                {
                    Logger.Log("Skipping Dialogue");

                    // The same EndStory that the coroutine reaches after its final fade.
                    EndStory();
                }
            }
            else 
            {
                // DEFAULT FUNCTIONS
                base.OnButtonPressed( bn, state );
            }
        }
        #endregion
        
        #endregion
    }
}
