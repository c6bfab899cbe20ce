using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Starts the game and plays it from commands read one a line from standard input; after each
/// command it prints what the screen shows. `help` lists the commands.
/// </summary>
public static class Program
{
    const string Help = @"commands:
  tap                      tap the screen (hop; the play or revive-wait prompt when shown)
  press NAME               press a button shown after 'buttons:'
  level TEXT               type into the level field on home
  key a|s|d|escape         press a key for a frame (effects; back key)
  wait SECONDS             let time pass
  basket|rim|trap|lock|star|reverse|luckyspin|border|platform|interactive|topborder
                           a contact of the ball, as the physics would report it
  apppause | appresume     the app goes to the background and comes back
  light on|off             lighter or darker stage camera
  nativevideo | nativeinters   a video or an interstitial through the native ad SDK
  animend                  the shown bonus texts' animations end
  restart                  quit and start the app again (saved progress stays)
  quit";

    public static int Main(string[] args)
    {
        string dataPath = args.Length > 0 ? args[0] : null;
        Scene scene = Scene.Load(dataPath);
        Console.WriteLine("Ball game started; type 'help' for the commands.");
        Console.WriteLine(scene.Describe());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            string arg = words.Length > 1 ? words[1].Trim() : "";
            Console.WriteLine("> " + line.Trim());
            string answer = Do(ref scene, words[0].ToLowerInvariant(), arg, dataPath);
            if (answer == null) return 0;
            if (answer != "") Console.WriteLine(answer);
            // A few frames pass after each command, as a player's next touch comes a moment later.
            scene.Run(0.1f);
            Console.WriteLine(scene.Describe());
        }
        return 0;
    }

    static string Do(ref Scene scene, string command, string arg, string dataPath)
    {
        switch (command)
        {
            case "help": return Help;
            case "quit": return null;
            case "tap": return scene.Tap() ? "" : "nothing takes the tap";
            case "press": return scene.Press(arg) ? "" : "no button '" + arg + "' on screen";
            case "level": scene.TypeLevel(arg); return "";
            case "wait":
                float seconds;
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "wait needs seconds";
                scene.Run(seconds);
                return "";
            case "key":
                KeyCode key;
                if (!Enum.TryParse(arg, true, out key)) return "unknown key";
                scene.Key(key);
                return "";
            case "apppause": Host.ApplicationPause(true); return "";
            case "appresume": Host.ApplicationPause(false); return "";
            case "light": CinemachineCameraController.Instance.DoLight(arg == "on"); return "";
            case "nativevideo":
                AdsManager.Intance.ShowVideo(ok => Console.WriteLine("native video watched: " + ok));
                return "";
            case "nativeinters": AdsManager.Intance.ShowIntertitial(); return "";
            case "animend": scene.EndBonusAnimations(); return "";
            case "restart": scene = Scene.Load(dataPath); return "restarted";
            case "basket": case "rim": case "trap": case "lock": case "star": case "reverse":
            case "luckyspin": case "border": case "platform": case "interactive": case "topborder":
                return scene.Contact(command) ? "" : "no " + command + " on the stage";
        }
        return "unknown command; type 'help'";
    }
}
