/*
 * Checks three things: pausing saves a level's minigame, object and inventory state; re-entering
 * that level from level select restores it; and a different level starts fresh. The constructor
 * routes every scene load, so SelectLevelMenu builds the select screen and any other name rebuilds
 * Level. Level refills the fields, so after each Enter the arrays point at the new scene's
 * objects, and references from before it are destroyed. The class also covers inventory cell
 * layout and selection, and the location back button.
 */
using System.IO;
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using Xunit;
using static SceneBuilder;
using MG = EscapeEngine.Minigame.Minigame;

public class SavedProgressTests : GameTest
{
    MG[] games;
    GameplayObject[] objs;
    InventoryObject[] items;
    InventoryCellBuilder builder;
    UILabel caption;

    public SavedProgressTests()
    {
        Engine.SceneBuilder = name => { if (name == "SelectLevelMenu") SelectLevelMenu(); else Level(); };
    }

    static Inventory Bag => MonoSingleton<Inventory>.Instance;

    // A level: minigame 0 rests on objs[0], minigame 1 on objs[1] and the hidden objs[2]; three
    // inventory objects; the caption; the cells between a top and a bottom panel.
    void Level()
    {
        Camera();
        GameObject root = Create("Level");
        root.AddComponent<Inventory>();
        // Objects sit at x equal to their index, and objs[3] belongs to no minigame. The three
        // inventory objects reuse IDs 0 to 2.
        objs = new GameplayObject[4];
        items = new InventoryObject[3];
        for (int i = 0; i < 4; i++)
        {
            objs[i] = Child<GameplayObject>("G" + i, root);
            objs[i].ID.ID = i;
            objs[i].transform.localPosition = new Vector3(i, 1, 0);
            if (i < 3)
                (items[i] = Child<InventoryObject>("I" + i, root)).ID.ID = i;
        }
        // objs[2] starts hidden, which the second test relies on when it checks what a re-entry
        // restores.
        objs[2].gameObject.SetActive(false);
        games = new[] { Child<MG>("M0", root), Child<MG>("M1", root) };
        // games[0] keeps its default ID.
        games[1].ID.ID = 1;
        games[0].winRule.gameplayObjects = new[] { objs[0] };
        games[1].winRule.gameplayObjects = new[] { objs[1], objs[2] };
        caption = Child<UILabel>("Caption", root);
        caption.gameObject.AddComponent<UIInventoryCaptionController>();
        builder = Child<InventoryCellBuilder>("Cells", root);
        Set(builder, "backgroundPanel", Child<UISprite>("Bg", root));
        foreach (string panel in new[] { "topPanelTarget", "bottomPanelTarget" })
        {
            UISprite sprite = Child<UISprite>(panel, root);
            // The panels sit at y ±300 with height 100. With cellDYOffset 4, the layout test
            // expects six cells 81 high, spaced 85 apart.
            sprite.transform.localPosition = new Vector3(0, panel[0] == 't' ? 300 : -300, 0);
            sprite.height = 100;
            Set(builder, panel, sprite);
        }
        Set(builder, "cellDYOffset", 4);
        // The cell prefab carries a sprite, a collider, a controller and its three state masks,
        // and the builder instantiates it as needed.
        GameObject cell = Create("Cell");
        cell.AddComponent<UISprite>();
        cell.AddComponent<BoxCollider>();
        UICellItemController controller = cell.AddComponent<UICellItemController>();
        foreach (string mask in new[] { "selectedSpriteMask", "fullSpriteMask", "emptySpriteMask" })
            Set(controller, mask, Child<UISprite>(mask, cell));
        Set(builder, "cellPrefab", cell);
        root.SetActive(true);
    }

    // Leaves for the level select and clicks the level's tile.
    static void Enter(int tile)
    {
        // Tile 0 is level 1. Two short frames after each load let the scene finish starting before
        // the next step.
        Application.LoadLevel("SelectLevelMenu");
        Engine.RunFrame(0.02f, 2);
        GameObject.Find("Tile" + tile).SendMessage("OnClick");
        Engine.RunFrame(0.02f, 2);
    }

    static void Click(Component target)
    {
        target.gameObject.SendMessage("OnClick");
    }

    static void Pause()
    {
        Engine.Broadcast("OnApplicationPause", true);
    }

