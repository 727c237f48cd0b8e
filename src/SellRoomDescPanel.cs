/*
 * Shows a sell room's price for each rate slot, its sellability, its junkie count and its stamina
 * use. Setup stores the room data and fills all the labels at once.
 */
using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;

public class SellRoomDescPanel : MonoBehaviour, IUIContainerItem, IUITypedContainerItem {
    [SerializeField]
    private Text sellability;
    [SerializeField]
    private Text junkieLabel;
    [SerializeField]
    private Text[] sellRates;
    [SerializeField]
    private Text staminaLabel;

    private SellRoomData data;

    public System.Type GetDataType() {
        return typeof(SellRoomData);
    }

    public void Setup(object itemData, IUIContainer container) {
        data = itemData as SellRoomData;
        UpdateState();
    }

    public void UpdateState() {
        // Each label i shows sellPrice[i] after a dollar sign, so sellPrice needs at least as many
        // entries as there are labels.
        for (int i = 0; i < sellRates.Length; ++i) {
            sellRates[i].text = "$" + data.sellPrice[i];
        }
        sellability.text = data.sellability.ToString();
        junkieLabel.text = data.junkieCount.ToString();
        staminaLabel.text = " " + data.staminaConsumption;
    }

    public GameObject GetGameObject() {
        return gameObject;
    }
}
