// The game's five scenes and its prefabs, built in code as its Unity scenes held them: GameObjects named
// as the scripts look them up, the game's components on them, their inspector fields set. Art is blank.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the game's five scenes and the prefabs they use entirely in code, registering one builder
/// per scene index with Engine. Each builder creates its top-level objects inactive through Root,
/// adds the game's components, and sets their public fields either by hand or through Fill. Fill
/// gives each still-unset GameObject, Graphic or InputField field a named child and nests those
/// children under the field whose name prefixes theirs. The scene roots are switched on last, while
/// prefab roots stay inactive, so a field a later step reads has to be set or filled before that
/// step. Cube and pyraminx prefabs are derived from each controller's own rotation groups, read
/// through reflection: group membership fixes each cubie's cell, position and stickers, and
/// colliders on fixed layers provide the touch area and border.
/// </summary>
public static class Scenes {
    /// <summary>
    /// Each scene index gets the method that builds that scene's objects from nothing; the index
    /// order matches the numbered sections below.
    /// </summary>
    public static void Register() {
        Engine.RegisterScene(0, MainMenu);
        Engine.RegisterScene(1, GamePlay);
        Engine.RegisterScene(2, CheckPoints);
        Engine.RegisterScene(3, FridrichMenu);
        Engine.RegisterScene(4, TwoRings);
    }

    // ---- 0: the main menu; RubikGameController keeps itself across scenes ----

    static void MainMenu() {
        // The root stays inactive until the method's last line, so every component added below is
        // fully wired before the root is switched on.
        GameObject root = Root("RubikGameController");
        RubikGameController game = root.AddComponent<RubikGameController>();
        GameObject canvas = Child("MenuCanvas", root);
        RubikLevelSelectUIController ui = canvas.AddComponent<RubikLevelSelectUIController>();
        RubikLevelsGenerator levels = canvas.AddComponent<RubikLevelsGenerator>();
        // The generator receives an inactive prefab root to copy, not an object placed in the
        // scene.
        levels.levelRowPrefab = RowPrefab("LevelRow");
        levels.levelContainer = Child("LevelContainer", canvas);
        ui.rubikMenuImages = Blanks(10);
        // Fill has to run before the lines that follow, because it creates menuTitleText,
        // countryListPanel and every panel labelled in the loop. Only adContainerPanel starts
        // shown; every other ...Panel field created here starts hidden.
        Fill(ui, canvas.transform, "adContainerPanel");
        ui.menuTitleText.text = "Rubik Cube";
        GameObject version = Child("AppVersion", canvas);
        version.AddComponent<Text>();
        version.AddComponent<RubikAppVersion>();
        // Adds three country rows, ids 0 to 2, inside the country list panel that Fill has just
        // created.
        CountryRows(ui.countryListPanel);
        // The art is blank, so each panel gets a Text on its own GameObject that carries its
        // label.
        foreach ((GameObject panel, string label) in new[] {
            (ui.adContainerPanel, "Ad banner"), (ui.levelListDisableBannerPanel, "Remove banner"), (ui.goPremiumButton, "Go Premium"),
            (ui.iapPurchaseFailedPanel, "Retry"), (ui.watchAdsErrorPanel, "No ad available"), (ui.confirmClearPanel, "Clear all stats?"),
            (ui.optimizingPanel, "Optimizing..."), (ui.countryListPanel, "Choose your country"), (ui.creditsPanel, "Credits"),
            (ui.whatIsRubikPanel, "What is a Rubik's cube?"), (ui.chooseNetworkPanel, "Share with"), (ui.driftingInfoPanel, "Try Drifting"),
            (ui.languagePanel, "Language"), (ui.autoLanguagePanel, "Use English") }) {
            panel.AddComponent<Text>().text = label;
        }

        // These fields are assigned before Fill(game) runs below, so Fill keeps them and treats
        // them as parents for any created child whose name they prefix.
        game.uiController = ui;
        game.levelSelectionCanvas = canvas;
        game.levelGenerator = levels;
        game.rubikSmartLocalization = Child("RubikSmartLocalization", root).AddComponent<RubikSmartLocalization>();
        Child("RubikAdAndAnalyticsManager", root).AddComponent<RubikAdAndAnalyticsManager>();
        Child("RubikIAPManager", root).AddComponent<RubikIAPManager>();
        // The three banner colours, given as RGB in the range 0 to 1: orange, blue and grey.
        game.bannerColors = new[] { new Color(0.9f, 0.6f, 0.1f), new Color(0.2f, 0.5f, 0.9f), new Color(0.5f, 0.5f, 0.5f) };
        game.inAppImages = Blanks(2);
        // Creates one blank sprite per tutorial that GetTotalTutorials reports for argument 4, so
        // the array's length follows that count.
        game.pllImages = Blanks(RubikCubeFridrichTutorial.GetTotalTutorials(4));
        // No field is listed as shown, so every ...Panel field Fill creates for the game
        // controller starts hidden.
        Fill(game, canvas.transform);
        root.SetActive(true);
    }

    static void CountryRows(GameObject panel) {
        for (int i = 0; i < 3; i++) {
            // Children are named Country0 to Country2, and each row's countryId equals its index.
            Child("Country" + i, panel).AddComponent<RubikCountryRowController>().countryId = i;
        }
    }

    /// <summary>A level row (menu levels and check points): RubikRowController with its texts and image.</summary>
    static GameObject RowPrefab(string name) {
        GameObject row = Root(name);
        // The RectTransform is added before Fill reads row.transform, so the children Fill makes
        // hang under the row's UI transform.
        row.AddComponent<RectTransform>();
        Fill(row.AddComponent<RubikRowController>(), row.transform);
        // No component and no position are given, so the prefab root stays at the origin.
        return Prefab(row);
    }

    // ---- 1: game play ----

