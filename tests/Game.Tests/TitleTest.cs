/*
 * Tests the Title scene: its reset of gameData on start, the info, instructions and records
 * panels, and opening the Start scene. With fresh PlayerPrefs no game is saved, so Button_load
 * starts disabled.
 */
using System.Linq;
using UnityEngine.UI;
using Xunit;

public class TitleTest : GameTest
{
    [Fact]
    public void TitleHidesPanelsResetsStateAndDisablesLoadWithNoGameSaved()
    {
        gD.playerNum = 3;
        gD.pBase.Add(5);
        // Running Title's start again over changed gameData shows it clears the player count and
        // the bases.
        Player.Start();
        Assert.False(Shown("Panel_record"));
        Assert.False(Shown("Panel_info"));
        Assert.Equal(0, gD.playerNum);
        Assert.Empty(gD.pBase);
        Assert.False(Find<Button>("Button_load").interactable);
    }

    [Fact]
    public void NewGameOpensTheStartScene()
    {
        Run("onClickStartButton");
        Assert.Contains("scene Start", screen.ToString());
        // Exactly one StartScrpit component exists after the scene switch.
        Assert.Single(UnityEngine.Engine.Components.OfType<StartScrpit>());
    }

    [Fact]
    public void InfoOpensAndBackReturnsToTheMenu()
    {
        Run("onClickInfoButton");
        Assert.Equal(1f, Find<UnityEngine.AudioSource>("AudioButton").volume);
        Assert.True(Shown("Panel_info"));
        Assert.False(Shown("Panel_Menu"));
        Run("onClickBackButton");
        Assert.False(Shown("Panel_info"));
        Assert.True(Shown("Panel_Menu"));
    }

    [Fact]
    public void InstructionsShowOnePageAtATimeAndClose()
    {
        // Each page button shows only its own text and hides the page shown before.
        Run("onInstClickButton", "Tutorial.onClickButton 3");
        Assert.True(Shown("Text_3"));
        Assert.False(Shown("Text_pre"));
        Run("Tutorial.onClickButton 14");
        Assert.True(Shown("Text_14"));
        Assert.False(Shown("Text_3"));
        Run("onInstCloseButton");
        Assert.False(Shown("Panel_INST(Clone)"));
    }

    [Fact]
    public void RecordsShowTheClearCountsByResultLevelAndRole()
    {
        ClearData.Instance.ClearNum[1] = 4;
        ClearData.Instance.ClearLevel[0][2] = 3;
        ClearData.Instance.ClearJob[1][4] = 2;
        Run("onClickRecordButton");
        Assert.True(Shown("Panel_record"));
        // Labels are named by result index, then by level or role; Text_job_0_4 stays 0 because
        // only result 1 of role 4 was set.
        Assert.Equal(new[] { "0", "4", "3", "2", "0" }, new[] { "Text_all_0", "Text_all_1", "Text_level_0_2", "Text_job_1_4", "Text_job_0_4" }.Select(n => Find<Text>(n).text));
        Run("onClickBackButton");
        Assert.False(Shown("Panel_record"));
        Assert.True(Shown("Panel_Menu"));
    }
}
