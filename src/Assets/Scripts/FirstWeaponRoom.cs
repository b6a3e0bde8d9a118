/*
 * Marks the room as entered on the player's first contact, disabling its own trigger so it fires
 * once, and activates the POI object.
 */
using UnityEngine;

public class FirstWeaponRoom : MonoBehaviour
{
    public bool playerEntered;
    [SerializeField] private GameObject POI;
    [SerializeField] private BoxCollider2D boxCollider2D;
    [SerializeField] private GameObject blockades;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            playerEntered = true;
            boxCollider2D.enabled = false;
            POI.SetActive(true);
        }
    }
}