    [Fact]
    public void PauseSavesTheLevelAndEnteringItAgainRestoresIt()
    {
        StartGame();
        Enter(0);
        games[0].IsWin = true;
        objs[0].transform.localPosition = objs[1].transform.localPosition = new Vector3(7, 7, 0);
        objs[3].gameObject.SetActive(false);
        Click(items[2]);
        Click(items[0]);
        Object.Destroy(items[1].gameObject);
        Engine.RunFrame();
        Pause();

        // Won minigame 0 keeps objs[0]'s moved x of 7, and objs[1] of unwon minigame 1 is back at
        // x 1. The hidden objs[3] stays hidden, and the bag holds items in click order.
        Enter(0);
        Assert.True(games[0].IsWin);
        Assert.False(games[1].IsWin);
        Assert.Equal(7, objs[0].transform.localPosition.x);
        Assert.Equal(1, objs[1].transform.localPosition.x);
        Assert.False(objs[3].gameObject.activeSelf);
        Assert.Equal(new[] { items[2], items[0] }, Bag.AddedInventoryObjects);
        Assert.Equal(6, builder.transform.childCount);
        Assert.True(items[1] == null);

        // Level 3 is level 0 of its pack, as Level 1 is of its own.
        Packs.UnlockPack(1);
        Enter(2);
        // Level 3 starts fresh: no saved minigame folder exists, the destroyed item exists again
        // and the bag is empty.
        Assert.False(Directory.Exists(Path.Combine(DataPath, "SavedData/Minigames")));
        Assert.True(items[1] != null);
        Assert.Empty(Bag.AddedInventoryObjects);
    }

    [Fact]
    public void EachPauseSavesWhatIsLeftAndTheUnwonMinigameAsItStarted()
    {
        StartGame();
        Enter(0);
        Click(items[0]);
        Pause();
        // The unwon minigame's objs[2], hidden at start, shows and moves; the rest is used up.
        objs[2].gameObject.SetActive(true);
        objs[2].transform.localPosition = new Vector3(7, 7, 0);
        Bag.RemoveObject(items[0]);
        foreach (Component gone in new Component[] { games[0], items[0], items[1], items[2] })
            Object.Destroy(gone.gameObject);
        Engine.RunFrame();
        Pause();

        Enter(0);
        // The second save keeps the unwon minigame as it started, so objs[2] is hidden again at x
        // 2, while everything destroyed stays gone.
        Assert.False(objs[2].gameObject.activeSelf);
        Assert.Equal(2, objs[2].transform.localPosition.x);
        Assert.True(games[0] == null && games[1] != null);
        Assert.All(items, item => Assert.True(item == null));
    }

    [Fact]
    public void TheInventoryFillsItsCellsInOrderAndSelectsByClick()
    {
        StartGame();
        StartMenu();
        Engine.RunFrame();
        Level();
        Engine.RunFrame();
        // A level built outside Enter shows "Inventory" as its caption, while level 1 shows "Level
        // 1".
        Assert.Equal("Inventory", caption.text);

        Enter(0);
        Assert.Equal("Level 1", caption.text);
        Assert.Equal(6, builder.transform.childCount);
        UICellItemController[] cells = new UICellItemController[6];
        for (int i = 0; i < 6; i++)
        {
            cells[i] = builder.transform.GetChild(i).GetComponent<UICellItemController>();
            Assert.Equal(UICellItemController.CellVisualState.cell_empty, cells[i].GetCellState());
            Assert.Equal(81, cells[i].GetComponent<UISprite>().height);
            // The cells step by 85 (height 81 plus offset 4) from y 210, so the sixth cell sits at
            // −215.
            Assert.Equal(210 - 85 * i, cells[i].transform.localPosition.y);
        }
        Click(items[2]);
        Click(items[0]);
        // Items fill cells in click order, and the cell count stays at six.
        Assert.Equal(6, builder.transform.childCount);
        Assert.Equal(items[2], cells[0].GetObjectFromCell());
        Assert.Equal(items[0], cells[1].GetObjectFromCell());
        Assert.Equal(UICellItemController.CellVisualState.cell_empty, cells[2].GetCellState());

        // Clicking a full cell toggles it between selected and full.
        Click(cells[1]);
        Assert.Equal(UICellItemController.CellVisualState.cell_selected, cells[1].GetCellState());
        Click(cells[1]);
        Assert.Equal(UICellItemController.CellVisualState.cell_full, cells[1].GetCellState());

        // Removing an object empties its cell and clears its reference.
        Bag.RemoveObject(items[2]);
        Assert.Equal(UICellItemController.CellVisualState.cell_empty, cells[0].GetCellState());
        Assert.Null(cells[0].GetObjectFromCell());
    }

    [Fact]
    public void TheBackButtonShowsOnlyOnASubLocationAndPopsBack()
    {
        GameObject root = Create("Locations");
        Location room = Child<Location>("Room", root);
        room.isRoot = true;
        Location drawer = Child<Location>("Drawer", root);
        drawer.gameObject.SetActive(false);
        GameObject back = Create("Back", root);
        back.AddComponent<UIChangeLocationButtonController>();
        root.SetActive(true);
        Engine.RunFrame();
        // The back button stays hidden on a root location and shows on a sub-location.
        Assert.False(back.activeSelf);

        MonoSingleton<LocationManager>.Instance.SwitchToLocation(drawer);
        Assert.True(back.activeSelf);
        Assert.False(room.gameObject.activeSelf);

        // Clicking back returns to the root location, hides the drawer and hides the button again.
        back.SendMessage("OnClick");
        Assert.False(back.activeSelf);
        Assert.True(room.gameObject.activeSelf);
        Assert.False(drawer.gameObject.activeSelf);
    }
}
