/*
 * Plays a short scene in the quarters between the player, Lady Felice and Herbert as one
 * coroutine, awaiting each pause and line in order. Lady Felice is already on stage when the scene
 * fades in; she leaves and returns in a different slot beside Herbert. The player's portrait
 * switches to a confounded or sad emotion around his lines and back to default afterwards. The
 * scene closes with DimmerOff, character removal, FadeOut and EndStory.
 */
using System.Collections;
using UnityEngine;
using PS.Utils;

namespace PS.Dialogue
{
    public class StoryMission61 : BaseDialogue
    {
        #region Dialogue

        public override IEnumerator BeginDialogue()
        {
            Logger.Log("Starting Dialogue");

            // All three speakers are preloaded before SetEnvironment is awaited.
            DialogueCharacter.PreloadCharacter(DialogueCharacter.HERBERT);
            DialogueCharacter.PreloadCharacter(DialogueCharacter.LADYFELICE);
            DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
            
            yield return StartCoroutine("SetEnvironment", StoryEnvironment.Quarters);
            // She is created with false, unlike every later CreateCharacter here, and before
            // FadeIn, so she is in place when the scene appears.
            CreateCharacter(DialogueCharacter.LADYFELICE, "Slot6", false);
            FadeIn();
            // Pauses of 0.5 s and 0.8 s hold the scene for 1.3 s before the player enters.
            yield return StartCoroutine("Pause", 0.5f);
            yield return StartCoroutine("Pause", 0.8f);

            CreateCharacter(DialogueCharacter.PLAYER, "Slot1", true);
            yield return StartCoroutine("Pause", 0.8f);

            SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");
            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.PLAYER, "How is he?",
            });

            SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.LADYFELICE, "[ffffff]Resting[-][p0.5]. That was [ffffff]nice[-][p0.3]. What " +
                "\n" + "you [ffffff]did[-] for him."
            });

            yield return StartCoroutine("Pause", 0.3f);

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.LADYFELICE, "He doesn't [ffffff]make friends " +
                "\n" + "easily[-][p0.2], you know?",
            });
            SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");
            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.PLAYER, "I [ffffff]figured[-][p0.6]. I'm[p0.1], uh[p0.4], [ffffff]not always[-] " +
                "\n" + "that hot at it [ffffff]myself[-]...",
            });

            SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");

            yield return StartCoroutine("Pause", 0.6f);
            SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFeliceConfounded");

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.LADYFELICE, "Like when that [ffffff]Olympus Mons " +
                "\n" + "sized mouth[-] of yours gets [ffffff]in " +
                "\n" + "the way[-]?",
            });

            SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFeliceDefault");
            SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceSad");

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.PLAYER, "Yeah[p0.5]. It [ffffff]does[-] that.",
            });
            SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");

            yield return StartCoroutine("Pause", 0.3f);

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.LADYFELICE, "Okay[p0.4]. You [ffffff]wait here[-]!"
            });

            // After a 1 s gap she is created again in Slot5, which leaves Slot6 for Herbert,
            // created in the same step.
            RemoveCharacter(DialogueCharacter.LADYFELICE, true);
            yield return StartCoroutine("Pause", 1f);

            CreateCharacter(DialogueCharacter.LADYFELICE, "Slot5", true);
            CreateCharacter(DialogueCharacter.HERBERT, "Slot6", true);
            
            yield return StartCoroutine("Pause", 0.8f);

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.LADYFELICE, "Well[p0.5]? Let's [ffffff]hear[-] it!",
            });

            yield return StartCoroutine("Pause", 0.5f);

            SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.PLAYER, "[s0.8]I-[p0.4]- I'm [ffffff]sorry[-][p0.2], Lady Felice!",
            });

            // Each ellipsis from Lady Felice is a separate awaited line, placed between the
            // player's apologies.
            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.LADYFELICE, "..."
            });

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.PLAYER, "I should really have kept my " +
                "\n" + "[ffffff]mouth shut[-] in front of [ffffff]Herbert[-].",
            });

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.LADYFELICE, "..."
            });

            SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceSad");

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.PLAYER, "A[p0.3]-and I should have treated " +
                "\n" + "you like a [ffffff]proper lady[-] to " +
                "\n" + "begin with!",
            });
            SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");

            // The purr portrait is used only for the accepting line, then reset to default.
            SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFelicePurr");
            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.LADYFELICE, "That will [ffffff]suffice[-][p0.6]. " +
                "\n" + "Apology[p0.2].[p0.2].[p0.4]. [ffffff]hug-cepted[-]!",
            });
            SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFeliceDefault");

            yield return StartCoroutine("Pause", 0.3f);
            // Herbert switches to mad for his only line and is removed without being reset.
            SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertMad");

            yield return StartCoroutine("Say", new object[] 
            {
                DialogueCharacter.HERBERT, "Great[p0.4]. [ffffff]Anything else[-] you guys " +
                "\n" + "needed[p0.3], or can I [ffffff]go back[-] to " +
                "\n" + "analyzing the [ffffff]dreadnought[-] " +
                "\n" + "that's [ffffff]thirty light-minutes[-] " +
                "\n" + "away from [ffffff]attacking Earth[-]?",
            });

            // DimmerOff and the three removals run in the same frame, followed by 0.1 s before
            // FadeOut.
            DimmerOff();
            RemoveCharacter(DialogueCharacter.PLAYER, true);
            RemoveCharacter(DialogueCharacter.LADYFELICE, true);
            RemoveCharacter(DialogueCharacter.HERBERT, true);
            
            yield return StartCoroutine("Pause", 0.1f);

            FadeOut();

            yield return StartCoroutine("Pause", 0.5f);

            EndStory();
        }

        #endregion
    }
}
