/*
 * Plays levels through Session and checks the status line's lives, colours picked, cell and bottom
 * colour ("on="), as well as objects found in the scene. Most tests build their own level list
 * with Session.WithLevels, starting from Start and adding tile specs; the others use the three
 * default levels. PlayLevel opens and releases the cube, and Roll waits a second after each move
 * so that tiles finish acting before anything is checked.
 */
using System.IO;
using System.Linq;
using cubo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PlayTests
    {
        /// <summary>
        /// A favourite level whose only tile is a start pad at 2,2 with direction O and colour 0;
        /// tile specs are appended after a ";".
        /// </summary>
        const string Start = "1;2,2:startplayer:O:0";
        /// <summary>
        /// Cube is looked up again on every access.
        /// </summary>
        static Player Cube => Session.Find<Player>();
        /// <summary>
        /// Tiles are found by their cell name, for example "10,2".
        /// </summary>
        static GameObject Tile(string cell) => GameObject.Find(cell);

        [Fact]
        public void LevelStartsWithTheCubeInTheDoubleAndAnyKeyReleasesItToRoll()
        {
            var s = new Session();
            s.Run("click Canvas_Screen/DefaultScreen/Play", "click Canvas_Screen/OpenLevel_Screen/Levels/1", "wait 2");
            Assert.StartsWith("[game] panel=StartPLayScreen", s.Last);
            Assert.Equal(4, GameManager.instance.levelScript.Tiles.Count);
            // Before release, the cube is parented to the start pad's double.
            Assert.Same(Session.Find<startplayer>()._playerDouble.transform, Cube.transform.parent);

            // Return releases the cube, which then has no parent and can roll.
            Assert.Contains("panel=DefaultScreen", s.Run("key Return", "wait 1"));
            Assert.Null(Cube.transform.parent);
            Assert.True(GameManager.instance.playing);
            Assert.EndsWith("cell=3,2 on=blue", s.Roll("Right"));
            // After a roll right from 2,2, the cube's centre rests at 3,2, half a unit above the
            // floor.
            Assert.Equal(new Vector3(3, 0.5f, 2), Cube.transform.position);
            Assert.False(Cube.ismoving);
            Assert.False(s.LoggedErrors);
        }

        [Fact]
        public void PickingEveryColourArmsTheStartAndFinishingSavesAndLeadsOnToTheMenu()
        {
            var s = new Session();
            s.PlayLevel(1);
            // On level 1, two rolls right leave 5 of 6 colours picked, and the third reaches 5,2
            // with red down, completing the set.
            Assert.Contains("colours=5/6", s.Roll("Right", "Right"));
            Assert.Contains("colours=6/6 cell=5,2 on=red", s.Roll("Right"));
            // Picking the last colour lights the cube's red face and marks the start pad as
            // completed.
            Assert.True(Cube.transform.Find("red").GetChild(0).gameObject.activeSelf);
            Assert.True(Session.Find<startplayer>().completed);
            // Three rolls left take the cube back to the start at 2,2, and the finish screen
            // follows within five seconds. LastLevelDone 1 is then written to playerdata.dat.
            s.Roll("Left", "Left", "Left");
            Assert.Contains("panel=FinishMenuScreen ", s.Run("wait 5"));
            Assert.Equal(1, Session.SavedLastLevel(s.Dir));

            // Next loads the following level, and Return releases the cube again.
            s.Run("click Canvas_Screen/FinishMenuScreen/Next", "wait 2.5", "key Return", "wait 1");
            Assert.Equal(2, GameManager.instance.PlayingLevel);
            s.Roll("Up", "Up", "Down", "Down");
            s.Run("wait 5", "click Canvas_Screen/FinishMenuScreen/Next", "wait 2.5", "key Return", "wait 1");
            s.Roll("Left", "Right");
            // The level that ends this chain shows the FinishMenuScreenN variant, with
            // LastLevelDone at 2.
            Assert.Contains("panel=FinishMenuScreenN", s.Run("wait 5"));
            Assert.Equal(2, GameManager.instance.LastLevelDone);

            // Next on that screen leads to loading with no panel shown.
            Assert.Equal("[loading] panel=-", s.Run("click Canvas_Screen/FinishMenuScreenN/Next"));
            s.Run("wait 0.1", "click Canvas_Screen/DefaultScreen/Play");
            // The level 2 button in the play list can now be pressed.
            Assert.True(Session.At("Canvas_Screen/OpenLevel_Screen/Levels/2").GetComponent<Button>().interactable);
            Assert.False(s.LoggedErrors);
        }

        [Fact]
        public void AMismatchedFaceOnlyStops()
        {
            // Colour tiles at 3,2 (colour 1) and 3,3 (colour 0) sit next to the start.
            var s = Session.WithLevels(Start + ";3,2:color:O:1;3,3:color:O:0");
            s.PlayLevel(1);
            // Blue is down when the cube arrives at 3,2, so the colour is not picked and the cube
            // simply stops.
            Assert.EndsWith("colours=5/6 cell=3,2 on=blue", s.Roll("Right"));
            Assert.False(Cube.ismoving);
            // a multicolour colour tile takes any face and only stops the cube
            Assert.Contains("colours=5/6 cell=3,3", s.Roll("Up"));
            Assert.False(Cube.ismoving);
            Assert.False(s.LoggedErrors);
        }

        [Fact]
        public void FallingOffAndDestructiveTilesCostALifeAndZeroLivesOffersTryAgain()
        {
            // Spikes at 3,2, a bridge of colour 1 at 2,3, and a bot patrolling from 1,3 to 1,1
            // across 1,2.
            var s = Session.WithLevels(Start + ";3,2:espinhos:O:0;2,3:bridge:O:1;1,2:basic:O:0;1,3:bot:O:0:1,1;1,1:basic:O:0");
            s.PlayLevel(1);
            // Down from 2,2 has no tile beneath, so the cube falls, loses a life and restarts at
            // 2,2.
            Assert.Contains("lives=2 colours=6/6 cell=2,2", s.Run("key DownArrow", "wait 2.5"));
            Assert.Contains("lives=1 colours=6/6 cell=2,2", s.Run("key RightArrow", "wait 2"));
            // Colour 1 is never picked, so the bridge at 2,3 costs the last life. The Loose_Screen
            // shows and time is frozen at scale 0.
            Assert.Contains("lives=0", s.Run("key UpArrow", "wait 2"));
            Assert.Contains("panel=Loose_Screen", s.Last);
            Assert.Equal(0f, Time.timeScale);

            // TryAgain reloads with three lives.
            s.Run("click Canvas_Screen/Loose_Screen/TryAgain", "wait 2.5", "key Return", "wait 1");
            Assert.Contains("lives=3 colours=6/6 cell=2,2", s.Last);
            // Rolling left onto 1,2 puts the cube in the bot's path, and a life is lost within
            // three seconds.
            Assert.Contains("lives=2", s.Run("key LeftArrow", "wait 3"));
        }

        [Fact]
        public void BarrierAndClosedElevatorBlockUntilTheElevatorsColourIsPicked()
        {
            // The colour 2 tile at 5,5 is out of reach, so the count stays below 6/6. The elevator
            // at 2,3 has colour 1, the same as the colour tile at 1,2.
            var s = Session.WithLevels(Start + ";3,2:barrier:O:0;2,3:elevator:O:1;1,2:color:O:1;5,5:color:O:2");
            s.PlayLevel(1);
            // The barrier to the east and the closed elevator to the north both leave the cube at
            // 2,2, pink side down.
            Assert.EndsWith("cell=2,2 on=pink", s.Roll("Right"));
            Assert.EndsWith("cell=2,2 on=pink", s.Roll("Up"));
            // Rolling left onto the colour 1 tile picks red.
            Assert.Contains("colours=5/6 cell=1,2 on=red", s.Roll("Left"));
            s.Run("wait 2");
            // After the wait, the cube can roll back east and north onto the elevator at 2,3.
            Assert.Contains("cell=2,3", s.Roll("Right", "Up"));
        }

        [Fact]
        public void ButtonsOpenBridgesAndStopFansOfTheirColour()
        {
            // Seven rolls east pick red at 5,2 and reach the colour 1 button at 9,2. Further east
            // lie the bridge of the same colour, a fan button at 13,2 and a fan facing W at 14,2.
            var s = Session.WithLevels(Start + ";3,2:basic:O:0;4,2:basic:O:0;5,2:color:O:1;6,2:basic:O:0;7,2:basic:O:0;8,2:basic:O:0;"
                + "9,2:button:O:1;10,2:bridge:O:1;11,2:basic:O:0;12,2:basic:O:0;13,2:buttonvent:O:1;14,2:ventilador:W:1;15,2:basic:O:0");
            s.PlayLevel(1);
            // A closed bridge counts as destructive.
            Assert.True(Tile("10,2").GetComponent<Tile>().destructive);
            s.Roll("Right", "Right", "Right", "Right", "Right", "Right", "Right");
            Assert.False(Tile("10,2").GetComponent<Tile>().destructive);
            // Once opened, the bridge can be crossed without losing a life.
            Assert.Contains("lives=3 colours=6/6 cell=10,2", s.Roll("Right"));
            Assert.Contains("cell=13,2 on=red", s.Roll("Right", "Right", "Right"));
            // With the fan stopped by the button at 13,2, the cube rolls onto 14,2.
            Assert.EndsWith("cell=14,2 on=pink", s.Roll("Right"));
        }

        [Fact]
        public void FansAndPushersMoveTheCubeOnAndRunTheTileItLandsOn()
        {
            // A pusher facing W at 3,2, a fan facing W at 5,2 and a rotate tile at 6,2.
            var s = Session.WithLevels(Start + ";3,2:push:W:0;4,2:basic:O:0;5,2:ventilador:W:0;6,2:rotate:O:0;7,2:basic:O:0");
            s.PlayLevel(1);
            // Rolling onto the pusher at 3,2 leaves the cube at 4,2.
            Assert.EndsWith("cell=4,2 on=blue", s.Roll("Right"));
            // Rolling onto the fan at 5,2 carries the cube on to 6,2, where the rotate tile runs.
            Assert.EndsWith("cell=6,2 on=green", s.Roll("Right"));
            Assert.False(Cube.ismoving);
            // unturned, the next roll east would put red down
            Assert.EndsWith("cell=7,2 on=orange", s.Roll("Right"));
        }

        [Fact]
        public void TeleportersOfAPickedColourMoveTheCubeToTheirPartner()
        {
            // Red is picked at 5,2, so the red teleporter at 9,2 sends the cube to its partner at
            // 2,4.
            var s = Session.WithLevels(Start + ";3,2:basic:O:0;4,2:basic:O:0;5,2:color:O:1;6,2:basic:O:0;7,2:basic:O:0;8,2:basic:O:0;9,2:teleporter:O:1;2,4:teleporter:O:1");
            s.PlayLevel(1);
            Assert.EndsWith("cell=2,4 on=red", s.Roll("Right", "Right", "Right", "Right", "Right", "Right", "Right"));
            Assert.Equal(new Vector3(2, 0.5f, 4), Cube.transform.position);
        }

        [Fact]
        public void CarrierTakesCubeAndTileToItsTargetAndBackOnTheNextRide()
        {
            // The red carrier at 9,2 has target 9,5, and a basic tile at 9,6 lets the cube step
            // off.
            var s = Session.WithLevels(Start + ";3,2:basic:O:0;4,2:basic:O:0;5,2:color:O:1;6,2:basic:O:0;7,2:basic:O:0;8,2:basic:O:0;9,2:carrier:O:1:9,5;9,6:basic:O:0");
            s.PlayLevel(1);
            s.Roll("Right", "Right", "Right", "Right", "Right", "Right", "Right");
            // The six-second wait covers the whole ride, after which both the cube and the tile's
            // coordinates are at the target.
            s.Run("wait 6");
            Assert.Equal(new Vector3(9, 0.5f, 5), Cube.transform.position);
            Assert.Equal(new Vector2(9, 5), Tile("9,2").GetComponent<Tile>().coordinates);
            // Stepping off to 9,6 and back onto the carrier starts the ride home to 9,2.
            s.Roll("Up", "Down");
            s.Run("wait 6");
            Assert.Equal(new Vector2(9, 2), Tile("9,2").GetComponent<Tile>().coordinates);
        }

        [Fact]
        public void TutorialShowsItsTextWhileTheCubeIsOnIt()
        {
            // A tutorial tile at 2,3 showing text 1, with a basic tile at 2,4 to move on to.
            var s = Session.WithLevels(Start + ";2,3:tutorial:O:0:1;2,4:basic:O:0");
            s.PlayLevel(1);
            tutorial tip = Session.Find<tutorial>();
            // The text is filled in when the level loads, before the cube arrives.
            Assert.Equal(tip.tutorials[1], tip._textholder.text);
            s.Roll("Up");
            Assert.True(tip.ActiveState.activeSelf);
            s.Roll("Up");
            Assert.False(tip.ActiveState.activeSelf);
        }

        [Fact]
        public void BotPatrolsBetweenItsCellAndTarget()
        {
            var s = Session.WithLevels(Start + ";4,4:bot:O:0:4,0;4,2:basic:O:0");
            s.PlayLevel(1);
            // Takes six samples of the bot's z, 0.2 s apart.
            float[] z = Enumerable.Range(0, 6).Select(_ => { s.Run("wait 0.2"); return Session.Find<bot>().transform.position.z; }).ToArray();
            // A spread of more than 1.5 units shows that the bot moves along its 4,4 to 4,0 path.
            Assert.True(z.Max() - z.Min() > 1.5f);
        }

        [Fact]
        public void PauseFreezesTheGameEscapeResumesAndQuitGoesBackToTheMenu()
        {
            var s = new Session();
            s.PlayLevel(1);
            // While the pause menu is open a roll has no effect, and the cube stays on 2,2.
            Assert.Contains("panel=MainMenu_Screen", s.Run("key Menu"));
            Assert.Contains("cell=2,2", s.Roll("Right"));
            // Escape closes the menu, and rolling works again.
            Assert.Contains("panel=DefaultScreen", s.Run("key Escape"));
            Assert.Contains("cell=3,2", s.Roll("Right"));
            s.Run("key Menu", "click Canvas_Screen/MainMenu_Screen/Quit", "wait 0.1");
            Assert.Equal("[menu] panel=DefaultScreen", s.Last);
        }

        [Fact]
        public void CubeColoursShowTheFourSideFacesWhileRightControlIsHeldOrTheCubeClicked()
        {
            var s = new Session();
            s.PlayLevel(1);
            // Holding RightControl shows the Colors_Screen, and releasing it returns to
            // DefaultScreen.
            Assert.Contains("panel=Colors_Screen", s.Run("down RightControl"));
            var setup = Session.Find<CubeColorSetup>();
            Color[] colors = GameManager.instance.levelScript.Colors;
            // pink is down, green up; yellow faces north, orange south, red west, blue east
            Assert.Equal(new[] { colors[6], colors[5], colors[1], colors[2] }, new[] { setup.north.color, setup.south.color, setup.west.color, setup.east.color });
            Assert.Contains("panel=DefaultScreen", s.Run("up RightControl"));

            // Blackening the north face and then clicking the cube shows that the click fills the
            // faces in again.
            setup.north.color = Color.black;
            s.Run("click Cube(Clone)");
            Assert.NotEqual(Color.black, setup.north.color);
        }

        [Fact]
        public void ClickingAnArrowRollsTheCubeThatWay()
        {
            var s = new Session();
            s.PlayLevel(1);
            // The east arrow in the cube's MobileController rolls it one cell east.
            s.Run("click Cube(Clone)/MobileController/east", "wait 1");
            Assert.EndsWith("cell=3,2 on=blue", s.Last);
        }

        [Fact]
        public void CameraFollowsTheCubeWithinTheLevelBorders()
        {
            // A row of basic tiles along y 1 from x 0 to 8, plus a tile at 1,4, sets the level's
            // extent.
            var s = Session.WithLevels("1;1,1:startplayer:O:0;0,1:basic:O:0;2,1:basic:O:0;3,1:basic:O:0;4,1:basic:O:0;5,1:basic:O:0;6,1:basic:O:0;7,1:basic:O:0;8,1:basic:O:0;1,4:basic:O:0");
            s.PlayLevel(1);
            Transform cam = GameObject.Find("cam").transform;
            s.Run("wait 2");
            // With the cube at 1,1, the camera sits at x 2 and z 3, held inside the borders.
            Assert.Equal(2f, cam.position.x, 1);
            Assert.Equal(3f, cam.position.z, 1);
            s.Roll("Right", "Right", "Right", "Right");
            s.Run("wait 2");
            // After four rolls east to 5,1, the camera has followed to x 5.
            Assert.Equal(5f, cam.position.x, 1);
        }
    }
}
