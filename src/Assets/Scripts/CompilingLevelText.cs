/*
 * Animates a loading label with one to three trailing dots, adding a dot every phaseInterval
 * seconds and restarting from one dot each time the object is enabled.
 */
using UnityEngine;
using TMPro;
public class CompilingLevelText : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI textComponent;
    private float timer = 0f;
    public float phaseInterval;
    private int phase = 1;

    void OnEnable()
    {
        timer = 0f;
        textComponent.text = "Compiling Level.";
        phase = 1;
    }

    void Update()
    {
        timer += Time.deltaTime;

        if (timer >= phaseInterval)
        {
            textComponent.text = "Compiling Level" + new string('.', phase);
            phase = (phase % 3) + 1;
            timer = 0f;
        }
    }
}
