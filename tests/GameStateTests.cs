using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class GameStateTests
{
    /// <summary>
    /// Builds a five-round game in which both players have answered, with player ids set and
    /// AlreadyPlayed at 2.
    /// </summary>
    static GameState Played()
    {
        GameHost host = Play.Start();
        host.Do("load Gameplay", 1);
        GameState state = new GameState();
        // Five rounds with six choices each; the first test checks that each Model_Code is among
        // its round's choices.
        state.InitializeRandomGame(false, 5, 6);
        for (int i = 0; i < 5; i++)
            state.ValidateAnswer(state.Rounds[i].Choices[i % 6], i + 0.5f);
        // With AlreadyPlayed at 1, ValidateAnswer stores the following answers for player two.
        state.AlreadyPlayed = 1;
        state.Player1Id = "g1";
        for (int i = 0; i < 5; i++)
            state.ValidateAnswer(i == 2 ? -1 : state.Rounds[i].Model_Code, 2 * i + 1.25f);
        state.AlreadyPlayed = 2;
        state.Player2Id = "g2";
        return state;
    }

    [Fact]
    public void APlayedRandomGameSurvivesItsBytes()
    {
        GameState state = Played();
        Assert.All(state.Rounds, round => Assert.Contains(round.Model_Code, round.Choices));
        Assert.All(state.Rounds, round => Assert.Equal(6, round.ChoicesCount));

        GameState copy = new GameState();
        copy.FromBytes(state.ToBytes());
        Assert.Equal(5, copy.RoundCount);
        // Rounds are compared as tuples in order, so series, right answer and the full choice list
        // of each round must survive the bytes.
        Assert.Equal(state.Rounds.Select(r => (r.AnimalSeries, r.Model_Code, string.Join(",", r.Choices))), copy.Rounds.Select(r => (r.AnimalSeries, r.Model_Code, string.Join(",", r.Choices))));
        Assert.Equal(state.Player1Answers, copy.Player1Answers);
        Assert.Equal(state.Player1Times, copy.Player1Times);
        Assert.Equal(state.Player2Answers, copy.Player2Answers);
        Assert.Equal(state.Player2Times, copy.Player2Times);
        // Local_Game comes back false, matching the false given to InitializeRandomGame.
        Assert.Equal(("g1", "g2", 2, false), (copy.Player1Id, copy.Player2Id, copy.AlreadyPlayed, copy.Local_Game));
        Assert.Equal(state.GetTotalScoreForP2(), copy.GetTotalScoreForP2());
    }

    [Fact]
    public void TheScoreFallsWithTimeAfterTheFlipAndStopsFallingAtTheMaximumTime()
    {
        // The score stays 200 through the flip animation, then falls (160 at 4 s, 100 at 8.5 s) to
        // a floor of 13, reached by 15 s.
        Assert.Equal(200, GameState.GetCurrentScoreForTime(0));
        Assert.Equal(200, GameState.GetCurrentScoreForTime(Symbol.SymbolAnimationDuration));
        Assert.Equal(160, GameState.GetCurrentScoreForTime(4));
        Assert.Equal(100, GameState.GetCurrentScoreForTime(8.5f));
        Assert.Equal(13, GameState.GetCurrentScoreForTime(15));
        Assert.Equal(13, GameState.GetCurrentScoreForTime(60));
    }

    /// <summary>
    /// Round 0 is answered by 111111 and round 1 by 121212; 111111 is also a wrong choice in round
    /// 1.
    /// </summary>
    static GameState TwoRounds()
    {
        GameState state = new GameState { RoundCount = 2 };
        state.Rounds.Add(new GameRound(0, 111111, new List<int> { 111111, 211111 }));
        state.Rounds.Add(new GameRound(1, 121212, new List<int> { 121212, 111111 }));
        return state;
    }

    [Fact]
    public void AnswersFillPlayerOneThenPlayerTwoAndOnlyRightOnesScore()
    {
        GameState state = TwoRounds();
        // A wrong choice scores 0 whatever the time.
        state.ValidateAnswer(211111, 0);
        Assert.Equal(0, state.GetScoreForP1(0));
        Assert.Equal(0, state.GetTotalScoreForP1());
        state.ValidateAnswer(121212, 4);
        // The right answer at 4 s adds 160, the same value as on the score curve.
        Assert.Equal(160, state.GetTotalScoreForP1());
        // While AlreadyPlayed is 0 every answer goes to player one.
        Assert.Empty(state.Player2Answers);

        state.AlreadyPlayed = 1;
        state.ValidateAnswer(111111, 0);
        // Round 0 answered right at 0 s gives player two 200, and player one still has exactly two
        // answers.
        Assert.Equal(200, state.GetTotalScoreForP2());
        Assert.Equal(2, state.Player1Answers.Count);

        state.AlreadyPlayed = 2;
        state.ValidateAnswer(121212, 0);
        // With AlreadyPlayed at 2 the answer is not stored: player two still holds one answer.
        Assert.Single(state.Player2Answers);
    }

    [Fact]
    public void TheWinnerIsTheHigherTotalAndEqualTotalsTie()
    {
        GameState state = TwoRounds();
        state.Player1Answers.AddRange(new[] { 111111, 121212 });
        state.Player1Times.AddRange(new[] { 1f, 4f });
        state.Player2Answers.AddRange(new[] { 111111, -1 });
        state.Player2Times.AddRange(new[] { 0.5f, 1f });
        // Player one is right at 1 s and 4 s; player two is right at 0.5 s, then -1 scores
        // nothing, so player one wins.
        Assert.Equal(1, SymbolManager.GetWinnerOrTie(state));

        state.Player2Answers[1] = 121212;
        state.Player2Times[1] = 4;
        // A right second answer at 4 s makes the totals equal, so the result is 0, a tie; 1 s and
        // 0.5 s therefore score the same.
        Assert.Equal(0, SymbolManager.GetWinnerOrTie(state));

        state.Player2Times[1] = 2;
        // Answering at 2 s instead of 4 s scores more, so player two wins.
        Assert.Equal(2, SymbolManager.GetWinnerOrTie(state));
    }

    /// <summary>
    /// Writes the header int, a false bool and the round count, then the given ints, then a closing
    /// 0, all through BinaryWriter.
    /// </summary>
    static byte[] Bytes(int header, int rounds, params int[] rest)
    {
        MemoryStream memory = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(memory);
        writer.Write(header);
        writer.Write(false);
        writer.Write(rounds);
        foreach (int i in rest)
            writer.Write(i);
        writer.Write(0);
        return memory.ToArray();
    }

    [Fact]
    public void BytesWithAWrongHeaderOrCountsTheyCannotHoldAreRefused()
    {
        new GameState().FromBytes(Bytes(47117, 1, 0, 11, 1, 11));
        // Only the header 47117 is accepted; 47118 is refused.
        Assert.Throws<GameState.UnsupportedMatchFormatException>(() => new GameState().FromBytes(Bytes(47118, 1, 0, 11, 1, 11)));
        // A round count of 2 with data for only one round is refused.
        Assert.Throws<GameState.UnsupportedMatchFormatException>(() => new GameState().FromBytes(Bytes(47117, 2, 0, 11, 1, 11)));
        // A negative round count is refused.
        Assert.Throws<GameState.UnsupportedMatchFormatException>(() => new GameState().FromBytes(Bytes(47117, -1)));
        // Raising the third int after the count from 1 to 3, with only one int following it, is
        // refused.
        Assert.Throws<GameState.UnsupportedMatchFormatException>(() => new GameState().FromBytes(Bytes(47117, 1, 0, 11, 3, 11)));
    }
}
