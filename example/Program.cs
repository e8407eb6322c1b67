using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: does the host's part. Builds the level, then reads lines
/// "FRAMES [KEY...] [mouse DX DY]" from standard input, runs that many frames with those keys held
/// and those mouse axes, and prints the state after each line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Level level = new Level();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!TryRead(line, out int frames, out KeyCode[] keys, out float mouseX, out float mouseY))
            {
                Console.Error.WriteLine($"cannot read \"{line}\": expected FRAMES [KEY...] [mouse DX DY]");
                continue;
            }
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame(mouseX, mouseY, keys);
            }
            Console.WriteLine(level.State());
        }
    }

    private static bool TryRead(string line, out int frames, out KeyCode[] keys, out float mouseX, out float mouseY)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        List<KeyCode> held = new List<KeyCode>();
        keys = null;
        mouseX = mouseY = 0;
        if (words.Length == 0 || !int.TryParse(words[0], out frames) || frames < 0)
        {
            frames = 0;
            return false;
        }
        for (int i = 1; i < words.Length; i++)
        {
            if (words[i] == "mouse")
            {
                if (i + 3 != words.Length
                    || !float.TryParse(words[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out mouseX)
                    || !float.TryParse(words[i + 2], NumberStyles.Float, CultureInfo.InvariantCulture, out mouseY)) return false;
                break;
            }
            if (!Enum.TryParse(words[i], out KeyCode key) || !Enum.IsDefined(key)) return false;
            held.Add(key);
        }
        keys = held.ToArray();
        return true;
    }
}
