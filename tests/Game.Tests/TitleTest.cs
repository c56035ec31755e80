using System.Linq;
using UnityEngine.UI;
using Xunit;

public class TitleTest : GameTest
{
    [Fact]
    public void TitleHidesPanelsResetsStateAndDisablesLoadAfterAFinishedGame()
    {
        ClearData.Instance.clearFlag = true;
        gD.playerNum = 3;
        gD.pBase.Add(5);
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
        Assert.Single(UnityEngine.Engine.Components.OfType<StartScrpit>());
    }

    [Fact]
    public void InfoOpensAndBackReturnsToTheMenu()
    {
        Run("onClickInfoButton");
        Assert.True(Shown("Panel_info"));
        Assert.False(Shown("Panel_Menu"));
        Run("onClickBackButton");
        Assert.False(Shown("Panel_info"));
        Assert.True(Shown("Panel_Menu"));
    }

    [Fact]
    public void InstructionsShowOnePageAtATimeAndClose()
    {
        Run("onInstClickButton", "Tutorial.onClickButton 3");
        Assert.True(Shown("Text_3"));
        Assert.False(Shown("Text_pre"));
        Run("Tutorial.onClickButton 14");
        Assert.True(Shown("Text_14"));
        Assert.False(Shown("Text_3"));
        Run("onInstCloseButton");
        Assert.False(Shown("Panel_INST(Clone)"));
    }
}
