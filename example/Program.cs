// The example: does the host's part. Builds the level and runs its frames, reading the player's input from
// standard input, one command a line, until the input ends.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Level level = new Level();
        string line;
        // ReadLine gives null only at end of input, which ends the run; every other line, blank
        // ones too, goes through Command.
        while ((line = Console.ReadLine()) != null)
        {
            Command(level, line);
        }
    }

    public static void Command(Level level, string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        // Words after the command parse with the invariant culture, so a decimal point is always a
        // dot; a word that fails becomes NaN and makes numbers false, e.g. "move 1 x" gives [1,
        // NaN] and falls through to unknown command.
        float[] n = words.Skip(1).Select(word => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : float.NaN).ToArray();
        bool numbers = !n.Any(float.IsNaN);
        if (command == "move" && numbers && n.Length == 2)
        {
            Input.SetAxis("Horizontal", n[0]);
            Input.SetAxis("Vertical", n[1]);
        }
        else if (command == "aim" && numbers && n.Length == 2)
        {
            Input.mousePosition = new Vector3(n[0], n[1], 0f);
        }
        else if ((command == "press" || command == "release") && n.Length == 1 && (n[0] == 0f || n[0] == 1f))
        {
            // NaN fails both equality tests above, so no numbers check is needed here; only button
            // 0 or 1 gets through.
            Input.SetMouseButton((int)n[0], command == "press");
        }
        else if (command == "type" && words.Length == 2 && words[1].All(char.IsAsciiLetter))
        {
            // Letters are lowercased because the KeyCode letters carry lowercase ASCII values (a =
            // 97); each key is held for one 0.02 s frame and then released, so every letter gives
            // its own key-down, even a repeated one.
            foreach (char letter in words[1].ToLowerInvariant())
            {
                Input.SetKey((KeyCode)letter, true);
                Host.Step(0.02f);
                Input.SetKey((KeyCode)letter, false);
            }
        }
        else if (command == "wait" && numbers && n.Length == 1)
        {
            // Runs round(seconds / 0.02) frames: "wait 1" is 50 frames, and "wait 0.005" rounds to
            // none.
            Host.Run(n[0]);
            Console.WriteLine(Status(level));
        }
        else if (command != "")
        {
            Console.WriteLine("unknown command: " + line);
        }
    }

    static string Status(Level level)
    {
        ChargeBlast gun = level.gun;
        string player = "fallen";
        if (level.player != null)
        {
            Vector2 position = level.player.transform.position;
            player = string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}) speed={2:0.0}", position.x, position.y, level.player.GetComponent<Rigidbody2D>().velocity.magnitude);
        }
        // Each set flag adds a space and its name; with none set the field prints "-", otherwise "
        // alt BEAM" prints as alt,BEAM.
        string modes = (gun.altFireUnlocked ? " alt" : "") + (gun.reverseRecoilMode ? " recoil" : "") + (gun.blackHoleMode ? " blackhole" : "")
            + (gun.BEAMMode ? " BEAM" : "") + (gun.hydraMode ? " hydra" : "") + (gun.giantMode ? " giant" : "");
        GameObject screen = level.gameManager.resultScreen;
        return string.Format(CultureInfo.InvariantCulture, "t={0:0.00} player={1} meter={2:0} modes={3} enemies={4} boss={5:0.00} result={6}",
            Time.time, player, gun.bulletMeter, modes == "" ? "-" : modes.Trim().Replace(' ', ','), GameObject.FindGameObjectsWithTag("Enemy").Length,
            level.boss.transform.localScale.x, screen.activeSelf ? level.gameManager.resultText.text : "-");
    }
}
