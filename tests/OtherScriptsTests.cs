/*
 * Sends the exit, full-screen, scene-change, dropdown and input commands through Host and checks
 * the printed output or displayed scene. xUnit builds a new instance for each test, so the
 * constructor's Host.Load gives every test a freshly loaded scene.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static MatchTests;

/// <summary>The exit, full screen, scene change, dropdown and input scripts through the host's scene and commands.</summary>
public class OtherScriptsTests
{
    public OtherScriptsTests() => Host.Load();

    [Fact]
    public void ExitEndsTheRun()
    {
        // The play line after exit lets the PlayButton check show the start screen is still there
        // when Run returns.
        Host.Run(new StringReader("exit\nplay\n"), new StringWriter());
        Assert.True(Application.isQuitting);
        Assert.NotNull(GameObject.Find("PlayButton"));
    }

    [Fact]
    public void FullScreenTogglesAndTogglesBack()
    {
        Assert.EndsWith("Windowed\n", Host.Display());
        Do("fullscreen");
        Assert.EndsWith("Full screen\n", Host.Display());
        Do("fullscreen");
        Assert.EndsWith("Windowed\n", Host.Display());
    }

    [Fact]
    public void SceneChangeReloadsGameCleanAndIgnoresAnUnknownName()
    {
        Do("play");
        var match = Host.Display();
        // Menu is not a known scene here, so the match display must stay unchanged.
        Do("scene Menu");
        Assert.Equal(match, Host.Display());

        Do("scene Game");
        Assert.StartsWith("[Start screen]", Host.Display());
        // An empty Hand shows the reload dropped what the earlier match had put there.
        Assert.Equal(0, GameObject.Find("Hand").transform.childCount);
        Do("play");
        Assert.Contains("Ruine: #\n", Host.Display());
    }

    [Fact]
    public void DropdownSampleAsksForASelectionThenShowsTheValues()
    {
        Assert.Equal("Error: Please make a selection\n", Do("selected"));
        Do("select 2 1");
        Assert.Equal("Selected values:\n2 - 1\n", Do("selected"));
    }

    [Fact]
    public void DigitFieldRefusesALetter()
    {
        Assert.Equal("12\n", Do("digits 1a2"));
    }

    [Fact]
    public void PhoneFieldFormatsTenDigitsAndStopsThere()
    {
        Assert.Equal("(123) 456-7890\n", Do("phone 1234567890"));
        // The field keeps the ten digits from the line above, so a further digit is refused.
        Assert.Equal("(123) 456-7890\n", Do("phone 1"));
    }
}
