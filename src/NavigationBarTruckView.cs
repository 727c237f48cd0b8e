/*
 * Keeps a navigation bar marker level with a truck by remapping the truck's world x to the bar's
 * width every frame.
 */
using UnityEngine;

public class NavigationBarTruckView : NavigationBarView
{
    private TruckView truckView;

    private RectTransform rectTrans;

    /// <summary>
    /// Setup must run before the first Update, since both fields are assigned only here.
    /// </summary>
    public void Setup(TruckView truckView)
    {
        this.truckView = truckView;
        rectTrans = GetComponent<RectTransform>();
    }

    private void Update()
    {
        rectTrans.anchoredPosition = CalcNavBarPosition(truckView.transform.position);
    }

    private Vector2 CalcNavBarPosition(Vector3 globalPosition)
    {
        float val = MathExtensions.Remap(truckView.transform.position.x, -1.4f, cityWidth + 1.4f, 0.0f, navBarWidth);
        return new Vector2(val + xOffset, yOffset);
    }
}
