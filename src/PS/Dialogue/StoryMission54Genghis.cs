/*
 * Plays a hangar conversation between the player and Genghis, later joined by Lady Felice, as one
 * coroutine. It awaits each environment load, pause and spoken line in order, switching portrait
 * emotions between lines. Partway through, it fades the music out with an NGUI TweenVolume on the
 * MusicManager object and does not wait for that fade. The tween's finish message calls StartPurr
 * by name, which plays the purr clip and fades it in with a second tween whose finish calls
 * RemoveTween. The two helpers are reached only through those callWhenFinished strings, so their
 * names must match them.
 */
using System.Collections;
using UnityEngine;
using PS.Utils;

namespace PS.Dialogue
{
    public class StoryMission54Genghis : BaseDialogue
    {
        #region Dialogue

        public override IEnumerator BeginDialogue()
        {
            Logger.Log("Starting Dialogue");

            // Both opening speakers are preloaded before the environment loads; Lady Felice, who
            // arrives later, is not preloaded.
            DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
            DialogueCharacter.PreloadCharacter(DialogueCharacter.GENGHIS);
            
            yield return StartCoroutine("SetEnvironment", StoryEnvironment.Hangar);

            yield return StartCoroutine("Pause", 0.1f);

            FadeIn();

            // Pauses of 0.5 s and 0.1 s leave 0.6 s after FadeIn before the player appears, and
            // Genghis follows 0.7 s later.
            yield return StartCoroutine("Pause", 0.5f);
         
            yield return StartCoroutine("Pause", 0.1f);

            CreateCharacter(DialogueCharacter.PLAYER, "Slot3", true);
            yield return StartCoroutine("Pause", 0.7f);

            CreateCharacter(DialogueCharacter.GENGHIS, "Slot4", true, "Story/StoryCharacters/StoryCharacterGhengisMad");

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.GENGHIS, "Okay, just w[p0.2]-what in the [ffffff]void[-] \n" +
                "were you [ffffff]thinking[-] out there, \n" +
                "disobeying a [ffffff]direct order[-]?"
            });

