// Check points: save, list, rename, delete, load, and get one by id from a loopback server.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts with Game.Begin, drives the game through Game.Run command strings, then checks
/// the screen text, the loaded level and the files under Game.DataPath.
/// </summary>
public class CheckPointTests {
    /// <summary>
    /// Builds a path under Game.DataPath, where the check point, state and screenshot folders are
    /// read from.
    /// </summary>
    static string DataFile(params string[] parts) => Path.Combine(new[] { Game.DataPath }.Concat(parts).ToArray());
    /// <summary>
    /// Returns an untyped object; callers cast it to the record they expect, such as
    /// RubikCubeUserCheckPoint or RubikCubeState.
    /// </summary>
    static object Read(string path) => RubikCubeUtility.ReadDataFromFile(path);

    /// <summary>Free play, one layer turned, then "Check point" from the game menu.</summary>
    static void SaveFromFreePlay() {
        Game.Run("tap FreePlayLevel RowSelected", "wait 1", "drag 360 700 600 700",
                 "tap RubikGamePlayController MainMenuPressed", "tap RubikGamePlayController CheckPointRubikCube", "wait 1");
    }

    /// <summary>Every slot's cubie, its rotation and its stickers.</summary>
    static string Stickers(RubikCubeState s) => string.Join(" ", s.cubeMapping.Select((m, i) => m + "@" + Round(s.cubeRotations[i]) + "=" +
        string.Join("", s.rubikCubeDetails[i].Select(d => d.color + "/" + d.orientation))));

    /// <summary>
    /// Rotations are rounded to whole numbers so that tiny float differences between the saved and
    /// the live cube do not make equal states differ; 89.9997 becomes 90.
    /// </summary>
    static string Round(RubikRotations r) => Mathf.RoundToInt(r.x) + "," + Mathf.RoundToInt(r.y) + "," + Mathf.RoundToInt(r.z);

    /// <summary>
    /// Wraps the live cube in a RubikCubeState so it can go through Stickers and be compared with a
    /// state read from file.
    /// </summary>
    static string CubeNow() => Stickers(new RubikCubeState(Game.Get<RubikControllerBase>().GetRubikCube(), 0, 0, 0));

    /// <summary>
    /// Returns the trimmed first line of the screen text that starts with the name and a colon, or
    /// null if no line does.
    /// </summary>
    static string Line(string screen, string name) => screen.Split('\n').FirstOrDefault(l => l.StartsWith(name + ":"))?.Trim();

    [Fact]
    public void SaveWritesStateCheckPointAndScreenShotAndFlashes() {
        Game.Begin();
        // One drag turns a layer so the cube has changed before saving; the menu is opened but the
        // check point is not yet taken.
        Game.Run("tap FreePlayLevel RowSelected", "wait 1", "drag 360 700 600 700", "tap RubikGamePlayController MainMenuPressed");
        Assert.Equal("", Game.Run("tap RubikGamePlayController CheckPointRubikCube", "screen")); // the picture is taken without the UI
        // After 0.03 seconds the white flash is on screen, and one second later it is gone.
        Assert.Contains("flashScreenPanel: (white flash)", Game.Run("wait 0.03", "screen"));
        Assert.DoesNotContain("flash", Game.Run("wait 1", "screen"));
        // The first check point file gets number 0 in front of the level name, and its record
        // keeps FreePlay0 as its name.
        Assert.Equal("FreePlay0", ((RubikCubeUserCheckPoint)Read(DataFile("RubikCheckPoints", "0FreePlay0.dat"))).checkPointName);
        Texture2D png = RubikCubeUtility.GetTexture2DFromFile(DataFile("RubikStateScreenShot", "0FreePlay0.png"));
        Assert.Equal((160, 160), (png.width, png.height)); // a quarter of the 1280 high screen, halved
    }

    [Fact]
    public void ListShowsOneRowPerCheckPointWithNameAndScreenShotOrTheEmptyPanel() {
        Game.Begin();
        // With no saved check points the list shows only the empty panel.
        Assert.Contains("noCheckPointsPanel: No check points", Game.Run("tap CheckPointsLevel RowSelected", "screen"));
        Game.Run("key Escape");
        SaveFromFreePlay();
        Game.Restart(); // the file number goes on after a restart
        // The save after the restart is FreePlay1, so both names are checked below.
        SaveFromFreePlay();
        Game.Run("key Escape", "wait 1", "tap CheckPointsLevel RowSelected");
        // Level 2 is the check point list, the level the later tests also return to.
        Assert.Equal(2, Application.loadedLevel);
        Assert.DoesNotContain("No check points", Game.Screen());
        foreach (string n in new[] { "FreePlay0", "FreePlay1" }) {
            // Each row is a GameObject named CheckPoint_ followed by the check point name.
            RubikRowController row = GameObject.Find("CheckPoint_" + n).GetComponent<RubikRowController>();
            Assert.Equal(n, row.levelNameText.text);
            Assert.Equal(128, row.rowImage.sprite.rect.width); // the saved 160 x 160 picture, cropped to 80 %
        }
    }

