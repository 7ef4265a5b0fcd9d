// Stand-in for the PlayConnect plug-in (sign-in and leaderboard service): keeps this run's shared scores and prints the board.
using System;
using System.Collections.Generic;

public static class PlayConnect
{
    static readonly List<float> scores = new List<float>();

    public static void shareScore(float score)
    {
        scores.Add(score);
        Console.WriteLine("PlayConnect: shareScore " + score);
    }

    public static void showLeaderboard()
    {
        List<float> board = new List<float>(scores);
        board.Sort((a, b) => b.CompareTo(a));
        Console.WriteLine("PlayConnect: leaderboard (" + board.Count + ")");
        foreach (float score in board) Console.WriteLine("PlayConnect: " + score);
    }
}
