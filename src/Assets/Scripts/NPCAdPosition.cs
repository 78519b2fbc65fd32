/*
 * Draws a 20-unit wire sphere at this object's position in the scene view.
 */
using UnityEngine;

public class NPCAdPosition : MonoBehaviour
{
    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, 20);
    }
}
