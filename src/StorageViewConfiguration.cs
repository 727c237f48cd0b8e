/*
 * Asset that holds storage settings, per-cell positions and sorting data; Clone is shallow, so the
 * copy shares the cells list and the storageSettings object.
 */
using System.Collections.Generic;
using UnityEngine;

public class StorageViewConfiguration : ScriptableObject 
{
    public StorageModelSettings storageSettings;
    public List<Vector3> cells;

    public int sortingOrder;    
    public float viewOffset;

    public string sortingLayer;

    public StorageViewConfiguration Clone()
    {
        return MemberwiseClone() as StorageViewConfiguration;
    }

}