    static void GamePlay() {
        // The camera sits ten units down -z from the origin, where every puzzle prefab is centred,
        // and faces along +z.
        GameObject camera = Root("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().fieldOfView = 60f;
        camera.transform.position = new Vector3(0f, 0f, -10f);
        GameObject trackBall = Root("TrackBallPanel");
        WelmeFenVirtualTrackBallPanel trackBallPanel = trackBall.AddComponent<WelmeFenVirtualTrackBallPanel>();

        GameObject root = Root("RubikGamePlayController");
        RubikGamePlayController play = root.AddComponent<RubikGamePlayController>();
        RubikUIController ui = root.AddComponent<RubikUIController>();
        GameObject canvas = Child("levelCanvas", root);
        play.uiController = ui;
        play.levelCanvas = canvas;
        play.virtualTrackBallPanel = trackBallPanel;
        play.debugText = Child("debugText", canvas).AddComponent<Text>();
        // This is a prefab only: an inactive root that carries RubikGooglePlayController and is
        // not placed in the scene.
        play.androidGameCenterControllerPrefab = Prefab(Root("RubikGooglePlayController"), typeof(RubikGooglePlayController));

        // best times: five rows
        GameObject bestTimes = Child("bestTimesPanel", canvas, false);
        // The panel starts hidden, and its five rows become visible only when the panel is shown.
        RubikBestTimesController bestTimesController = bestTimes.AddComponent<RubikBestTimesController>();
        // The rows are BestTime1 to BestTime5, so rowControllers[0] is BestTime1. Each row's Text
        // sits on the row itself.
        bestTimesController.rowControllers = Enumerable.Range(1, 5).Select(i => {
            GameObject row = Child("BestTime" + i, bestTimes);
            RubikBestTimeRowController rc = row.AddComponent<RubikBestTimeRowController>();
            rc.timeTextField = row.AddComponent<Text>();
            return rc;
        }).ToArray();
        bestTimesController.rubikImages = Blanks(10);
        // Fill skips the two array fields set above and creates only the remaining GameObject and
        // Graphic fields under the panel.
        Fill(bestTimesController, bestTimes.transform);
        ui.bestTimesPanel = bestTimes;
        play.bestTimeController = bestTimesController;

        // backgrounds and their list
        play.backgroundInfo = new[] { "Blue", "Grey", "Black" }.Select(n => new RubikBackgroundInfo {
            backgroundName = n, previewSprite = Blank(), prefab = Prefab(Root("Background" + n), typeof(MeshRenderer), new Vector3(0f, 0f, 20f))
        }).ToArray();
        // The background prefabs built just above sit at z 20, thirty units in front of the camera
        // and beyond the puzzle at the origin. This row is the prefab the background list copies
        // for each entry.
        GameObject backgroundRow = Root("BackgroundRow");
        Fill(backgroundRow.AddComponent<RubikImageTextRowController>(), backgroundRow.transform);
        // The list starts hidden as a child of the level canvas.
        RubikBackgroundListController backgroundList = Child("backgroundListController", canvas, false).AddComponent<RubikBackgroundListController>();
        backgroundList.backgroundRowPrefab = Prefab(backgroundRow);
        backgroundList.interfaceObject = root;
        ui.backgroundListController = backgroundList;

        // These four panels are built and assigned before Fill(ui) runs, so Fill keeps them rather
        // than making empty ones, and children named after them nest inside them.
        ui.fridrichAlgoInfoPanel = AlgoInfoPanel("fridrichAlgoInfoPanel", canvas);
        RubikHelpAlgorithms help2D = Help2DAlgorithms();
        ui.rubik2DHelpPanel = Help2DPanel(canvas, help2D);
        ui.rubikCustomAlgoPanel = CustomAlgorithmPanel(canvas);
        // Only the game play panel and the ad panel start shown. This call creates
        // flashScreenPanel, colorItPanel, countrySelectPanel, customIntroPanel and the buttons
        // that the following lines use.
        Fill(ui, canvas.transform, "gamePlayPanel", "adContainerPanel");
        ui.flashScreenPanel.AddComponent<Text>().text = "(white flash)";
        // Distinct drops enum members that share a value, which GetValues would otherwise list
        // twice. Each colour except RubikInvalid gets a button named after its colour with the
        // Rubik prefix removed, for example ColorRed.
        foreach (RubikCubeColors c in Enum.GetValues(typeof(RubikCubeColors)).Cast<RubikCubeColors>().Distinct()) {
            if (c != RubikCubeColors.RubikInvalid) {
                Child("Color" + Name(c), ui.colorItPanel).AddComponent<RubikCubeColorButton>().rubikColor = c;
            }
        }
        CountryRows(ui.countrySelectPanel);
        ui.customIntroPanel.AddComponent<Text>().text = "Pick a colour, tap the faces to colour them, then Done";
        // the buttons that act on the cube sit in the game play panel, which the colour-it screen hides
        ui.shuffleButtonText.text = "Shuffle";
        // This overrides the parent Fill chose by name. With worldPositionStays false, the button
        // keeps its local placement.
        ui.shuffleButton.transform.SetParent(ui.gamePlayPanel.transform, false);
        foreach ((GameObject button, string label) in new[] {
            (ui.stopShuffleButton, "Stop Shuffle"), (ui.miniShuffleButton, "Shuffle"), (ui.changeCubeButton, "Change Cube"),
            (ui.contextHelpButton, "Help"), (ui.algorithmsButton, "Algorithms"), (ui.stopTimerButton, "Stop Timer") }) {
            button.AddComponent<Text>().text = label;
            button.transform.SetParent(ui.gamePlayPanel.transform, false);
        }

        // the cubes RubikGamePlayController selects
        play.rubik2DPrefab = Cuboid<Rubik2DController>("Rubik2D");
        // The 2D prefab shares the same algorithms asset instance as the 2D help panel.
        play.rubik2DPrefab.GetComponent<Rubik2DController>().rubik2DHelpAlgos = help2D;
        play.rubik3DPrefab = Cuboid<RubikCube3DController>("Rubik3D");
        play.rubik4DPrefab = Cuboid<RubikCube4DController>("Rubik4D");
        play.rubik5DPrefab = Cuboid<RubikCube5DController>("Rubik5D");
        play.rubik311Dprefab = Cuboid<RubikCube311DController>("Rubik311D");
        play.rubik511Dprefab = Cuboid<RubikCube511DController>("Rubik511D");
        play.rubikMirrorCubePrefab = Cuboid<RubikCubeMirror3DController>("RubikMirror", 1);
        play.rubikMemoryCubePrefab = Cuboid<RubikCubeMemory3DController>("RubikMemory", 2, Kind.Memory);
        play.rubikMemoryCubePrefab.GetComponent<RubikCubeMemory3DController>().hiddenMaterial = new Material { name = "Hidden" };
        play.rubikHoley3DPrefab = Cuboid<RubikCubeHoley3D>("RubikHoley3D", 3, Kind.Holey);
        play.rubikPyraminx3DPrefab = Pyraminx();
        play.rubik3DCustomCube = Cuboid<RubikCube3DCustomController>("Rubik3DCustom", 0, Kind.ColorIt);

        // The three scene roots are switched on only after all their fields are wired.
        foreach (GameObject g in new[] { camera, trackBall, root }) {
            g.SetActive(true);
        }
    }

    /// <summary>The Fridrich tutorial list: four rows, each with a diagram of 21 yellow indicators.</summary>
    static RubikAlgoInfoPanelController AlgoInfoPanel(string name, GameObject parent) {
        // The panel starts hidden; its four rows are FridrichRow0 to FridrichRow3.
        GameObject panel = Child(name, parent, false);
        RubikAlgoInfoPanelController info = panel.AddComponent<RubikAlgoInfoPanelController>();
        info.fridrichAlgoPanel = Enumerable.Range(0, 4).Select(i => {
            GameObject row = Child("FridrichRow" + i, panel);
            RubikFridrichAlgoPanel algo = row.AddComponent<RubikFridrichAlgoPanel>();
            GameObject diagram = Child("diagramController", row);
            algo.diagramController = diagram.AddComponent<RubikAlgoDiagramController>();
            // Creates Indicator0 to Indicator20, each on its own child with its own Image, in
            // index order.
            algo.diagramController.rubikYellowIndicators = Enumerable.Range(0, 21)
                .Select(k => Child("Indicator" + k, diagram).AddComponent<Image>()).ToArray();
            algo.diagramController.activeColor = new Color(1f, 0.9f, 0f);
            algo.diagramController.inActiveColor = new Color(0.3f, 0.3f, 0.3f);
            // diagramController is already set at this point, so Fill keeps it and fills only the
            // row's other fields.
            Fill(algo, row.transform);
            return algo;
        }).ToArray();
        Fill(info, panel.transform);
        return info;
    }

    /// <summary>The 2x2 algorithms: the seven OLL cases (Sune, Anti-Sune, H, Pi, U, T, L), then the two PLLs.</summary>
    static RubikHelpAlgorithms Help2DAlgorithms() {
        RubikHelpAlgorithms algos = ScriptableObject.CreateInstance<RubikHelpAlgorithms>();
        algos.name = "Rubik2DHelpAlgorithms";
        algos.helpAlgorithms = new[] {
            "R U R' U R U2 R'",
            "R U2 R' U' R U' R'",
            "R2 U2 R U2 R2",
            "F R U R' U' R U R' U' F'",
            "F R U R' U' F'",
            "R U R' U' R' F R F'",
            "F R U' R' U' R U R' F'",
            "R U R' U' R' F R2 U' R' U' R U R' F'",
            "F R U' R' U' R U R' F' R U R' U' R' F R F'"
        };
        return algos;
    }

    /// <summary>
    /// The 2x2 help: step 1 (first layer), 2 (OLL) and 3 (PLL). Each algorithm is a tappable panel
    /// "Algorithm&lt;id&gt;" whose id RubikShow2DAlgorithm reads (0 is the first-layer step).
    /// </summary>
    static GameObject Help2DPanel(GameObject parent, RubikHelpAlgorithms algos) {
        GameObject panel = Child("rubik2DHelpPanel", parent, false);
        Rubik2DHelpController help = panel.AddComponent<Rubik2DHelpController>();
        help.rubik2DHelpAlgos = algos;
        // Step1 to Step3 start active, but they show only when the hidden panel is shown.
        help.stepsPanel = Enumerable.Range(1, 3).Select(i => Child("Step" + i, panel)).ToArray();
        List<Text> labels = new List<Text>();
        // The loop runs to Length inclusive, so the nine algorithms produce ten panels, ids 0 to
        // 9, with 0 being the extra first-layer step.
        for (int id = 0; id <= algos.helpAlgorithms.Length; id++) {
            // Id 0 goes to Step1, ids 1 to 7 to Step2, and ids 8 and 9 to Step3. For example, id 8
            // lands in Step3 and shows helpAlgorithms[7], the first PLL.
            GameObject step = help.stepsPanel[id == 0 ? 0 : id <= 7 ? 1 : 2];
            GameObject algo = Child("Algorithm" + id, step);
            algo.AddComponent<RubikCubePanelClickController>().panelId = id;
            Text label = algo.AddComponent<Text>();
            // labels[i] belongs to panel id i+1, and so to helpAlgorithms[i].
            if (id == 0) label.text = "Solve First Layer"; else labels.Add(label);
        }
        help.algosTextLabel = labels.ToArray();
        Fill(help, panel.transform);
        return panel;
    }

    /// <summary>The custom algorithm panel: categories and algorithms, three rows each, and the add panel.</summary>
    static GameObject CustomAlgorithmPanel(GameObject parent) {
        GameObject panel = Child("rubikCustomAlgoPanel", parent, false);
        RubikCustomAlgorithmController algorithms = panel.AddComponent<RubikCustomAlgorithmController>();
        RubikCustomAlgorithmsUIController customUI = panel.AddComponent<RubikCustomAlgorithmsUIController>();
        customUI.customAlgorithmController = algorithms;
        // Type 0 is the category list and type 1 the algorithm list; both share one algorithm
        // controller and one UI controller.
        customUI.categoriesLayout = RowsLayout("categoriesLayout", panel, 0, "CategoryRow", typeof(RubikAlgorithmCategoryRowController), algorithms, customUI);
        customUI.algorithmsLayout = RowsLayout("algorithmsLayout", panel, 1, "AlgorithmRow", typeof(RubikCustomRowController), algorithms, customUI);
        GameObject add = Child("addCustomController", panel);
        customUI.addCustomController = add.AddComponent<RubikAddCustomController>();
        customUI.addCustomController.customUIController = customUI;
        // The add controller is filled under its own object. Fill(customUI) then treats it as
        // already set and leaves it alone.
        Fill(customUI.addCustomController, add.transform);
        Fill(customUI, panel.transform);
        foreach (string button in new[] { "Previous", "Next" }) {
            // The Previous and Next labels go into nextPreviousPanel, which Fill has just created
            // hidden.
            Child(button + "Button", customUI.nextPreviousPanel).AddComponent<Text>().text = button;
        }
        // This must follow Fill(customUI), which creates categoryNameText; the move places it
        // inside the algorithms list.
        customUI.categoryNameText.transform.SetParent(customUI.algorithmsLayout.transform, false);
        return panel;
    }

    static RubikAlgorithmRowsLayoutController RowsLayout(string name, GameObject parent, int type, string rowName, System.Type rowType,
            RubikCustomAlgorithmController algorithms, RubikCustomAlgorithmsUIController customUI) {
        GameObject list = Child(name, parent);
        RubikAlgorithmRowsLayoutController layout = list.AddComponent<RubikAlgorithmRowsLayoutController>();
        layout.type = type;
        layout.customAlgorithmController = algorithms;
        layout.uiController = customUI;
        // The three rows are live children of the list, named rowName0 to rowName2, not Prefab
        // assets. Each row's component is filled under its own row.
        layout.rowPrefabs = Enumerable.Range(0, 3).Select(i => {
            GameObject row = Child(rowName + i, list);
            Fill(row.AddComponent(rowType), row.transform);
            return row;
        }).ToArray();
        // Starts hidden and carries its message as a Text on the panel itself.
        layout.emptyInfoPanel = Child("emptyInfoPanel", list, false);
        layout.emptyInfoPanel.AddComponent<Text>().text = "Nothing here yet";
        return layout;
    }

    // ---- 2: check points ----

    static void CheckPoints() {
        // The scene has three separate roots that reference one another through the fields set
        // below.
        GameObject root = Root("RubikCheckPointController");
        RubikCheckPointController controller = root.AddComponent<RubikCheckPointController>();
        GameObject uiObject = Root("RubikCheckPointUIController");
        RubikCheckPointUIController ui = uiObject.AddComponent<RubikCheckPointUIController>();
        GameObject listObject = Root("RubikCheckPointList");
        RubikCheckPointList list = listObject.AddComponent<RubikCheckPointList>();
        controller.uiController = ui;
        ui.controller = controller;
        // Only rubikAdContainerPanel starts shown. Fill creates the panels and fields that the
        // next four lines move and label.
        Fill(ui, uiObject.transform, "rubikAdContainerPanel");
        ui.getCPPanel.AddComponent<Text>().text = "Check point id:";
        // The field's name does not start with the panel's stem, so Fill leaves it beside the
        // panel. Moving it inside makes it hide and show with the panel.
        ui.checkPointField.transform.SetParent(ui.getCPPanel.transform, false);
        ui.renameCheckPointPanel.AddComponent<Text>().text = "New name:";
        ui.cpNameTextField.transform.SetParent(ui.renameCheckPointPanel.transform, false);
        list.uiController = ui;
        // Check points reuse the same row layout that the main menu's levels use.
        list.levelRowPrefab = RowPrefab("CheckPointRow");
        list.levelContainer = Child("levelContainer", listObject);
        // Starts hidden with its own Text.
        list.noCheckPointsPanel = Child("noCheckPointsPanel", listObject, false);
        list.noCheckPointsPanel.AddComponent<Text>().text = "No check points";
        foreach (GameObject g in new[] { root, uiObject, listObject }) {
            g.SetActive(true);
        }
    }

    // ---- 3: the Fridrich tutorial menu ----

    static void FridrichMenu() {
        // The root is inactive until the end; the info panel built under it starts hidden.
        GameObject root = Root("RubikFridriechController");
        RubikFridriechController fridrich = root.AddComponent<RubikFridriechController>();
        fridrich.algoInfoPanelController = AlgoInfoPanel("algoInfoPanelController", root);
        fridrich.algoInfoPanelController.fridrichController = fridrich;
        // its buttons: the five levels that FridrichLevelSelected takes, named as the game names them, random and back
        for (int i = 0; i < 5; i++) {
            // The buttons are Level0Button to Level4Button, labelled with the level name
            // FridrichLevelInfo gives for that index.
            Child("Level" + i + "Button", root).AddComponent<Text>().text = RubikFridrichAlgoPanel.FridrichLevelInfo(i, 0, false).levelName;
        }
        foreach (string label in new[] { "Random", "Back" }) {
            Child(label + "Button", root).AddComponent<Text>().text = label;
        }
        root.SetActive(true);
    }

    // ---- 4: the two-ring sphere puzzle ----

    static void TwoRings() {
        GameObject camera = Root("Main Camera");
        camera.tag = "MainCamera";
        // The camera uses Unity's default field of view.
        camera.AddComponent<Camera>();
        // the rings fill the 1160-pixel swipe area, the line where they cross on its middle (y 580)
        camera.transform.position = new Vector3(0f, 1.77f, -32.6f);
        GameObject root = Root("RHGameController");
        RHGameController rings = root.AddComponent<RHGameController>();
        // Each sphere prefab is an inactive root that carries only a MeshRenderer.
        rings.redSpherePrefab = Prefab(Root("RedSphere"), typeof(MeshRenderer));
        rings.blueSpherePrefab = Prefab(Root("BlueSphere"), typeof(MeshRenderer));
        rings.yellowSpherePrefab = Prefab(Root("YellowSphere"), typeof(MeshRenderer));
        rings.whiteSpherePrefab = Prefab(Root("WhiteSphere"), typeof(MeshRenderer));
        // the centres are 10 * sqrt(2) apart, the crossing line at y 0
        rings.bottomSphereCenter = Child("BottomSphereCenter", root).transform;
        // The root is at the origin, so this world position of about -7.07 on y is also the
        // child's local position.
        rings.bottomSphereCenter.position = new Vector3(0f, -5f * Mathf.Sqrt(2f), 0f);
        camera.SetActive(true);
        root.SetActive(true);
    }

    // ---- cube prefabs ----

    enum Kind { Plain, Memory, Holey, ColorIt }

    // per axis (0 Y, 1 X, 2 Z): the face of its low and of its high layer, as orderedOrientations has them
    static readonly RubikCubeOrientations[,] sides = {
        { RubikCubeOrientations.RubikBottom, RubikCubeOrientations.RubikTop },
        { RubikCubeOrientations.RubikLeft, RubikCubeOrientations.RubikRight },
        { RubikCubeOrientations.RubikBack, RubikCubeOrientations.RubikFront } };

    // the pyraminx's corners (RubikControllerBase.pyraminx3DVectors) and the face opposite each
    static readonly Vector3[] corners = { new Vector3(-1f, -1f, 1f), new Vector3(1f, -1f, -1f), new Vector3(-1f, 1f, -1f), new Vector3(1f, 1f, 1f) };
    /// <summary>
    /// opposite[a] is the sticker face for the face opposite corner a. Pyraminx maps every corner
    /// axis through this array, so its order must match corners.
    /// </summary>
    static readonly RubikCubeOrientations[] opposite = {
        RubikCubeOrientations.RubikBottom, RubikCubeOrientations.RubikLeft, RubikCubeOrientations.RubikRight, RubikCubeOrientations.RubikFront };

    /// <summary>
    /// Top is yellow, Bottom white, Left red, Right orange and Front blue; any other orientation,
    /// Back included, is green.
    /// </summary>
    static RubikCubeColors ColorOf(RubikCubeOrientations o) {
        switch (o) {
            case RubikCubeOrientations.RubikTop: return RubikCubeColors.RubikYellow;
            case RubikCubeOrientations.RubikBottom: return RubikCubeColors.RubikWhite;
            case RubikCubeOrientations.RubikLeft: return RubikCubeColors.RubikRed;
            case RubikCubeOrientations.RubikRight: return RubikCubeColors.RubikOrange;
            case RubikCubeOrientations.RubikFront: return RubikCubeColors.RubikBlue;
            default: return RubikCubeColors.RubikGreen;
        }
    }

    /// <summary>
    /// Front is +z and Back is -z. This matches Cuboid, where a z cell of 0 sits at negative z and
    /// gets RubikBack.
    /// </summary>
    static Vector3 Normal(RubikCubeOrientations o) {
        switch (o) {
            case RubikCubeOrientations.RubikTop: return Vector3.up;
            case RubikCubeOrientations.RubikBottom: return Vector3.down;
            case RubikCubeOrientations.RubikLeft: return Vector3.left;
            case RubikCubeOrientations.RubikRight: return Vector3.right;
            case RubikCubeOrientations.RubikFront: return Vector3.forward;
            default: return Vector3.back;
        }
    }

    /// <summary>
    /// A cube or slice. Cubie n+1's cell is, on each axis, the pane of the group of that axis that
    /// lists it (group = axis * layers + pane; slices have no Y groups); cubies no group lists are the
    /// hidden core and take the cells left. A cubie shows a face exactly when it lies in its outer layer.
    /// </summary>
    static GameObject Cuboid<T>(string name, int dummies = 0, Kind kind = Kind.Plain) where T : RubikControllerBase {
        GameObject root = Root(name + "Prefab");
        T controller = root.AddComponent<T>();
        root.AddComponent<RubikVirtualTrackBall>();
        // Cubie indices in the groups are zero-based; cubie c is later named RubikCube(c+1).
        int[][] groups = Groups(controller);
        // The order Y, X, Z matches both the cell index order and the rows of sides.
        int[] dim = { controller.GetDimensionY(), controller.GetDimensionX(), controller.GetDimensionZ() };
        // A slice has one Y layer and no Y groups, so its first group starts on the X axis.
        int firstAxis = dim[0] == 1 ? 1 : 0;
        int n = dim[0] * dim[1] * dim[2];
        int[][] cells = new int[n][];
        // Group g sets axis g / dim[1] + firstAxis to pane g % dim[1]. On a 3x3x3, group 4 sets X
        // to 1. On a slice, group 3 sets Z to 0, and Y stays at its default 0, the only Y layer.
        for (int g = 0; g < groups.Length; g++) {
            foreach (int c in groups[g]) {
                (cells[c] ??= new int[3])[g / dim[1] + firstAxis] = g % dim[1];
            }
        }
        Queue<int[]> free = new Queue<int[]>();
        // Queues every cell that no listed cubie claims, in y, x, z order.
        for (int y = 0; y < dim[0]; y++)
            for (int x = 0; x < dim[1]; x++)
                for (int z = 0; z < dim[2]; z++)
                    if (!cells.Any(c => c != null && c[0] == y && c[1] == x && c[2] == z)) free.Enqueue(new[] { y, x, z });
        for (int c = 0; c < n; c++) {
            // A cubie missing from every group takes the next free cell. Dequeue throws if there
            // are more such cubies than free cells.
            int[] cell = cells[c] ?? free.Dequeue();
            List<RubikCubeOrientations> faces = new List<RubikCubeOrientations>();
            // A cell on the low or high layer of an axis gets that side's face, and a one-layer
            // axis gets both. On a 3x3x3, cell (y 2, x 0, z 1) gets Top and Left, which makes it
            // an edge.
            for (int a = 0; a < 3; a++) {
                if (cell[a] == 0) faces.Add(sides[a, 0]);
                if (cell[a] == dim[a] - 1) faces.Add(sides[a, 1]);
            }
            // Cells are centred on the origin: three layers give -1, 0 and 1, and two layers give
            // -0.5 and 0.5. Unity's x, y, z take cell x, y, z.
            Vector3 position = new Vector3(cell[1] - (dim[1] - 1) / 2f, cell[0] - (dim[0] - 1) / 2f, cell[2] - (dim[2] - 1) / 2f);
            // On the holey cube, only cubies with at most one face (centres and the core) keep
            // Holey and lose their body; edges and corners are drawn as plain.
            Cubie(root, c + 1, position, faces, kind == Kind.Holey && faces.Count > 1 ? Kind.Plain : kind);
        }
        // Dummies are numbered straight after the real cubies.
        AddDummies(root, n, dummies);
        if (kind == Kind.ColorIt) {
            // Creates eight materials, named after colour values 0 to 7 with the Rubik prefix
            // removed, or "Default" for RubikInvalid.
            root.AddComponent<RubikColorItController>().rubikCubeFaceMaterials = Enumerable.Range(0, 8)
                .Select(i => Material(Name((RubikCubeColors)i))).ToArray();
        }
        if (controller is RubikCube3DController cube3D) {
            cube3D.helpSprites = Blanks(8);
        }
        Vector3 size = new Vector3(dim[1], dim[0], dim[2]);
        // The touch area on layer 13 matches the puzzle's size. The border on layer 11 is one unit
        // larger on every axis.
        Box(root, "TouchArea", 13, size, Vector3.zero, Quaternion.identity);
        Box(root, "Border", 11, size + Vector3.one, Vector3.zero, Quaternion.identity);
        // The scale fits the largest dimension into three units.
        return Puzzle(root, dim.Max(), Quaternion.Euler(-30f, 30f, 0f));
    }

    /// <summary>
    /// The pyraminx: piece i's layer on corner axis a (0 tip, 1 middle, 2 base) is the group 3a + layer
    /// that lists it. A tip sits at its corner, an edge (middle layer of two axes) between its two
    /// corners; the three one-sticker pieces around tip a sit on the face between their ring
    /// neighbours. A piece carries the sticker of the face opposite each corner whose base layer holds it.
    /// </summary>
    static GameObject Pyraminx() {
        GameObject root = Root("RubikPyraminx3DPrefab");
        RubikCubePyraminx3DController controller = root.AddComponent<RubikCubePyraminx3DController>();
        root.AddComponent<RubikVirtualTrackBall>();
        int[][] groups = Groups(controller);
        // The piece count is the highest index any group lists, plus one.
        int n = groups.Max(g => g.Max()) + 1;
        int[][] layer = new int[n][];
        // Group g sets corner axis g / 3 to layer g % 3; for example, group 7 puts its pieces in
        // layer 1 of axis 2.
        for (int g = 0; g < groups.Length; g++) {
            foreach (int c in groups[g]) {
                (layer[c] ??= new int[4])[g / 3] = g % 3;
            }
        }
        // Returns the corner axes on which piece c sits in the middle layer.
        Func<int, int[]> middles = c => Enumerable.Range(0, 4).Where(a => layer[c][a] == 1).ToArray();
        for (int c = 0; c < n; c++) {
            // A layer of 0 on some axis marks the tip at that corner; -1 means the piece is not a
            // tip.
            int tip = Array.IndexOf(layer[c], 0);
            int[] mid = middles(c);
            Vector3 position;
            int[] faces;
            if (tip >= 0) {
                position = corners[tip];
                faces = Enumerable.Range(0, 4).Where(a => a != tip).ToArray();
            } else if (mid.Length == 2) {
                position = (corners[mid[0]] + corners[mid[1]]) / 2f;
                faces = Enumerable.Range(0, 4).Where(a => !mid.Contains(a)).ToArray();
            } else {
                // The ring is the middle-layer group of axis mid[0]. It is taken to list six
                // pieces, and (k+5)%6 is k-1 without going negative.
                int[] ring = groups[3 * mid[0] + 1];
                int k = Array.IndexOf(ring, c);
                int[] near = middles(ring[(k + 5) % 6]).Concat(middles(ring[(k + 1) % 6])).ToArray();
                // b is the one corner axis that neither ring neighbour lies in the middle layer
                // of.
                int b = Enumerable.Range(0, 4).First(a => !near.Contains(a));
                // For mid[0] 0 and b 3 this gives ((-1,-1,1) - (1,1,1)) / 4 = (-0.5,-0.5,0).
                position = (corners[mid[0]] - corners[b]) / 4f;
                faces = new[] { b };
            }
            // Each axis in faces becomes the sticker for the face opposite that corner.
            Cubie(root, c + 1, position, faces.Select(a => opposite[a]).ToList(), Kind.Plain);
        }
        // The centre sits at the origin, and each corner child sits at its corner in local space.
        controller.pyraminxCenter = Child("Center", root).transform;
        controller.pyraminxCorners = Enumerable.Range(0, 4).Select(a => {
            Transform t = Child("Corner" + a, root).transform;
            t.localPosition = corners[a];
            return t;
        }).ToArray();
        // each face (opposite corner b) is touched through three thin strips, base to tip
        for (int b = 0; b < 4; b++) {
            // v[0] is the lowest-index corner other than b and serves as the apex; v[1] and v[2]
            // form the base edge.
            Vector3[] v = Enumerable.Range(0, 4).Where(a => a != b).Select(a => corners[a]).ToArray();
            Vector3 baseMid = (v[1] + v[2]) / 2f, up = (v[0] - baseMid).normalized;
            // The corners form a regular tetrahedron with edge 2√2, so the width is about 2.83 and
            // the height √6, about 2.45.
            float width = (v[1] - v[2]).magnitude, height = (v[0] - baseMid).magnitude;
            for (int k = 0; k < 3; k++) {
                // Strip k covers the k-th third of the height and is (3-k)/3 of the base wide,
                // shrinking toward the apex. -corners[b] is the outward normal of the face, so
                // each thin box lies flat on it.
                Box(root, "Face" + b + "Strip" + k, 13, new Vector3(width * (3 - k) / 3f, height / 3f, 0.002f),
                    baseMid + up * (height * (k + 0.5f) / 3f), Look(-corners[b], up));
            }
        }
        // The border is a cube three units wide before Puzzle scales it.
        Box(root, "Border", 11, Vector3.one * 3f, Vector3.zero, Quaternion.identity);
        // The scale of 3/2 puts the corners at ±1.5 on each axis.
        return Puzzle(root, 2, Quaternion.Euler(-90f, 0f, 0f));
    }

    /// <summary>The rotation groups the controller's own table gives.</summary>
    static int[][] Groups(RubikControllerBase controller) {
        // Runs the controller's own private table builder; if either private member's name does
        // not match, GetMethod or GetField returns null and the call throws.
        typeof(RubikControllerBase).GetMethod("InitializeRotationGroups", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(controller, null);
        FieldInfo field = typeof(RubikControllerBase).GetField("rotationGroups", BindingFlags.NonPublic | BindingFlags.Instance);
        int[][] groups = (int[][])field.GetValue(controller);
        // The field is reset to null after its value is read.
        field.SetValue(controller, null);
        return groups;
    }

    static void Cubie(GameObject root, int id, Vector3 position, List<RubikCubeOrientations> faces, Kind kind) {
        // Cubies are named RubikCube plus a one-based id.
        GameObject cubie = Child("RubikCube" + id, root);
        cubie.transform.localPosition = position;
        RubikCubeIdentifier identifier = cubie.AddComponent<RubikCubeIdentifier>();
        identifier.cubeNamePrefix = "RubikCube";
        // Each face becomes a detail entry carrying that face's colour from ColorOf and the face
        // itself.
        identifier.rubikDetails = faces.Select(o => new RubikCubeDetails { color = ColorOf(o), orientation = o }).ToArray();
        if (kind == Kind.ColorIt) {
            // A colour-it cubie is on layer 12 with a collider, and it gets one sticker for every
            // RubikColorItCubeSide, whatever its visible faces.
            cubie.layer = 12;
            cubie.AddComponent<BoxCollider>();
            cubie.AddComponent<RubikCubeFaceController>();
            foreach (RubikColorItCubeSide side in Enum.GetValues(typeof(RubikColorItCubeSide))) {
                // Drops the first 16 characters of the side's name and parses Rubik plus the rest
                // as an orientation; Enum.Parse throws if no such orientation exists.
                RubikCubeOrientations o = (RubikCubeOrientations)Enum.Parse(typeof(RubikCubeOrientations), "Rubik" + side.ToString().Substring(16));
                GameObject face = Sticker(cubie, o, Material("Default"));
                face.AddComponent<RubikCubeFaceColorController>();
            }
            return;
        }
        // Holey cubies get no body at all. A plain cubie gets only its black body, and its colours
        // exist only in rubikDetails.
        if (kind != Kind.Holey) {
            cubie.AddComponent<MeshRenderer>().sharedMaterial = Material("Black");
        }
        // Only memory cubies get drawn stickers, one per visible face, coloured as in ColorOf.
        if (kind == Kind.Memory) {
            cubie.AddComponent<RubikFaceOnOffController>();
            foreach (RubikCubeOrientations o in faces) {
                Sticker(cubie, o, Material(Name(ColorOf(o))));
            }
        }
    }

    /// <summary>A face of a cubie: a child named after the face ("Front" ...) half a unit out, drawn.</summary>
    static GameObject Sticker(GameObject cubie, RubikCubeOrientations o, Material material) {
        // Substring(5) drops "Rubik", so RubikFront becomes "Front".
        GameObject face = Child(o.ToString().Substring(5), cubie);
        face.transform.localPosition = Normal(o) * 0.5f;
        face.AddComponent<MeshRenderer>().sharedMaterial = material;
        return face;
    }

    static void AddDummies(GameObject root, int numCubies, int dummies) {
        for (int i = 1; i <= dummies; i++) {
            // For example, 27 cubies and one dummy give RubikCube28. A dummy has no faces, no body
            // and no collider.
            GameObject dummy = Child("RubikCube" + (numCubies + i), root);
            dummy.AddComponent<RubikCubeIdentifier>().cubeNamePrefix = "RubikCube";
            dummy.GetComponent<RubikCubeIdentifier>().rubikDetails = new RubikCubeDetails[0];
        }
    }

    static void Box(GameObject root, string name, int layer, Vector3 size, Vector3 position, Quaternion rotation) {
        GameObject box = Child(name, root);
        box.layer = layer;
        box.transform.localPosition = position;
        box.transform.localRotation = rotation;
        // The box is only a collider on the given layer and carries no renderer.
        box.AddComponent<BoxCollider>().size = size;
    }

    /// <summary>
    /// Every puzzle shows three units wide, turned to show the camera on -z three faces of a cube, or
    /// two faces of the pyraminx (an edge towards the camera), so that every layer can be dragged.
    /// </summary>
    static GameObject Puzzle(GameObject root, int extent, Quaternion rotation) {
        // For example, an extent of 3 gives a scale of 1, and 5 gives 0.6.
        root.transform.localScale = Vector3.one * (3f / extent);
        root.transform.rotation = rotation;
        return Prefab(root);
    }

    /// <summary>The rotation whose forward is f and whose up is u (u perpendicular to f).</summary>
    static Quaternion Look(Vector3 f, Vector3 u) {
        // Turns forward onto f around the axis perpendicular to both.
        Quaternion q = Quaternion.AngleAxis(Vector3.Angle(Vector3.forward, f), Vector3.Cross(Vector3.forward, f));
        Vector3 up = q * Vector3.up;
        float angle = Vector3.Angle(up, u);
        // Vector3.Angle is unsigned, so the triple product's sign picks the direction of the roll
        // about f.
        if (Vector3.Dot(Vector3.Cross(up, u), f) < 0f) angle = -angle;
        // The roll about f is applied after q, bringing the turned up vector onto u.
        return Quaternion.AngleAxis(angle, f) * q;
    }

    // ---- helpers ----

    /// <summary>A scene root, built inactive and activated once wired.</summary>
    static GameObject Root(string name) {
        GameObject g = new GameObject(name);
        // An inactive root keeps the components added to it inactive until it is switched on.
        g.SetActive(false);
        return g;
    }

    static GameObject Child(string name, GameObject parent, bool active = true) {
        GameObject g = new GameObject(name);
        // Passing false keeps the child's local position at zero under its parent.
        g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
        return g;
    }

    /// <summary>Makes root an asset that Instantiate copies, with the given component if any.</summary>
    static GameObject Prefab(GameObject root, System.Type component = null, Vector3 position = default) {
        if (component != null) root.AddComponent(component);
        // For a root, this world position is also its local position; backgrounds pass z 20 here,
        // and other prefabs stay at the origin.
        root.transform.position = position;
        Engine.MarkPrefab(root);
        return root;
    }

    /// <summary>
    /// RubikRed gives "Red", and RubikInvalid gives "Default", the same name the colour-it
    /// stickers' material uses.
    /// </summary>
    static string Name(RubikCubeColors c) => c == RubikCubeColors.RubikInvalid ? "Default" : c.ToString().Substring(5);

    static Material Material(string name) => new Material { name = name };

    /// <summary>
    /// A blank 4x4 texture with its pivot at the centre.
    /// </summary>
    static Sprite Blank() => Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));

