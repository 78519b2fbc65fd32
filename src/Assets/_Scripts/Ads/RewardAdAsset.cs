/*
 * Backs a reward ad button. Start caches the audio source and the children named AdButton and
 * XText, and hides XText. Initialize stores a RewardEvent. Pressing the button plays a sound and
 * spawns a window that is handed this component, so the window can reach the reward and both
 * children through the properties.
 */
using UnityEngine;

public class RewardAdAsset : MonoBehaviour
{
    [SerializeField]
    private GameObject rewardAdWindowPrefab;

    private RewardEvent reward;
    private GameObject adButtonObject, xText;
    private AudioSource sfx;

    private bool buttonPressed = false;

    private void Start()
    {
        sfx = GetComponent<AudioSource>();
        // transform.Find returns null when no child has that name, so a prefab without AdButton or
        // XText throws here during Start.
        adButtonObject = transform.Find("AdButton").gameObject;
        xText = transform.Find("XText").gameObject;
        xText.SetActive(false);
    }

    public void Initialize(RewardEvent reward)
    {
        // Start never touches reward, so calling this right after instantiation, before Start has
        // run, keeps the value.
        this.reward = reward;
    }

    /// <summary>
    /// Pops up ad window
    /// </summary>
    public void AdButton()
    {
        if (!buttonPressed)
        {
            buttonPressed = true;
            Utils.PlayEffectAudioSource(sfx);
            GameObject rewardAdWindow = Instantiate(rewardAdWindowPrefab);
            // The window gets this component rather than the reward itself, so it reads the reward
            // through the Reward property.
            rewardAdWindow.GetComponent<RewardAdWindowCanvas>().Initialize(this);
            buttonPressed = false;
        }
    }

    #region Getters/Setters
    public GameObject AdButtonObject
    {
        get
        {
            return adButtonObject;
        }

        set
        {
            adButtonObject = value;
        }
    }

    public RewardEvent Reward
    {
        get
        {
            return reward;
        }

        set
        {
            reward = value;
        }
    }

    public GameObject XText
    {
        get
        {
            return xText;
        }

        set
        {
            xText = value;
        }
    }
    #endregion
}
