/*
 * Drives the game from a console: it builds the scenes, runs a frame and prints the text screen,
 * then reads commands until end of input or "quit". Each line is split into a command and the
 * rest, and Run performs that command by simulated taps, presses, frames or direct calls on the
 * managers. Any exception a command throws is printed after "? ", and the screen is printed again
 * after every command.
 */
using System;
using UnityEngine;

/// <summary>
/// Runs the game from typed commands, one a line, and prints the text screen after each:
/// go NAME, wait N, tap left|right|middle, press LABEL, super, buy I, play I, energy N, show, quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Start();
        Engine.Frame();
        Console.Write(Engine.ScreenText());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splitting into at most two parts keeps spaces inside the argument, so a label like
            // "press TXT GO" reaches Press whole.
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            string argument = words.Length > 1 ? words[1] : string.Empty;
            if (words[0] == "quit") break;
            try
            {
                string answer = Run(words[0], argument);
                if (answer != null) Console.WriteLine(answer);
            }
            catch (Exception e)
            {
                // A bad number or out-of-range index lands here, and the loop goes on.
                Console.WriteLine("? " + e.Message);
            }
            Console.Write(Engine.ScreenText());
        }
    }

    /// <summary>Runs one command; the answer to print, or null.</summary>
    public static string Run(string command, string argument)
    {
        switch (command)
        {
            case "go":
                ScreenManager.GetInstance().Go(argument);
                // A scene load only takes effect at a frame's end, so frames run before the screen
                // is shown.
                Engine.Frames(2);
                return null;
            case "wait":
                Engine.Frames(int.Parse(argument));
                return null;
            case "tap":
                // With the 480×800 screen, left taps x=80, right x=400 and anything else x=240,
                // all at y=400.
                float x = argument == "left" ? 1 / 6f : argument == "right" ? 5 / 6f : 0.5f;
                Engine.Tap(new Vector2(Screen.width * x, Screen.height / 2f));
                return null;
            case "press":
                return Engine.Press(argument) ? null : "no button " + argument;
            case "super":
                GameObject button = GameObject.Find("SuperStrikeButton");
                if (button == null) return "no super-strike button";
                Engine.Tap(Engine.ScreenPoint(button.transform.position));
                return null;
            case "buy":
                // The index is into GetChallenges(); one past the end throws and is reported by
                // Main.
                Challenge toBuy = ChallengeManager.GetInstance().GetChallenges()[int.Parse(argument)];
                // The price is checked as the challenge screen would: short of coins, the popup offers the coin screen.
                if (UserManager.CheckCanBuyWithPopup(toBuy.Price, null, delegate { ScreenManager.GetInstance().Go("CoinCarousel"); }, true))
                {
                    toBuy.Buy(ScreenManager.GetInstance());
                }
                Engine.Frame();
                return toBuy + (toBuy.Unlocked ? " unlocked" : " locked") + ", coins " + PlayerPrefs.GetInt("COINS");
            case "play":
                Challenge toPlay = ChallengeManager.GetInstance().GetChallenges()[int.Parse(argument)];
                // A locked challenge is refused before Play is called.
                if (!toPlay.Unlocked) return toPlay + " is locked";
                toPlay.Play();
                Engine.Frames(2);
                return null;
            case "energy":
                EnergyBar[] bars = UnityEngine.Object.FindObjectsOfType<EnergyBar>();
                if (bars.Length == 0) return "no energy bar";
                // Only the first energy bar found is set.
                bars[0].SetValue(int.Parse(argument));
                Engine.Frame();
                return null;
            case "show":
                return null;
            default:
                // An empty line also ends here, since its command is the empty string.
                return "commands: go NAME, wait N, tap left|right|middle, press LABEL, super, buy I, play I, energy N, show, quit";
        }
    }
}
