using System.Linq;
using IXLELIO;
using IXLELIO.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's scene and player loop are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BattleTests
{
    // RandomAi is not seeded: where it would make the outcome vary, its player is kept too poor to buy.
    static BattleScene HeldScene()
    {
        var scene = new BattleScene();
        scene.game.GetPlayer(false).points = -1000000;
        return scene;
    }

    /// <summary>
    /// Destroy takes an object out of PlayerLoop.objects, so a unit that has left the scene no
    /// longer counts.
    /// </summary>
    static int Clones(string prefab) => PlayerLoop.objects.Count(o => o.name == prefab + "(Clone)");

    /// <summary>
    /// Single throws unless exactly one copy is alive, so the fight loop checks Clones("Unit1") ==
    /// 1 before calling this.
    /// </summary>
    static Vector2 Position(string prefab) => PlayerLoop.objects.Single(o => o.name == prefab + "(Clone)").transform.position;

    [Fact]
    public void StartCreatesThePlayersAndTheFirstFrameGivesIncome()
    {
        var scene = new BattleScene();
        scene.Run(1);

        Assert.Equal(14, scene.game.GetPlayer().points);
        Assert.NotNull(scene.game.GetPlayer(false));
        Assert.Equal("Points: 14", scene.ui.pointsText.text);
        Assert.Equal("0 / 5", scene.ui.upgradeText.text);
        Assert.Equal("4 / 20", scene.ui.incomeText.text);
    }

    [Fact]
    public void BuyingPaysThePresetCostAndNothingIsBoughtWithTooFewPoints()
    {
        var scene = HeldScene();
        scene.Run(1);
        scene.Press("0");
        scene.Press("1");
        scene.Press("2");
        scene.Run(1);

        Assert.Equal("Points: 6", scene.ui.pointsText.text);
        Assert.Equal(new[] { 1, 1, 0 }, new[] { Clones("Unit0"), Clones("Unit1"), Clones("Unit2") });
    }

    [Fact]
    public void UpgradesStrengthenLaterCombatUnitsUpToFive()
    {
        var scene = HeldScene();
        scene.Run(1);
        scene.game.GetPlayer().points = 1000;
        for (int i = 0; i < 6; i++)
            scene.Press("3");
        scene.Press("1");
        scene.Run(600);

        Assert.Equal("5 / 5", scene.ui.upgradeText.text);
        // The sixth upgrade press buys nothing once five are reached, so five upgrades at 15 and
        // one type 1 unit at 3 are paid for. The 600 frames (10 s) take in three income gains of
        // 4.
        Assert.Equal(1000 - 5 * 15 - 3 + 3 * 4, scene.game.GetPlayer().points);
        // A type 1 unit deals 2, and 5 more with five upgrades.
        Assert.Equal(20 - 7, scene.healthbars[1].Health);
    }

    [Fact]
    public void IncomeRaisesTheGainEveryThreeSecondsUpToFour()
    {
        var scene = HeldScene();
        scene.Run(1);
        scene.game.GetPlayer().points = 1000;
        for (int i = 0; i < 5; i++)
            scene.Press("4");
        scene.Run(190);

        Assert.Equal("20 / 20", scene.ui.incomeText.text);
        // The fifth press is refused at 20 / 20, so four raises at 15 are paid. The 190 frames
        // pass the three-second mark once, adding one gain of 5 * 4 = 20.
        Assert.Equal("Points: " + (1000 - 4 * 15 + 5 * 4), scene.ui.pointsText.text);
    }

    [Fact]
    public void AUnitMarchesTheRouteHitsTheOtherCastleAndLeaves()
    {
        var scene = HeldScene();
        scene.Run(1);
        scene.Press("0");
        scene.Run(8 * 60);

        // Between the waypoints, near y = 2: a waypoint counts as reached within 0.3.
        var unit = PlayerLoop.objects.Single(o => o.name == "Unit0(Clone)");
        // The 8 s run ends while the unit is still travelling between the two waypoints.
        Assert.Equal(2f, unit.transform.position.y, 0.1f);

        scene.Run(12 * 60);
        // The other castle loses 4, our own is untouched, and the unit is gone from the scene.
        Assert.Equal(20 - 4, scene.healthbars[1].Health);
        Assert.Equal(20, scene.healthbars[0].Health);
        Assert.Equal(0, Clones("Unit0"));
    }

    [Fact]
    public void OverlappingEnemiesTradeDamageAndADeadUnitsValueGoesToTheOtherPlayer()
    {
        var scene = HeldScene();
        scene.Run(1);
        var opponent = scene.game.GetPlayer(false);
        opponent.points = 3;
        opponent.SpawnUnit(1);
        opponent.points = -1000000;
        scene.Press("0");

        var size = new Vector2(0.7f, 1.5f);
        int pointsBefore = 0, fightFrames = 0;
        // pointsBefore is read before each frame, so after the frame that kills the opponent's
        // unit it holds the points from just before the reward.
        for (int i = 0; i < 600 && Clones("Unit1") == 1; i++)
        {
            pointsBefore = scene.game.GetPlayer().points;
            scene.Run(1);
            if (Clones("Unit1") == 1 && Util.OverlapBox(Position("Unit0"), Position("Unit1"), size, size))
                fightFrames++;
        }
        // The opponent's unit (health 3) falls first, after 3/4 s (45 frames) of damage 4 a second;
        // ours (health 5) fights on, and its kill is worth 1.
        Assert.InRange(fightFrames, 45, 48);
        Assert.Equal(0, Clones("Unit1"));
        Assert.Equal(1, Clones("Unit0"));
        Assert.Equal(pointsBefore + 1, scene.game.GetPlayer().points);
        Assert.Equal(20, scene.healthbars[0].Health);

        // The boxes are 0.7 by 1.5, so centres exactly that far apart only touch and do not count
        // as overlapping, while 0.69 and 1.49 apart do.
        Assert.True(Util.OverlapBox(new Vector2(0, 0), new Vector2(0.69f, 1.49f), size, size));
        foreach (var touching in new[] { new Vector2(0.7f, 0), new Vector2(-0.7f, 0), new Vector2(0, 1.5f), new Vector2(0, -1.5f) })
            Assert.False(Util.OverlapBox(new Vector2(0, 0), touching, size, size));
    }

    [Fact]
    public void TheOpponentBuysWhatItCanPayForAndNothingElse()
    {
        var scene = HeldScene();
        scene.Run(1);
        var opponent = scene.game.GetPlayer(false);
        opponent.points = 2;
        scene.Run(60);
        Assert.Equal(0, PlayerLoop.objects.Count(o => o.name.EndsWith("(Clone)")));
        Assert.Equal(2, opponent.points);

        // Only a type 1 unit costs 3; the next income comes after 180 frames.
        opponent.points = 3;
        // Frames run so far are 1 + 60 = 61; at most 110 more reach 171, which stays under the
        // 180-frame income mark, so the points can only change by a purchase.
        for (int i = 0; i < 110 && opponent.points == 3; i++)
            scene.Run(1);
        Assert.Equal(1, Clones("Unit1"));
        Assert.Equal(0, opponent.points);
    }

    [Theory]
    [InlineData(false, true, 3)]
    [InlineData(true, false, 4)]
    [InlineData(true, true, 3)]
    public void AFallenCastleLoadsTheWinOrLossScene(bool leftFalls, bool rightFalls, int loaded)
    {
        // The opponent need not be held poor here, since only one frame runs after the health is
        // set.
        var scene = new BattleScene();
        scene.Run(1);
        Assert.False(scene.Loaded);
        if (leftFalls)
            scene.healthbars[0].Health = 0;
        if (rightFalls)
            scene.healthbars[1].Health = 0;
        // Castle 1 falling gives scene 3 and castle 0 gives scene 4; when both fall, scene 3 is
        // the one loaded.
        scene.Run(1);

        Assert.Equal(loaded, SceneManager.loadedScene);
    }

    [Fact]
    public void SceneButtonsLoadScenesInBuildSettingsOnly()
    {
        var scene = new BattleScene();
        // Index 5 equals sceneCountInBuildSettings, so LoadScene prints an error and loadedScene
        // stays -1.
        scene.Press("scene 5");
        scene.Run(1);
        Assert.Equal(-1, SceneManager.loadedScene);

        scene.Press("scene 2");
        // The assert comes straight after the press, with no frame run, so the scene is already
        // loaded when the button is pressed.
        Assert.Equal(2, SceneManager.loadedScene);
    }

    [Theory]
    [InlineData(10, 0.5f, 0.3f)]
    [InlineData(-5, 0, 0)]
    [InlineData(30, 1, 0.3f)]
    public void TheHealthBarFollowsHealthWithinItsWidth(float health, float width, float height)
    {
        var scene = new BattleScene();
        // With MaxHealth 20, health 10 gives a width of 0.5. Health of -5 and 30 are held to 0 and
        // 1, and the height of 0.3 drops to 0 at no health.
        scene.healthbars[0].Health = health;
        scene.Run(1);

        var bar = scene.healthbars[0].transform.GetChild(0);
        Assert.Equal((width, height), (bar.localScale.x, bar.localScale.y));
    }
}
