/*
 * Inspector-editable data. MaterialData and HandleObjectData are serializable records, and
 * MaterialHolder gathers them into lists of positive and negative materials and of weapon-part
 * prefabs. It also holds a currentDepth that starts at 1. The holder has no logic of its own and
 * only stores what other scripts read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MaterialData
{
    public Material material;
    public float weight;
    public int startValue;
    public int endValue;
    public int exponentialStart;
    public int exponentialEnd;
    public int fadeOutValue;
    public bool doesInverse;
    public int intervalValue;
}

[System.Serializable]
public class HandleObjectData
{
    public GameObject prefab;
    public float xOffset;
    public float yOffset;
}

public class MaterialHolder : MonoBehaviour
{
    public int currentDepth = 1;
    public List<MaterialData> positiveMaterials = new List<MaterialData>();
    public List<MaterialData> negativeMaterials = new List<MaterialData>();

    public List<HandleObjectData> handleObjects = new List<HandleObjectData>();
    public List<GameObject> lHiltObjects = new List<GameObject>();
    public List<GameObject> sHiltObjects = new List<GameObject>();
    public List<GameObject> lShaftObjects = new List<GameObject>();
    public List<GameObject> sShaftObjects = new List<GameObject>();
}
