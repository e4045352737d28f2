/*
 * Runs the cockpit screen that shows the player's shield model, a danger flash, and a
 * comm-character portrait. SetCommCharacter swaps between portrait and shield model behind a noise
 * transition. An iTween fade raises the noise material's _Alpha. Its completion callback swaps the
 * content and starts the fade back down, and the final callback hides the noise. While a portrait
 * is visible, Update does nothing. Otherwise it refreshes the shield model, and when armor and a
 * shield are both low it pulses the danger flash and plays a warning sound once per cycle.
 */
using UnityEngine;
using PS.Utils;

public class ShieldScreen : MonoBehaviour
{
    private BaseFighter player;
    private TargetingScreenModel shieldModel;
    private GameObject shieldModelGO;

    private GameObject dangerFlash;
    private UISprite dangerFlashSprite;
    private float dangerCounter;
    /// <summary>
    /// A warning needs armor at or below 80% of its maximum and at least one shield at or below 20%
    /// of its own maximum.
    /// </summary>
    private float dangerThreshold = 0.8f;
    private float shieldDangerThreshold = 0.2f;

    private GameObject screenNoise;
    private Material screenNoiseMaterial;

    private UISprite commCharacterSprite;
    private GameObject commCharacter;
    
    private string lastSpriteName = string.Empty;

    /// <summary>
    /// Each half of the noise transition takes 0.2 seconds, so a full swap takes about 0.4 seconds.
    /// </summary>
    private float noiseFadeTime = 0.2f;

    public void ChangeShip(BaseFighter newShip)
    {
        player = newShip;
    }

    void Awake()
    {
        dangerFlash = transform.Find("Danger").gameObject;
        dangerFlashSprite = dangerFlash.GetComponent<UISprite>();
        dangerFlash.active = false;

        commCharacter = transform.Find("CommCharacter").gameObject;
        commCharacterSprite = commCharacter.GetComponent<UISprite>();
        commCharacter.active = false;

        screenNoise = transform.Find("Noise").gameObject;
        screenNoiseMaterial = screenNoise.GetComponent<UITexture>().material;
        Logger.Log("" + screenNoise + " " + screenNoiseMaterial);

        screenNoise.SetActive(false);
    }

    void Start()
    {
        // Start takes the player from MainGame. The shield model is instantiated only when the
        // ship provides one, so shieldModelGO can stay null, which is why it is null-checked
        // wherever used.
        player = MainGame.Instance.Player;
        GameObject shieldObject = player.PlayerShieldScreenModel;
        if (shieldObject != null)
        {
            shieldModelGO = Instantiate(shieldObject) as GameObject;
            shieldModelGO.transform.parent = transform;

            Utils.SetTransformToIdentity(shieldModelGO);
            shieldModel = shieldModelGO.GetComponentInChildren<TargetingScreenModel>();
        }
	}

    public void SetCommCharacter(string spriteName)
    {
        // Asking for the current portrait again does nothing. iTween.Stop cancels any transition
        // still running, and the new fade starts from the current _Alpha, so an interrupted swap
        // continues without a jump.
        if (spriteName == lastSpriteName)
        {
            return;
        }

        lastSpriteName = spriteName;
        iTween.Stop(gameObject);

        if (!screenNoise.active)
        {
            screenNoise.SetActive(true);
        }

        // fade noise in
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", screenNoiseMaterial.GetFloat("_Alpha"),
            "to", 1,
            "time", noiseFadeTime,
            "easetype", iTween.EaseType.easeOutQuad,
            "onupdate", "NoiseUpdate",
            "oncomplete", "SetCommCharacterCB_",
            "oncompleteparams", spriteName
            )
        );
    }

    private void NoiseUpdate(float progress)
    {
        screenNoise.GetComponent<UITexture>().material.SetFloat("_Alpha", progress);
    }

    /// <summary>
    /// iTween calls this by the name given in "oncomplete", passing the sprite name, so the method
    /// name must match that string. The fade-out starts in the same call that swaps the content
    /// underneath the full noise.
    /// </summary>
    private void SetCommCharacterCB_(string spriteName)
    {
        // fade noise out
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1,
            "to", 0,
            "time", noiseFadeTime,
            "easetype", iTween.EaseType.easeInQuad,
            "onupdate", "NoiseUpdate",
            "oncomplete", "DisableNoiseCB_"
            )
        );

        if (spriteName == string.Empty)
        {
            commCharacter.SetActive(false);
            if (shieldModelGO != null)
                shieldModelGO.SetActive(true);
        }
        else
        {
            // update comm character
            // configure objects
            commCharacter.SetActive(true);
            commCharacterSprite.spriteName = spriteName;

            // new flash about half the size of the screen
            Rect physicalRect = commCharacterSprite.sprite.inner;
            commCharacter.transform.localScale = new Vector3(physicalRect.width / 2, physicalRect.height / 2, 1);

            // turn off stuff
            dangerFlash.SetActive(false);
            if (shieldModelGO != null)
                shieldModelGO.SetActive(false);
        }
    }

    private void DisableNoiseCB_()
    {
        if (screenNoise.active)
            screenNoise.SetActive(false);
    }

	void Update()
    {
        if (player == null)
        {
            return;
        }

        // While the portrait is visible, shield and warning updates stop and dangerCounter stays
        // where it was.
        if (commCharacter.active)
        {
            return;
        }

        if (shieldModel != null)
        {
            shieldModel.UpdateShieldDisplay(player);
        }

        bool needWarning = false;

        if (player.Armor <= player.MaxArmor * dangerThreshold)
        {
            Shields shields = player.Shields;
            for (int i = 0; i < shields.NumShields; i++)
            {
                if (shields.GetShield(i) <= shields.GetShieldMax(i) * shieldDangerThreshold)
                {
                    needWarning = true;
                    break;
                }
            }
        }

        if (!needWarning)
        {
            // dangerCounter is reset, so the next warning starts a fresh cycle and sounds
            // immediately.
            dangerFlash.SetActive(false);
            if (shieldModelGO != null)
                shieldModelGO.SetActive(true);
            dangerCounter = 0;
        }
        else
        {
            float period = 1.7f;
            float prevCounter = dangerCounter % period;

            dangerCounter += GlobalTime.smoothDeltaTime;

            // The sound plays when the 1.7-second cycle wraps, or on the first warning frame, when
            // the counter is still 0. For example, 1.65 plus 0.1 gives 1.75 % 1.7 = 0.05, which is
            // less than 1.65, so the sound plays.
            if (prevCounter > dangerCounter % period || prevCounter == 0)
            {
                SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_GUI_Danger, false);
            }

            float flashLength = 0.6f;
            if (dangerCounter % period < flashLength)
            {
                // The flash covers the first 0.6 seconds of each cycle. 0.5 − 0.5·cos rises from 0
                // to 1 at 0.3 seconds and falls back, and the square root widens the peak. At 0.15
                // seconds the phase 0.25 gives 0.5, then about 0.71.
                float flashAmount = dangerCounter % period / flashLength;
                flashAmount = 0.5f - Mathf.Cos(flashAmount * Mathf.PI * 2) * 0.5f;
                flashAmount = Mathf.Pow(flashAmount, 0.5f);
                dangerFlashSprite.color = new Color(1, 1, 1, flashAmount);
                dangerFlash.SetActive(true);
            }
            else
            {
                dangerFlash.SetActive(false);
            }
        }
    }
}
