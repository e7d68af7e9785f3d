/*
 * Runs the game from standard input. Main registers the scenes, loads menu and runs one frame of
 * 1/60 s. It then passes each line to Run until input ends or Run returns false, and finally calls
 * Host.Quit. Run splits a line into words, takes the first as the command and the rest of the
 * trimmed line as an object name, and acts through GameObject.Find, the found components and Host.
 * Malformed numbers, missing words and unknown key names raise exceptions, which Main reports as a
 * bad command before reading on.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    // The host's part: loads the menu, then takes the player's input, one command a line.
    public static class Program
    {
        public static void Main()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            Scenes.Register();
            Host.Load("menu");
            Host.Frame(1f / 60);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    if (!Run(line)) break;
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
                {
                    Console.WriteLine("Bad command: " + line);
                }
            }
            Host.Quit();
        }

        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>Runs one command; false after quit.</summary>
        public static bool Run(string line)
        {
            // RemoveEmptyEntries lets runs of spaces separate words. A blank line gives no words
            // and is skipped, like a line starting with #.
            var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return true;
            // The name keeps inner spaces: show Single Joystick gives three words in w and the
            // name Single Joystick.
            var name = line.Trim().Substring(w[0].Length).Trim();
            switch (w[0])
            {
                case "click":
                    var button = GameObject.Find(name)?.GetComponent<Button>();
                    // GameObject.Find reaches only active objects, so a button on a hidden screen
                    // is reported as missing.
                    if (button == null || !button.enabled) Console.WriteLine("No active button " + name);
                    else if (!button.interactable) Console.WriteLine(name + " is not interactable");
                    else button.onClick.Invoke();
                    break;
                case "joy":
                    if (GameObject.Find("Single Joystick") == null) Console.WriteLine("No active joystick");
                    else GameManager.instance.SetJoy(new Vector2(F(w[1]), F(w[2])));
                    break;
                case "touch":
                case "part":
                    // Object names here must be single words, and the vector needs all three
                    // numbers: touch Player Water 0 1 0 has six words and passes (0, 1, 0), while
                    // four or five words pass zero.
                    GameObject a = GameObject.Find(w[1]), b = GameObject.Find(w[2]);
                    if (a == null || b == null) Console.WriteLine("Not found: " + (a == null ? w[1] : w[2]));
                    else if (w[0] == "part") Host.Part(a, b);
                    else Host.Touch(a, b, w.Length > 5 ? new Vector3(F(w[3]), F(w[4]), F(w[5])) : Vector3.zero);
                    break;
                case "key":
                    Host.Press(Enum.Parse<KeyCode>(w[1]));
                    break;
                case "wait":
                    Host.Run(F(w[1]));
                    break;
                case "ui":
                    foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled))
                        Console.WriteLine("Text " + t.name + ": " + t.text);
                    foreach (var x in UnityEngine.Object.FindObjectsOfType<Button>().Where(x => x.enabled))
                        Console.WriteLine("Button " + x.name + (x.interactable ? "" : " (not interactable)"));
                    Console.WriteLine("Images: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Image>()
                        .Where(i => i.enabled).Select(i => i.name + " " + i.fillAmount.ToString("0.00"))));
                    break;
                case "show":
                    var g = GameObject.Find(name);
                    Console.WriteLine(g == null ? name + " is not active" : name + " at " + g.transform.position + " rotation " + g.transform.eulerAngles);
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("Unknown command: " + w[0]);
                    break;
            }
            return true;
        }
    }
}
