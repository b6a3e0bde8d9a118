/*
 * Picks a sprite material for its object when Run is called. Past depth 10 it draws from
 * MaterialHolder's positive list, otherwise from the negative list. Each entry's weight is
 * recomputed from depth and written back into that shared list, then one entry is drawn in
 * proportion to its weight.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

public class MaterialChooser : MonoBehaviour
{
    MaterialHolder materialHolder;
    List<MaterialData> availableMaterials;
    public void Run()
    {
        materialHolder = GameObject.Find("RoomManager").GetComponent<MaterialHolder>();

        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();

        if (materialHolder.currentDepth > 10) { availableMaterials = materialHolder.positiveMaterials; }
        else { availableMaterials = materialHolder.negativeMaterials; }

        for (int i = 0; i < availableMaterials.Count; i++)
        {
            availableMaterials[i].weight = AdjustWeights(availableMaterials[i].startValue,
                                                         availableMaterials[i].endValue,
                                                         availableMaterials[i].exponentialStart,
                                                         availableMaterials[i].exponentialEnd,
                                                         availableMaterials[i].fadeOutValue,
                                                         availableMaterials[i].doesInverse,
                                                         availableMaterials[i].intervalValue);
            // Requires at least four entries. Entry 2 gets a floor of 0.5 when zero, and entry 3
            // gets 0.1 only in a pass where entry 2 is already nonzero.
            if (availableMaterials[2].weight == 0) { availableMaterials[2].weight = 0.5f; }
            else if (availableMaterials[3].weight == 0) { availableMaterials[3].weight = 0.1f; }
        }

        spriteRenderer.material = ChooseMaterial();
    }

    /// <summary>
    /// Maps depth to a weight: 0 before exponentialStart, then a quadratic ease from startValue to
    /// endValue up to exponentialEnd, then fadeOutValue. For example, start 2, end 6 and values 0
    /// and 10 at depth 4 give t = 0.5, squared 0.25, weight 2.5.
    /// </summary>
    float AdjustWeights(int startValue, int endValue, int exponentialStart, int exponentialEnd, int fadeOutValue, bool doesInverse, int intervalValue)
    {
        if (materialHolder.currentDepth < exponentialStart)
        {
            return 0;
        }
        else if (materialHolder.currentDepth < exponentialEnd)
        {
            float t = Mathf.InverseLerp(exponentialStart, exponentialEnd, materialHolder.currentDepth);
            float exponentialT = Mathf.Pow(t, 2); // change the material amount with quadratic equation
            return Mathf.Lerp(startValue, endValue, exponentialT);
        }
        else if (doesInverse)
        {
            if (materialHolder.currentDepth < exponentialEnd + intervalValue)
            {
                float t = Mathf.InverseLerp(exponentialStart + intervalValue, exponentialEnd + intervalValue, materialHolder.currentDepth);
                float exponentialT = Mathf.Pow(t, 2); // change the material amount with quadratic equation
                return Mathf.Lerp(endValue, startValue, exponentialT);
            }
            else { return fadeOutValue; }
        }
        else
        {
            return fadeOutValue;
        }
    }

    Material ChooseMaterial()
    {
        float totalWeight = 0f;
        foreach (var material in availableMaterials)
        {
            totalWeight += material.weight;
        }
        // Draws a value in [0, total) and returns the first entry whose running sum reaches it; an
        // empty list gives null.
        float randomValue = (float)(new Random().NextDouble() * totalWeight);
        float cumulativeWeight = 0f;
        foreach (var material in availableMaterials)
        {
            cumulativeWeight += material.weight;
            if (randomValue <= cumulativeWeight)
            {
                return material.material;
            }
        }
        return null;
    }
}