    static Sprite[] Blanks(int n) => Enumerable.Range(0, n).Select(i => Blank()).ToArray();

    /// <summary>
    /// Gives every unset public GameObject, Text, Image or InputField field of c a new child
    /// named after the field. A child goes under the GameObject field whose name, less "Panel", starts
    /// its own ("helpText" under "helpPanel"); a "...Panel" starts hidden unless listed as shown.
    /// </summary>
    static void Fill(Component c, Transform parent, params string[] shown) {
        // Each owner pairs a field name, without a trailing "Panel", with the transform that can
        // take children named after it.
        List<(string stem, Transform t)> owners = new List<(string, Transform)>();
        List<GameObject> made = new List<GameObject>();
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
            System.Type t = f.FieldType;
            string stem = f.Name.EndsWith("Panel") ? f.Name.Substring(0, f.Name.Length - 5) : f.Name;
            // An already-set object is never replaced or moved; it only serves as a parent for
            // created children. Unity's null check also treats destroyed objects as unset.
            if (f.GetValue(c) is Object o && o != null) {
                GameObject set = o as GameObject ?? (o as Component)?.gameObject;
                if (set != null) owners.Add((stem, set.transform));
                continue;
            }
            // Fields whose names contain "Prefab" are skipped, as is every type other than
            // GameObject, a Graphic such as Text or Image, or InputField; arrays are therefore
            // left alone.
            if (f.Name.Contains("Prefab") || !(t == typeof(GameObject) || typeof(Graphic).IsAssignableFrom(t) || t == typeof(InputField))) {
                continue;
            }
            GameObject child = Child(f.Name, parent.gameObject, !f.Name.EndsWith("Panel") || shown.Contains(f.Name));
            if (t == typeof(GameObject)) {
                f.SetValue(c, child);
                owners.Add((stem, child.transform));
            } else {
                // Adds a component of exactly the field's type to the new child.
                f.SetValue(c, child.AddComponent(t));
            }
            made.Add(child);
        }
        // Reparenting waits until every field has been created, so the order in which fields are
        // declared does not change the result.
        foreach (GameObject g in made) {
            string n = g.name;
            (string stem, Transform t) owner = owners
                .Where(o => n.Length > o.stem.Length && n.StartsWith(o.stem) && char.IsUpper(n[o.stem.Length]) && o.t != g.transform)
                .OrderByDescending(o => o.stem.Length).FirstOrDefault();
            // With no match, FirstOrDefault returns a null transform and the child stays under
            // parent.
            if (owner.t != null) g.transform.SetParent(owner.t, false);
        }
    }
}
