/*
 * Trigger for rooms without enemies: the player's first entry disables it and activates the POI.
 * When Blockades runs, it shows the blockades and polls each frame for a direct child named Weapon
 * under the POI. It destroys the blockades once that child is gone, for example after the player
 * reparents the weapon on pickup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NonSpawnerCollider : MonoBehaviour
{
    public bool playerEntered;
    [SerializeField] private GameObject POI;
    [SerializeField] private BoxCollider2D boxCollider2D;
    [SerializeField] private GameObject blockades;
    private GameObject weapon;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            playerEntered = true;
            boxCollider2D.enabled = false;
            POI.SetActive(true);
        }
    }
    public IEnumerator Blockades()
    {
        blockades.SetActive(true);
        var pedestal = POI.GetComponent<Transform>();
        while (true)
        {
            weapon = pedestal.Find("Weapon")?.gameObject;
            if (weapon == null)
            {
                Destroy(blockades);
                break;
            }
            yield return null;
        }
    }
}
