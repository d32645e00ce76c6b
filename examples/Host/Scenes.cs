/*
 * Builds in code the object tree that one of two programs expects from its scene. Build picks the
 * Classes or the preschoolPuzzles application by program name and adds it to an inactive App root,
 * with its pages as children. Every prefab the components refer to goes under a separate inactive
 * Prefabs holder. Node, Widget, Button, CornerButton and Page are the small builders every part
 * uses, giving each object its name, parent, size, local position and, for buttons, a collider.
 * Start activates the root and steps frames until a navigation controller exists, then runs 0.1
 * seconds more. Load is Build followed by Start, and Commands searches the finished tree through
 * Root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.ChildLock;
using Assets.CyneTec.Unity3D.Input;
using Assets.CyneTec.Unity3D.Layout;
using Assets.CyneTec.Unity3D.NGUI.MoreGames;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.NGUI.ResourcesHelpers;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.SplashScreen;
using Assets.CyneTec.Unity3D.Strip;
using preschoolPuzzles.Scripts;
using preschoolPuzzles.Scripts.Pages;
using preschoolPuzzles.Scripts.Pages.Game;
using UnityEngine;
using Old = Assets.Classes.Pages;
using Application = preschoolPuzzles.Scripts.Application;
using CategoriesPanel = preschoolPuzzles.Scripts.Pages.Game.CategoriesPanel;
using Category = preschoolPuzzles.Scripts.Pages.Category;
using LevelPopup = preschoolPuzzles.Scripts.Pages.Menu.LevelPopup;

namespace Host
{
    /// <summary>
    /// The two programs' scenes, built as Unity would load them: the app object with its pages as children,
    /// the prefabs that the fields name (kept under an inactive holder, as assets are outside the scene),
    /// the assets the scene assigns and the buttons' links to the pages they open.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Replaced on each Build; Commands.Find and Commands.Screen search beneath it.
        /// </summary>
        public static GameObject Root { get; private set; }
        /// <summary>
        /// Parent of every prefab and asset object the scene's fields point at; it is made inactive
        /// and never activated here.
        /// </summary>
        public static GameObject Prefabs { get; private set; }

        /// <summary>The news stand-in: a folder that holds BuildName/ShortName/notification.json.</summary>
        public static string NewsFolder
        {
            // Resolved against the current working directory, one level up into stubs/News, and
            // ends with a slash so that further path parts can be appended directly.
            get { return Path.GetFullPath(Path.Combine("..", "stubs", "News")) + "/"; }
        }

        /// <summary>Builds the program's scene inactive; Start activates it and runs its frames until the splash has hidden into the start page, then its first frames.</summary>
        public static ApplicationBase Build(string program)
        {
            // Clearing the player loop and the static navigation controller keeps a previously
            // built scene from running on, and lets Start wait for a fresh controller to appear.
            PlayerLoop.Clear();
            ApplicationBase.NavigationController = null;
            Root = new GameObject("App");
            // The root stays inactive until Start, so all the fields below are wired before the
            // scene is activated.
            Root.SetActive(false);
            Prefabs = new GameObject("Prefabs");
            Prefabs.SetActive(false);
            // Any program name other than Classes builds preschoolPuzzles.
            ApplicationBase app = program == "Classes" ? BuildClasses() : BuildPreschoolPuzzles();
            app.ShortName = "puzzles";
            app.NewsUrl = NewsFolder;
            app.ShowSplashScreen = true;
            // The other settings are shared by both programs; only the child-lock banner differs,
            // a header for Classes and a balloon otherwise.
            app.ChildLockPrefab = program == "Classes" ? HeaderBanner() : BalloonBanner();
            app.MoreGamesPrefab = Node("MoreGames", Prefabs);
            app.MoreGamesPrefab.AddComponent<UIMoreGames>();
            app.LoadingSplashScreenPrefab = Node("Loading", Prefabs);
            app.SplashScreenPrefab = Node("SplashScreen", Prefabs);
            // The splash prefab gets a UIPanel, a full-size 1024x768 texture and SplashScreenPage,
            // which later fades its widgets and destroys itself.
            app.SplashScreenPrefab.AddComponent<UIPanel>();
            Widget<UITexture>("SplashImage", app.SplashScreenPrefab, 1024, 768);
            app.SplashScreenPrefab.AddComponent<SplashScreenPage>();
            return app;
        }

        public static void Start()
        {
            Root.SetActive(true);
            // Steps one frame at a time with no frame limit, so Start stays in this loop until the
            // app sets NavigationController.
            while (ApplicationBase.NavigationController == null)
            {
                PlayerLoop.Update(Commands.FrameTime);
            }
            // A further 0.1 seconds of frames lets the start page run its first updates before the
            // first command.
            PlayerLoop.Run(0.1f, Commands.FrameTime);
        }

        public static ApplicationBase Load(string program)
        {
            var app = Build(program);
            Start();
            return app;
        }

        private static ApplicationBase BuildPreschoolPuzzles()
        {
            // The application component sits on the root itself; every page made by Page is a
            // direct child of that root.
            var app = Root.AddComponent<Application>();
            app.BuildName = "puzzlesFree";
            // One empty atlas under Prefabs is shared by the menu and the full-version page.
            var atlas = Node("ButtonsAtlas", Prefabs).AddComponent<UIAtlas>();
            var menu = Page<MenuPage>("MenuPage");
            var game = Page<PuzzleGamePage>("PuzzleGamePage");
            var full = Page<FullVersionPage>("FullVersionPage");
            var more = Page<MoreGamesPage>("MoreGamesPage");
            app.StartPage = menu.gameObject;

            // The title widget sits 250 units above the page centre; TitleImage is a separate
            // 600x150 texture named title.
            menu.Title = Widget<UITexture>("Title", menu.gameObject, 600, 150, 0, 250);
            menu.TitleImage = new Texture2D(600, 150) { name = "title" };
            menu.ButtonsAtlas = atlas;
            menu.FullVersionPage = full;
            menu.MoreGamesPage = more;
            menu.DifficultyLevelButtons = new List<UIImageButtonSimple>();
            menu.FullVersionButtons = new List<UIImageButtonSimple>();
            // MenuLayouts fills the menu's own lists; PlayButtons and MoreGamesButtons are not
            // created here, so the page must already hold non-null lists for them.
            var layouts = MenuLayouts(menu.gameObject, menu.DifficultyLevelButtons, menu.FullVersionButtons, menu.MoreGamesButtons, menu.PlayButtons.Add);
            // The layouts come back in MenuLayouts' order: full, free, full without external
            // links, free without external links.
            menu.FullVersionLayout = layouts[0];
            menu.FreeVersionLayout = layouts[1];
            menu.FullWithoutExternalLinksLayout = layouts[2];
            menu.FreeWithoutExternalLinksLayout = layouts[3];
            foreach (var play in menu.PlayButtons)
            {
                // The handler reads NavigationController when clicked, because it is still null
                // while building; it opens the game page with the internal name of the first
                // category in CategoryModel.
                play.Click += (sender, args) => ApplicationBase.NavigationController.NavitageTo(game, CategoryModel.GetCategories()[0].InternalName);
            }
            var popup = Node("LevelPopup", Prefabs).AddComponent<LevelPopup>();
            popup.RootLayout = popup.gameObject.AddComponent<UIPanel>();
            // The assignments inside the call set the popup's lists first, and LevelButtons then
            // adds one collider and one marker per difficulty level to them.
            popup.Layout = LevelButtons(popup.gameObject, popup.Buttons = new List<BoxCollider>(), popup.Views = new List<UISprite>());
            popup.Background = Button<UISprite>("PopupBackground", popup.gameObject, 1024, 768, 0, 0);
            menu.LevelPopup = popup.gameObject;

            // Yes and No sit 150 units either side of centre and 200 below it; the Yes button's
            // child lock uses the panel that Page put on the full-version page.
            full.ButtonYes = Button<UIButtonLockable>("YesButton", full.gameObject, 200, 100, -150, -200);
            full.ButtonYes.ChildLockParentPanel = full.GetComponent<UIPanel>();
            full.ButtonNo = Button<UIButtonSimple>("NoButton", full.gameObject, 200, 100, 150, -200);
            full.ButtonsAtlas = atlas;

            game.AnswerLabel = Widget<UILabel>("AnswerLabel", game.gameObject, 600, 100, 0, -330);
            // Both layout textures start at 1x1; the answer texture is built as a button, so it
            // also gets a matching collider.
            game.AnswerLayoutTexture = Button<UITexture>("AnswerTexture", game.gameObject, 1, 1, 0, 0);
            game.PuzzleLayoutTexture = Widget<UITexture>("PuzzleLayoutTexture", game.gameObject, 1, 1);
            game.PiecesContainer = Node("Pieces", game.gameObject);
            game.Buttons = Node("Buttons", game.gameObject);
            // CornerButton takes the panel of the Buttons node's parent, the game page, so Buttons
            // must already be a child of the page when this runs.
            CornerButton<UIButtonPrevTask>("PrevButton", game.Buttons, Position.LeftBottom).GamePage = game.gameObject;
            CornerButton<UIButtonNextTask>("NextButton", game.Buttons, Position.RightBottom).GamePage = game.gameObject;
            game.FullVersionPage = full;
            game.Font = new Font { name = "answer" };
            game.PointerManipulationReporter = game.gameObject.AddComponent<PointerManipulationReporter>();
            // The factory gets the same pieces container as the page, so both refer to the one
            // Pieces node.
            game.PuzzleFactory = game.gameObject.AddComponent<PuzzleFactory>();
            game.PuzzleFactory.PiecesContainer = game.PiecesContainer;
            game.PuzzleFactory.ColoredPiecesShader = Shader.Find("Unlit/Transparent Colored Pieces");
            // The piece prefab is a 1x1 texture widget under Prefabs carrying PuzzlePiece, whose
            // View points at that same texture.
            var piece = Widget<UITexture>("PuzzlePiece", Prefabs, 1, 1).gameObject.AddComponent<PuzzlePiece>();
            piece.View = piece.GetComponent<UITexture>();
            game.PuzzleFactory.PuzzlePiecePrefab = piece.gameObject;

            var ribbonPanel = Node("CategoriesPanel", game.gameObject).AddComponent<CategoriesPanel>();
            game.CategoriesPanel = ribbonPanel;
            ribbonPanel.Ribbon = Button<UISprite>("Ribbon", ribbonPanel.gameObject, 200, 80, 0, 0);
            // With a centre pivot, a height of 270 and y = 135, the background spans 0 to 270, so
            // its bottom edge lies on the panel's origin.
            ribbonPanel.Background = Widget<UITexture>("RibbonBackground", ribbonPanel.gameObject, 1024, 270, 0, 135);
            // 768 matches the 1024x768 reference size used for the full-screen widgets throughout.
            ribbonPanel.DefaultScreenHeight = 768;
            // The strip list gets three child nodes: the strip itself and a spring on each side.
            var list = Node("CategoriesList", ribbonPanel.gameObject).AddComponent<StripManager>();
            list.Strip = Node("Strip", list.gameObject);
            list.LeftSpring = Node("LeftSpring", list.gameObject);
            list.RightSpring = Node("RightSpring", list.gameObject);
            ribbonPanel.CategoriesList = list;
            // The category prefab is a 160x160 button whose lock sits at the upper-right offset
            // (50, 50) and whose title sits 60 below its centre.
            var category = Button<Category>("Category", Prefabs, 160, 160, 0, 0);
            category.Lock = Widget<UISprite>("Lock", category.gameObject, 40, 40, 50, 50).gameObject;
            category.Title = Widget<UITexture>("CategoryTitle", category.gameObject, 140, 30, 0, -60);
            category.ImageLoader = Widget<UITexture>("CategoryPicture", category.gameObject, 120, 120).gameObject.AddComponent<ResourcesLoaderDeprecated>();
            category.View = Widget<UISprite>("CategoryView", category.gameObject, 120, 120);
            category.Background = Widget<UISprite>("CategoryBackground", category.gameObject, 160, 160);
            ribbonPanel.CategoryPrefab = category.gameObject;
            return app;
        }

        private static ApplicationBase BuildClasses()
        {
            // Classes uses the application and pages from the Old namespace, with a separate
            // categories page between the menu and the game.
            var app = Root.AddComponent<Assets.Classes.Application.Application>();
            app.BuildName = "puzzlesFree";
            var atlas = Node("ButtonsAtlas", Prefabs).AddComponent<UIAtlas>();
            var menu = Page<Old.MenuPage>("MenuPage");
            var categories = Page<Old.CategoriesPage>("CategoriesPage");
            var game = Page<Old.GamePage>("GamePage");
            var full = Page<Old.FullVersionPage>("FullVersionPage");
            var more = Page<Old.MoreGamesPage>("MoreGamesPage");
            app.StartPage = menu.gameObject;

            menu.Background = Widget<UITexture>("MenuBackground", menu.gameObject, 1024, 768);
            menu.ButtonsAtlas = atlas;
            menu.FullVersionPage = full;
            menu.MoreGamesPage = more;
            menu.DifficultyLevelButtons = new List<UIImageButtonSimple>();
            menu.FullVersionButtons = new List<UIImageButtonSimple>();
            var layouts = MenuLayouts(menu.gameObject, menu.DifficultyLevelButtons, menu.FullVersionButtons, menu.MoreGamesButtons, menu.PlayButtons.Add);
            menu.FullVersionLayout = layouts[0];
            menu.FreeVersionLayout = layouts[1];
            menu.FullWithoutExternalLinksLayout = layouts[2];
            menu.FreeWithoutExternalLinksLayout = layouts[3];
            foreach (var play in menu.PlayButtons)
            {
                // Here a play button opens the categories page rather than the game.
                play.Click += (sender, args) => ApplicationBase.NavigationController.NavitageTo(categories);
            }
            var popup = Node("LevelPopup", Prefabs).AddComponent<Old.LevelPopup>();
            popup.Layout = LevelButtons(popup.gameObject, popup.Buttons = new List<BoxCollider>(), popup.Views = new List<UISprite>());
            // In preschoolPuzzles the popup's UIPanel is its RootLayout; here the same panel is
            // set as the layout's Container instead.
            popup.Layout.Container = popup.gameObject.AddComponent<UIPanel>();
            popup.Background = Button<UISprite>("PopupBackground", popup.gameObject, 1024, 768, 0, 0);
            menu.LevelPopup = popup.gameObject;

            // The category list is a 900x500 sprite at (-300, 150) carrying a UIList laid out in
            // four columns.
            categories.ListCategories = Widget<UISprite>("CategoriesList", categories.gameObject, 900, 500, -300, 150).gameObject.AddComponent<UIList>();
            categories.ListCategories.Columns = 4;
            categories.GamePage = game;
            categories.FullVersionPage = full;
            // The tile starts as an OldCategory and adds a title 80 below its centre and a 140x140
            // picture.
            var tile = OldCategory("CategoryTile");
            tile.Title = Widget<UITexture>("CategoryTitle", tile.gameObject, 140, 30, 0, -80);
            tile.Image = Widget<UITexture>("CategoryPicture", tile.gameObject, 140, 140);
            categories.CategoryPrefab = tile.gameObject;

            full.ButtonYes = Button<UIButtonLockable>("YesButton", full.gameObject, 200, 100, -150, -200);
            full.ButtonYes.ChildLockParentPanel = full.GetComponent<UIPanel>();
            full.ButtonNo = Button<UISprite>("NoButton", full.gameObject, 200, 100, 150, -200);
            // The No button is a plain sprite here, so going back is wired through
            // UIEventListener; the OnClick message from a click command reaches that listener.
            UIEventListener.Get(full.ButtonNo.gameObject).onClick += go => ApplicationBase.NavigationController.GoBack();
            full.Background = Widget<UITexture>("FullVersionBackground", full.gameObject, 1024, 768);
            // The Russian atlas and a 1024x768 texture named background_ru are handed to the page
            // as separate assets.
            full.RussianAtlas = Node("RussianAtlas", Prefabs).AddComponent<UIAtlas>();
            full.RussianBackground = new Texture2D(1024, 768) { name = "background_ru" };

            game.AnswerLabel = Widget<UILabel>("AnswerLabel", game.gameObject, 600, 100, 0, -330);
            game.AnswerLayoutTexture = Button<UITexture>("AnswerTexture", game.gameObject, 1, 1, 0, 0);
            game.PuzzleLayoutTexture = Widget<UITexture>("PuzzleLayoutTexture", game.gameObject, 1, 1);
            game.PiecesContainer = Node("Pieces", game.gameObject);
            game.Controls = Node("Controls", game.gameObject);
            CornerButton<UIButtonPrevTask>("PrevButton", game.Controls, Position.LeftBottom).GamePage = game.gameObject;
            CornerButton<UIButtonNextTask>("NextButton", game.Controls, Position.RightBottom).GamePage = game.gameObject;
            game.FullVersionPage = full;
            game.RussianFont = Node("RussianFont", Prefabs).AddComponent<UIFont>();
            game.gameObject.AddComponent<PointerManipulationReporter>();

            var ribbonPanel = Node("CategoriesPanel", game.gameObject).AddComponent<Old.CategoriesPanel>();
            game.CategoriesPanel = ribbonPanel;
            ribbonPanel.Ribbon = Button<UISprite>("Ribbon", ribbonPanel.gameObject, 200, 80, 0, 0);
            ribbonPanel.Backgroud = Widget<UITexture>("RibbonBackground", ribbonPanel.gameObject, 1024, 270, 0, 135);
            ribbonPanel.DefaultScreenHeight = 768;
            // The ribbon's list here is a UIList under a ScrollView panel inside the categories
            // panel, rather than a StripManager with springs.
            ribbonPanel.ScrollView = Node("ScrollView", ribbonPanel.gameObject).AddComponent<UIPanel>();
            ribbonPanel.CategoriesList = Node("CategoriesList", ribbonPanel.ScrollView.gameObject).AddComponent<UIList>();
            // The ribbon's prefab is a second OldCategory, without the title and picture the tile
            // adds.
            ribbonPanel.CategoryPrefab = OldCategory("Category").gameObject;
            return app;
        }

        /// <summary>The menu's four layouts (full, free, full and free without external links), one button of each kind in each.</summary>
        private static GameObject[] MenuLayouts(GameObject menu, List<UIImageButtonSimple> levelButtons, List<UIImageButtonSimple> fullVersionButtons,
            List<UIButtonLockable> moreGamesButtons, Action<UIButtonSimple> addPlayButton)
        {
            // The order of these names sets the indices below: 0 and 2 are full layouts, 1 and 3
            // free ones, and only 0 and 1 carry external links.
            var names = new[] { "FullVersionLayout", "FreeVersionLayout", "FullWithoutExternalLinksLayout", "FreeWithoutExternalLinksLayout" };
            var layouts = new GameObject[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                layouts[i] = Node(names[i], menu);
                // Every layout gets a 240x240 play button at the centre and a level button at the
                // bottom left (-350, -280).
                addPlayButton(Button<UIButtonSimple>("PlayButton", layouts[i], 240, 240, 0, 0));
                var level = Button<UIImageButtonSimple>("LevelButton", layouts[i], 120, 120, -350, -280);
                level.TargetUiSprite = level.GetComponent<UISprite>();
                levelButtons.Add(level);
                // Only layouts 0 and 1 get a more-games button at the bottom right, so
                // moreGamesButtons gains two entries.
                if (i < 2)
                {
                    var moreGames = Button<UIButtonLockable>("MoreGamesButton", layouts[i], 120, 120, 350, -280);
                    moreGames.ChildLockParentPanel = menu.GetComponent<UIPanel>();
                    moreGamesButtons.Add(moreGames);
                }
                // Only the free layouts, 1 and 3, get a full-version button at the bottom centre,
                // so fullVersionButtons gains two entries and levelButtons four.
                if (i % 2 == 1)
                {
                    var fullVersion = Button<UIImageButtonSimple>("FullVersionButton", layouts[i], 120, 120, 0, -280);
                    fullVersion.TargetUiSprite = fullVersion.GetComponent<UISprite>();
                    fullVersionButtons.Add(fullVersion);
                }
            }
            return layouts;
        }

        /// <summary>A level popup's scaled layout with a button and a marker for each level.</summary>
        private static Scaler LevelButtons(GameObject popup, List<BoxCollider> buttons, List<UISprite> views)
        {
            var layout = Node("Layout", popup).AddComponent<Scaler>();
            // The scaler is given a 1024x768 source size and a 960x640 work area.
            layout.SourceSize = new Vector2(1024, 768);
            layout.WorkareaSize = new Vector2(960, 640);
            foreach (DifficultyLevel level in Enum.GetValues(typeof(DifficultyLevel)))
            {
                // Buttons are 200 apart from -300 by the level's integer value, so value 0 lands
                // at -300 and value 2 at 100; each marker sits 100 below its button.
                float x = -300 + 200 * (int) level;
                // Each button and marker is named after the level with Button or Mark appended.
                buttons.Add(Button<UISprite>(level + "Button", layout.gameObject, 150, 150, x, 0).GetComponent<BoxCollider>());
                views.Add(Widget<UISprite>(level + "Mark", layout.gameObject, 40, 40, x, -100));
            }
            return layout;
        }

        private static Old.Category OldCategory(string name)
        {
            var category = Button<Old.Category>(name, Prefabs, 160, 160, 0, 0);
            // Old categories keep their own reference to the collider that Button added.
            category.BoxCollider = category.GetComponent<BoxCollider>();
            category.Lock = Widget<UISprite>("Lock", category.gameObject, 40, 40, 50, 50).gameObject;
            category.View = Widget<UISprite>("CategoryView", category.gameObject, 120, 120);
            category.Background = Widget<UISprite>("CategoryBackground", category.gameObject, 160, 160);
            return category;
        }

        private static GameObject BalloonBanner()
        {
            // The preschoolPuzzles banner is a panel whose background and text are handed over as
            // transforms; the label carries the prompt.
            var banner = Node("ChildLockBalloon", Prefabs);
            banner.AddComponent<UIPanel>();
            var balloon = banner.AddComponent<UIChildLockBannerBalloon>();
            balloon.Background = Widget<UISprite>("BalloonBackground", banner, 300, 120).transform;
            balloon.Text = Widget<UILabel>("BalloonText", banner, 280, 100).transform;
            balloon.Text.GetComponent<UILabel>().text = "Hold the button to continue";
            return banner;
        }

        private static GameObject HeaderBanner()
        {
            // The Classes banner adds an anchor and puts its prompt text in a nested content
            // panel.
            var banner = Node("ChildLockHeader", Prefabs);
            banner.AddComponent<UIPanel>();
            banner.AddComponent<UIAnchor>();
            var header = banner.AddComponent<UIChildLockBannerHeader>();
            header.BackgroundWidget = Widget<UISprite>("HeaderBackground", banner, 800, 72);
            header.ContentPanel = Node("HeaderContent", banner).AddComponent<UIPanel>();
            Widget<UILabel>("HeaderText", header.ContentPanel.gameObject, 700, 60).text = "Hold the button to continue";
            return banner;
        }

        /// <summary>
        /// Every page is a direct child of Root, and its UIPanel is added before the page
        /// component; the lockable buttons and CornerButton look that panel up later.
        /// </summary>
        private static T Page<T>(string name) where T : PageBase
        {
            var page = Node(name, Root);
            page.AddComponent<UIPanel>();
            return page.AddComponent<T>();
        }

        private static GameObject Node(string name, GameObject parent)
        {
            var go = new GameObject(name);
            // Only the parent is set here; callers set the position through localPosition
            // afterwards.
            go.transform.parent = parent.transform;
            return go;
        }

        private static T Widget<T>(string name, GameObject parent, int width, int height, float x = 0, float y = 0) where T : UIWidget
        {
            // Width and height are the widget's size; x and y are a local offset from the parent,
            // defaulting to its centre.
            var widget = Node(name, parent).AddComponent<T>();
            widget.width = width;
            widget.height = height;
            widget.transform.localPosition = new Vector3(x, y);
            return widget;
        }

        /// <summary>A sprite (or the given widget) with a collider, and the component T on it.</summary>
        private static T Button<T>(string name, GameObject parent, int width, int height, float x, float y) where T : Component
        {
            // If T is itself a widget type it becomes the object's widget; otherwise a UISprite
            // serves as the widget and T is added beside it.
            var widget = typeof(UIWidget).IsAssignableFrom(typeof(T))
                ? (UIWidget) Node(name, parent).AddComponent(typeof(T))
                : Node(name, parent).AddComponent<UISprite>();
            widget.width = width;
            widget.height = height;
            widget.transform.localPosition = new Vector3(x, y);
            // The BoxCollider gets the widget's width and height and zero depth.
            widget.gameObject.AddComponent<BoxCollider>().size = new Vector3(width, height);
            // When T is the widget it is found here; otherwise it is added to the same object.
            return widget.GetComponent<T>() ?? widget.gameObject.AddComponent<T>();
        }

        private static T CornerButton<T>(string name, GameObject parent, Position corner) where T : Component
        {
            // Corner buttons are 46x46 and start at the origin; the UICornerLayout added next
            // places them in the chosen corner.
            var button = Button<T>(name, parent, 46, 46, 0, 0);
            var layout = button.gameObject.AddComponent<UICornerLayout>();
            // The panel comes from the grandparent: the Buttons or Controls node's parent is the
            // game page. A parent with no parent of its own would fail on this line.
            layout.ParentPanel = parent.transform.parent.GetComponent<UIPanel>();
            layout.PositionLayout = corner;
            return button;
        }
    }
}
