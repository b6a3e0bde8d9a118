/*
 * Copies MaterialHolder.currentDepth, taken from the object named RoomManager, into a text label
 * every frame.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class DepthText : MonoBehaviour
{
    private MaterialHolder materialHolder;
    [SerializeField] private TextMeshProUGUI textComponent;

    void Start()
    {
        materialHolder = GameObject.Find("RoomManager").GetComponent<MaterialHolder>();

    }

    void Update()
    {
        textComponent.text = materialHolder.currentDepth.ToString();
    }
}