    [Fact]
    public void RenameOpensPanelIgnoresEmptyNameBackClosesAndConfirmRenamesRowAndFile() {
        Game.Begin();
        SaveFromFreePlay();
        Game.Run("key Escape", "wait 1", "tap CheckPointsLevel RowSelected");
        Assert.Contains("renameCheckPointPanel: New name:", Game.Run("tap CheckPoint_FreePlay0 RenameTapped", "screen"));
        // Escape first closes the rename panel and leaves the list level loaded.
        Assert.DoesNotContain("New name:", Game.Run("key Escape", "screen"));
        Assert.Equal(2, Application.loadedLevel);
        // Typing with nothing after the field name leaves it empty, and confirming an empty name
        // keeps the panel open.
        Game.Run("tap CheckPoint_FreePlay0 RenameTapped", "type cpNameTextField ");
        Assert.Contains("New name:", Game.Run("tap RubikCheckPointUIController RenameConfirmed", "screen"));
        string screen = Game.Run("type cpNameTextField Cross done", "tap RubikCheckPointUIController RenameConfirmed", "screen");
        Assert.DoesNotContain("New name:", screen);
        Assert.Equal("levelNameText: Cross done", Line(screen, "levelNameText"));
        // After a restart the list still shows the new name, so the rename reached the saved file.
        Game.Restart();
        Assert.Equal("levelNameText: Cross done", Line(Game.Run("tap CheckPointsLevel RowSelected", "screen"), "levelNameText"));
    }

    [Fact]
    public void DeleteRemovesFilesAndRowAndShowsEmptyPanelAfterTheLast() {
        Game.Begin();
        SaveFromFreePlay();
        // A second save from the same game gives FreePlay1, which remains after FreePlay0 is
        // deleted.
        Game.Run("tap RubikGamePlayController MainMenuPressed", "tap RubikGamePlayController CheckPointRubikCube", "wait 1");
        Game.Run("key Escape", "wait 1", "tap CheckPointsLevel RowSelected");
        // Deleting one of two check points leaves a row, so the empty panel stays hidden.
        Assert.DoesNotContain("No check points", Game.Run("tap CheckPoint_FreePlay0 DeleteTapped", "screen"));
        // All three files of FreePlay0 are gone: the cube state, the check point record and the
        // screenshot.
        Assert.False(new[] { DataFile("RubikCubeStates", "FreePlay0.dat"), DataFile("RubikCheckPoints", "0FreePlay0.dat"),
                             DataFile("RubikStateScreenShot", "0FreePlay0.png") }.Any(File.Exists));
        Assert.Null(GameObject.Find("CheckPoint_FreePlay0"));
        // Deleting the last one brings the empty panel back and leaves the RubikCheckPoints folder
        // empty.
        Assert.Contains("No check points", Game.Run("tap CheckPoint_FreePlay1 DeleteTapped", "screen"));
        Assert.Empty(Directory.GetFiles(DataFile("RubikCheckPoints")));
    }

    [Fact]
    public void LoadPlaysSavedStateReturnsToListAndKeepsFreePlayState() {
        Game.Begin();
        SaveFromFreePlay();
        // The status line is kept to check that loading the check point brings the same line back.
        string status = Line(Game.Screen(), "statusText");
        Assert.NotNull(status);
        string saved = Stickers((RubikCubeState)Read(DataFile("RubikCubeStates", "FreePlay0.dat")));
        // Right after saving, the state file holds the live cube.
        Assert.Equal(saved, CubeNow());
        // This drag changes the free play cube after the save, so the loaded state can be told
        // apart from it.
        Game.Run("drag 200 500 200 800");
        string freePlay = CubeNow();
        Assert.NotEqual(saved, freePlay);
        Game.Run("key Escape", "wait 1", "tap CheckPointsLevel RowSelected", "tap CheckPoint_FreePlay0 RowSelected", "wait 1");
        // Level 1 is the cube level; it opens with the saved state, not with the later free play
        // state.
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(saved, CubeNow());
        Assert.Equal(status, Line(Game.Screen(), "statusText"));
        // Turning the loaded cube and leaving returns to the list, level 2, not to the menu.
        Game.Run("drag 360 700 600 700", "key Escape", "wait 1");
        Assert.Equal(2, Application.loadedLevel);
        Game.Run("key Escape", "wait 1", "tap FreePlayLevel RowSelected", "wait 1");
        // Free play still has the cube from before the load, so playing the check point did not
        // overwrite it.
        Assert.Equal(freePlay, CubeNow());
    }

