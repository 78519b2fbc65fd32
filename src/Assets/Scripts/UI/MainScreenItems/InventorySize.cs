/*
 * Shows the inventory item count over the shop's inventory size, e.g. "12/20", and redraws only
 * when either value changes. The updater coroutine is stopped on disable or destroy and started
 * again on enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InventorySize : MonoBehaviour
{
    /// <summary>
    /// -1 cannot match a list count, so the first check redraws with the real values.
    /// </summary>
    private int oldItemCount = -1;
    private int oldMaxSize = -1;

    void Start()
    {
        StartCoroutine(InventorySizeUpdater());
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void OnEnable()
    {
        StartCoroutine(InventorySizeUpdater());
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    private IEnumerator InventorySizeUpdater()
    {
        while (true)
        {
            /* Attende una variazione di qualche elemento della lista */
            yield return new WaitUntil(() => GameManager.Instance.Game.Shop.InventoryList.Count != oldItemCount || GameManager.Instance.Game.Shop.BaseShop.InventorySize != oldMaxSize);
            GetComponent<Text>().text = GameManager.Instance.Game.Shop.InventoryList.Count + "/" + GameManager.Instance.Game.Shop.BaseShop.InventorySize;
            oldItemCount = GameManager.Instance.Game.Shop.InventoryList.Count;
            oldMaxSize = GameManager.Instance.Game.Shop.BaseShop.InventorySize;
        }
    }

}
