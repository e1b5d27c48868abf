/*
 * Checks the rules classes on pin counts alone, with no scene. For ActionMaster it checks the
 * action and running total after each ball, for ActionMaster2 the action for the last roll of a
 * list, and for ScoreMaster the score of each settled frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static ActionMaster.Action;

public class ActionMasterTests
{
    // Each ball through Bowl, then ScoreCalc of the slots, as PinSetter.CountScore does
    static List<(ActionMaster.Action, int)> Bowl(params int[] balls)
    {
        ActionMaster actionMaster = new ActionMaster();
        return balls.Select(pins => (actionMaster.Bowl(pins), ActionMaster.ScoreCalc(actionMaster.bowls))).ToList();
    }

    /// <summary>
    /// Eighteen ones fill frames one to nine with 2 each, so the given balls make up frame ten on
    /// top of 18; {1, 1} gives 20 and {10, 10, 10} gives 48.
    /// </summary>
    static int[] Ones(int count, params int[] then) => Enumerable.Repeat(1, count).Concat(then).ToArray();

    [Fact]
    public void WholeGameGivesEachActionAndTheTotal()
    {
        List<(ActionMaster.Action, int)> game = Bowl(8, 2, 7, 3, 3, 4, 10, 2, 8, 10, 10, 8, 0, 10, 8, 2, 9);

        Assert.Equal(new[] { Tidy, EndTurn, Tidy, EndTurn, Tidy, EndTurn, EndTurn, Tidy, EndTurn, EndTurn, EndTurn,
            Tidy, EndTurn, EndTurn, Tidy, Reset, EndGame }, game.Select(ball => ball.Item1));
        // ScoreMaster scores these same balls as frames that sum to 170.
        Assert.Equal(170, game.Last().Item2);
    }

    [Fact]
    public void StrikeMovesTheGameOnOneFrame()
    {
        // After a strike the total counts the pins so far, 10 and then 16, and it reaches 24 once
        // both bonus balls are in.
        Assert.Equal(new[] { (EndTurn, 10), (Tidy, 16), (EndTurn, 24) }, Bowl(10, 3, 4));
    }

    [Fact]
    public void TenAfterAGutterBallIsASpare()
    {
        // Ten pins after a gutter ball end the frame as a spare, not a strike, and the next 5
        // brings the total to 20.
        Assert.Equal(new[] { (Nothing, 0), (EndTurn, 10), (Tidy, 20) }, Bowl(0, 10, 5));
        Assert.Equal(new[] { (EndTurn, 10), (Nothing, 10), (EndTurn, 30), (Tidy, 40) }, Bowl(10, 0, 10, 5));
    }

    [Theory]
    [InlineData(new[] { 10, 10, 10 }, new[] { Reset, Reset, EndGame }, 48)]
    [InlineData(new[] { 10, 5, 3 }, new[] { Reset, Tidy, EndGame }, 36)]
    [InlineData(new[] { 10, 0, 3 }, new[] { Reset, Tidy, EndGame }, 31)]
    [InlineData(new[] { 1, 9, 5 }, new[] { Tidy, Reset, EndGame }, 33)]
    [InlineData(new[] { 1, 1 }, new[] { Tidy, EndGame }, 20)]
    public void FrameTenEndsTheGame(int[] frameTen, ActionMaster.Action[] actions, int total)
    {
        List<(ActionMaster.Action, int)> game = Bowl(Ones(18, frameTen));

        Assert.Equal(actions, game.Skip(18).Select(ball => ball.Item1));
        Assert.Equal(total, game.Last().Item2);
    }

    [Fact]
    public void FrameNineStrikeTakesItsBonusFromFrameTen()
    {
        // Sixteen zeros fill frames one to eight; frame nine's strike scores 10 + 10 + 5 = 25 and
        // frame ten 18, for 43.
        Assert.Equal(new[] { (EndTurn, 10), (Reset, 30), (Tidy, 40), (EndGame, 43) },
            Bowl(Enumerable.Repeat(0, 16).Concat(new[] { 10, 10, 5, 3 }).ToArray()).Skip(16));
    }

    [Theory]
    [InlineData(11)]
    [InlineData(-1)]
    public void PinCountOutsideZeroToTenThrows(int pins)
    {
        Assert.Equal("Invalid Pin Count", Assert.Throws<UnityException>(() => new ActionMaster().Bowl(pins)).Message);
    }
}

public class ActionMaster2Tests
{
    [Theory]
    [InlineData(new[] { 10 }, ActionMaster2.Action.EndTurn)]
    [InlineData(new[] { 0, 10 }, ActionMaster2.Action.EndTurn)]
    [InlineData(new[] { 10 }, ActionMaster2.Action.Reset, 18)]
    [InlineData(new[] { 1, 9 }, ActionMaster2.Action.Reset, 18)]
    [InlineData(new[] { 10, 5 }, ActionMaster2.Action.Tidy, 18)]
    [InlineData(new[] { 10, 10, 10 }, ActionMaster2.Action.EndGame, 18)]
    public void NextActionIsTheActionForTheLastRoll(int[] lastRolls, ActionMaster2.Action action, int onesBefore = 0)
    {
        // With eighteen ones before them, the rolls fall in frame ten.
        Assert.Equal(action, ActionMaster2.NextAction(Enumerable.Repeat(1, onesBefore).Concat(lastRolls).ToList()));
    }
}

public class ScoreMasterTests
{
    [Fact]
    public void WholeGameScoresEachFrame()
    {
        Assert.Equal(new[] { 17, 13, 7, 20, 20, 28, 18, 8, 20, 19 },
            ScoreMaster.ScoreFrames(new List<int> { 8, 2, 7, 3, 3, 4, 10, 2, 8, 10, 10, 8, 0, 10, 8, 2, 9 }));
        // Twelve strikes give ten frames of 30.
        Assert.Equal(Enumerable.Repeat(30, 10), ScoreMaster.ScoreFrames(Enumerable.Repeat(10, 12).ToList()));
    }

    [Fact]
    public void FramesNotSettledAreLeftOut()
    {
        // A frame is scored only once its bonus balls are known: 8, 2 waits for the next ball, and
        // 10, 3 waits for one more.
        Assert.Empty(ScoreMaster.ScoreFrames(new List<int> { 3 }));
        Assert.Empty(ScoreMaster.ScoreFrames(new List<int> { 8, 2 }));
        Assert.Empty(ScoreMaster.ScoreFrames(new List<int> { 10, 3 }));
        Assert.Equal(new[] { 15 }, ScoreMaster.ScoreFrames(new List<int> { 8, 2, 5 }));
        Assert.Equal(new[] { 17, 7 }, ScoreMaster.ScoreFrames(new List<int> { 10, 3, 4 }));
    }
}
