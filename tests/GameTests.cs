/*
 * Plays the scene Program.Build makes by feeding command lines to Program.Run, then checks
 * StaticManager's counters, the objects tagged "ball", box sprite names and label texts and
 * alphas. The constructor resets those statics and the static Input before rebuilding the scene,
 * because Engine.Load rebuilds only the objects. Helpers clone ball prefabs straight into the
 * scene, drag from the top spawn point's pixel, and look sprites and labels up by object name.
 * Timing follows the host: wait t runs t / 0.02 frames, and every other command runs one.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

//the scene as the example builds it, played through typed commands; one class, so none run side by side
public class GameTests {

    public GameTests()
    {
        //the statics survive a reload, so each test sets them back
        StaticManager.points = 0;
        StaticManager.errors = 0;
        StaticManager.isGripping = false;
        StaticManager.level = 1;
        StaticManager.speed = 5;
        StaticManager.mass = 10;
        StaticManager.waitForIt = 3;
        Input.mousePosition = new Vector3();
        Input.leftButton = false;
        // xUnit makes a new instance for each test, so the scene is rebuilt before every one.
        Engine.buildScene = Program.Build;
        Engine.Load();
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Run(line);
        }
    }

    //a ball of colour 0 to 3 (yellow, blue, green, red), as Spawner makes it
    static GameObject Ball(int colour, float x, float y)
    {
        // The prefab never entered the scene, so the clone's copied behaviours are unstarted and
        // get Start in the next frame.
        return (GameObject)Object.Instantiate(GameObject.Find("MASTER").GetComponent<Spawner>().balls[colour], new Vector3(x, y, 5), Quaternion.identity);
    }

    //presses on a ball at (0, 8) and holds it at screen pixel `to`
    static void Drag(string to)
    {
        // Pixel (300, 720) is world (0, 8); press picks the collider under it in its own frame,
        // the move is read in the next, and wait 0.1 adds five more frames.
        Run("mouse 300 720", "press", "mouse " + to, "wait 0.1");
    }

    static GameObject[] Balls()
    {
        return GameObject.FindGameObjectsWithTag("ball");
    }

    static string Sprite(string box)
    {
        return GameObject.Find(box).GetComponent<SpriteRenderer>().sprite.name;
    }

    static Text Label(string name)
    {
        return GameObject.Find(name).GetComponent<Text>();
    }

    [Fact]
    public void StartHidesTheCursorPutsTheBubbleUnderThePointerAndShowsTheScore()
    {
        // Pixel (100, 200) is world ((100 - 300) / 40, (200 - 400) / 40) = (-5, -5).
        Run("mouse 100 200");
        Assert.False(Cursor.visible);
        Assert.Equal("(-5.00, -5.00, 5.00)", GameObject.Find("GravityField").transform.position.ToString());
        Assert.Equal("Level: 1\nPoints: 0/5\nErrors: 0/5", Label("Score").text);
        Assert.Equal(0, Label("GameOver").color.a);
        Assert.Equal(0, Label("TryAgain").color.a);
    }

    [Fact]
    public void BallSpawnsOnAnAxisAndIsPushedTowardTheCentre()
    {
        Run("wait 3.1");
        GameObject ball = Assert.Single(Balls());
        Vector3 position = ball.transform.position;
        Vector3 velocity = ball.GetComponent<Rigidbody2D>().velocity;
        Assert.True(position.x == 0 || position.y == 0);
        Assert.Equal(0.5f, System.MathF.Abs(velocity.x + velocity.y), 3);
        // A negative dot product of position and velocity means the ball moves toward the origin.
        Assert.True(position.x * velocity.x + position.y * velocity.y < 0);
    }

    [Fact]
    public void BubblePulsesOnlyWhileTheButtonIsHeld()
    {
        Transform bubble = GameObject.Find("GravityField").transform;
        // Press and wait 0.1 run six frames with the button held.
        Run("press", "wait 0.1");
        float scale = bubble.localScale.x;
        Run("wait 0.02");
        Assert.NotEqual(scale, bubble.localScale.x);
        Assert.InRange(bubble.localScale.x, 0.9f, 1.1f);
        Run("release");
        scale = bubble.localScale.x;
        Run("wait 0.1");
        Assert.Equal(scale, bubble.localScale.x);
    }

    [Fact]
    public void PressedBallFollowsThePointerUntilRelease()
    {
        GameObject ball = Ball(0, 0, 8);
        Drag("300 600");
        // Pixel (300, 600) is world (0, 5), and the clone's z of 5 is kept.
        Assert.Equal("(0.00, 5.00, 5.00)", ball.transform.position.ToString());
        Assert.True(StaticManager.isGripping);
        Run("release");
        Assert.False(StaticManager.isGripping);
    }

    [Fact]
    public void BallReleasedInItsOwnBoxScores()
    {
        Ball(0, 0, 8);
        // Pixel (140, 560) is world (-4, 4), the YellowBox centre.
        Drag("140 560");
        Assert.Equal("yellowOver", Sprite("YellowBox"));
        // Release takes one frame and wait 0.04 two more, since Destroy takes effect only at a
        // frame's end.
        Run("release", "wait 0.04");
        Assert.Equal(1, StaticManager.points);
        Assert.Empty(Balls());
        Assert.Equal("yellowVanlig", Sprite("YellowBox"));
    }

    [Fact]
    public void BallInItsBoxScoresOnceOverTwoPhysicsStepsOfOneFrame()
    {
        //a slow frame runs two physics steps before Destroy takes effect
        GameObject ball = Ball(0, -4, 4);
        // Both messages come with no frame between them, so the first Destroy has not yet taken
        // effect when the second arrives.
        GameObject.Find("YellowBox").SendMessage("OnTriggerStay2D", ball.GetComponent<CircleCollider2D>());
        GameObject.Find("YellowBox").SendMessage("OnTriggerStay2D", ball.GetComponent<CircleCollider2D>());
        Assert.Equal(1, StaticManager.points);
    }

    [Fact]
    public void BallReleasedInAnotherBoxCostsAnError()
    {
        Ball(0, 0, 8);
        // Pixel (460, 560) is world (4, 4), the BlueBox centre.
        Drag("460 560");
        Run("release", "wait 0.04");
        Assert.Equal(1, StaticManager.errors);
        Assert.Equal(0, StaticManager.points);
        Assert.Empty(Balls());
    }

    [Fact]
    public void BallLeftAloneLeavesTheAreaAndCostsAnError()
    {
        StaticManager.speed = 50;
        Ball(3, 6, 0);
        Run("wait 2.8");
        Assert.Equal(1, StaticManager.errors);
        Assert.Empty(Balls());
    }

    [Fact]
    public void BallPastBothBoundsCountsOnce()
    {
        Ball(0, 0, 8);
        // Pixel (598, 798) is world (7.45, 9.95), near the top right corner.
        Drag("598 798");
        Assert.Equal(1, StaticManager.errors);
        Assert.Empty(Balls());
    }

    [Fact]
    public void BallsArePushedTowardTheCentreFromEachSide()
    {
        GameObject[] balls = { Ball(0, 0, 8), Ball(1, 0, -8), Ball(2, -6, 0), Ball(3, 6, 0) };
        Run("wait 0.02");
        Assert.Equal(new[] { "(0.00, -0.50, 0.00)", "(0.00, 0.50, 0.00)", "(0.50, 0.00, 0.00)", "(-0.50, 0.00, 0.00)" },
            balls.Select(b => b.GetComponent<Rigidbody2D>().velocity.ToString()));
    }

    [Fact]
    public void HeldBallOverABoxOnlyHighlightsItsOwnBox()
    {
        Ball(0, 0, 8);
        Drag("460 560");
        Assert.Equal("blueVanlig", Sprite("BlueBox"));
        Run("mouse 140 560", "wait 0.1");
        Assert.Equal("yellowOver", Sprite("YellowBox"));
        Assert.Equal(0, StaticManager.points);
        Assert.Equal(0, StaticManager.errors);
        Assert.Single(Balls());
    }

    [Fact]
    public void FivePointsRaiseTheLevelAndTheDifficulty()
    {
        StaticManager.points = 5;
        Run("wait 0.02");
        Assert.Equal(2, StaticManager.level);
        Assert.Equal(0, StaticManager.points);
        Assert.Equal(6, StaticManager.speed);
        // Float fields are compared as doubles to three decimals, since 9.8 has no exact float
        // value.
        Assert.Equal(9.8, StaticManager.mass, 3);
        Assert.Equal(2.8, StaticManager.waitForIt, 3);
    }

    [Fact]
    public void FiveErrorsShowGameOverAndClearTheBalls()
    {
        Ball(0, 0, 8);
        StaticManager.errors = 5;
        Run("wait 0.04");
        Assert.True(Label("GameOver").color.a >= 1);
        Assert.True(Label("TryAgain").color.a >= 1);
        Assert.Empty(Balls());
    }

    [Fact]
    public void SpawningStopsAtFiveErrors()
    {
        StaticManager.errors = 5;
        Run("wait 3.1");
        // Clearing the errors after the first wait shows that spawning stays stopped rather than
        // only waiting for the count to fall.
        StaticManager.errors = 0;
        Run("wait 3.1");
        Assert.Empty(Balls());
    }

    [Fact]
    public void SpaceAfterGameOverRestartsTheScene()
    {
        StaticManager.errors = 5;
        StaticManager.points = 3;
        StaticManager.level = 2;
        GameObject master = GameObject.Find("MASTER");
        // The key holds for the first frame only; a new MASTER shows Load rebuilt the scene.
        Run("key Space", "wait 0.02");
        Assert.Equal(0, StaticManager.errors);
        Assert.Equal(0, StaticManager.points);
        Assert.Equal(1, StaticManager.level);
        Assert.NotSame(master, GameObject.Find("MASTER"));
        Assert.Equal(0, Label("GameOver").color.a);
        Run("wait 3.1");
        Assert.Single(Balls());
    }

    [Fact]
    public void SpaceBeforeGameOverDoesNothing()
    {
        StaticManager.errors = 4;
        GameObject master = GameObject.Find("MASTER");
        Run("key Space");
        Assert.Equal(4, StaticManager.errors);
        Assert.Same(master, GameObject.Find("MASTER"));
    }

    [Fact]
    public void CheatKeysLowerTheMassAddTenPointsAndEndTheGame()
    {
        // Each key command runs one frame, so each cheat acts once.
        Run("key E");
        Assert.Equal(9.8, StaticManager.mass, 3);
        Run("key Q", "wait 0.02");
        Assert.Equal(2, StaticManager.level);
        Run("key W");
        Assert.Equal(5, StaticManager.errors);
    }
}
