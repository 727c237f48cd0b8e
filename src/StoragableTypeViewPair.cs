/*
 * Serializable wrapper holding a single StoragableType field.
 */
using UnityEngine;
[System.Serializable]
public class StoragableTypeViewPair
{
    [SerializeField]
    public StoragableType type;
}
