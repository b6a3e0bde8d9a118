/*
 * Assembles a random weapon when it starts. A hilt type is drawn by weight, and its handle prefab
 * plus a random blade from the matching MaterialHolder list are instantiated, shifted by that
 * handle's offsets and parented here. The hitbox is sized from the combined length.
 * MaterialChooser then picks both materials before WeaponDamage.Run, which reads those materials,
 * the handle and chosenHilt. The stats window shows while the player touches an unheld weapon.
 */
using UnityEngine;

public class ConstructWeapon : MonoBehaviour
{
    MaterialHolder materialHolder;
    [SerializeField] GameObject statsWindow;
    [SerializeField] GameObject hitbox;
    GameObject blade;
    public GameObject handle;
    readonly int[] weights = new int[] { 30, 25, 20, 10 }; // (spear, broadsword, halberd, greatsword)
    float length;
    public bool isHeld;
    public int chosenHilt;

    /// <summary>
    /// Returns an index with probability proportional to its weight. With weights 30, 25, 20, 10
    /// the total is 85; a draw of 60 passes the running sums 30 and 55 and first falls under 75,
    /// giving index 2. If every weight is zero, index 0 comes back.
    /// </summary>
    int GetWeightedRandom(int[] weights)
    {
        int totalWeight = 0;
        foreach (int weight in weights)
        {
            totalWeight += weight;
        }

        int random = Random.Range(0, totalWeight);

        int cumulativeWeight = 0;
        for (int i = 0; i < weights.Length; i++)
        {
            cumulativeWeight += weights[i];
            if (random < cumulativeWeight)
            {
                return i;
            }
        }

        return 0;
    }

    void Start()
    {
        BoxCollider2D hitboxCollider = hitbox.GetComponent<BoxCollider2D>();
        materialHolder = GameObject.Find("RoomManager").GetComponent<MaterialHolder>();

        // chosenHilt is public because WeaponDamage sets stats by it; the index also selects the
        // handle entry and the blade list.
        int hiltIndex = GetWeightedRandom(weights);
        chosenHilt = hiltIndex;
        handle = Instantiate(materialHolder.handleObjects[hiltIndex].prefab, transform.position, Quaternion.identity);
        int bladeIndex;
        // Each hilt type has its own blade list and a fixed length added to the blade's own
        // length.
        switch (hiltIndex)
        {
            case 0: // Spear
                bladeIndex = Random.Range(0, materialHolder.lHiltObjects.Count);
                blade = Instantiate(materialHolder.lHiltObjects[bladeIndex], transform.position, Quaternion.identity);
                handle.transform.position += new Vector3(materialHolder.handleObjects[0].xOffset, materialHolder.handleObjects[0].yOffset, 0);
                blade.transform.position += new Vector3(materialHolder.handleObjects[0].xOffset, materialHolder.handleObjects[0].yOffset, 0);
                length = 0.75f + blade.GetComponent<BladeDamage>().length;
                break;

            case 1: // Broadsword
                bladeIndex = Random.Range(0, materialHolder.sHiltObjects.Count);
                blade = Instantiate(materialHolder.sHiltObjects[bladeIndex], transform.position, Quaternion.identity);
                handle.transform.position += new Vector3(materialHolder.handleObjects[1].xOffset, materialHolder.handleObjects[1].yOffset, 0);
                blade.transform.position += new Vector3(materialHolder.handleObjects[1].xOffset, materialHolder.handleObjects[1].yOffset, 0);
                length = 0.49f + blade.GetComponent<BladeDamage>().length;
                break;

            case 2: // Halberd
                bladeIndex = Random.Range(0, materialHolder.lShaftObjects.Count);
                blade = Instantiate(materialHolder.lShaftObjects[bladeIndex], transform.position, Quaternion.identity);
                handle.transform.position += new Vector3(materialHolder.handleObjects[2].xOffset, materialHolder.handleObjects[2].yOffset, 0);
                blade.transform.position += new Vector3(materialHolder.handleObjects[2].xOffset, materialHolder.handleObjects[2].yOffset, 0);
                length = 2.04f + blade.GetComponent<BladeDamage>().length;
                break;

            case 3: // Greatsword
                bladeIndex = Random.Range(0, materialHolder.sShaftObjects.Count);
                blade = Instantiate(materialHolder.sShaftObjects[bladeIndex], transform.position, Quaternion.identity);
                handle.transform.position += new Vector3(materialHolder.handleObjects[3].xOffset, materialHolder.handleObjects[3].yOffset, 0);
                blade.transform.position += new Vector3(materialHolder.handleObjects[3].xOffset, materialHolder.handleObjects[3].yOffset, 0);
                length = 1.37f + blade.GetComponent<BladeDamage>().length;
                break;
        }

        // The left edge stays at -0.75 and the right edge sits at length - 0.25; for example,
        // length 2 gives size 2.5 and offset 0.5.
        hitboxCollider.size = new Vector2(length + 0.5f, 0.4f);
        hitboxCollider.offset = new Vector2(length/2f - 0.5f, 0);

        handle.transform.parent = transform;
        blade.transform.parent = transform;
        // Materials must be chosen before WeaponDamage.Run, since it reads the sprites' material
        // names.
        handle.GetComponentInChildren<MaterialChooser>().Run();
        blade.GetComponent<MaterialChooser>().Run();
        blade.GetComponent<WeaponDamage>().Run();

        // Toggling the object runs the OnDisable and OnEnable cycle on it and its children.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !isHeld)
        {
            statsWindow.SetActive(true);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Hides the window on exit whether or not the weapon is held.
        if (other.CompareTag("Player"))
        {
            statsWindow.SetActive(false);
        }
    }
}
