/*
 * Drives the level editor through a Session by typing keys, clicks, waits, scrolls and mouse
 * drags, then checks the status line each command returns together with LevelCreator's grid,
 * selected tile and quick menu. Every test starts with OpenEditor, and the file tests read the
 * saved level file from the session's folder through Saved. LevelCreator.instance and
 * GameManager.instance are statics, so each test reads them only after its own Session has started
 * the host.
 */
using System.IO;
using System.Linq;
using cubo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class EditorTests
    {
        /// <summary>
        /// Editor is read from LevelCreator.instance on every access, so it always reaches the
        /// editor of the most recently started session.
        /// </summary>
        static LevelCreator Editor => LevelCreator.instance;
        /// <summary>
        /// Joins the selected tile's attributes with "|" inside brackets, the same shape as the
        /// status line's cell field: for example [4,8||O|0|] is cell 4,8 with an empty name,
        /// direction O and colour 0.
        /// </summary>
        static string Cell => "[" + string.Join("|", Editor.selected.Atributtes) + "]";

        /// <summary>
        /// Reuses the session it is given or starts a fresh one. Alpha4 on the menu makes the Build
        /// button appear, and the half-second wait lets the editor finish loading before the test's
        /// first command.
        /// </summary>
        static Session OpenEditor(Session s = null)
        {
            s ??= new Session();
            s.Run("key Alpha4", "click Canvas_Screen/DefaultScreen/Build", "wait 0.5");
            return s;
        }

        static string[] Saved(Session s)
        {
            // Reads leveldata.dat straight from disk, so the result shows what the editor has
            // actually written and not what it holds in memory.
            using var file = File.OpenRead(Path.Combine(s.Dir, "leveldata.dat"));
            var data = (LevelData)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(file);
            // Each level becomes "*" if it is a favourite, followed by its tile count; a favourite
            // level with four tiles gives "*4".
            return data.Levels.Select(l => (l.isFavorite ? "*" : "") + l.leveldata.Count).ToArray();
        }

        [Fact]
        public void OpeningTheEditorShowsAnEmptyGridWithCell124Selected()
        {
            var s = OpenEditor();
            Assert.Equal("[buildmode] panel=DefaultScreen level=\"NON 'SAVED'\" cell=[4,8||O|0|] mode=editing", s.Last);
            // 225 tiles make a 15 by 15 grid, with cell coordinates 0 to 14 on each axis.
            Assert.Equal(225, Editor.Tiles.Count);
            Assert.All(Editor.Tiles, t => Assert.True(t.Empty));
            // Tile index 124 is cell 4,8 when tiles are counted row by row with y as the row: 8 *
            // 15 + 4 = 124.
            Assert.Equal(124, Editor.SelectedTile);
            Assert.False(s.LoggedErrors);
        }

        [Fact]
        public void KeysPlaceClearMoveAndEditTiles()
        {
            var s = OpenEditor();
            // Each letter key fills the selected cell with one tile type; Atributtes[1] is read
            // after every press, so the expected names below pair with the keys by position.
            string[] placed = new[] { "A", "B", "S", "E", "P", "R", "T", "V", "G", "N", "C", "H" }.Select(k => { s.Run("key " + k); return Editor.selected.Atributtes[1]; }).ToArray();
            Assert.Equal(new[] { "bot", "barrier", "startplayer", "espinhos", "push", "rotate", "teleporter", "ventilador", "bridge", "button", "color", "tutorial" }, placed);

            // Return keeps the tutorial tile and switches from editing to adding; Backspace then
            // clears the cell, and KeypadEnter fills it with a basic tile.
            Assert.EndsWith("cell=[4,8|tutorial|O|0|] mode=adding", s.Run("key Return"));
            Assert.EndsWith("cell=[4,8||O|0|] mode=adding", s.Run("key Backspace"));
            Assert.EndsWith("cell=[4,8|basic|O|0|] mode=adding", s.Run("key KeypadEnter"));
            // In adding mode the arrows move the selection: Right raises x from 4 to 5, and Up
            // raises y from 8 to 9.
            Assert.EndsWith("cell=[5,8||O|0|] mode=adding", s.Run("key RightArrow"));
            Assert.EndsWith("cell=[5,9||O|0|] mode=adding", s.Run("key UpArrow"));
            s.Run("key DownArrow", "key LeftArrow");
            // Return on a filled cell switches to editing mode.
            Assert.EndsWith("cell=[4,8|basic|O|0|] mode=editing", s.Run("key Return"));
            // In editing mode Left and Right step through the tile types (two Lefts from carrier
            // land on espinhos), while Up and Down change the colour: Up goes from 0 to 1, and two
            // Downs from 1 end at 6, so stepping down from 0 wraps to 6.
            Assert.EndsWith("cell=[4,8|carrier|O|0|] mode=editing", s.Run("key RightArrow"));
            Assert.EndsWith("cell=[4,8|espinhos|O|0|] mode=editing", s.Run("key LeftArrow", "key LeftArrow"));
            Assert.EndsWith("cell=[4,8|espinhos|O|1|] mode=editing", s.Run("key UpArrow"));
            Assert.EndsWith("cell=[4,8|espinhos|O|6|] mode=editing", s.Run("key DownArrow", "key DownArrow"));
        }

        [Fact]
        public void RotationCyclesONWSEWithTheLoadersAngles()
        {
            var s = OpenEditor();
            s.Run("key P");
            // The tile's facing is read from the world right axis of the "active" child, rounded
            // so that small float errors don't matter.
            Transform active = Editor.selected.transform.GetChild(0).Find("active");
            // Presses Keypad1 five times and records the direction letter and the rounded x and z
            // of the axis after each press; the fifth press comes back to N.
            var seen = new[] { 1, 2, 3, 4, 5 }.Select(_ => { s.Run("key Keypad1"); Vector3 r = active.right; return Editor.selected.Atributtes[2] + Mathf.Round(r.x) + Mathf.Round(r.z); }).ToArray();
            // the loaders' angles: N -90, W 180, S 90, E 0 about the tile's own z
            Assert.Equal(new[] { "N0-1", "W-10", "S01", "E10", "N0-1" }, seen);
            // On a barrier, Keypad1 leaves the direction at O.
            s.Run("key B", "key Keypad1");
            Assert.Equal("O", Editor.selected.Atributtes[2]);
        }

        [Fact]
        public void TargetModeMovesTheTargetWithinTheGridAndReturnConfirms()
        {
            var s = OpenEditor();
            s.Run("key A");
            // Keypad2 enters target mode, and the target starts at the tile's own cell, 4,8.
            Assert.EndsWith("cell=[4,8|bot|O|0|4,8] mode=waitingforTarget", s.Run("key Keypad2"));
            Assert.EndsWith("cell=[4,8|bot|O|0|4,9] mode=waitingforTarget", s.Run("key UpArrow"));
            // Together with the Up above, these presses would take the target from y 8 to 17, but
            // it stops at 14, the top row.
            for (int i = 0; i < 8; i++) s.Run("key UpArrow");
            Assert.EndsWith("|4,14] mode=waitingforTarget", s.Last);
            // The line renderer's second point sits on the target cell at height 0.35.
            Assert.Equal(new Vector3(4, 0.35f, 14), Editor.selected.GetComponentInChildren<LineRenderer>().positions[1]);
            // Return confirms the target and goes back to adding mode; the target stays stored on
            // the tile.
            Assert.EndsWith("cell=[4,8|bot|O|0|4,14] mode=adding", s.Run("key Return"));

            s.Run("key Return", "key Keypad1", "key Keypad1", "key Keypad2");
            // Six Lefts from x 4 stop at 0, the left edge.
            for (int i = 0; i < 6; i++) s.Run("key LeftArrow");
            Assert.EndsWith("|0,8] mode=waitingforTarget", s.Last);
            // Backspace clears the tile and its target along with it.
            Assert.EndsWith("cell=[4,8||O|0|] mode=adding", s.Run("key Return", "key Backspace"));
        }

        [Fact]
        public void TileBarTutorialListAndQuickMenuAct()
        {
            var s = OpenEditor();
            // The tile bar shows one Text for each standard tile type, in the same order as
            // StandardTilesTypes.
            Assert.Equal(GameManager.instance.StandardTilesTypes, Session.At("Canvas_Screen/DefaultScreen/TileBar/Content").GetComponentsInChildren<Text>().Select(t => t.text));
            Assert.Equal(16, GameManager.instance.StandardTilesTypes.Count);
            // Clicking bar entry 3 changes SelectedTileUI but leaves the selected cell empty, and
            // the quick menu offers Add.
            s.Run("click Canvas_Screen/DefaultScreen/TileBar/Content/3");
            Assert.Equal(3, Editor.SelectedTileUI);
            Assert.True(Editor.selected.Empty);
            // Unity converts a GameObject to true only when it exists.
            Assert.True(Session.At("LevelCreator/QuickMenu/Add"));

            s.Run("key H");
            // A freshly placed tutorial tile offers only Edit.
            Assert.Equal(new[] { "Edit" }, ActiveQuickButtons());
            s.Run("key Return", "key Return");
            // The two Returns pass through adding mode back into editing, which shows these four
            // buttons.
            Assert.Equal(new[] { "Done", "Refresh", "Multicolor", "Red" }, ActiveQuickButtons());
            s.Run("click Canvas_Screen/DefaultScreen/Tutorials", "click Canvas_Screen/Tutorial_Screen/Content/2");
            // Picking tutorial entry 2 stores "2" in Atributtes[4] of the selected tile.
            Assert.Equal("2", Editor.selected.Atributtes[4]);
            s.Run("click Canvas_Screen/Tutorial_Screen/Back", "click Canvas_Screen/DefaultScreen/TileBar/Content/1");
            Assert.Equal("carrier", Editor.selected.Atributtes[1]);
            // Turning the tile into a carrier from bar entry 1 adds the Rotate and Target buttons.
            Assert.Equal(new[] { "Done", "Refresh", "Multicolor", "Red", "Rotate", "Target" }, ActiveQuickButtons());
            Assert.False(s.LoggedErrors);

            // The short wait lets the Edit button's action finish before the mode is read.
            s.Run("key Return", "click LevelCreator/QuickMenu/Edit", "wait 0.2");
            Assert.Equal(interactingType.editing, Editor.interactingMode);
            Assert.False(s.LoggedErrors);
        }

        [Fact]
        public void ArrowsInAddingModeStopAtTheGridsEdges()
        {
            var s = OpenEditor();
            // A start tile is placed first, and Return moves into adding mode before cells are
            // clicked.
            s.Run("key S", "key Return");
            // Clicking a cell selects it. Left at x 0 and Right at x 14 leave x unchanged, while
            // Left from 5,0 still moves along the bottom row to 4,0.
            Assert.EndsWith("cell=[0,8||O|0|] mode=adding", s.Run("click LevelCreator/grid/0,8", "key LeftArrow"));
            Assert.EndsWith("cell=[4,0||O|0|] mode=adding", s.Run("click LevelCreator/grid/5,0", "key LeftArrow"));
            Assert.EndsWith("cell=[14,3||O|0|] mode=adding", s.Run("click LevelCreator/grid/14,3", "key RightArrow"));
            Assert.EndsWith("cell=[14,14||O|0|] mode=adding", s.Run("click LevelCreator/grid/14,14", "key RightArrow"));
            Assert.False(s.LoggedErrors);
        }

        [Fact]
        public void RightArrowMovesATargetMarkerOntoAnEmptyRightCell()
        {
            var s = OpenEditor();
            s.Run("key A", "key Return");
            // In adding mode the bot's target marker moves with the selection.
            Transform marker = Editor.selected.GetComponentInChildren<targetHandler>().transform;
            float x = marker.position.x;
            s.Run("key RightArrow");
            // The marker's x must grow by one world unit, checked to two decimal places.
            Assert.Equal(x + 1, marker.position.x, 2);
            // Repeats the move from the right edge at 14,2, where no cell lies to the right; the
            // only check is that no error is logged.
            s.Run("click LevelCreator/grid/14,2", "key A", "key RightArrow");
            Assert.False(s.LoggedErrors);
        }

        [Fact]
        public void ClickingACellSelectsItOrSetsTheWaitingTileTarget()
        {
            var s = OpenEditor();
            // Done clears the selection, so the status line shows "cell=-".
            Assert.EndsWith("cell=- mode=adding", s.Run("key S", "key Return", "key Return", "click LevelCreator/QuickMenu/Done"));
            Assert.EndsWith("cell=[6,3||O|0|] mode=adding", s.Run("click LevelCreator/grid/6,3"));
            Assert.EndsWith("cell=[6,3|bot|O|0|] mode=adding", s.Run("key A"));
            // While the mode is waitingforTarget, a cell click sets the bot's target to 2,5 and
            // leaves the selection on 6,3.
            Assert.EndsWith("cell=[6,3|bot|O|0|2,5] mode=waitingforTarget", s.Run("key Keypad2", "click LevelCreator/grid/2,5"));
            Assert.False(s.LoggedErrors);
        }

        /// <summary>
        /// Names of the quick menu buttons that are active, in the order of Buttons.
        /// </summary>
        static string[] ActiveQuickButtons() => Editor.QuickMenu.Buttons.Where(b => b.activeSelf).Select(b => b.name).ToArray();

        [Fact]
        public void LevelFilesAreOpenedSavedUpdatedMovedDeletedAndKept()
        {
            var s = OpenEditor();
            // The default data holds *4, *3, 2. Alpha3 opens the level list and Alpha2 lists only
            // the non-favourite level 3; Alpha1 lists the favourites, from which level 1 (four
            // tiles) is opened.
            s.Run("key Alpha3", "key Alpha2");
            Assert.Equal(new[] { "3" }, Session.At("Canvas_Screen/OpenLevel_Screen/Levels").GetComponentsInChildren<LevelButton>().Select(b => b.name).ToArray());
            s.Run("key Alpha1", "click Canvas_Screen/OpenLevel_Screen/Levels/1");
            Assert.Contains("panel=DefaultScreen level=\"LEVEL: 1/3\"", s.Run("wait 0.2"));
            Assert.Equal(4, Editor.Tiles.Count(t => !t.Empty));

            // Saving inserts the grid as a new, non-favourite level right after the open one, and
            // that copy becomes level 2 of 4.
            s.Run("key Alpha6", "click Canvas_Screen/SaveConfirm_Screen/Yes");
            Assert.Contains("level=\"LEVEL: 2/4\"", s.Run("wait 0.1"));
            Assert.Equal(new[] { "*4", "4", "*3", "2" }, Saved(s));

            // Backspace clears one tile, and Alpha5 with Yes overwrites level 2 in place, so its
            // count drops from 4 to 3.
            s.Run("key Return", "key Backspace", "key Alpha5", "click Canvas_Screen/UpdateConfirm_Screen/Yes");
            Assert.Equal(new[] { "*4", "3", "*3", "2" }, Saved(s));
            // Alpha9 moves the open level down one place, swapping levels 2 and 3, and the editor
            // follows it to 3/4.
            s.Run("key Alpha9");
            Assert.Equal(new[] { "*4", "*3", "3", "2" }, Saved(s));
            Assert.Contains("LEVEL: 3/4", s.Run("wait 0.1"));
            // Alpha1 marks the open level as a favourite (*3). Each Alpha8 then moves it up one
            // place, from 3 to 2 and then to 1, giving *3, *4, *3, 2.
            s.Run("key Alpha1", "key Alpha8", "key Alpha8");
            Assert.Equal(new[] { "*3", "*4", "*3", "2" }, Saved(s));
            Assert.Contains("LEVEL: 1/4", s.Run("wait 0.1"));
            Assert.Equal(3, Editor.Tiles.Count(t => !t.Empty));
            // F3 opens the next level and F2 the previous one.
            s.Run("key F3");
            Assert.Contains("LEVEL: 2/4", s.Run("wait 0.1"));
            s.Run("key F2");
            Assert.Contains("LEVEL: 1/4", s.Run("wait 0.1"));

            // Deleting level 2 (*4) leaves three levels and opens level 1.
            s.Run("key F3", "key Alpha7", "click Canvas_Screen/DeleteConfirm_Screen/Yes");
            Assert.Equal(new[] { "*3", "*3", "2" }, Saved(s));
            Assert.Contains("panel=DefaultScreen level=\"LEVEL: 1/3\"", s.Run("wait 0.1"));

            // Alpha2 starts a new, empty, unsaved grid. Saving it with nothing open appends it at
            // the end, as a one-tile level.
            s.Run("key Alpha2");
            Assert.Contains("NON 'SAVED'", s.Run("wait 0.1"));
            Assert.All(Editor.Tiles, t => Assert.True(t.Empty));
            s.Run("key S", "key Alpha6", "click Canvas_Screen/SaveConfirm_Screen/Yes");
            Assert.Equal(new[] { "*3", "*3", "2", "1" }, Saved(s));

            Assert.Equal("[menu] panel=DefaultScreen", s.Run("key Alpha0", "click Canvas_Screen/QuitConfirm_Screen/Yes", "wait 0.1"));
            // Restarting the host on the same folder reloads the saved favourite marks.
            new Session(s.Dir);
            Assert.Equal(new[] { true, true, false, false }, GameManager.instance.StandardLevels.Select(l => l.isFavorite).ToArray());
            Assert.False(s.LoggedErrors);
        }

        [Fact]
        public void DeletingTheFirstLevelOpensTheNewFirstLevel()
        {
            var s = OpenEditor();
            // Deleting level 1 opens the level that is now first, the old level 2 with three
            // tiles.
            s.Run("key Alpha3", "key Alpha1", "click Canvas_Screen/OpenLevel_Screen/Levels/1", "wait 0.2", "key Alpha7", "click Canvas_Screen/DeleteConfirm_Screen/Yes");
            Assert.Equal(new[] { "*3", "2" }, Saved(s));
            Assert.Contains("panel=DefaultScreen level=\"LEVEL: 1/2\"", s.Run("wait 0.1"));
            Assert.Equal(3, Editor.Tiles.Count(t => !t.Empty));
            Assert.False(s.LoggedErrors);
        }

        [Fact]
        public void SavingWithTheLastLevelOpenAppendsRightAfterIt()
        {
            var s = OpenEditor();
            // Saving while the last level (3, two tiles) is open appends the copy right after it,
            // at 4/4.
            s.Run("key Alpha3", "key Alpha2", "click Canvas_Screen/OpenLevel_Screen/Levels/3", "key Alpha6", "click Canvas_Screen/SaveConfirm_Screen/Yes");
            Assert.Contains("LEVEL: 4/4", s.Run("wait 0.1"));
            Assert.Equal(new[] { "*4", "*3", "2", "2" }, Saved(s));
        }

        [Fact]
        public void TryingALevelPlaysTheGridWithoutLivesAndReturnsToTheSameGrid()
        {
            var s = OpenEditor();
            // Builds a start tile at 4,8 and basic tiles at 5,8 and 6,8 by moving right and
            // pressing Return.
            s.Run("key S", "key Return", "key RightArrow", "key Return", "key RightArrow", "key Return");
            // Alpha4 tries the grid in test mode, which opens on the start screen.
            Assert.StartsWith("[testmode] panel=StartPLayScreen", s.Run("key Alpha4", "wait 1.5"));
            s.Run("key Return", "wait 1");
            Assert.EndsWith("lives=3 colours=6/6 cell=5,8 on=blue", s.Roll("Right"));
            s.Roll("Right", "Right");
            // The third roll right leaves the grid past 6,8. In test mode the cube comes back to
            // the start at 4,8 and lives stay at 3.
            Assert.Contains("lives=3", s.Run("wait 2"));
            Assert.Contains("cell=4,8", s.Last);

            // Going back through the pause menu's Builder button restores the same three tiles,
            // listed in Tiles order.
            s.Run("key Menu", "click Canvas_Screen/MainMenu_Screen/Builder", "wait 1.5");
            Assert.StartsWith("[buildmode] panel=DefaultScreen", s.Last);
            Assert.Equal(new[] { "startplayer", "basic", "basic" }, Editor.Tiles.Where(t => !t.Empty).Select(t => t.Atributtes[1]).ToArray());
            Assert.False(s.LoggedErrors);
        }

        [Fact]
        public void CameraZoomCyclesScrollsAndPans()
        {
            var s = OpenEditor();
            Camera cam = Camera.main;
            // F4 steps the zoom, and the one-second wait lets the orthographic size settle at 7.
            s.Run("key F4", "wait 1");
            Assert.Equal(7f, cam.orthographicSize, 2);
            // A scroll of 0.2 lowers the size from 7 to 6.
            s.Run("scroll 0.2");
            Assert.Equal(6f, cam.orthographicSize, 2);
            Vector3 before = cam.transform.position;
            // Dragging with the middle button from x 500 to 404, 96 pixels to the left, moves the
            // camera one world unit toward +x.
            s.Run("mouse 500 500", "down Mouse2", "mouse 404 500", "up Mouse2");
            Assert.Equal(before.x + 1f, cam.transform.position.x, 2);
        }
    }
}
