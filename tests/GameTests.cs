/*
 * Plays the example through Program.Play with lists of tokens and checks its screen lines. Other
 * tests drive components directly with Engine.Frame, Input and SendMessage to check the launch,
 * pin counting, the camera and the planet. Each Play begins by clearing the shared scene, and
 * several tests then reach into the objects that it leaves live.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in's scene is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // The screen's lines of the example played with these tokens; its scene stays live after
    static List<string> Play(IEnumerable<string> tokens)
    {
        StringWriter screen = new StringWriter();
        Program.Play(tokens, screen);
        // Empty lines are dropped, so each entry is the screen line of one accepted token.
        return screen.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries).ToList();
    }

    static List<string> Play(params string[] tokens) => Play((IEnumerable<string>)tokens);

    /// <summary>
    /// A strike is one "10" per ball.
    /// </summary>
    static IEnumerable<string> Tens(int count) => Enumerable.Repeat("10", count);

    [Fact]
    public void GamePlayedFromTheStartSceneEndsWithItsScore()
    {
        // A spare of 7 then 3 and then eleven strikes give 20 for frame one, 30 for each of frames
        // two to nine and 30 for frame ten, for 290 in all.
        List<string> lines = Play(new[] { "start", "7", "3" }.Concat(Tens(11)));

        Assert.Equal("GameScene pins 10, Score: 0, bowl 0, ball x 0 Blue light off, speed 1", lines[0]);
        Assert.StartsWith("GameScene pins 3, Score: 7, bowl 1,", lines[1]);
        Assert.StartsWith("GameScene pins 10, Score: 10, bowl 2,", lines[2]);
        Assert.Equal("EndScene Score: 290", lines.Last());
        // The end scene's only Text is its score text, and its color has changed after half a
        // second more.
        Text scoreText = Object.FindObjectOfType<Text>();
        Color color = scoreText.color;
        Engine.Frame(0.5f);
        Assert.NotEqual(color, scoreText.color);
    }

    /// <summary>
    /// The iterator is lazy, so this assertion runs while Play waits for the token after the second
    /// "start". At that point the second GameScene is live, and only one Score component may be
    /// found.
    /// </summary>
    static IEnumerable<string> TwoGamesThenQuit()
    {
        foreach (string token in new[] { "start" }.Concat(Tens(12)).Concat(new[] { "restart", "start" }))
            yield return token;
        Assert.Single(Object.FindObjectsOfType<Score>());
        foreach (string token in Tens(9).Concat(new[] { "1", "1", "quit", "restart" }))
            yield return token;
    }

    [Fact]
    public void RestartPlaysANewGameWithItsOwnScoreAndQuitEnds()
    {
        List<string> lines = Play(TwoGamesThenQuit());

        // Start and twelve strikes give thirteen lines, the last in EndScene with 300; restart
        // then shows StartScene.
        Assert.Equal("EndScene Score: 300", lines[12]);
        Assert.Equal("StartScene", lines[13]);
        // Seven strikes score 210. Frame eight adds 10 + 10 + 1, frame nine 10 + 1 + 1 and frame
        // ten 1 + 1, for 245. Quit leaves the end scene as it is, so its line repeats. Start, nine
        // tens, two ones and quit after the first 14 lines make 27, and the restart after quit is
        // never read.
        Assert.Equal(new[] { "EndScene Score: 245", "EndScene Score: 245" }, lines.Skip(lines.Count - 2));
        Assert.Equal(27, lines.Count);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void BallAfterAGutterFirstBallIsPlayable()
    {
        Assert.StartsWith("GameScene pins 10, Score: 5, bowl 2,", Play("start", "0", "5").Last());
    }

    [Fact]
    public void BallMovesWithinTheLaneOnlyBeforeLaunch()
    {
        List<string> lines = Play(Enumerable.Repeat("left", 9).Concat(new[] { "right", "short", "right" }).Prepend("start"));

        // Nine lefts move the ball 5 each, up to 40, where the ninth is held. Once "short" has
        // launched the ball, "right" no longer moves it. The x is the third word of the line's
        // fourth part.
        Assert.Equal(new[] { "5", "10", "15", "20", "25", "30", "35", "40", "40", "35", "35", "35" },
            lines.Skip(1).Select(line => line.Split(", ")[3].Split(' ')[2]));
    }

    [Fact]
    public void OnlyTheSunTextureLightsTheBall()
    {
        List<string> lines = Play("start", "ball=Sun", "ball=Marble");

        Assert.EndsWith("Sun light on, speed 1", lines[1]);
        Assert.EndsWith("Marble light off, speed 1", lines[2]);
    }

    [Fact]
    public void ResetBringsBackOnlyALaunchedBall()
    {
        List<string> lines = Play("start", "left", "reset", "short", "reset", "3");

        // A reset before launch leaves x at 5, and after the short roll it brings the ball back to
        // 0. The short roll counts as no bowl, since "3" then gives bowl 1.
        Assert.Contains("ball x 5 ", lines[2]);
        Assert.Contains("ball x 0 ", lines[4]);
        Assert.StartsWith("GameScene pins 7, Score: 3, bowl 1,", lines[5]);
    }

    [Fact]
    public void DragLaunchesTheBallOnceUntilItIsBack()
    {
        Play("start");
        DragLaunch dragLaunch = Object.FindObjectOfType<DragLaunch>();
        Rigidbody body = dragLaunch.GetComponent<Rigidbody>();

        Input.mousePosition = new Vector3(0f, 0f, 0f);
        dragLaunch.DragStart();
        Engine.Frame(0.5f);
        Input.mousePosition = new Vector3(0f, 500f, 0f);
        dragLaunch.DragEnd();
        // A drag of 500 up over half a second gives this velocity; a second drag while the ball is
        // launched leaves it unchanged.
        Assert.Equal(new Vector3(0f, -100f, -1000f), body.velocity);
        Assert.True(body.useGravity);
        Assert.True(dragLaunch.GetComponent<AudioSource>().isPlaying);
        Assert.Equal((Color)new Color32(50, 50, 50, 255), dragLaunch.pinAmountText.color);

        dragLaunch.DragStart();
        Engine.Frame(0.5f);
        Input.mousePosition = new Vector3(0f, 800f, 0f);
        dragLaunch.DragEnd();
        Assert.Equal(new Vector3(0f, -100f, -1000f), body.velocity);
    }

    [Fact]
    public void PinSetterCountsABowlOnceThePinsSettle()
    {
        Play("start");
        PinSetter pinSetter = Object.FindObjectOfType<PinSetter>();
        DragLaunch dragLaunch = Object.FindObjectOfType<DragLaunch>();
        // The ball is placed near the pins and marked as launched, so PinSetter can be driven
        // without Program's roll.
        dragLaunch.transform.position = new Vector3(0f, 70f, -846f);
        dragLaunch.start = true;

        pinSetter.gameObject.SendMessage("OnTriggerEnter", dragLaunch.GetComponent<Collider>());
        Assert.Equal(Color.red, dragLaunch.pinAmountText.color);
        foreach (Pins pin in Object.FindObjectsOfType<Pins>().Take(4))
            pin.transform.rotation = new Quaternion(0f, 0f, 0.5f, 0.87f);
        // A pin spinning upright still stands
        Object.FindObjectsOfType<Pins>().Skip(4).First().transform.rotation = new Quaternion(0f, 0.5f, 0f, 0.87f);
        Engine.Frame(0.1f);
        Engine.Frame(2.9f);
        // At three seconds the text shows the 6 pins still standing, but nothing is counted yet.
        // By 3.2 seconds the bowl scores 4, the ball is back at its start and a text shows bowl 1.
        Assert.Equal("6", dragLaunch.pinAmountText.text);
        Assert.Equal(0, pinSetter.score);

        Engine.Frame(0.2f);
        Assert.Equal(4, pinSetter.score);
        Assert.Equal(Color.green, dragLaunch.pinAmountText.color);
        Assert.Equal(new Vector3(0f, 70f, 0f), dragLaunch.transform.position);
        Assert.Contains(Object.FindObjectsOfType<Text>(), text => text.text == "1");
    }

    [Fact]
    public void AnimationSpeedChangesOnlyWithinOneToTenWhileTheBallCanBeLaunched()
    {
        List<string> lines = Play("start", "speed=5", "speed=11");
        // With launching off, ChangeAnimSpeed(3) is ignored, just as "speed=11", outside one to
        // ten, was.
        Object.FindObjectOfType<DragLaunch>().canLaunch = false;
        Object.FindObjectOfType<PinSetter>().ChangeAnimSpeed(3f);

        Assert.EndsWith("speed 5", lines[1]);
        Assert.EndsWith("speed 5", lines[2]);
        Assert.Equal(5f, Object.FindObjectOfType<Animator>().speed);
    }

    [Fact]
    public void CameraFollowsTheBallUpToItsStopPointOnEveryBowl()
    {
        Play("start");
        Transform ball = Object.FindObjectOfType<Ball>().transform;
        Transform camera = Object.FindObjectOfType<CameraControl>().transform;

        // Pairs of ball z and the camera z expected one frame later: the camera stays at 325 for a
        // ball at -300 or -800 and is at 625 with the ball at 0.
        foreach ((float ballZ, float cameraZ) in new[] { (-300f, 325f), (-800f, 325f), (0f, 625f) })
        {
            ball.position = new Vector3(0f, 70f, ballZ);
            Engine.Frame(0.02f);
            Assert.Equal(cameraZ, camera.position.z);
        }
    }

    [Fact]
    public void PlanetGoesThroughItsWaypointsAndBack()
    {
        // Runs without Program, using the corners of a square 10 on a side as waypoints.
        Engine.Clear();
        Vector3[] path = { new Vector3(0f, 0f, 0f), new Vector3(10f, 0f, 0f), new Vector3(10f, 10f, 0f), new Vector3(0f, 10f, 0f) };
        PlanetPathing planet = new GameObject("Planet").AddComponent<PlanetPathing>();
        string[] fields = { "pathStart", "pathMid1", "pathMid2", "pathEnd" };
        for (int i = 0; i < 4; i++)
        {
            GameObject waypoint = new GameObject(fields[i]);
            waypoint.transform.position = path[i];
            Program.Set(planet, fields[i], waypoint.transform);
        }
        Program.Set(planet, "speed", 0.1f);

        List<Vector3> positions = new List<Vector3>();
        for (int frame = 0; frame < 61; frame++)
        {
            Engine.Frame(0.1f);
            positions.Add(planet.transform.position);
        }

        // The planet reaches the next waypoint after 10, 20 and 30 frames, and on the way back
        // after 41, 51 and 61 frames.
        Assert.Equal(new[] { path[1], path[2], path[3], path[2], path[1], path[0] },
            new[] { 9, 19, 29, 40, 50, 60 }.Select(frame => positions[frame]));
    }
}
