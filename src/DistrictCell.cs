/*
 * Draws one district's basement as a small map of coloured cell images inside a navigation bar
 * entry. Setup sizes the layout and creates an image for each cell that is not ground cell,
 * placing it by cell id. It then looks up the district by indexInNavBar and subscribes to its
 * authority changes, and OnDisable unsubscribes. Images are coloured by room type or product. When
 * authority changes, all images get brighter or darker and a notification is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class DistrictCell : MonoBehaviour
{
    public Color playerColor;
    public Color opiateRoomColor;
    public Color lsdRoomColor;
    public Color mdmaRoomColor;
    public Color weedRoomColor;
    public Image cellPrefab;
    public Image highlight;
    public Image alarm;
    /// <summary>
    /// Also used as the district index passed to City.GetDistrict, so it must be set before Setup
    /// runs.
    /// </summary>
    public int indexInNavBar;

    private District district;

    [SerializeField] private Image cellBackground;
    [SerializeField] private Text cellName;

    public Image[] cells;
    public int maxBasementWidth = 8;
    public float xOffset = 3f;
    public float yOffset = 3f;
    /// <summary>
    /// The amount added to or taken from each image's HSB brightness when ownership changes.
    /// </summary>
    public float authorityColorFall = 0.1f;

    private void OnDisable()
    {
        // district stays null until Setup runs, so this guard skips unsubscribing when Setup never
        // ran.
        if(district != null)
        {
            district.OnAuthorityChanged -= ChageAuthority;
        }
    }

    public void SetHighlight(Color color)
    {
        highlight.color = color;
        highlight.gameObject.SetActive(true);
    }
    
    public void DisableHighlight()
    {
        highlight.gameObject.SetActive(false);
    }

    public void SetAlarm(bool alarmState)
    {
        alarm.gameObject.SetActive(alarmState);
    }

    public void Setup(Basement basement)
    {
        var width = basement.GetHorizontalSize();
        var height = basement.GetVerticalSize();

        var layout = GetComponent<LayoutElement>();
        // This uses only maxBasementWidth, so every entry gets the same width. With the default of
        // 8 it is 7 * 3 + 4 = 25.
        layout.preferredWidth = layout.minWidth = (maxBasementWidth - 1) * 3 + 4;

        // Slots are indexed by cell id. Ground cells and deleted cells leave null entries.
        cells = new Image[width*height];

        for(int i = 0; i < basement.cells.Count; i++)
        {
            CreateCell(basement.cells[i]);
        }

        district = City.GetDistrict(indexInNavBar);
        district.OnAuthorityChanged += ChageAuthority;

        // A district the player does not hold starts with its images darkened by
        // authorityColorFall.
        if (district.authority != DistrictAuthority.Player) ChangeColor(false);
    }

    public void CreateCell(Cell cell)
    {
        if (cells.Length <= 0) return;

        var width = cell.district.basement.GetHorizontalSize();

        // Ground cells get no image.
        if (cell is GroundCell) return;

        var i = cell.id;

        Vector2 offset = new Vector2();
        // Centres the grid within maxBasementWidth columns. For width 4 and id 6: column 2 gives
        // 6, padding (8 - 4) / 2 * 3 gives 6, so x is 12. Row 1 gives y = -3.
        offset.x = (i % width) * xOffset + ((maxBasementWidth - width) / 2) * xOffset;
        offset.y = (i / width) * -yOffset;

        var instantiated = Instantiate(cellPrefab);

        // worldPositionStays is false, so the prefab keeps its local layout under this cell.
        instantiated.transform.SetParent(transform, false);

        instantiated.GetComponent<RectTransform>().anchoredPosition = offset;

        cells[i] = instantiated;

        ColorizeCell(instantiated, cell);
    }

    public void DeleteCell (Cell cell)
    {
        var i = cell.id;
        // Empty slots are skipped, so deleting a ground cell or deleting twice does nothing.
        if (cells.Length <= 0 || cells[cell.id] == null) return;
        Destroy(cells[i].gameObject);

        cells[i] = null;
    }

    public void UpdateCell(Cell cell)
    {
        DeleteCell(cell);
        CreateCell(cell);
    }

    private void ColorizeCell(Image image, Cell cell)
    {
        if(cell is RoomCell)
        {
            var room = ((RoomCell)cell).GetRoom();
            // This is an exact type match, so subclasses of these room data types fall through to
            // playerColor.
            if(room.GetRoomData().GetType() == typeof(ProductionRoomData))
            {
                image.color = GetProductColor(((ProductionRoomData)room.GetRoomData()).productionType);
            }
            else if (room.GetRoomData().GetType() == typeof(SellRoomData))
            {
                image.color = Color.magenta;
            }
            else
            {
                image.color = playerColor;
            }
        }
        else
        {
            image.color = playerColor;
        }
    }

    private Color GetProductColor(StoragableType productType)
    {
        // Any product type not listed falls back to playerColor.
        switch (productType)
        {
            case StoragableType.Green:
                return weedRoomColor;
            case StoragableType.Purple:
                return lsdRoomColor;
            case StoragableType.Brown:
                return opiateRoomColor;
            case StoragableType.White:
                return mdmaRoomColor;
            default:
                return playerColor;
        }
    }

    public void ChageAuthority()
    {
        // Reads the district's current authority again instead of taking it from the event.
        if (City.GetDistrict(indexInNavBar).authority == DistrictAuthority.Player)
        {
            NotificationManager.ShowUINotification("captured".Localize(), transform.position, Color.green);
            ChangeColor(true);
        }
        else
        {
            NotificationManager.ShowUINotification("lost".Localize(), transform.position, Color.red);
            ChangeColor(false);
        }
    }

    public void OnClick()
    {
        NavigationBar.Instance.SetscrollbarToDistricCell(indexInNavBar);
    }

    private void ChangeColor(bool own)
    {
        foreach (var image in cells)
        {
            if (image == null) continue;
            if (own)
            {
                // Brightens when the player takes the district and darkens when it is lost.
                image.color = ChangeBrightness(image.color, authorityColorFall);
            }
            else
            {
                image.color = ChangeBrightness(image.color, -authorityColorFall);
            }
        }
    }

    private Color ChangeBrightness(Color from, float strength)
    {
        var target = HSBColor.FromColor(from);
        // With a fall of 0.1, a brightness of 0.6 becomes 0.7 on capture or 0.5 on loss.
        target.b += strength;
        return target.ToColor();
    }
}