            // The mad portrait lasts only for the opening line. The same pattern repeats through
            // the scene: switch an emotion just before a line, then return it to default
            // afterwards.
            SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault");

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.PLAYER, "I was thinking about [ffffff]saving[-] \n" +
                "your furry [ffffff]rump[-], sir[p0.4]! I'm sure \n" +
                "you would have done the \n" +
                "[ffffff]same[-] for me."
            });

            yield return StartCoroutine("Pause", 0.3f);

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.GENGHIS, "[p0.1].[p0.1].."
            });

            SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisSarcastic");
            // The extra 0.35f argument is passed for this player change only; the Genghis change
            // just before it omits the argument.
            SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded", 0.35f);

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.GENGHIS, "Oh wait[p0.4], you're [ffffff]not kidding[-][p0.7]? " +
                "\nNo[p0.4]! No, I would have [ffffff]left[-] you " +
                "\nwith those [ffffff]Raptors[-][p0.4]! I would " +
                "\nhave hit the [ffffff]jump button[-] with " +
                "\na [ffffff]flourish[-] and a [ffffff]whistle[-]."
            });

            SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");
            SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault");

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.PLAYER, "Well[p0.2], I suppose that just shows[p0.2] " +
                "\nthat you and I are [ffffff]different " +
                "\nkinds[-] of [ffffff]Proton Riders[-]."
            });

            yield return StartCoroutine("Pause", 0.3f);

            SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisMad");

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.GENGHIS, "Yeah[p0.3], right[p0.5]. You're the kind that " +
                "\nthinks they're [ffffff][p0.3]invincible[-] " +
                "\nbecause they're flying for " +
                "\nthe [ffffff]good guys[-]."
            });

            SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault");

            // SPECIAL_INTERRUPT is the third array element here, and Genghis's ellipsis line is
            // awaited straight after, with no pause in between.
            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.PLAYER, "And you're the kind that " +
                "\nthinks if people aren't " +
                "\n[ffffff]afraid[-] of you for [ffffff]even a " +
                "\nminute[-][p0.3], they'll start treating " +
                "\nyou like a [ffffff]curiosity[-].",
                SPECIAL_INTERRUPT
            });
            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.GENGHIS, "..."
            });

            SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");
            
            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.PLAYER, "[s0.8]And[p0.2], by the way[p0.2], I'm [ffffff]sorry[-] " +
                "\nif I [ffffff]ever did that[-]!"
            });
            SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");

            // A new TweenVolume is added to the MusicManager object and plays once, taking the
            // volume from 1 to 0 over 2.5 s. Nothing yields on it, so the 0.7 s pause and the next
            // lines run while the music fades.
            TweenVolume vol = MusicManager.Instance.gameObject.AddComponent<TweenVolume>();
            vol.duration = 2.5f;
            vol.from = 1f;
            vol.to = 0;
            vol.style = UITweener.Style.Once;
            // When the tween finishes, NGUI messages the callWhenFinished name to eventReceiver,
            // which is this object. StartPurr therefore runs about 2.5 s after this point.
            vol.callWhenFinished = "StartPurr";
            vol.eventReceiver = gameObject;


            yield return StartCoroutine("Pause", 0.7f);

            SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisMad");

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.GENGHIS, "I-[p0.3]- I [ffffff]don't need[-] your [ffffff]apologies[-], " +
                "\nhuman[p0.4]! Just like I didn't " +
                "\n[ffffff]need[-] your [ffffff]help[-] out there."
            });


            SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault");
            yield return StartCoroutine("Pause", 0.5f);

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.PLAYER, "Then..[p0.6]. why are you [ffffff]purring[-]?"
            });
            yield return StartCoroutine("Pause", 0.6f);

            SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisMad");

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.GENGHIS, "[s1.2]I'm [ffffff]NOT[-]-[p0.8]- It's just [ffffff]nerves[-], is all[p0.6]! " +
                "\nI-[p0.4]- I [ffffff]almost[-] bit the [ffffff]black[-], okay?"
            });
            

            SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault");

            SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy");
            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.PLAYER, "Nerves, huh[p0.6]? You think a " +
                "\n[ffffff]pat on the head[-] could " +
                "\n[ffffff]help[-] with those?"
            });
            // Three emotion changes run back to back with explicit last arguments: the player and
            // Genghis get 0f, then Genghis is changed again with 1.4f. The two Genghis calls
            // target the same character, so their order matters.
            SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault", 0f);

            SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisMad", 0f);

            SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisSarcastic", 1.4f);
            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.GENGHIS, "Keep your [ffffff]monkey fingers[-] " +
                "\noff-[p0.5]- oh[p0.4]! [ffffff]Oh my[p0.4]![-]"
            });
            // Two Genghis lines are awaited back to back with no pause or emotion change between
            // them.
            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.GENGHIS, "Oh, that is the [ffffff]good stuff[-]!"
            });


            yield return StartCoroutine("Pause", 1.3f);

            // Lady Felice is created in Slot6 with no preload and no emotion resource.
            CreateCharacter(DialogueCharacter.LADYFELICE, "Slot6", true);

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.LADYFELICE, "Brother[p0.2]! I came [ffffff]as fast[-] as I-[p0.7]- " +
                "\nOh[p0.5]! I'm [ffffff]interrupting[-], aren't I?"
            });

            SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault");

            yield return StartCoroutine("Pause", 0.2f);

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.GENGHIS,"I-[p0.4]- I think we're [ffffff]done[-] here, " +
                "\nLizzy[p0.5]. [ffffff]Ace and I[-] just had some " +
                "\nthings to [ffffff]sort out[-]."
            });

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.LADYFELICE, "Capital[p0.3]! What do you say then[p0.3], " +
                "\nshall we [ffffff]turn off[-] our [ffffff]implants[-] " +
                "\nfor a while and go [ffffff]hunt " +
                "\nsomething shiny[-]?"
            });

            yield return StartCoroutine("Pause", 0.3f);

            SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisSarcastic");

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.GENGHIS, "That's the [ffffff]b[p0.3]-best idea[-] I've " +
                "\nheard [ffffff]all week[-][p0.6]! I'll-[p0.3]- [ffffff]uh-[p0.4]-[-] I'll " +
                "\nsee you [ffffff]later[-], human[p0.6]. " +
                "\nYou[p0.3], uh[p0.3], [ffffff]keep on trucking[-]!"
            });

            // Genghis and Lady Felice leave together. The player is removed only after a 0.3 s
            // pause and DimmerOff.
            RemoveCharacter(DialogueCharacter.GENGHIS, true);
            RemoveCharacter(DialogueCharacter.LADYFELICE, true);
            
            yield return StartCoroutine("Pause", 0.3f);

            DimmerOff();
            RemoveCharacter(DialogueCharacter.PLAYER, true);
            
            yield return StartCoroutine("Pause", 0.1f);

            FadeOut();

            yield return StartCoroutine("Pause", 0.5f);

            EndStory();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Target of the fade-in tween's finish message. GetComponent finds the TweenVolume on the
        /// MusicManager object, and Destroy removes it once the fade is over.
        /// </summary>
        void RemoveTween()
        {
            TweenVolume vol = MusicManager.Instance.gameObject.GetComponent<TweenVolume>();
            Destroy(vol);
        }

        /// <summary>
        /// Runs from the fade-out tween's finish message. It destroys that finished tween first, so
        /// the fade-in added below is the only TweenVolume left for RemoveTween to find 2.5 s
        /// later.
        /// </summary>
        void StartPurr()
        {
            TweenVolume vol = MusicManager.Instance.gameObject.GetComponent<TweenVolume>();
            Destroy(vol);

            // The purr clip starts with no alignment, and the MusicManager's AudioSource is
            // enabled before its volume climbs.
            MusicManager.Instance.PlayClip("Purr", MusicManager.Alignment.None);
            MusicManager.Instance.GetComponent<AudioSource>().enabled = true;
            // The fade-in mirrors the fade-out: 0 to 1 over 2.5 s, played once, after which
            // RemoveTween is messaged on this object.
            vol = MusicManager.Instance.gameObject.AddComponent<TweenVolume>();
            vol.duration = 2.5f;
            vol.from = 0f;
            vol.to = 1;
            vol.style = UITweener.Style.Once;
            vol.callWhenFinished = "RemoveTween";
            vol.eventReceiver = gameObject;
        }

        #endregion

        #region Overrides

        protected override void Start()
        {
            base.Start();
            // The skip button is anchored top left here, and its label is not changed.
            SetSkipButtonAnchor(UIAnchor.Side.TopLeft);
        }

        #endregion
    }
}
