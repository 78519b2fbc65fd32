/*
 * Runs the notebook window, which has four tabs: employees, inventory, the player character and
 * world events. Initialize picks a tab, works out how many two-page spreads it needs and fills the
 * first one. NextPage and PrevPage move through the spreads, and PopulatePage refills them.
 * Spreads are rebuilt from prefabs into a left and a right slot (page1, page2), and every record
 * tagged TaccuinoRecord is destroyed before each refill. mode, page, pageTotal and currentPosition
 * are shared by all of these, so page navigation is only valid after Initialize. ExitWindow plays
 * the closing animation, hides the window and slides back in whichever screen the main director is
 * showing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TaccuinoWindowCanvas : MonoBehaviour
{
    /// <summary>
    /// One record fits each half of a spread, so a spread holds two employees or items, or two
    /// blocks of stories or events.
    /// </summary>
    private const int ITEMS_PER_PAGE = 2;

    /// <summary>
    /// Set in Awake, so it points to the most recently awakened window.
    /// </summary>
    private static TaccuinoWindowCanvas instance;

    /// <summary>
    /// Selected tab: 1 employees, 2 inventory, 3 character details, 4 events; any other value gets
    /// one page and no content.
    /// </summary>
    private int mode;
    private int page;
    private int pageTotal;
    /// <summary>
    /// 1 means the left slot is still free; PopulatePage raises it after each employee or item
    /// record it places.
    /// </summary>
    private int currentPosition = 1;

    private AudioSource sfx;

    /// <summary>
    /// Exposes the cached AudioSource so other objects can reach or replace it.
    /// </summary>
    public AudioSource Sfx { get { return sfx; } set { sfx = value; } }

    [SerializeField]
    private AudioClip taccuinoSound;

    [SerializeField]
    private AudioClip pageSound;

    [SerializeField]
    private AudioClip stopTaskSound;

    [SerializeField]
    private GameObject listPrevButton;

    [SerializeField]
    private GameObject listNextButton;

    [SerializeField]
    private GameObject employeeRecordPrefab;

    [SerializeField]
    private GameObject itemRecordPrefab;

    [SerializeField]
    private GameObject pcInfoPrefab;

    [SerializeField]
    private GameObject pcSkillsPrefab;

    [SerializeField]
    private GameObject pcStoryPrefab;

    [SerializeField]
    private GameObject shopInfoPrefab;

    [SerializeField]
    private GameObject eventsInfoPrefab;

    [SerializeField]
    private GameObject listEmptyPrefab;

    [SerializeField]
    private GameObject exitButton;

    [SerializeField]
    private GameObject employeesButton;

    [SerializeField]
    private GameObject inventoryButton;

    [SerializeField]
    private GameObject pcButton;

    [SerializeField]
    private GameObject worldButton;

    [SerializeField]
    private GameObject employeeActive;

    [SerializeField]
    private GameObject inventoryActive;

    [SerializeField]
    private GameObject pcActive;

    [SerializeField]
    private GameObject worldActive;

    [SerializeField]
    private GameObject employeeInactive;

    [SerializeField]
    private GameObject inventoryInactive;

    [SerializeField]
    private GameObject pcInactive;

    [SerializeField]
    private GameObject worldInactive;

    [SerializeField]
    private GameObject page1;

    [SerializeField]
    private GameObject page2;

    [SerializeField]
    private GameObject tableGameInfo;

    [SerializeField]
    private GameObject startDayCanvas;

    public static TaccuinoWindowCanvas Instance { get { return instance; } }

    // Use this for initialization
    private void Awake()
    {
        instance = this;
        sfx = GetComponent<AudioSource>();
    }

    private void OnDestroy()
    {
        StopCoroutine(IEExitWindow());
    }

    // Open the window.
    public void Initialize(int openMode, bool playSound = true)
    {
        // Shown again here because ExitWindow hides it while the window closes.
        exitButton.SetActive(true);

        if (playSound)
        {
            sfx.clip = taccuinoSound;
            Utils.PlayEffectAudioSource(sfx);
        }

        mode = openMode;
        ButtonsUpdate(mode);
        // Every tab switch starts at the first spread.
        page = 1;

        switch (mode)
        {
            // Employees
            case 1:
                // Rounded up, with at least one page: 5 employees give ceil(2.5) = 3 pages, and 0
                // employees still give 1 so the empty notice has a page.
                pageTotal = Mathf.Max(Mathf.CeilToInt((float)ShopManager.Instance.TotalEmployeeList().Count / ITEMS_PER_PAGE), page);
                break;
            // Inventory items
            case 2:
                pageTotal = Mathf.Max(Mathf.CeilToInt((float)GameManager.Instance.Game.Shop.InventoryList.Count / ITEMS_PER_PAGE), page);
                break;
            // PC Details
            case 3:
                // The first spread holds character info and skills, so stories start on page 2 and
                // the total is never below 2. With, say, STORIES_PER_PAGE = 3 and 7 visible
                // outcomes, ceil(7 / 6) = 2 and pageTotal = 3.
                pageTotal = 1 + Mathf.Max(Mathf.CeilToInt((float)GameManager.Instance.Game.GetVisibleEncounterOutcomeListCount() / (ITEMS_PER_PAGE * PCStory.STORIES_PER_PAGE)), page);
                break;
            // Events
            case 4:
                // Page 1 holds the shop info plus one block of EVENTS_PER_PAGE events; later
                // spreads hold two blocks. With, say, EVENTS_PER_PAGE = 5 and 12 events: ceil(7 /
                // 10) = 1, so 2 pages. With 5 or fewer events the total is 1.
                pageTotal = 1 + (GameManager.Instance.Game.DirectEventList.Count > EventsWorldDetails.EVENTS_PER_PAGE ? Mathf.Max(Mathf.CeilToInt((float)(GameManager.Instance.Game.DirectEventList.Count - EventsWorldDetails.EVENTS_PER_PAGE) / (ITEMS_PER_PAGE * EventsWorldDetails.EVENTS_PER_PAGE)), page) : 0);
                break;
            default:
                pageTotal = 1;
                break;
        }

        PopulatePage();

        // Runs after PopulatePage, so these settings replace any button state the events tab set
        // while filling page 1.
        listPrevButton.SetActive(false);
        if (page == pageTotal)
            listNextButton.SetActive(false);
        else
            listNextButton.SetActive(true);

        // Each tab shows its own tutorial tip until the player hides it.
        if (mode == 1 && !OptionsService.IsTutorialTipHidden(TutorialTip.EMPLOYEES))
        {
            GameObject tutorialWindow = Instantiate(AssetBundleManager.Instance.GetTutorialWindow());
            tutorialWindow.GetComponent<TutorialWindowCanvas>().Initialize(TutorialTip.EMPLOYEES);
        }

        if (mode == 2 && !OptionsService.IsTutorialTipHidden(TutorialTip.INVENTORY))
        {
            GameObject tutorialWindow = Instantiate(AssetBundleManager.Instance.GetTutorialWindow());
            tutorialWindow.GetComponent<TutorialWindowCanvas>().Initialize(TutorialTip.INVENTORY);
        }

        if (mode == 3 && !OptionsService.IsTutorialTipHidden(TutorialTip.PG_DETAILS))
        {
            GameObject tutorialWindow = Instantiate(AssetBundleManager.Instance.GetTutorialWindow());
            tutorialWindow.GetComponent<TutorialWindowCanvas>().Initialize(TutorialTip.PG_DETAILS);
        }

        if (mode == 4 && !OptionsService.IsTutorialTipHidden(TutorialTip.EVENTS))
        {
            GameObject tutorialWindow = Instantiate(AssetBundleManager.Instance.GetTutorialWindow());
            tutorialWindow.GetComponent<TutorialWindowCanvas>().Initialize(TutorialTip.EVENTS);
        }
    }

    public void TaccuinoGo()
    {
        // The same bool drives the slide animation; AnimationDone clears it so it can play again.
        GetComponent<Animator>().SetBool("move", true);
    }

    public void AnimationDone()
    {
        GetComponent<Animator>().SetBool("move", false);
    }

    public void EmployeeButton()
    {
        sfx.clip = taccuinoSound;
        Utils.PlayEffectAudioSource(sfx);

        Initialize(1);
    }

    public void InventoryButton()
    {
        sfx.clip = taccuinoSound;
        Utils.PlayEffectAudioSource(sfx);

        Initialize(2);
    }

    public void PCButton()
    {
        sfx.clip = taccuinoSound;
        Utils.PlayEffectAudioSource(sfx);

        Initialize(3);
    }

    public void WorldButton()
    {
        sfx.clip = taccuinoSound;
        Utils.PlayEffectAudioSource(sfx);

        Initialize(4);
    }

    /// <summary>
    /// The selected tab's button is locked, its active marker is shown and its inactive marker
    /// hidden; the other three tabs get the opposite. Modes outside 1 to 4 leave all of them
    /// unchanged.
    /// </summary>
    private void ButtonsUpdate(int mode)
    {
        if (mode == 1)
        {
            employeesButton.GetComponent<Button>().interactable = false;
            inventoryButton.GetComponent<Button>().interactable = true;
            pcButton.GetComponent<Button>().interactable = true;
            worldButton.GetComponent<Button>().interactable = true;

            employeeActive.SetActive(true);
            inventoryActive.SetActive(false);
            pcActive.SetActive(false);
            worldActive.SetActive(false);

            employeeInactive.SetActive(false);
            inventoryInactive.SetActive(true);
            pcInactive.SetActive(true);
            worldInactive.SetActive(true);
        }
        else if (mode == 2)
        {
            employeesButton.GetComponent<Button>().interactable = true;
            inventoryButton.GetComponent<Button>().interactable = false;
            pcButton.GetComponent<Button>().interactable = true;
            worldButton.GetComponent<Button>().interactable = true;

            employeeActive.SetActive(false);
            inventoryActive.SetActive(true);
            pcActive.SetActive(false);
            worldActive.SetActive(false);

            employeeInactive.SetActive(true);
            inventoryInactive.SetActive(false);
            pcInactive.SetActive(true);
            worldInactive.SetActive(true);

        }
        else if (mode == 3)
        {
            employeesButton.GetComponent<Button>().interactable = true;
            inventoryButton.GetComponent<Button>().interactable = true;
            pcButton.GetComponent<Button>().interactable = false;
            worldButton.GetComponent<Button>().interactable = true;

            employeeActive.SetActive(false);
            inventoryActive.SetActive(false);
            pcActive.SetActive(true);
            worldActive.SetActive(false);

            employeeInactive.SetActive(true);
            inventoryInactive.SetActive(true);
            pcInactive.SetActive(false);
            worldInactive.SetActive(true);
        }
        else if (mode == 4)
        {
            employeesButton.GetComponent<Button>().interactable = true;
            inventoryButton.GetComponent<Button>().interactable = true;
            pcButton.GetComponent<Button>().interactable = true;
            worldButton.GetComponent<Button>().interactable = false;

            employeeActive.SetActive(false);
            inventoryActive.SetActive(false);
            pcActive.SetActive(false);
            worldActive.SetActive(true);

            employeeInactive.SetActive(true);
            inventoryInactive.SetActive(true);
            pcInactive.SetActive(true);
            worldInactive.SetActive(false);
        }
    }

    // Page navigation
    public void NextPage()
    {
        // No bounds check here: the next button is hidden on the last page, and that is what keeps
        // page from going past pageTotal.
        sfx.clip = pageSound;
        Utils.PlayEffectAudioSource(sfx);

        listPrevButton.SetActive(true);
        page++;
        PopulatePage();

        if (page == pageTotal)
            listNextButton.SetActive(false);
    }

    public void PrevPage()
    {
        sfx.clip = pageSound;
        Utils.PlayEffectAudioSource(sfx);

        listNextButton.SetActive(true);
        page--;
        PopulatePage();

        if (page == pageTotal)
            listNextButton.SetActive(false);

        // On page 1 there is nothing before, so the previous button is hidden.
        if (page == 1)
            listPrevButton.SetActive(false);
    }

    public void ExitWindow()
    {
        // Hidden at once so the close cannot be started twice while the coroutine waits.
        exitButton.SetActive(false);
        StartCoroutine(IEExitWindow());
    }

    private IEnumerator IEExitWindow()
    {
        TaccuinoGo();
        // Realtime wait, so the close animation still finishes if the game's time scale is 0.
        yield return new WaitForSecondsRealtime(.5f);

        ClearPage();
        gameObject.SetActive(false);

        // The director's animator bools decide which screen comes back; if both are set, both
        // animations start.
        if (MainGameDirector.Instance.gameObject.GetComponent<Animator>().GetBool("StartDay"))
            startDayCanvas.GetComponent<Animator>().SetBool("move", true);

        if (MainGameDirector.Instance.gameObject.GetComponent<Animator>().GetBool("MainGame"))
            tableGameInfo.GetComponent<Animator>().SetTrigger("taccuinoMGGoIn");
    }

    public void PopulatePage()
    {
        // Also resets currentPosition, so each refill starts at the left slot.
        ClearPage();

        // Employees mode
        if (mode == 1)
        {
            List<Employee> totalEmployeeList = ShopManager.Instance.TotalEmployeeList();
            // First index on this spread: page 3 starts at 4. With 5 employees it runs from 4 up
            // to min(6, 5) = 5, so one record goes on the left.
            int totalEmployeeListIndex = ITEMS_PER_PAGE * (page - 1);
            for (int i = totalEmployeeListIndex, maxIndex = Mathf.Min(totalEmployeeListIndex + ITEMS_PER_PAGE, totalEmployeeList.Count); i < maxIndex; i++)
            {
                GameObject employeeRecordObject = Instantiate(employeeRecordPrefab);
                employeeRecordObject.transform.SetParent(GetFirstFreePosition(), false);
                employeeRecordObject.GetComponent<EmployeeRecord>().Initialize(totalEmployeeList.ElementAt(i));
                currentPosition++;
            }

            // currentPosition still 1 means nothing was placed, so a notice goes on the left page
            // instead.
            if (currentPosition == 1)
                ShowEmptyListElement(TextManager.NoHiredEmployees());
        }

        // Inventory items mode
        if (mode == 2)
        {
            int inventoryListIndex = ITEMS_PER_PAGE * (page - 1);
            List<InventoryItem> inventory = GameManager.Instance.Game.Shop.InventoryList;
            for (int i = inventoryListIndex, maxIndex = Mathf.Min(inventoryListIndex + ITEMS_PER_PAGE, inventory.Count); i < maxIndex; i++)
            {
                GameObject newItemRecord = Instantiate(itemRecordPrefab);
                newItemRecord.transform.SetParent(GetFirstFreePosition(), false);
                newItemRecord.GetComponent<InventoryItemRecord>().Initialize(inventory.ElementAt(i));
                currentPosition++;
            }

            if (currentPosition == 1)
                ShowEmptyListElement(TextManager.NoItemsInInventory());
        }

        // PG pages
        if (mode == 3)
        {
            // Page 1 is the fixed info and skills spread; stories start from page 2.
            if (page == 1)
            {
                GameObject pcInfo = Instantiate(pcInfoPrefab);
                pcInfo.transform.SetParent(page1.transform, false);

                GameObject pcSkills = Instantiate(pcSkillsPrefab);
                pcSkills.transform.SetParent(page2.transform, false);
            }
            else
            {
                GameObject pcStory1 = Instantiate(pcStoryPrefab);
                // PCStory receives the page number and which half (1 left, 2 right) and chooses
                // its own stories from them.
                pcStory1.GetComponent<PCStory>().Initialize(page, 1);
                pcStory1.transform.SetParent(page1.transform, false);

                // The right half appears only if outcomes remain after all earlier story pages
                // plus the left half: on page 2 it needs more than STORIES_PER_PAGE outcomes.
                if (GameManager.Instance.Game.GetVisibleEncounterOutcomeListCount() > ITEMS_PER_PAGE * PCStory.STORIES_PER_PAGE * (page - 2) + PCStory.STORIES_PER_PAGE)
                {
                    GameObject pcStory2 = Instantiate(pcStoryPrefab);
                    pcStory2.GetComponent<PCStory>().Initialize(page, 2);
                    pcStory2.transform.SetParent(page2.transform, false);
                }
            }
        }

        // Events
        if (mode == 4)
        {
            if (page == 1)
            {
                GameObject shopInfo = Instantiate(shopInfoPrefab);
                shopInfo.transform.SetParent(page1.transform, false);

                GameObject eventInfo = Instantiate(eventsInfoPrefab);
                eventInfo.GetComponent<EventsWorldDetails>().Initialize(page, 1);
                eventInfo.transform.SetParent(page2.transform, false);

                // On page 1 the previous button is forced off; later pages force it on, since
                // there is always a page before.
                listPrevButton.SetActive(false);
            }
            else
            {
                GameObject eventInfo1 = Instantiate(eventsInfoPrefab);
                eventInfo1.GetComponent<EventsWorldDetails>().Initialize(page, 1);
                eventInfo1.transform.SetParent(page1.transform, false);

                // On page 2 the right block needs more than 2 × EVENTS_PER_PAGE events, because
                // page 1 held one block and this page's left block another.
                if (GameManager.Instance.Game.DirectEventList.Count > EventsWorldDetails.EVENTS_PER_PAGE * ITEMS_PER_PAGE * (page - 1))
                {
                    GameObject eventInfo2 = Instantiate(eventsInfoPrefab);
                    eventInfo2.GetComponent<EventsWorldDetails>().Initialize(page, 2);
                    eventInfo2.transform.SetParent(page2.transform, false);
                }

                listPrevButton.SetActive(true);
            }

            // The threshold is how many events this page and the ones before it can hold, the same
            // count pageTotal uses. This branch only turns the next button on; NextPage and
            // Initialize turn it off.
            if (GameManager.Instance.Game.DirectEventList.Count > EventsWorldDetails.EVENTS_PER_PAGE * ITEMS_PER_PAGE * page - EventsWorldDetails.EVENTS_PER_PAGE)
            {
                listNextButton.SetActive(true);
            }

        }
    }

    private void ShowEmptyListElement(string text)
    {
        // Always placed in the left slot.
        GameObject emptyRecord = Instantiate(listEmptyPrefab);
        emptyRecord.transform.SetParent(page1.transform, false);
        emptyRecord.GetComponentInChildren<Text>().text = text;
    }

    private void ClearPage()
    {
        currentPosition = 1;
        // The tag search covers the whole scene, not just this window's children, so every object
        // tagged TaccuinoRecord anywhere is destroyed. Destroy takes effect at the end of the
        // frame.
        GameObject[] taccuinoRecords = GameObject.FindGameObjectsWithTag("TaccuinoRecord");
        for (int i = 0; i < taccuinoRecords.Length; i++)
        {
            Destroy(taccuinoRecords[i]);
        }
    }

    private Transform GetFirstFreePosition()
    {
        // Only two records go on a spread, so every position after 1 uses the right slot.
        if (currentPosition == 1)
            return page1.transform;
        else
            return page2.transform;
    }

    public void PlayStopTaskSound()
    {
        // Reads the AudioSource again through this local variable rather than the cached field.
        AudioSource sfx = gameObject.GetComponent<AudioSource>();
        sfx.clip = stopTaskSound;
        Utils.PlayEffectAudioSource(sfx);
    }
}
