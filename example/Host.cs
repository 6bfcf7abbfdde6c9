using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// The engine host's part: loads the game scene, runs its frames in real time, turns typed
/// commands into a player's clicks and prints what the screen would show.
/// </summary>
public static class Host
{
    const string Usage = "Commands: play, click AREA N, yes, no, exit, fullscreen, scene NAME, select A B, selected, digits TEXT, phone TEXT\n";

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
                case "exit":
                    GameObject.Find("ExitButton").GetComponent<ButtonExit>().OnClick();
                    return "";
                case "fullscreen":
                    GameObject.Find("FullScreenButton").GetComponent<ScreenScript>().OnClick();
                    return "";
                case "scene":
                    GameObject.Find("SceneButton").GetComponent<SceneChanger>().ChangeScene(words[1]);
                    return "";
                case "select":
                    GameObject.Find("DropdownWithoutPlaceholder").GetComponent<TMP_Dropdown>().value = int.Parse(words[1]);
                    GameObject.Find("DropdownWithPlaceholder").GetComponent<TMP_Dropdown>().value = int.Parse(words[2]);
                    return "";
                case "selected":
                    GameObject.Find("DropdownSample").GetComponent<DropdownSample>().OnButtonClick();
                    return Text(GameObject.Find("SampleText")) + "\n";
                case "digits":
                    return Type(GameObject.Find("DigitsInput"), new TMP_DigitValidator(), words[1]);
                case "phone":
                    return Type(GameObject.Find("PhoneInput"), new TMP_PhoneNumberValidator(), words[1]);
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

    /// <summary>What the screen shows: the start screen, or the turn, the phase, each area's cards (# face down), the deck, the prompt and the result; then the window's mode.</summary>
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
        return screen.AppendLine(Screen.fullScreen ? "Full screen" : "Windowed").ToString();
    }

    /// <summary>Types into an input field one character at a time, each through its validator as the field calls it.</summary>
    static string Type(GameObject field, TMP_InputValidator validator, string typed)
    {
        var text = Text(field);
        foreach (var ch in typed)
        {
            var pos = text.Length;
            validator.Validate(ref text, ref pos, ch);
        }
        field.GetComponent<TextMeshProUGUI>().text = text;
        return text + "\n";
    }

    static string Face(Transform card)
    {
        var info = card.GetComponent<CardInfoScript>();
        return info.HideObj.activeSelf ? "#" : info.getNumber();
    }

    static string Text(GameObject shown) => shown.GetComponent<TextMeshProUGUI>().text;
}
