/*
 * Drives a room's visual devices. Setup, called from Room.Setup, subscribes to upgrade, lock,
 * unlock, removal and assignment events, places shadow and lamp views sized to the room, and
 * builds a name-keyed table of upgrade devices. OnRoomUpgradesChanged rebuilds the list of
 * animated active devices from the default devices plus every applied upgrade, and each event
 * handler sends one animator trigger to all of them. OnRoomRemove undoes the subscriptions.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary> All devices are logically connected to Room.cs, </summary>
public class RoomViewController : MonoBehaviour
{
    [SerializeField]
    List<GameObject> upgradeDevices;

    [SerializeField]
    List<GameObject> defaultDevices;

    [SerializeField]
    List<GameObject> sharedDevices;

    [SerializeField]
    bool lightAlwaysOn;

    /// <summary>
    /// Animators of the default devices and of currently shown upgrades; rebuilt on every upgrade
    /// change and targeted by all trigger handlers.
    /// </summary>
    List<Animator> activeDevices;

    Dictionary<string, GameObject> availableUpgrades;
    Room room;
    RoomData roomData;

    // Could be one of the devices of the room, but we need reference to the lamp at least some times
    GameObject lamp;

    public void Setup(Room currentRoom)
    {
        room = currentRoom;
        roomData = room.GetRoomData();

        // very important detail to handle
        roomData.OnUpgradesChanged += OnRoomUpgradesChanged;

        room.onRoomLock += OnRoomLock;
        room.onRoomUnlock += OnRoomUnlock;
        room.onRoomRemove += OnRoomRemove;

        room.onEmployeeAssignesToRoomCell += OnRoomAssignment;
        room.onEmployeeDisassignesFromRoomCell += OnRoomDisassignment;

        DecorBuilder.Instance.PlaceView("roomShadow" + roomData.size, gameObject);
        lamp = DecorBuilder.Instance.PlaceView("roomLamp" + roomData.size, gameObject);
        // An always-on lamp is switched on once and kept out of the animated list, so this
        // controller's triggers do not reach it; otherwise it works like any default device.
        if (lightAlwaysOn)
        {
            lamp.GetComponent<Animator>().SetTrigger("WorkingOn");
        }
        else
        {
            defaultDevices.Add(lamp);
        }

        availableUpgrades = new Dictionary<string, GameObject>();
        activeDevices = new List<Animator>();

        foreach (var sharedDevice in sharedDevices)
        {
            // Shared devices are instantiated as fresh copies for this room, while upgrade devices
            // are used as they are; both are keyed by name, so names must be unique or
            // Dictionary.Add throws.
            var upgrade = Instantiate(sharedDevice);
            upgrade.name = sharedDevice.name;
            availableUpgrades.Add(sharedDevice.name, upgrade);
        }

        foreach (var upgradeDevice in upgradeDevices)
        {
            availableUpgrades.Add(upgradeDevice.name, upgradeDevice);
        }

        // Applying the current upgrades at once shows upgrades the data already carries.
        OnRoomUpgradesChanged();
    }

    public void OnRoomRemove()
    {
        roomData.OnUpgradesChanged -= OnRoomUpgradesChanged;

        room.onRoomLock -= OnRoomLock;
        room.onRoomUnlock -= OnRoomUnlock;
        room.onRoomRemove -= OnRoomRemove;

        room.onEmployeeAssignesToRoomCell -= OnRoomAssignment;
        room.onEmployeeDisassignesFromRoomCell -= OnRoomDisassignment;
    }

    public void OnAlertOn()
    {
        foreach (var device in activeDevices)
        {
            // Unity's null check also skips animators whose objects were destroyed.
            if (device != null)
            {
                device.SetTrigger("AlertOn");
            }
        }
    }
    
    public void OnAlertOff()
    {
        foreach (var device in activeDevices)
        {
            if (device != null)
            {
                device.SetTrigger("AlertOff");
            }
        }
    }

    public void OnRoomLock()
    {
        foreach (var device in activeDevices)
        {
            if (device != null)
            {
                device.SetTrigger("Locked");
            }
        }
    }

    public void OnRoomUnlock()
    {
        foreach (var device in activeDevices)
        {
            if (device != null)
            {
                device.SetTrigger("Unlocked");
            }
        }
    }

    public void OnRoomAssignment(int i)
    {
        foreach (var device in activeDevices)
        {
            if (device != null)
            {
                device.SetTrigger("WorkingOn");
            }
        }
    }
    
    public void OnRoomDisassignment(int i)
    {
        foreach (var device in activeDevices)
        {
            if (device != null)
            {
                device.SetTrigger("WorkingOff");
            }
        }
    }

    public void OnRoomUpgradesChanged()
    {
        activeDevices.Clear();

        foreach (var device in defaultDevices)
        {
            if (device.GetComponent<Animator>() != null)
            {
                activeDevices.Add(device.GetComponent<Animator>());
            }
        }

        // disable all upgrades by default
        foreach (var device in availableUpgrades.Values)
        {
            // Hiding every upgrade first means an upgrade dropped from currentUpgrades disappears
            // when the list is reapplied.
            device.SetActive(false);
        }

        // then apply changes
        foreach (var currentUpgradeIndex in roomData.currentUpgrades)
        {
            // The upgrade's viewName must match a key from Setup, or the lookup throws
            // KeyNotFoundException.
            var upgrade = availableUpgrades[roomData.availabaleUpgrades[currentUpgradeIndex].viewName];
            upgrade.SetActive(true);
            
            // fix order on global scale
            foreach (var t in upgrade.GetComponentsInChildren<SpriteRenderer>(false))
            {
                EffectsManager.Appear(t);
            }

            if (upgrade.GetComponent<Animator>() != null)
            {
                activeDevices.Add(upgrade.GetComponent<Animator>());
            }
        }
    }
}
