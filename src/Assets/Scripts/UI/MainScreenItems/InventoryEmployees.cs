/*
 * Shows hired employees over available working locations, e.g. "3/5", and redraws only when either
 * number changes. The updater coroutine is stopped on disable or destroy and started again on
 * enable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class InventoryEmployees : MonoBehaviour
{
    /// <summary>
    /// -1 cannot match a list count, so the first check redraws with the real values.
    /// </summary>
    private int oldActualEmp = -1;
    private int oldTotalEmp = -1;

    private void Start()
    {
        StartCoroutine(InventoryEmployeeUpdater());
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void OnEnable()
    {
        StartCoroutine(InventoryEmployeeUpdater());
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    private IEnumerator InventoryEmployeeUpdater()
    {
        while (true)
        {
            /* Attende una variazione di qualche elemento della lista */
            yield return new WaitUntil(() => ShopManager.Instance.TotalEmployeeList().Count != oldActualEmp || GameManager.Instance.Game.Shop.BaseShop.WorkingLocations != oldTotalEmp);
            GetComponent<Text>().text = ShopManager.Instance.TotalEmployeeList().Count + "/" + GameManager.Instance.Game.Shop.BaseShop.WorkingLocations;
            oldActualEmp = ShopManager.Instance.TotalEmployeeList().Count;
            oldTotalEmp = GameManager.Instance.Game.Shop.BaseShop.WorkingLocations;
        }
    }
}
