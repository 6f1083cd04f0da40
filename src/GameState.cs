/*
 * Holds the state of one match: the randomly built rounds, each player's answer codes and answer
 * times, and the byte format that carries them between players. InitializeRandomGame fills Rounds
 * from SymbolManager's animal models. ValidateAnswer appends to the player lists chosen by
 * AlreadyPlayed, and the score methods compare those answers with each round's Model_Code. ToBytes
 * and FromBytes must stay in step, because the reader consumes exactly the fields the writer
 * emits, in the same order.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Class representing a Game State (it is used for serialization on the GameCenter)
/// </summary>
public class GameState
{
    /// <summary>
    /// Game Rules
    /// </summary>
    private const float MaxTimePerAnimal = 15;
    private const int MaxScorePerAnimal = 200;
    
    //Serialization Only
    private const int Header = 47117;
    
    /// <summary>
    /// Local game Flow (no multiplayer)
    /// </summary>
    public bool Local_Game = false;

    //-------------------------------------
    //Game Parameters
    public int RoundCount = 0;
    /// <summary>
    /// One entry per round. ToBytes writes every entry while FromBytes reads back RoundCount of
    /// them, so RoundCount must equal Rounds.Count.
    /// </summary>
    public List<GameRound> Rounds = new List<GameRound>();

    //-------------------------------------
    //Game Multiplayer Status
    public int NextPlayingPlayer = 0;
    /// <summary>
    /// Number of players who have finished. It routes ValidateAnswer and decides how many player
    /// sections ToBytes writes. ValidateAnswer does not change it, so the caller must advance it.
    /// </summary>
    public int AlreadyPlayed = 0;
    public List<float> Player1Times = new List<float>();
    public List<int> Player1Answers = new List<int>();
    public List<float> Player2Times = new List<float>();
    public List<int> Player2Answers = new List<int>();

    public string Player1Id = string.Empty;
    public string Player2Id = string.Empty;

    //------------------------------------
    //Score Returns
    public static int GetCurrentScoreForTime(float current)
    {
        // With MaxTimePerAnimal 15, MaxScorePerAnimal 200 and an animation duration of 1, an
        // answer at 7 s becomes 7 - 1 = 6, and 6 / 15 = 0.4, so Lerp gives 120. At 20 s the time
        // clamps to 15, and 14 / 15 gives 13, the lowest score a correct answer can get. Any
        // answer within 1 s scores the full 200.
        float clampTime = Mathf.Min(MaxTimePerAnimal, current);
        // The first SymbolAnimationDuration seconds are not counted; that is the same duration the
        // card flip in Symbol takes.
        clampTime = Mathf.Max(clampTime - Symbol.SymbolAnimationDuration, 0);

        int ret = (int) Mathf.Lerp(MaxScorePerAnimal, 0, clampTime / MaxTimePerAnimal);
        return ret;
    }

    /// <summary>
    /// Sums only as many rounds as Player 1 has answered, so a partly played game totals just those
    /// rounds.
    /// </summary>
    public int GetTotalScoreForP1()
    {
        int ret = 0;
        for (int i = 0; i < Player1Answers.Count; i++)
        {
            ret += GetScoreForP1(i);
        }
        return ret;
    }
    public int GetTotalScoreForP2()
    {
        int ret = 0;
        for (int i = 0; i < Player2Answers.Count; i++)
        {
            ret += GetScoreForP2(i);
        }
        return ret;
    }
    /// <summary>
    /// Indexes Player1Answers, Rounds and Player1Times with the same round number. An answer earns
    /// time-based points only when it equals the round's Model_Code; otherwise it earns zero.
    /// </summary>
    public int GetScoreForP1(int round)
    {
        if (Player1Answers[round] == Rounds[round].Model_Code)
            return GetCurrentScoreForTime(Player1Times[round]);
        return 0;
    }
    public int GetScoreForP2(int round)
    {
        if (Player2Answers[round] == Rounds[round].Model_Code)
            return GetCurrentScoreForTime(Player2Times[round]);
        return 0;
    }

    /// <summary>
    /// Unsupported exception
    /// </summary>
    public class UnsupportedMatchFormatException : System.Exception
    {
        public UnsupportedMatchFormatException(string message)
            : base(message)
        {
        }
    }

    //------------------------------------
    // Game Construction
    
    /// <summary>
    /// Initializes a random game.
    /// </summary>
    /// <param name="local">Is the game local ?</param>
    /// <param name="roundCount">Round count.</param>
    /// <param name="maximumChoicesCount">Maximum choices count.</param>
    public void InitializeRandomGame(bool local, int roundCount, int maximumChoicesCount)
    {
        Local_Game = local;
        RoundCount = roundCount;
        // Each round's decoys change at most this many attributes of the model code, one fewer per
        // round (6, then 5, and so on). GetSimilarCode clamps the value to the attribute count and
        // changes nothing once it is zero or below.
        int tmpDifferences = 6;

        for (int i = 0; i < roundCount; i++)
        {
            int choiceSerie = Random.Range(0, SymbolManager.Instance.ModelSymbolAnimals.Count);
            int choiceCode = SymbolManager.Instance.ModelSymbolAnimals[choiceSerie].GetRandomCode();

            choicesCodes.Clear();
            for (int j = 0; j < maximumChoicesCount; j++)
            {
                choicesCodes.Add(SymbolManager.Instance.ModelSymbolAnimals[choiceSerie].GetSimilarCode(choiceCode, tmpDifferences));
            }
            // Overwrites one random slot with the model, so the correct answer is always among the
            // choices. maximumChoicesCount must be at least 1, or this index is out of range.
            choicesCodes[Random.Range(0, maximumChoicesCount)] = choiceCode;

            tmpDifferences--;
            Rounds.Add(new GameRound(choiceSerie, choiceCode, choicesCodes));
        }
    }

    /// <summary>
    /// Gets the round.
    /// </summary>
    /// <returns>The round.</returns>
    /// <param name="n">N.</param>
    public GameRound GetRound(int n)
    {
        if (n > Rounds.Count - 1)
        {
            Debug.LogError("[GameState] There is no round " + n);
            return null;
        }
        return Rounds[n];
    }

    //------------------------------------
    // Answer
    /// <summary>
    /// Validates an answer for the local player.
    /// </summary>
    /// <param name="c"><c>Code</c>.</param>
    /// <param name="totalAnswerTime">Total answer time.</param>
    public void ValidateAnswer(int c, float totalAnswerTime)
    {
        // 0 fills Player 1's lists and 1 fills Player 2's; any other value records nothing.
        if (AlreadyPlayed == 0)
        {
            Player1Answers.Add(c);
            Player1Times.Add(totalAnswerTime);
        }
        else if (AlreadyPlayed == 1)
        {
            Player2Answers.Add(c);
            Player2Times.Add(totalAnswerTime);
        }
    }


    //------------------------------------
    // Helpers
    List<int> remainingIds = new List<int>();
    List<int> choicesCodes = new List<int>();

    /// <summary>
    /// Serialization -> To Bytes
    /// </summary>
    /// <returns></returns>
    public byte[] ToBytes()
    {
        // Layout, in order: int header, bool Local_Game, int RoundCount; then, per round, int
        // series, int model, int choice count and that many ints; then int AlreadyPlayed; then,
        // for each player who played, the id as a length-prefixed string, the times as floats and
        // the answers as ints.
        MemoryStream memory = new MemoryStream();

        BinaryWriter writer = new BinaryWriter(memory);

        //Write Header
        writer.Write(Header);
        writer.Write(Local_Game);
        writer.Write(RoundCount);

        //Rounds
        foreach (GameRound round in Rounds)
        {
            writer.Write(round.AnimalSeries);
            writer.Write(round.Model_Code);

            writer.Write(round.ChoicesCount);
            foreach (int choice in round.Choices)
            {
                writer.Write(choice);
            }
        }

        //Turns
        writer.Write(AlreadyPlayed);

        // Player lists are written without a length, and FromBytes reads exactly RoundCount times
        // and RoundCount answers per player. Each list must therefore hold one entry per round.
        if (AlreadyPlayed > 0)
        {
            writer.Write(Player1Id);
            foreach (float time in Player1Times)
                writer.Write(time);
            foreach(int id in Player1Answers)
                writer.Write(id);

            if (AlreadyPlayed > 1)
            {
                writer.Write(Player2Id);
                foreach (float time in Player2Times)
                    writer.Write(time);
                foreach (int id in Player2Answers)
                    writer.Write(id);
            }
        }

        //Clean
        writer.Close();
        byte[] ret = memory.ToArray();
        memory.Close();

        return ret;
    }

    /// <summary>
    /// Unserialization aka === CONTRUCTOR === -> FromBytes
    /// </summary>
    /// <param name="b"></param>
    public void FromBytes(byte[] b)
    {
        BinaryReader reader = new BinaryReader(new MemoryStream(b));

        //Read Header
        int readHeader = reader.ReadInt32();
        Local_Game = reader.ReadBoolean();

        //Header does not match signature
        if (readHeader != Header)
        {
            throw new UnsupportedMatchFormatException("Board data header " + readHeader + " not recognized.");
        }

        // Each round needs at least three ints (12 bytes), so the count is capped by the bytes
        // left. For example, 30 remaining bytes allow at most 2 rounds. Negative or oversized
        // counts are rejected before any round is read.
        int rounds = reader.ReadInt32();

        //Each round holds at least a serie, a model and a choice count
        if (rounds < 0 || rounds > (reader.BaseStream.Length - reader.BaseStream.Position) / (3 * sizeof(int)))
        {
            throw new UnsupportedMatchFormatException("Board data round count " + rounds + " not valid.");
        }
        RoundCount = rounds;

        //Rounds
        for (int i = 0; i < rounds; i++)
        {
            int serie = reader.ReadInt32();
            int model = reader.ReadInt32();

            List<int> choices = new List<int>();
            choices.Clear();
            { 
                // Checked the same way against the 4 bytes each choice needs; for example, 20
                // bytes left allow at most 5 choices.
                int count = reader.ReadInt32();
                if (count < 0 || count > (reader.BaseStream.Length - reader.BaseStream.Position) / sizeof(int))
                {
                    throw new UnsupportedMatchFormatException("Board data choice count " + count + " not valid.");
                }
                for (int j = 0; j < count; j++)
                {
                    choices.Add(reader.ReadInt32());
                }
            }
            
            Rounds.Add(new GameRound(serie, model, choices));
        }

        //Turns
        AlreadyPlayed = reader.ReadInt32();

        // Player sections exist only when AlreadyPlayed exceeds 0 or 1, matching ToBytes. If the
        // stream is cut short, BinaryReader throws EndOfStreamException.
        if (AlreadyPlayed > 0)
        {
            Player1Times.Clear();
            Player1Answers.Clear();

            Player1Id = reader.ReadString();
            for (int i = 0; i < rounds; i++)
            {
                float t = reader.ReadSingle();
                Player1Times.Add(t);
            }
            for (int i = 0; i < rounds; i++)
            {
                int id = reader.ReadInt32();
                Player1Answers.Add(id);
            }

            if (AlreadyPlayed > 1)
            {
                Player2Times.Clear();
                Player2Answers.Clear();

                Player2Id = reader.ReadString();
                for (int i = 0; i < rounds; i++)
                {
                    float t = reader.ReadSingle();
                    Player2Times.Add(t);
                }
                for (int i = 0; i < rounds; i++)
                {
                    int id = reader.ReadInt32();
                    Player2Answers.Add(id);
                }
            }
        }
    }
}
