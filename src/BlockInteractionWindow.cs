/*
 * Window that also switches camera interaction through CameraController when it opens and closes,
 * after the base Window open or close runs.
 */
using UnityEngine;

public class BlockInteractionWindow : Torretix.UI.Window {

	public override void Open()
    {
        base.Open();
        CameraController.Instance.BlockInteraction(false);
    }
    public override void Close()
    {
        base.Close();
        CameraController.Instance.AllowInteraction(false);
    }
}
