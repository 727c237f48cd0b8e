/*
 * Serializable colour pair for one notification style.
 */
using System;
using UnityEngine;

[Serializable]
public class NotificationStyleDesc
{
    public NotificationStyle style;
    public Color imgBack;
    public Color back; 
}
