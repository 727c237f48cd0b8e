/*
 * Base for bar markers: on Start it caches the bar and city widths from NavigationBar and moves
 * the x origin to the bar's centre.
 */
using UnityEngine;

public class NavigationBarView : MonoBehaviour
{
    [SerializeField]
    protected float yOffset = 5.0f;

    protected float xOffset;
    protected float navBarWidth;
    protected float cityWidth;

    private void Start()
    {
        navBarWidth = NavigationBar.Instance.GetNavBarWidth();
        cityWidth = NavigationBar.Instance.GetCityWidth();
        xOffset = -(navBarWidth / 2.0f);
    }
}
