/*
 * Draws an editor wire sphere of radius dimension at this position.
 */
using UnityEngine;

public class InventoryItemPosition : MonoBehaviour
{
    public float dimension = 20;

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, dimension);
    }
}
