/*
 * Floating damage number. Update lifts the object from its spawn point by moveDistance over
 * duration. The coroutine started by StartPopup grows the text from font size 1 to the given size
 * over growDuration. It then fades the alpha from 1 to 0 over another duration and destroys the
 * object. The rise and the fade run on separate clocks, so the rise finishes before the fade does.
 */
using TMPro;
using UnityEngine;

public class DamagePopup : MonoBehaviour
{
    public float duration = 1f;
    public float growDuration = 0.2f;
    public float moveDistance = 1f;
    public TextMeshPro damageText;
    private float currentTime;
    private float sizeIncreaseTime;
    private Vector3 startPosition;

    private void Start()
    {
        startPosition = transform.position;
    }

    private void Update()
    {
        if(currentTime < duration)
        {
            currentTime += Time.deltaTime;

            // Mathf.Lerp clamps t, so an overshoot past duration on the last frame still stops at
            // moveDistance.
            float t = currentTime / duration;
            transform.position = startPosition + Vector3.up * Mathf.Lerp(0f, moveDistance, t);
        }
    }

    public void StartPopup(int size)
    {
        StartCoroutine(GrowAndMove(size));
    }

    private System.Collections.IEnumerator GrowAndMove(int size)
    {
        damageText.fontSize = 1f;

        while(sizeIncreaseTime < growDuration)
        {
            sizeIncreaseTime += Time.deltaTime;

            float t = sizeIncreaseTime / growDuration;
            // The size is truncated to whole steps: with size 10 at t = 0.5 the lerp gives 5.5,
            // which is set as 5.
            damageText.fontSize = (int)Mathf.Lerp(1f, size, t);

            yield return null;
        }

        float fadeTime = 0f;

        while(fadeTime < duration)
        {
            fadeTime += Time.deltaTime;

            float t = fadeTime / duration;
            float a = Mathf.Lerp(1f, 0f, t);
            damageText.color = new Color(damageText.color.r, damageText.color.g, damageText.color.b, a);

            yield return null;
        }

        Destroy(gameObject);
    }
}