    [Fact]
    public void GetCheckPointByIdAddsAndPlaysWhatTheServerHasAndNothingElse() {
        // a custom cube check point with one red sticker, put on the server as the README says
        Game.Begin();
        // A custom cube with one red face, tapped at the screen centre with a zero-length drag, is
        // saved as a check point so its files can be copied to the server.
        Game.Run("tap CustomCubeLevel RowSelected", "wait 1", "tap ColorRed ColorButtonSelected", "drag 360 640 360 640",
                 "tap RubikGamePlayController CustomCubeColorDone", "tap RubikGamePlayController MainMenuPressed",
                 "tap RubikGamePlayController CheckPointRubikCube", "wait 1");
        // The single object line that mentions Red; after loading from the server it must appear
        // again.
        string red = Game.Run("screen objects").Split('\n').Single(l => l.Contains(" Red")).Trim();
        // A fresh temporary folder per run keeps files from other runs out of the server.
        string root = Path.Combine(Path.GetTempPath(), "cpserver-" + Guid.NewGuid().ToString("N"));
        // Ids 42 and 43 get the state, colours and screenshot; only 42 gets checkpoint.dat, and id
        // 7 gets no files, so every request for it gets 404 from Serve.
        foreach (string id in new[] { "42", "43" }) {
            Directory.CreateDirectory(Path.Combine(root, id));
            File.Copy(DataFile("RubikCubeStates", "FreePlay0.dat"), Path.Combine(root, id, "state.dat"));
            File.Copy(DataFile("Rubik3DCustomColors", "FreePlay0.dat"), Path.Combine(root, id, "colors.dat"));
            File.Copy(DataFile("RubikStateScreenShot", "0FreePlay0.png"), Path.Combine(root, id, "screenshot.png"));
        }
        File.Copy(DataFile("RubikCheckPoints", "0FreePlay0.dat"), Path.Combine(root, "42", "checkpoint.dat"));
        Directory.CreateDirectory(Path.Combine(root, "7")); // an id with no files

        // Binding to port 0 makes the system pick a free port; it is read and released so
        // HttpListener can take it.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        HttpListener server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        // A background thread does not keep the test process alive if the server loop is still
        // waiting.
        new Thread(() => Serve(server, root)) { IsBackground = true }.Start();
        // Set before the Game.Begin below and cleared in finally, so later tests run without it.
        Environment.SetEnvironmentVariable("RUBIK_CHECKPOINT_SERVER", "http://127.0.0.1:" + port);
        try {
            Game.Begin();
            Game.Run("tap CheckPointsLevel RowSelected");
            Assert.Contains("getCPPanel: Check point id:", Game.Run("tap RubikCheckPointController GetCheckPointTapped", "screen"));
            // Id 7 has no files: nothing is added, the empty panel stays and the list level stays
            // loaded.
            Assert.Contains("No check points", Game.Run("type checkPointField 7", "tap RubikCheckPointUIController GetCheckPointTapped", "wait 0.5", "screen"));
            Assert.Equal(2, Application.loadedLevel);
            Assert.Empty(Directory.GetFiles(DataFile("RubikCheckPoints")));

            Game.Run("type checkPointField 43", "tap RubikCheckPointUIController GetCheckPointTapped", "wait 0.5");
            // Without checkpoint.dat the row for 43 shows the id as its name.
            Assert.Equal("43", GameObject.Find("CheckPoint_FreePlay0_43").GetComponent<RubikRowController>().levelNameText.text);
            Game.Run("tap RubikCheckPointController GetCheckPointTapped", "type checkPointField 42",
                     "tap RubikCheckPointUIController GetCheckPointTapped", "wait 0.5");
            // With checkpoint.dat the row for 42 shows the name stored in it, FreePlay0.
            Assert.Equal("FreePlay0", GameObject.Find("CheckPoint_FreePlay0_42").GetComponent<RubikRowController>().levelNameText.text);
            Game.Run("tap CheckPoint_FreePlay0_42 RowSelected", "wait 1");
            Assert.Equal(1, Application.loadedLevel);
            // The loaded cube is the custom colour controller, and the red face shown before the
            // upload is back.
            Assert.IsType<RubikCube3DCustomController>(Game.Get<RubikControllerBase>());
            Assert.Contains(red, Game.Run("screen objects"));
        } finally {
            Environment.SetEnvironmentVariable("RUBIK_CHECKPOINT_SERVER", null);
            server.Close();
            Directory.Delete(root, true);
        }
    }

    /// <summary>A static file server over root, like python3 -m http.server.</summary>
    static void Serve(HttpListener server, string root) {
        // Answers one request at a time until the listener is closed.
        while (server.IsListening) {
            HttpListenerContext c;
            // GetContext throws once the listener is closed, which ends the loop and the thread.
            try { c = server.GetContext(); } catch (Exception) { return; }
            // The URL path without its leading slash is taken as a path under root: /42/state.dat
            // becomes root/42/state.dat.
            string file = Path.Combine(root, c.Request.Url.AbsolutePath.TrimStart('/'));
            if (File.Exists(file)) c.Response.OutputStream.Write(File.ReadAllBytes(file)); else c.Response.StatusCode = 404;
            // Closing the response sends it, with status 404 and no body when the file is missing.
            c.Response.Close();
        }
    }
}
