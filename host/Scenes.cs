// The host plays Unity's part: the builders of the five scenes, in build order, holding just the
// objects, names, tags and components that the game's scripts look up.
using System.Collections.Generic;
using System.Linq;
using cubo;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Registers one builder per scene. Each builder creates its objects directly in the scene that
    /// Engine is loading.
    /// </summary>
    static class Scenes
    {
        /// <summary>
        /// These names are what Engine.LoadScene and the scripts' "LoadLevelbyName" calls use. The
        /// game and test scenes share Play, differing only by its flag.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterScene("loading", Loading);
            Engine.RegisterScene("menu", Menu);
            Engine.RegisterScene("game", () => Play(false));
            Engine.RegisterScene("buildmode", BuildMode);
            Engine.RegisterScene("testmode", () => Play(true));
        }

        /// <summary>
        /// A camera tagged "MainCamera", ten units up, under a parent with the given rig name.
        /// </summary>
        static Camera MainCamera(string rig)
        {
            GameObject parent = Obj(rig);
            return Obj("Main Camera", parent.transform, tag: "MainCamera").At(0, 10, 0).Add<Camera>();
        }

        /// <summary>
        /// Loader receives the three manager prefabs, so the manager objects come from Prefabs
        /// rather than from the scene.
        /// </summary>
        static void Loading()
        {
            MainCamera("CameraRig");
            Obj("Loader").Add<Loader>(l =>
            {
                l.gameManager = Prefabs.GameManager;
                l.fxManager = Prefabs.FXManager;
                l.audioManager = Prefabs.AudioManager;
            });
            Label(Obj("Canvas", ui: true).transform, "LoadingText").gameObject.Add<loading_animator>();
        }

        /// <summary>The button's UIButton, with the click sound as its first call.</summary>
        static UIButton Ui(this Button b)
        {
            // Adding the click sound here puts it before any call the caller adds afterwards, so
            // every such button plays audio 9 first.
            UIButton ui = b.gameObject.Add<UIButton>();
            b.onClick.AddCall(ui, "playAudio", 9);
            return ui;
        }

        /// <summary>The options panel: Music and EFX sliders, the Graphics toggle, and Back, which saves.</summary>
        static Animator Options(Transform canvas)
        {
            Animator panel = Panel(canvas, "Options_Screen");
            Slider Volume(string name, string method)
            {
                GameObject g = Obj(name, panel.transform, ui: true);
                // Each volume slider has its own UIButton flagged as being on the options screen,
                // and changing the value calls the named setter.
                UIButton ui = g.Add<UIButton>(u => u.IsOnOptionsScreen = true);
                return g.Add<Slider>(s => s.onValueChanged.AddCall(ui, method));
            }
            Volume("Music", "SetMusicVolume");
            Volume("EFX", "SetEfxVolume");
            GameObject graphics = Obj("Graphics", panel.transform, ui: true);
            UIButton gui = graphics.Add<UIButton>(u => u.IsOnOptionsScreen = true);
            graphics.Add<Toggle>(t => t.onValueChanged.AddCall(gui, "SetGraphics"));
            // Back plays the sound, saves the options and then returns to the last screen, so
            // settings are saved before the panel closes.
            Button back = Button(panel.transform, "Back");
            UIButton backUi = back.Ui();
            back.onClick.AddCall(backUi, "SaveOptions");
            back.onClick.AddCall(backUi, "OpenLasScreen");
            return panel;
        }

        /// <summary>The level list: LevelScreenLoader over a grid, and the favourite / all-levels marks.</summary>
        static (Animator panel, List<GameObject> marks) LevelList(Transform canvas, GameObject buttonPrefab)
        {
            // LevelScreenLoader fills the "Levels" grid with copies of the given button prefab and
            // scrolls through the panel's ScrollRect.
            Animator panel = Panel(canvas, "OpenLevel_Screen");
            GameObject levels = Obj("Levels", panel.transform, ui: true);
            levels.Add<GridLayoutGroup>();
            panel.gameObject.Add<LevelScreenLoader>(l =>
            {
                l.UIprefab = buttonPrefab;
                l._parent = levels.transform;
                l._scrollRect = panel.gameObject.Add<ScrollRect>();
            });
            // The favourites mark starts active and the all-levels mark inactive. ScreenManager
            // receives the pair as SwitchLevelType.
            var marks = new List<GameObject> { Obj("Favorites", panel.transform, ui: true), Obj("AllLevels", panel.transform, ui: true, active: false) };
            Button back = Button(panel.transform, "Back");
            back.onClick.AddCall(back.Ui(), "OpenLasScreen");
            return (panel, marks);
        }

        static void Menu()
        {
            GameObject cam = MainCamera("CameraRig").gameObject;
            cam.Add<PostProcessingBehaviour>();
            Transform canvas = Obj("Canvas_Screen", ui: true).transform;

            Animator main = Panel(canvas, "DefaultScreen");
            var (levels, marks) = LevelList(canvas, Prefabs.LevelButton);
            Animator options = Options(canvas);
            // An empty pause panel, present so the menu scene has the same panel names as the game
            // scene.
            Panel(canvas, "MainMenu_Screen");

            Button play = Button(main.transform, "Play");
            play.onClick.AddCall(play.Ui(), "OpenPanel", levels);
            Button opt = Button(main.transform, "Options");
            opt.onClick.AddCall(opt.Ui(), "OpenPanel", options);
            Button exit = Button(main.transform, "Exit");
            exit.onClick.AddCall(exit.Ui(), "Exit");
            // The Build button starts hidden. ScreenManager gets it in buildButtons, so showing it
            // is left to that script.
            Button build = Button(main.transform, "Build");
            build.onClick.AddCall(build.Ui(), "LoadLevelbyName", "buildmode");
            build.gameObject.SetActive(false);

            // Opening the main panel sends Init. initializemenu gets a disabled Animator added to
            // each of Play, Options and Exit.
            main.events.Add(new AnimatorEvent { parameter = "Open", method = "Init" });
            main.gameObject.Add<initializemenu>(i => i.toinitialize = new[] { play, opt, exit }.Select(b => b.gameObject.Add<Animator>(a => a.enabled = false)).ToArray());

            Obj("ScreenManager").Add<ScreenManager>(s =>
            {
                s.initiallyOpen = main;
                s.SwitchLevelType = marks;
                s.buildButtons = new[] { build.gameObject };
            });
        }

        /// <summary>The game scene, or with testing the editor's test mode: no lives, and the pause
        /// menu's button goes back to the editor.</summary>
        static void Play(bool testing)
        {
            // The camera sits at (0, 10, -2) under a rig that CameraFollow moves.
            GameObject rig = Obj("cam");
            Camera camera = Obj("Main Camera", rig.transform, tag: "MainCamera").At(0, 10, -2).Add<Camera>();
            camera.gameObject.Add<PostProcessingBehaviour>();
            rig.Add<CameraFollow>();
            Obj("fadeScreen").Add<Animator>();
            Obj("Light").Add<Light>();
            GameObject decoration = Obj("decoration").At(-3, 0, -3);
            SpriteRenderer decorationSprite = decoration.Sprite();
            decoration.Add<Animator>();
            decoration.Add<randomdecoration>(d => { d.obj = decorationSprite; d._list = new List<Sprite> { Blank, new Sprite { name = "leaf" } }; });
            decoration.Add<windcontrol>(w => w.wind = Obj("wind", decoration.transform));

            Transform canvas = Obj("Canvas_Screen", tag: "screens", ui: true).transform;
            Animator start = Panel(canvas, "StartPLayScreen");
            Animator main = Panel(canvas, "DefaultScreen");
            // Only the real game gets the lives label with lifeControl. Test mode has none,
            // matching its lack of lives.
            if (!testing)
            {
                GameObject lives = Label(main.transform, "Lives").gameObject;
                lives.Add<Animator>();
                lives.Add<lifeControl>();
            }
            Animator options = Options(canvas);
            Animator pause = Panel(canvas, "MainMenu_Screen");
            Button opt = Button(pause.transform, "Options");
            opt.onClick.AddCall(opt.Ui(), "OpenPanel", options);
            // In test mode the pause menu's button is named "Builder" and calls QuitToBuilder;
            // otherwise it is "Quit" and calls Quit.
            Button quit = Button(pause.transform, testing ? "Builder" : "Quit");
            quit.onClick.AddCall(quit.Ui(), testing ? "QuitToBuilder" : "Quit");

            Animator lose = Panel(canvas, "Loose_Screen");
            Button again = Button(lose.transform, "TryAgain");
            again.onClick.AddCall(again.Ui(), "TryAgain");
            Button loseQuit = Button(lose.transform, "Quit");
            loseQuit.onClick.AddCall(loseQuit.Ui(), "Quit");

            Animator colors = Panel(canvas, "Colors_Screen");
            // The colour panel has one Image per level direction for CubeColorSetup.
            colors.gameObject.Add<CubeColorSetup>(c =>
            {
                Image Side(string name) => Obj(name, colors.transform, ui: true).Add<Image>();
                c.north = Side("north");
                c.south = Side("south");
                c.west = Side("west");
                c.east = Side("east");
            });

            // Both finish panels are built the same way: Next calls PlayNext and Quit calls Quit.
            foreach (string name in new[] { "FinishMenuScreen", "FinishMenuScreenN" })
            {
                Animator finish = Panel(canvas, name);
                Button next = Button(finish.transform, "Next");
                next.onClick.AddCall(next.Ui(), "PlayNext");
                Button finishQuit = Button(finish.transform, "Quit");
                finishQuit.onClick.AddCall(finishQuit.Ui(), "Quit");
            }

            // The game opens on the start panel and has no build buttons.
            Obj("ScreenManager").Add<ScreenManager>(s => { s.initiallyOpen = start; s.buildButtons = new GameObject[0]; });
        }

        static void BuildMode()
        {
            GameObject cam = MainCamera("CameraRig").gameObject;
            cam.Add<CameraHandler>();
            Transform canvas = Obj("Canvas_Screen", ui: true).transform;

            Animator main = Panel(canvas, "DefaultScreen");
            GameObject bar = Obj("TileBar", main.transform, ui: true);
            bar.Add<ScrollRect>();
            // The tile bar starts with an empty list and fills Content from the TileButton prefab.
            // It shows the selected tile's preview and name.
            bar.Add<TilesBarControl>(t =>
            {
                t.tileUI = Prefabs.TileButton;
                t.parent = Obj("Content", bar.transform, ui: true).transform;
                t.Tiles = new List<UIButton>();
                t.SelectedPreview = Obj("Preview", bar.transform, ui: true).Add<Image>();
                t.SelectedName = Label(bar.transform, "SelectedName");
            });

            var (levels, marks) = LevelList(canvas, Prefabs.EditorLevelButton);

            // Yes plays the sound and then makes the given calls in order. No just reopens the
            // main panel.
            void Confirm(string name, params (string method, object arg)[] calls)
            {
                Animator panel = Panel(canvas, name);
                Button yes = Button(panel.transform, "Yes");
                UIButton ui = yes.Ui();
                foreach (var c in calls) yes.onClick.AddCall(ui, c.method, c.arg);
                Button no = Button(panel.transform, "No");
                no.onClick.AddCall(no.Ui(), "OpenPanel", main);
            }
            // Update and save return to the main panel after their work, quit loads the menu
            // scene, and delete makes no panel call of its own.
            Confirm("UpdateConfirm_Screen", ("UpdateLevel", null), ("OpenPanel", main));
            Confirm("SaveConfirm_Screen", ("SaveNewLevel", null), ("OpenPanel", main));
            Confirm("QuitConfirm_Screen", ("LoadLevelbyName", "menu"));
            Confirm("DeleteConfirm_Screen", ("DeleteLevel", null));

            Animator tutorials = Panel(canvas, "Tutorial_Screen");
            tutorials.gameObject.Add<SelectTutorialScreen>(s =>
            {
                s.buttonTut = Prefabs.TutorialButton;
                s.ListofButtons = new List<UIButton>();
                s.parent = Obj("Content", tutorials.transform, ui: true).transform;
            });
            Button back = Button(tutorials.transform, "Back");
            back.onClick.AddCall(back.Ui(), "OpenLasScreen");
            Button openTutorials = Button(main.transform, "Tutorials");
            openTutorials.onClick.AddCall(openTutorials.Ui(), "OpenPanel", tutorials);

            // The parent sits at the centre of the screen. Each of its four edge children has
            // exactly one side flag set for ColliderDetectMouseover.
            GameObject edges = Obj("Edges", ui: true).At(Screen.width / 2, Screen.height / 2, 0);
            foreach (string side in new[] { "top", "bottom", "left", "right" })
            {
                GameObject e = Obj(side, edges.transform, ui: true);
                e.Add<PolygonCollider2D>();
                e.Add<ColliderDetectMouseover>(c => { c.top = side == "top"; c.bottom = side == "bottom"; c.left = side == "left"; c.right = side == "right"; });
            }

            Obj("ScreenManager").Add<ScreenManager>(s =>
            {
                s.initiallyOpen = main;
                s.SwitchLevelType = marks;
                s.buildButtons = new GameObject[0];
            });
            // CreatorLoader receives the LevelCreator and audio manager prefabs, so the editor
            // itself comes from Prefabs rather than from the scene.
            Obj("CreatorLoader").Add<CreatorLoader>(c => { c.levelCreator = Prefabs.LevelCreator; c.audioManager = Prefabs.AudioManager; });
        }
    }
}
