/*
 * Plays matches through the host's commands and the engine's frame step, then checks what
 * Host.Display prints and which card values each area holds. NewMatch reloads the scene and
 * presses play until the wanted side begins, and Table builds on it to lay a chosen hand, opponent
 * hand, Ruine and deck. Do sends one command and then runs one frame, so Invokes run only when a
 * test steps game time past them, which is why many tests step 2.1 seconds. Every test starts from
 * Host.Load, which drops the earlier scene's objects, and Invokes still pending on them are
 * skipped because their targets are no longer in the scene.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one loaded scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A match through the host's scene, its commands and the engine's frame step.</summary>
public class MatchTests
{
    /// <summary>Loads the scene and clicks play until the given side begins.</summary>
    static PlayerManager NewMatch(bool playerBegins)
    {
        PlayerManager players;
        // Nothing bounds the tries: load and play repeat until MyTurn equals the wanted side.
        do
        {
            // Load clears the scene's roots, builds fresh objects and runs a zero-second frame, so
            // Start has run before play.
            Host.Load();
            Do("play");
            players = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();
        }
        while (players.MyTurn != playerBegins);
        return players;
    }

    /// <summary>Starts a match that the player begins, clears its deal and lays the given cards and deck.</summary>
    static PlayerManager Table(string hand, string enemy, string ruine, string deck)
    {
        var players = NewMatch(true);
        players.ClearGame();
        var manager = players.GameManager.GetComponent<GameManagerScript>();
        var prefabs = new[] { manager.oneObj, manager.twoObj, manager.threeObj, manager.fourObj, manager.fiveObj, manager.sixObj, manager.sevenObj, manager.eightObj, manager.tenObj };
        // The deck becomes references to the nine prefabs, found by object name, which is the
        // card's value with X for the ten. For example, "1 1" gives the 1 prefab twice and ""
        // leaves the deck empty, while an unknown value makes First throw.
        manager.AllCards.Clear();
        manager.AllCards.AddRange(Values(deck).Select(value => prefabs.First(p => p.name == value)));
        foreach (var (area, cards) in new[] { (players.Hand, hand), (players.Hand_Enemy, enemy), (players.Ruine, ruine) })
            foreach (var value in Values(cards))
            {
                // Instantiate repoints the copy's CardInfoScript fields at its own children, makes
                // it a scene root and runs its Awake.
                var card = UnityEngine.Object.Instantiate(prefabs.First(p => p.name == value), new Vector2(0, 0), Quaternion.identity);
                // SetParent takes the copy out of the roots and appends it, so the area's children
                // keep the order of the values in the string.
                card.transform.SetParent(area.transform, false);
                // Host.Display prints # for a card whose cover is active, so the laid opponent and
                // Ruine cards read as #.
                if (area == players.Hand) card.GetComponent<CardInfoScript>().ShowCardInfo();
                else card.GetComponent<CardInfoScript>().HideCardInfo();
            }
        // A zero-second frame runs Start on the new copies without advancing game time.
        EngineLoop.Step(0);
        return players;
    }

    static string[] Values(string cards) => cards.Split(' ', StringSplitOptions.RemoveEmptyEntries);

    internal static string Do(string command, float seconds = 0)
    {
        // Host.Command logs script exceptions and returns the usage text for a malformed command,
        // so a test sees only the returned text.
        var said = Host.Command(command);
        // A nonzero seconds value lets the Invokes that fall due within that time run in this
        // frame.
        EngineLoop.Step(seconds);
        return said;
    }

    /// <summary>An area's line on the screen, # for a card face down.</summary>
    static string Line(string area) => Host.Display().Split('\n').First(line => line.StartsWith(area + ":"));

    /// <summary>An area's card values, face up or not.</summary>
    static string Cards(GameObject area) =>
        string.Join(" ", Enumerable.Range(0, area.transform.childCount).Select(i => area.transform.GetChild(i).GetComponent<CardInfoScript>().getNumber()));

    [Fact]
    public void NewMatchDealsTheTableAndTheOpponentOpensTwoSecondsLater()
    {
        var players = NewMatch(false);
        Assert.StartsWith("Ход противника | Фаза сражений", Host.Display());
        Assert.Equal((1, 2), (players.Hand.transform.childCount, players.Hand_Enemy.transform.childCount));
        Assert.Equal("Ruine: #", Line("Ruine"));
        Assert.Equal(12, players.GameManager.GetComponent<GameManagerScript>().AllCards.Count);

        // At 1.9 s after play the opponent has not moved yet; 0.2 s more, 2.1 s in all, brings its
        // card to Reset_Enemy.
        EngineLoop.Step(1.9f);
        Assert.Equal("Reset_Enemy:", Line("Reset_Enemy"));
        EngineLoop.Step(0.2f);
        Assert.Equal(1, players.Reset_Enemy.transform.childCount);
    }

    [Fact]
    public void RestartedMatchStartsFromAnEmptyTable()
    {
        // Playing the 4 against the opponent's X shows the result at once.
        var players = Table("4 7", "X", "5", "1 1");
        Do("click Hand 0");
        Assert.Contains("Победа\n", Host.Display());

        // The play command accepts a shown GameEnd as well as a PlayButton, and the new deal must
        // leave nothing of the old table.
        Do("play");
        Assert.Equal(3, players.Hand.transform.childCount + players.Hand_Enemy.transform.childCount);
        Assert.Equal("Ruine: #", Line("Ruine"));
        Assert.Equal("Reset:", Line("Reset"));
        Assert.False(players.GameEnd.activeSelf);
        Assert.Equal(12, players.GameManager.GetComponent<GameManagerScript>().AllCards.Count);
    }

    [Fact]
    public void PlayedCardPassesTheTurnAndTheOpponentAnswers()
    {
        // The deck holds only Xs, so the second face-down opponent card and the X in Hand come
        // from it.
        var players = Table("1 7", "1", "5", "X X");
        Do("click Hand 0");
        Assert.Equal("Reset: 1", Line("Reset"));
        Assert.Equal("Hand_Enemy: # #", Line("Hand_Enemy"));
        Assert.StartsWith("Ход противника", Host.Display());

        EngineLoop.Step(2.1f);
        Assert.Equal(1, players.Reset_Enemy.transform.childCount);
        Assert.Equal("Hand: 7 X", Line("Hand"));
        Assert.StartsWith("Ваш ход", Host.Display());
    }

    /// <summary>
    /// Columns: hand, opponent hand, deck, the line the played card shows, the prompt, the answer,
    /// then the expected Hand, Hand_Enemy and sorted Ruine values. In the first row the 2 shows the
    /// deck's 6, and yes leaves Hand 6 and the opponent 1 7.
    /// </summary>
    [Theory]
    [InlineData("2 7", "1", "6 6", "Stack: 6", "Поменять карты?", "yes", "6", "1 7", "5")]
    [InlineData("2 7", "1", "6 6", "Stack: 6", "Поменять карты?", "no", "7", "1 6", "5")]
    [InlineData("6 7", "1", "8 8", "Ruine: # 8", "Перемешать карты?", "yes", "7", "1 8", "5 8")]
    [InlineData("6 7", "1", "8 8", "Ruine: # 8", "Перемешать карты?", "no", "7", "1 8", "5 8")]
    [InlineData("8 3", "4", "1 1", "Hand_Enemy: 4", "Поменять карты?", "yes", "4", "3 1", "5")]
    [InlineData("8 3", "4", "1 1", "Hand_Enemy: 4", "Поменять карты?", "no", "3", "4 1", "5")]
    public void PromptCardsResolveOnYesOrNo(string hand, string enemy, string deck, string shown, string prompt, string answer, string handAfter, string enemyAfter, string ruineAfter)
    {
        var players = Table(hand, enemy, "5", deck);
        Do("click Hand 0");
        Assert.Contains($"{shown}\n", Host.Display());
        Assert.Contains($"{prompt} (yes/no)", Host.Display());

        Do(answer);
        Assert.DoesNotContain("(yes/no)", Host.Display());
        Assert.Equal((handAfter, enemyAfter), (Cards(players.Hand), Cards(players.Hand_Enemy)));
        Assert.Equal(ruineAfter, string.Join(" ", Values(Cards(players.Ruine)).Order()));
        Assert.Equal("Hand_Enemy: # #", Line("Hand_Enemy"));
        // No digit means every Ruine card is face down again.
        Assert.DoesNotContain(Line("Ruine"), char.IsDigit);
        Assert.Equal("Stack:", Line("Stack"));
        Assert.StartsWith("Ход противника", Host.Display());
    }

    [Theory]
    [InlineData("yes", "5 3 6", "8")]
    [InlineData("no", "5 8 6", "3")]
    public void SevenSwapsTheHandWithATouchedRuineCard(string answer, string ruineAfter, string handAfter)
    {
        // Clicking the 7 and then the Ruine's middle card shows the 8; yes swaps it with the
        // hand's 3, and no changes nothing.
        var players = Table("7 3", "1", "5 8 6", "1 1");
        Do("click Hand 0");
        Do("click Ruine 1");
        Assert.Equal("Ruine: # 8 #", Line("Ruine"));
        Assert.Contains("Поменять карты? (yes/no)", Host.Display());

        Do(answer);
        Assert.Equal((ruineAfter, handAfter), (Cards(players.Ruine), Cards(players.Hand)));
        Assert.Equal("Ruine: # # #", Line("Ruine"));
        Assert.StartsWith("Ход противника", Host.Display());
    }

    [Fact]
    public void OpponentsSevenPutsItsCardInTheSlotItTook()
    {
        // Each try lays a fresh table, and the test fails only if none of 40 tries ends with the
        // opponent holding a Ruine card.
        for (var tries = 0; tries < 40; tries++)
        {
            var players = Table("1", "7", "5 8 6", "7 7");
            players.Index = 3; // left from an earlier match with a longer Ruine
            Do("click Hand 0", 2.1f);
            var taken = Cards(players.Hand_Enemy);
            if (taken == "7") continue; // the opponent declined the swap
            // Values are single characters, so Replace puts the 7 where the taken card was; taking
            // the 8 gives 5 7 6.
            Assert.Equal("5 8 6".Replace(taken, "7"), Cards(players.Ruine));
            return;
        }
        Assert.Fail("the opponent never swapped");
    }

    [Theory]
    [InlineData("3")]
    [InlineData("4")]
    public void RevealedOpponentCardIsHiddenAgainAfterTheTurnPasses(string card)
    {
        // With the 3, the opponent's card is shown by clicking it; with the 4, the play alone
        // shows it.
        Table(card + " 7", "6", "5", "1 1");
        Do("click Hand 0");
        if (card == "3") Do("click Hand_Enemy 0");
        Assert.Equal("Hand_Enemy: 6 #", Line("Hand_Enemy"));
        Assert.StartsWith("Ход противника", Host.Display());

        EngineLoop.Step(1.6f);
        Assert.Equal("Hand_Enemy: # #", Line("Hand_Enemy"));
    }

    /// <summary>
    /// Columns: the played card, the opponent's card, the Ruine card, the area clicked at index 0
    /// (null for none) and a text the screen must contain. A 3 touching the Ruine's X lets the
    /// match go on to the opponent's turn.
    /// </summary>
    [Theory]
    [InlineData("3", "1", "5", "Hand_Enemy", "Победа")]
    [InlineData("3", "X", "5", "Hand_Enemy", "Поражение")]
    [InlineData("3", "6", "5", "Ruine", "Победа")]
    [InlineData("3", "6", "X", "Ruine", "Ход противника")]
    [InlineData("4", "1", "5", null, "Победа")]
    [InlineData("4", "X", "5", null, "Победа")]
    [InlineData("8", "1", "5", null, "Победа")]
    [InlineData("8", "X", "5", null, "Поражение")]
    public void OpponentsOneOrXOrAFiveEndsTheMatch(string card, string enemy, string ruine, string touched, string shown)
    {
        Table(card + " 7", enemy, ruine, "1 1");
        Do("click Hand 0");
        if (touched != null) Do($"click {touched} 0");
        Assert.Contains(shown, Host.Display());
    }

    [Fact]
    public void InvestigationGoesToTheLowerCardUntilTheFiveIsFound()
    {
        Table("1 2", "5", "8 6", "");
        Do("click Hand 0");
        Assert.StartsWith("Ваш ход | Фаза расследования", Host.Display());

        // After both Ruine clicks only the 8 is face up; 2.1 s later one hidden Ruine card is left
        // and the opponent's turn begins.
        Do("click Ruine 0");
        Do("click Ruine 1");
        Assert.Equal("Ruine: 8 #", Line("Ruine"));
        EngineLoop.Step(2.1f);
        Assert.Equal("Ruine: #", Line("Ruine"));
        Assert.StartsWith("Ход противника | Фаза расследования", Host.Display());

        EngineLoop.Step(2.1f);
        Assert.Equal("Hand_Enemy: 5", Line("Hand_Enemy"));
        Assert.Contains("Поражение\n", Host.Display());
    }

    [Theory]
    [InlineData("X", "X", "Ничья")]
    [InlineData("X", "4", "Поражение")]
    [InlineData("4", "X", "Победа")]
    [InlineData("4", "2", "Ход противника | Фаза расследования")]
    [InlineData("4", "4", "| Фаза расследования")]
    public void InvestigationStartsByTheXRulesAndTheLowerCard(string hand, string enemy, string shown)
    {
        // The played 1 leads to a comparison of the remaining cards; when both are 4, only the
        // phase is checked, so either side may have the turn.
        Table("1 " + hand, enemy, "5", "");
        Do("click Hand 0");
        Assert.Contains(shown, Host.Display());
    }

    [Fact]
    public void IgnoredClicksChangeNothing()
    {
        // Before a card is played, clicks on the 5, the opponent's card or the Ruine, and a yes
        // with no prompt, leave the screen unchanged.
        Table("5 1", "6", "8", "1 1");
        var before = Host.Display();
        foreach (var click in new[] { "click Hand 0", "click Hand_Enemy 0", "click Ruine 0" }) Do(click);
        Assert.Equal("No prompt is shown.\n", Do("yes"));
        Assert.Equal(before, Host.Display());

        // After the 1 is played, clicks on the Reset card and on the hand change nothing either.
        Do("click Hand 1");
        before = Host.Display();
        Do("click Reset 0");
        Do("click Hand 0");
        Assert.Equal(before, Host.Display());
    }
}
