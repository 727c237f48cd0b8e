/*
 * Keeps a navigation bar marker level with an offender truck, remapping its world x each frame
 * from the city span, widened by 1.4 on each side, to the bar width.
 */
using UnityEngine;

public class NavigationBarOffenderView : NavigationBarView
{
    private TruckView offenderTruckView;

    private RectTransform rectTrans;

    public void Setup(TruckView offenderTruckView)
    {
        this.offenderTruckView = offenderTruckView;
        rectTrans = GetComponent<RectTransform>();
    }

    private void Update()
    {
        rectTrans.anchoredPosition = CalcNavBarPosition(offenderTruckView.transform.position);
    }

    private Vector2 CalcNavBarPosition(Vector3 globalPosition)
    {
        // xOffset, minus half the bar width, then centres the 0 to navBarWidth result on zero.
        float val = MathExtensions.Remap(offenderTruckView.transform.position.x, -1.4f, cityWidth + 1.4f, 0.0f, navBarWidth);
        return new Vector2(val + xOffset, yOffset);
    }
}
