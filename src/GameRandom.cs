using System.Collections.Generic;

/// <summary>
/// A seeded generator.
/// </summary>
public class GameRandom
{
    System.Random random;

    public GameRandom(int seed)
    {
        SetSeed(seed);
    }

    public void SetSeed(int seed)
    {
        random = new System.Random(seed);
    }

    /// <summary>
    /// Returns min <= r < max.
    /// </summary>
    public int RandomRange(int min, int max)
    {
        return random.Next(min, max);
    }
}

/// <summary>
/// Hands out seeded generators and reuses the ones that are given back.
/// </summary>
public class GameRandomManager
{
    public static GameRandomManager Instance = new GameRandomManager();

    Stack<GameRandom> freeRandoms = new Stack<GameRandom>();

    public GameRandom CreateGameRandom(int seed)
    {
        if (freeRandoms.Count == 0)
        {
            return new GameRandom(seed);
        }
        GameRandom rand = freeRandoms.Pop();
        rand.SetSeed(seed);
        return rand;
    }

    public void FreeGameRandom(GameRandom rand)
    {
        freeRandoms.Push(rand);
    }
}
