using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game scene as the engine would load it from the scene file: every object that the scripts
/// find by name, all active, and the card prefabs in GameManagerScript's fields, out of the scene;
/// then the buttons, the dropdown sample and the two input fields of the other scripts.
/// </summary>
public static class GameScene
{
    public static GameObject[] Build()
    {
        var canvas = new GameObject("Main Canvas");
        foreach (var name in new[] { "Ruine", "Stack", "Hand", "Hand_Enemy", "Reset", "Reset_Enemy", "ImageSwap", "StackCard", "StartScreen", "GameName", "PlayButton" })
            Child(name, canvas);
        foreach (var name in new[] { "PanelText", "TurnText", "PhaseText", "DigitsInput", "PhoneInput" })
            Child(name, canvas).AddComponent<TextMeshProUGUI>();
        Child("Result", Child("GameEnd", canvas)).AddComponent<TextMeshProUGUI>();
        Child("ButtonSwapYes", canvas).AddComponent<ButtonScript>();
        Child("ButtonSwapNo", canvas).AddComponent<ButtonScript>();
        Child("ExitButton", canvas).AddComponent<ButtonExit>();
        Child("FullScreenButton", canvas).AddComponent<ScreenScript>();
        Child("SceneButton", canvas).AddComponent<SceneChanger>();

        var sample = Child("DropdownSample", canvas).AddComponent<DropdownSample>();
        Serialize(sample, "text", Child("SampleText", sample.gameObject).AddComponent<TextMeshProUGUI>());
        Serialize(sample, "dropdownWithoutPlaceholder", Child("DropdownWithoutPlaceholder", sample.gameObject).AddComponent<TMP_Dropdown>());
        var withPlaceholder = Child("DropdownWithPlaceholder", sample.gameObject).AddComponent<TMP_Dropdown>();
        withPlaceholder.value = -1;
        Serialize(sample, "dropdownWithPlaceholder", withPlaceholder);

        var manager = new GameObject("GameManager").AddComponent<GameManagerScript>();
        manager.oneObj = Card("1");
        manager.twoObj = Card("2");
        manager.threeObj = Card("3");
        manager.fourObj = Card("4");
        manager.fiveObj = Card("5");
        manager.sixObj = Card("6");
        manager.sevenObj = Card("7");
        manager.eightObj = Card("8");
        manager.tenObj = Card("X");

        var players = new GameObject("PlayerManager");
        players.AddComponent<PlayerManager>();
        return new[] { canvas, manager.gameObject, players };
    }

    /// <summary>A card prefab: its value, a blank name and logo, and the cover that hides it.</summary>
    static GameObject Card(string value)
    {
        var card = new GameObject(value);
        var info = card.AddComponent<CardInfoScript>();
        info.Number = Child("Number", card).AddComponent<TextMeshProUGUI>();
        info.Number.text = value;
        info.Name = Child("Name", card).AddComponent<TextMeshProUGUI>();
        info.Logo = Child("Logo", card).AddComponent<Image>();
        info.HideObj = Child("Cover", card);
        card.AddComponent<CardScript>();
        return card;
    }

    static GameObject Child(string name, GameObject parent)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static void Serialize(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
