/*
 * Options window for use during play. It blocks camera interaction while it is open and allows it
 * again when it closes, so the level underneath does not respond.
 */
using Torretix.UI;

public class GameOptionsWindow : MenuOptionsWindow {

    public override void Open() {
        base.Open();
        CameraController.Instance.BlockInteraction();
    }

    public override void Close() {
        base.Close();
        CameraController.Instance.AllowInteraction();
    }
}
