/*
 * Covers language switching, save reset and the Steam achievement components. Translated builds a
 * Text driven by a TranslatedText that picks entry _jsonNumber of the given type, and the language
 * test switches through LangChanger and reads the texts after each step. Steam tests call
 * StartSteam first where they need it and read results back through SteamUserStats.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlatformTests : EngineTest
{
    /// <summary>
    /// Returns the Text rather than the TranslatedText, because the asserts read what is shown.
    /// </summary>
    private static Text Translated(int number, TranslatedText.TypeText type = TranslatedText.TypeText.Interface)
    {
        var go = new GameObject("Text" + number);
        var text = go.AddComponent<Text>();
        Host.Add<TranslatedText>(go, "_jsonNumber", number, "Type", type);
        return text;
    }

    [Fact]
    public void TranslatedTextShowsTheChosenLanguage()
    {
        var title = Translated(0);
        var hint = Translated(1, TranslatedText.TypeText.Guide);
        var changer = new GameObject("Lang").AddComponent<LangChanger>();
        Host.Run(1);
        // Entry 0 of the interface texts and entry 1 of the guide texts, expected in English
        // before any change and in Russian after ChangeLang("RU").
        Assert.Equal(("New game", "Space - jump"), (title.text, hint.text));

        changer.ChangeLang("RU");
        Host.Run(1);
        Assert.Equal(("Новая игра", "Пробел - прыжок"), (title.text, hint.text));

        changer.ChangeLang("EN");
        Host.Run(1);
        Assert.Equal(("New game", "Space - jump"), (title.text, hint.text));
    }

    [Fact]
    public void ResetSavesKeepsTheLanguageTheTextsShowedAndWipesTheRest()
    {
        // The Menu scene builds text entry 4 and a reset button; loading it a second time rebuilds
        // the text after the reset.
        Host.Scene("Menu", () =>
        {
            Translated(4);
            new GameObject("Reset").AddComponent<Button>().gameObject.AddComponent<AutoResetSaves>();
        });
        SceneManager.LoadScene("Menu");
        Host.Run(2);
        PlayerPrefs.SetString("LastLevel", "3");
        PlayerPrefs.SetInt("Guide1", 1);
        string before = GameObject.Find("Text4").GetComponent<Text>().text;

        // Reset followed by a reload must wipe LastLevel and Guide1, while the rebuilt text still
        // reads as it did, so the language choice survives.
        GameObject.Find("Reset").GetComponent<Button>().onClick.Invoke();
        SceneManager.LoadScene("Menu");
        Host.Run(2);

        Assert.False(PlayerPrefs.HasKey("LastLevel") || PlayerPrefs.HasKey("Guide1"));
        Assert.Equal(before, GameObject.Find("Text4").GetComponent<Text>().text);
    }

    private static void StartSteam()
    {
        new GameObject("Steam").AddComponent<SteamManager>();
        Host.Run(1);
    }

    /// <summary>
    /// A single goal: two "Death" items unlock DIE_TWICE.
    /// </summary>
    private static SteamProgressManager Progress() =>
        Host.Add<SteamProgressManager>(new GameObject("Progress"), "_goals", new[]
        {
            new SteamProgressManager.ProgressGoal { ItemType = "Death", Count = 2, AchievementID = "DIE_TWICE" }
        });

    private static bool Achieved(string id) => SteamUserStats.GetAchievement(id, out bool done) && done;

    [Fact]
    public void SecondDeathGrantsTheDeathAchievement()
    {
        StartSteam();
        Progress();
        // Two separate Health objects with one hit point each; each dies from one hit, and the
        // goal is expected to count both deaths together.
        var first = Host.Add<Health>(new GameObject("Player"), "HitPoints", 1);
        var second = Host.Add<Health>(new GameObject("Body"), "HitPoints", 1);
        Host.Run(1);

        first.ApplyDamage(1);
        Host.Run(1);
        Assert.False(Achieved("DIE_TWICE"));

        second.ApplyDamage(1);
        Host.Run(1);
        Assert.True(Achieved("DIE_TWICE"));
        // The ID must also appear in Stored, not only read back as achieved.
        Assert.Contains("DIE_TWICE", SteamUserStats.Stored);
    }

    [Fact]
    public void AchievementOnEnableGrantsOnlyWithSteamStarted()
    {
        var item = new GameObject("Item");
        item.SetActive(false);
        // The item is enabled before Steam has started, so that first enable grants nothing;
        // switching it off and on after StartSteam grants FOUND_IT.
        Host.Add<SteamAchievementOnEnable>(item, "achievementID", "FOUND_IT");
        item.SetActive(true);
        StartSteam();
        Assert.False(Achieved("FOUND_IT"));

        item.SetActive(false);
        item.SetActive(true);
        Assert.True(Achieved("FOUND_IT"));
    }

    [Fact]
    public void ResetterClearsOneAchievementOrAllOnDelete()
    {
        StartSteam();
        SteamUserStats.SetAchievement("A");
        SteamUserStats.SetAchievement("B");
        // With resetEverything false, Delete clears only achievementID "A"; once it is true, the
        // next Delete clears the rest.
        var resetter = Host.Add<SteamResetter>(new GameObject("Reset"), "resetEverything", false, "achievementID", "A");
        Host.Tap(KeyCode.Delete);
        Assert.False(Achieved("A"));
        Assert.True(Achieved("B"));

        resetter.resetEverything = true;
        Host.Tap(KeyCode.Delete);
        Assert.False(Achieved("B"));
    }
}
