/*
 * Warning-style notification for a spawned cop car: clicking it runs the base interaction, then
 * makes the camera follow the truck view.
 */
using UnityEngine;

public class CopCarSpawnedNotification : InteractiveNotification
{
    TruckView truckView;
    
    public CopCarSpawnedNotification(TruckView truck, string desc, string sprite) : base(sprite, desc, NotificationStyle.Warning)
    {
        truckView = truck;
    }
        
    public override void OnInteraction()
    {
        base.OnInteraction();
        CameraController.Instance.StartFollow(truckView.transform);
    }
}
