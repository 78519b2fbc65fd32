/*
 * Fills one inventory row for an InventoryItem and handles its buttons. Initialize must run first:
 * it sets the picture, condition, rarity and prices. It then either shows the progress of the
 * employee task already on the item, or decides which restore, estimate and forge buttons appear
 * and are enabled, caching the restore and estimate costs. TaskButton later passes the matching
 * cached cost to a new TaskWindow, TrashItemButton opens the trash window, and LockItemButton
 * toggles the item's lock while keeping the shop's displayed sprites in step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InventoryItemRecord : MonoBehaviour
{
    [SerializeField] private GameObject taskWindowPrefab;
    [SerializeField] private GameObject trashItemWindowPrefab;
    [SerializeField] private Sprite lockedItemSprite;
    [SerializeField] private Sprite unlockedItemSprite;

    [SerializeField] private GameObject lockButtonImage;
    [SerializeField] private GameObject itemImage;
    [SerializeField] private GameObject conditionsLayer;
    [SerializeField] private GameObject description;
    [SerializeField] private GameObject conditions;
    [SerializeField] private GameObject rarity;
    [SerializeField] private GameObject estimatedPriceValue;
    [SerializeField] private GameObject paidValue;
    [SerializeField] private GameObject underTaskElements;
    [SerializeField] private GameObject timbroFake;
    [SerializeField] private GameObject timbroExpert;

    [SerializeField] private GameObject repairButton;
    [SerializeField] private GameObject estimateButton;
    [SerializeField] private GameObject forgeButton;
    [SerializeField] private GameObject trashItemButton;

    [SerializeField] private Sprite repairIcon;
    [SerializeField] private Sprite estimateIcon;
    [SerializeField] private Sprite forgeIcon;

    /// <summary>
    /// Set only by Initialize; TaskButton, TrashItemButton and LockItemButton all use it.
    /// </summary>
    private InventoryItem inventoryItem;
    /// <summary>
    /// Costs come from the highest-level taskable employee. Each is updated only when its task is
    /// possible, otherwise it keeps its previous value (0 on a fresh row).
    /// </summary>
    private int estimateCost;
    private int restoreCost;
    private bool buttonPressed;
    
    private void Awake()
    {
    }

    public void Initialize(InventoryItem inventoryItem)
    {
        this.inventoryItem = inventoryItem;

        itemImage.GetComponent<Image>().sprite = AssetBundleManager.Instance.GetItemSprite(inventoryItem.Item.BaseItem.SpriteName);
        ItemAsset.SetConditionSprite(inventoryItem.Item.Quality, conditionsLayer.GetComponent<Image>());
        description.GetComponent<Text>().text = TextManager.ToUpperCaseFirstLetter(inventoryItem.Item.Description);
        conditions.GetComponent<Text>().text = QualityMethods.getDescription(inventoryItem.Item.Quality);
        conditions.GetComponent<Text>().color = QualityMethods.getColor(inventoryItem.Item.Quality);
        rarity.GetComponent<Text>().text = RarityMethods.getDescription(inventoryItem.Item.FinalRarity);
        rarity.GetComponent<Text>().color = RarityMethods.getColor(inventoryItem.Item.FinalRarity);
        // An EstimatedPrice of 0 is shown as "$ ???" instead of a money amount.
        estimatedPriceValue.GetComponent<Text>().text = inventoryItem.EstimatedPrice == 0 ? "$ ???" : Utils.GetLocalizedStringForMoney(inventoryItem.EstimatedPrice);
        paidValue.GetComponent<Text>().text = Utils.GetLocalizedStringForMoney(inventoryItem.Payed);

        EmployeeTask employeeTask = ShopManager.Instance.GetTaskByItem(inventoryItem);
        // An item already under a task hides all three task buttons and shows that task's progress
        // instead.
        if (employeeTask != null)
        {
            repairButton.SetActive(false);
            estimateButton.SetActive(false);
            forgeButton.SetActive(false);

            Employee employee = ShopManager.Instance.GetEmployee(employeeTask.EmployeeId);
            underTaskElements.transform.Find("CurrentTaskIcon").GetComponent<Image>().sprite = GetTaskIcon(employee.EmployeeType);
            Slider slider = underTaskElements.transform.Find("CurrentTaskSlider").GetComponent<Slider>();
            int totalWork = employee.GetTaskLife(inventoryItem.Item);
            slider.maxValue = totalWork;
            // The slider shows work done: with a total of 10 and a remaining Life of 4, it sits at
            // 6 of 10.
            slider.value = totalWork - employeeTask.Life;
            slider.transform.Find("FillMask/FillArea/Text").GetComponent<Text>().text = TextManager.ItemUnderTask(employeeTask);
            underTaskElements.SetActive(true);
        }
        else
        {
            underTaskElements.SetActive(false);

            // The button is shown whenever a restorer is employed, but enabled only when a
            // taskable restorer exists and IsItemRestorable passes.
            if (ShopManager.Instance.HasEmployee(EmployeeType.RESTORER))
            {
                List<Employee> restorerList = ShopManager.Instance.GetTaskableEmployeeList(EmployeeType.RESTORER);
                if (IsItemRestorable(restorerList, inventoryItem))
                {
                    repairButton.GetComponent<Button>().interactable = true;
                    // The cost is that of the highest-level restorer in the taskable list;
                    // TaskButton later passes this value to the TaskWindow.
                    restoreCost = Utils.GetHighestLevelEmployee(restorerList).GetTaskCost(inventoryItem.Item);
                }
                else
                {
                    repairButton.GetComponent<Button>().interactable = false;
                }

                repairButton.SetActive(true);
            }
            else
            {
                repairButton.SetActive(false);
            }

            if (ShopManager.Instance.HasEmployee(EmployeeType.EXPERT))
            {
                List<Employee> expertList = ShopManager.Instance.GetTaskableEmployeeList(EmployeeType.EXPERT);
                // Same pattern as the restorer: visible with any expert, enabled only when a
                // taskable expert can estimate this item.
                if (IsItemEstimable(expertList, inventoryItem))
                {
                    estimateButton.GetComponent<Button>().interactable = true;
                    estimateCost = Utils.GetHighestLevelEmployee(expertList).GetTaskCost(inventoryItem.Item);
                }
                else
                {
                    estimateButton.GetComponent<Button>().interactable = false;
                }

                estimateButton.SetActive(true);
            }
            else
            {
                estimateButton.SetActive(false);
            }

            if (ShopManager.Instance.HasEmployee(EmployeeType.FORGER))
            {
                // No forge cost is computed here; TaskButton passes 0 for forgers.
                List<Employee> forgerList = ShopManager.Instance.GetTaskableEmployeeList(EmployeeType.FORGER);
                forgeButton.GetComponent<Button>().interactable = IsItemForgeable(forgerList, inventoryItem);
                forgeButton.SetActive(true);
            }
            else
            {
                forgeButton.SetActive(false);
            }
        }

        // Trashing is refused only in the main game, while the first queued customer is buying
        // this item.
        trashItemButton.GetComponent<Button>().interactable = IsItemTrashable(inventoryItem);

        if (inventoryItem.Locked)
        {
            lockButtonImage.GetComponent<Image>().sprite = lockedItemSprite;
        }
        else
        {
            lockButtonImage.GetComponent<Image>().sprite = unlockedItemSprite;
        }
        // Lock changes are allowed only at start of day, whatever the current lock state.
        lockButtonImage.GetComponent<Button>().interactable = IsItemLockable();

        // timbroFake follows IdentifiedAsCounterfeit and timbroExpert follows EstimatedByExpert,
        // and both are set again on each Initialize.
        timbroFake.SetActive(inventoryItem.IdentifiedAsCounterfeit);
        timbroExpert.SetActive(inventoryItem.EstimatedByExpert);
    }

    /// <summary>
    /// Needs a non-null, non-empty taskable list, an item not already VERY_GOOD, and start of day;
    /// the &amp;&amp; order checks for null before Count.
    /// </summary>
    private bool IsItemRestorable(List<Employee> freeRestorerList, InventoryItem inventoryItem)
    {
        return freeRestorerList != null
                && freeRestorerList.Count != 0
                && inventoryItem.Item.Quality != Quality.VERY_GOOD
                && MainGameDirector.Instance.IsStartDay();
    }

    /// <summary>
    /// Like IsItemRestorable, but blocks items already estimated by an expert instead of checking
    /// quality.
    /// </summary>
    private bool IsItemEstimable(List<Employee> freeExpertList, InventoryItem inventoryItem)
    {
        return freeExpertList != null
                && freeExpertList.Count != 0
                && !inventoryItem.EstimatedByExpert
                && MainGameDirector.Instance.IsStartDay();
    }

    /// <summary>
    /// Like IsItemRestorable, but needs the item's CanBeForged flag instead of a quality check.
    /// </summary>
    private bool IsItemForgeable(List<Employee> freeForgerList, InventoryItem inventoryItem)
    {
        return freeForgerList != null
                && freeForgerList.Count != 0
                && inventoryItem.CanBeForged
                && MainGameDirector.Instance.IsStartDay();
    }

    private bool IsItemTrashable(InventoryItem inventoryItem)
    {
        // The main-game check comes first, so NPCQueue is consulted only during the main game.
        if (MainGameDirector.Instance.IsMainGame() && NPCQueue.Instance.IsFirstCustomerBuyingThisItem(inventoryItem))
        {
            return false;
        }

        return true;
    }

    private bool IsItemLockable()
    {
        return MainGameDirector.Instance.IsStartDay();
    }

    /// <summary>
    /// Maps an employee type to its task icon; any other type logs an error and returns null,
    /// leaving the icon with no sprite.
    /// </summary>
    private Sprite GetTaskIcon(EmployeeType empType)
    {
        switch (empType)
        {
            case EmployeeType.EXPERT:
                return estimateIcon;
            case EmployeeType.RESTORER:
                return repairIcon;
            case EmployeeType.FORGER:
                return forgeIcon;
            default:
                Debug.LogError("Icona task non assegnata per il tipo emp: " + empType.ToString());
                return null;
        }
    }

    /// <summary>
    /// employeeType is the string from the button, converted by EmployeeTypeMethods.getEmployeeType
    /// before the cost is chosen.
    /// </summary>
    public void TaskButton(string employeeType)
    {
        if (!buttonPressed)
        {
            buttonPressed = true;

            GameObject taskWindow = Instantiate(taskWindowPrefab);

            int costo;
            switch (EmployeeTypeMethods.getEmployeeType(employeeType))
            {
                case EmployeeType.EXPERT:
                    costo = estimateCost;
                    break;
                case EmployeeType.RESTORER:
                    costo = restoreCost;
                    break;
                case EmployeeType.FORGER:
                    costo = 0;
                    break;
                default:
                    // Any other type gets -1 as its cost, which is passed to TaskWindow unchanged.
                    costo = -1;
                    break;
            }

            taskWindow.GetComponent<TaskWindow>().Initialize(inventoryItem, costo, employeeType);
            buttonPressed = false;
        }
    }

    public void TrashItemButton()
    {
        if (!buttonPressed)
        {
            buttonPressed = true;

            GameObject trashItemWindow = Instantiate(trashItemWindowPrefab);

            // The trash window receives the same InventoryItem this row was initialized with.
            trashItemWindow.GetComponent<TrashItemWindowCanvas>().Initialize(inventoryItem);
            buttonPressed = false;
        }
    }

    public void LockItemButton()
    {
        if (!buttonPressed)
        {
            buttonPressed = true;

            // Unlocking adds the item's sprite back to the ShopAsset; locking removes it.
            if (inventoryItem.Locked) //Unlock
            {
                inventoryItem.Locked = false;
                lockButtonImage.GetComponent<Image>().sprite = unlockedItemSprite;
                FindObjectOfType<ShopAsset>().AddSprite(inventoryItem.Item);
            }
            else
            {
                // The lock tutorial window opens on each lock until that tip is hidden in the
                // options.
                if(!OptionsService.IsTutorialTipHidden(TutorialTip.LOCK_ITEM))
                {
                    GameObject tutorialWindow = Instantiate(AssetBundleManager.Instance.GetTutorialWindow());
                    tutorialWindow.GetComponent<TutorialWindowCanvas>().Initialize(TutorialTip.LOCK_ITEM, true);
                }

                inventoryItem.Locked = true;
                lockButtonImage.GetComponent<Image>().sprite = lockedItemSprite;
                FindObjectOfType<ShopAsset>().RemoveSprite(inventoryItem.Item);
            }

            buttonPressed = false;
        }
    }
    /// <summary>
    /// Disables only the estimate and repair buttons; the forge and trash buttons keep their state.
    /// </summary>
    private void DeactivateButtons()
    {
        estimateButton.GetComponent<Button>().interactable = false;
        repairButton.GetComponent<Button>().interactable = false;
    }

    /// <summary>
    /// Exposes the costs cached by Initialize; setting them changes what TaskButton passes on.
    /// </summary>
    public int EstimateCost
    {
        get
        {
            return estimateCost;
        }

        set
        {
            estimateCost = value;
        }
    }

    public int RestoreCost
    {
        get
        {
            return restoreCost;
        }

        set
        {
            restoreCost = value;
        }
    }
}
