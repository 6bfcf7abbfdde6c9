using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// The engine host's part: loads the game scene, runs its frames in real time, turns typed
/// commands into a player's clicks and prints what the screen would show.
/// </summary>
public static class Host
{
    const string Usage = "Commands: play, click AREA N, yes, no\n";

    /// <summary>Registers the scene in the build settings, loads it and runs Awake and Start.</summary>
    public static void Load()
    {
        SceneManager.buildSettings["Game"] = GameScene.Build;
        SceneManager.LoadScene("Game");
        EngineLoop.Step(0);
    }

    /// <summary>Frames in real time while commands are read on the side; ends on Application.Quit or when the input ends.</summary>
    public static void Run(TextReader input, TextWriter output)
    {
        Load();
        output.WriteLine(Display());
        var commands = new BlockingCollection<string>();
        Task.Run(() =>
        {
            for (string typed; (typed = input.ReadLine()) != null;) commands.Add(typed);
            commands.CompleteAdding();
        });
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!Application.isQuitting && !commands.IsCompleted)
        {
            var said = commands.TryTake(out var line, 20) ? Command(line) : null;
            var seconds = (float)clock.Elapsed.TotalSeconds;
            clock.Restart();
            if (EngineLoop.Step(seconds) || said != null) output.WriteLine(said + Display());
        }
    }

    /// <summary>One typed command, as the click that a player makes; returns what it says besides the screen.</summary>
    public static string Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case "play":
                    if (GameObject.Find("PlayButton") == null && GameObject.Find("GameEnd") == null) return "No play button is shown.\n";
                    GameObject.Find("GameManager").GetComponent<GameManagerScript>().StartGame();
                    return "";
                case "click":
                    var area = GameObject.Find(words[1]);
                    var index = int.Parse(words[2]);
                    if (area == null || index < 0 || index >= area.transform.childCount) return $"No card {index} in {words[1]}.\n";
                    foreach (var handler in area.transform.GetChild(index).gameObject.GetComponents<IPointerClickHandler>())
                        handler.OnPointerClick(new PointerEventData());
                    return "";
                case "yes":
                case "no":
                    var button = GameObject.Find(words[0] == "yes" ? "ButtonSwapYes" : "ButtonSwapNo");
                    if (button == null) return "No prompt is shown.\n";
                    if (words[0] == "yes") button.GetComponent<ButtonScript>().OnClickYes();
                    else button.GetComponent<ButtonScript>().OnClickNo();
                    return "";
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException or FormatException)
        {
        }
        catch (Exception e)
        {
            // As the engine's event system does, a script's exception is logged and the game goes on.
            Debug.Log(e);
            return "";
        }
        return Usage;
    }

    /// <summary>What the screen shows: the start screen, or the turn, the phase, each area's cards (# face down), the deck, the prompt and the result.</summary>
    public static string Display()
    {
        var players = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();
        var screen = new StringBuilder();
        if (players.GameManager.GetComponent<GameManagerScript>().StartScreen.activeInHierarchy)
            screen.AppendLine("[Start screen] play");
        else
        {
            screen.AppendLine($"{Text(players.TurnText)} | {Text(players.PhaseText)}");
            foreach (var area in new[] { players.Hand_Enemy, players.Reset_Enemy, players.Ruine, players.Stack, players.Reset, players.Hand })
                screen.AppendLine(area.name + ":" + string.Concat(Enumerable.Range(0, area.transform.childCount).Select(i => " " + Face(area.transform.GetChild(i)))));
            screen.AppendLine("Deck: " + (players.StackCard.activeInHierarchy ? "shown" : "hidden"));
            if (players.PanelText.activeInHierarchy) screen.AppendLine(Text(players.PanelText) + " (yes/no)");
            if (players.GameEnd.activeInHierarchy) screen.AppendLine(Text(players.Result));
        }
        return screen.ToString();
    }

    static string Face(Transform card)
    {
        var info = card.GetComponent<CardInfoScript>();
        return info.HideObj.activeSelf ? "#" : info.getNumber();
    }

    static string Text(GameObject shown) => shown.GetComponent<TMPro.TextMeshProUGUI>().text;
}
