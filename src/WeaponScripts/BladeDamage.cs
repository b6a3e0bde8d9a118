/*
 * Holds a blade's attack and movement values as public fields, with no behaviour.
 */
using UnityEngine;

public class BladeDamage : MonoBehaviour
{
    public float attackDamage;
    public float attackSpeed;
    public float playerSpeed;
    public float length;
}
