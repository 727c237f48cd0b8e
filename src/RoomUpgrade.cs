/*
 * Serializable description of a room upgrade: name, view, price, electricity use, text, and a list
 * of keyed property changes, each marked None, Adding or Multiplying with a value.
 */
using Newtonsoft.Json;
using UnityEngine;

public enum UpgradePropertyChangeType { None = 0, Adding, Multiplying}
[System.Serializable]
public class UpgradePropertyChange
{
    public string key;
    public UpgradePropertyChangeType type;
    public float val;
    public bool swappedSign = false;
}

[System.Serializable]
public class RoomUpgrade
{
    public string name;
    public string viewName;
    public int price = 0;
    public int electricityConsumption = 0;
    public string description;
    public UpgradePropertyChange[] propertyChanges;
}
