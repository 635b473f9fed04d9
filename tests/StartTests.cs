/*
 * Drives the game from its start menu into each of the four level scenes and back, checking
 * Application.loadedLevel after every step. Game.Run plays scripted taps, keys and waits, and each
 * "wait 1" gives the scene load time to finish. Every visit must return to scene 0, because the
 * next tap targets a menu row.
 */
using UnityEngine;
using Xunit;

public class StartTests {
    [Fact]
    public void GameStartsAtMenuAndReachesEveryScene() {
        Game.Begin();
        Assert.Contains("Free Play", Game.Screen());

        Game.Run("tap FreePlayLevel RowSelected", "wait 1");
        Assert.Equal(1, Application.loadedLevel);
        // Checks that the loaded scene contains a cube controller, not just that the scene index
        // changed.
        Assert.NotNull(Game.Get<RubikControllerBase>());
        Game.Run("key Escape", "wait 1");
        Assert.Equal(0, Application.loadedLevel);

        Game.Run("tap CheckPointsLevel RowSelected", "wait 1");
        Assert.Equal(2, Application.loadedLevel);
        Game.Run("key Escape", "wait 1");
        Assert.Equal(0, Application.loadedLevel);

        Game.Run("tap FridrichLevel RowSelected", "wait 1");
        Assert.Equal(3, Application.loadedLevel);
        Game.Run("key Escape", "wait 1");
        Assert.Equal(0, Application.loadedLevel);

        // Scene 4 is opened from a different controller and left through its own Back handler
        // rather than Escape.
        Game.Run("tap RubikGameController DevilRingsPressed", "wait 1");
        Assert.Equal(4, Application.loadedLevel);
        Game.Run("tap RHGameController BackPressed", "wait 1");
        Assert.Equal(0, Application.loadedLevel);
    }
}
