/*
 * Plays end-of-turn sequences in Main with stacked decks and checks draws, discards, infections,
 * epidemics, outbreaks, the three ways to lose, saving and loading, the music level and the system
 * window. Decks puts chosen cards on top of both decks and empties the infection discard pile, so
 * every draw is known in advance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TurnTest : GameTest
{
    /// <summary>Stacks the player and infection decks, top first.</summary>
    void Decks(int[] player, int[] infection)
    {
        gD.pDeck = player.ToList();
        gD.vDeck = infection.ToList();
        gD.g_vDeck.Clear();
    }

    /// <summary>
    /// Checks the end dialog's message and that the loss was counted in ClearNum[0] with clearFlag
    /// set.
    /// </summary>
    void Lost(string message)
    {
        Assert.True(Shown("Panel_End(Clone)"));
        Assert.Equal(message, Find<Text>("dialogText").text);
        Assert.Equal(1, ClearData.Instance.ClearNum[0]);
        Assert.True(ClearData.Instance.clearFlag);
    }

    [Fact]
    public void NoKeepsTheTurnAndClosesTheDialog()
    {
        Game(1, 0, 1);
        Run("click menu11_endTurn");
        Assert.Equal(GameMessages.GetMessage(16), Find<Text>("dialogText").text);
        Run("onClickyesNoDialog false");
        Assert.False(Shown("Panel_YesNo(Clone)"));
        Assert.False(GameFlags.YesNO);
        Assert.Equal(0, gD.turnPL);
        Assert.Equal(53 - 8 + 4, gD.pDeck.Count);
        Assert.True(Find<Button>("menu00_walk").interactable);
    }

    [Fact]
    public void YesDrawsTwoAsksForADiscardInfectsByTheRateAndPassesTheTurn()
    {
        Game(1, 0, 1);
        Decks(new[] { 5, 6, 7, 8, 9 }, new[] { 10, 11, 12, 13, 14 });
        Arrange(new[] { 0, 0 }, new[] { 0, 1, 2, 3, 4, 20 }, new[] { 30 });
        // Player 0 draws 5 and 6, reaching eight cards, and discards the first toggle, card 0,
        // leaving seven. Level 1 then draws two infection cards, 10 and 11, each adding one cube
        // of colour 0.
        Run("click menu11_endTurn", "onClickyesNoDialog true", "toggle Toggle_card(Clone) 0", "click csButton");
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 20 }, gD.pCard[0]);
        Assert.Equal(new[] { 10, 11 }, gD.g_vDeck);
        Assert.Equal(new[] { 1, 1 }, new[] { gD.Town[10][0], gD.Town[11][0] });
        Assert.Equal(new[] { 1, 1, 1 }, new[] { gD.turnPL, gD.actNum, gD.roundNum });
        // Player 1 adds 7 and 8 to 30, and round 2 begins at player 0 after 12 and 13 are drawn,
        // so the save holds round 2 with only 14 left.
        Run("click menu11_endTurn", "onClickyesNoDialog true");
        Assert.Equal(new[] { 7, 8, 30 }, gD.pCard[1]);
        Assert.Equal(new[] { 0, 1, 2 }, new[] { gD.turnPL, gD.actNum, gD.roundNum });
        Restart();
        Assert.Equal(2, SaveData.Instance.roundNum);
        Assert.Equal(new[] { 14 }, SaveData.Instance.vDeck);
    }

    [Fact]
    public void EpidemicPutsThreeOnTheBottomCardThenItAndTheDiscardsOnTop()
    {
        Game(1, 0, 1);
        Decks(new[] { 53, 5, 6 }, new[] { 10, 11, 12, 20 });
        gD.g_vDeck.Add(30);
        gD.virusSkip = true;
        Run("click menu11_endTurn", "onClickyesNoDialog true");
        // The bottom card, 20, gets three cubes of colour 1; it and the discard 30 go back on top,
        // above 10, 11 and 12.
        Assert.Equal(3, gD.Town[20][1]);
        Assert.Equal(new[] { 20, 30 }, gD.vDeck.Take(2).OrderBy(c => c));
        Assert.Equal(new[] { 10, 11, 12 }, gD.vDeck.Skip(2));
        // With virusSkip set, no infection card is drawn after the epidemic and the discard pile
        // stays empty; the flag is then cleared.
        Assert.Empty(gD.g_vDeck);
        Assert.Equal(new[] { 1, 1 }, new[] { gD.pLevel, gD.epiFlag });
        Assert.False(gD.virusSkip);
        Assert.Contains(5, gD.pCard[0]);
        Assert.DoesNotContain(53, gD.pCard[0].Concat(gD.g_pDeck));
    }

    [Fact]
    public void OutbreaksSpreadOneCubeAndChainButNoTownBreaksOutTwice()
    {
        Game(1, 0, 1);
        Decks(new[] { 6, 7, 8 }, new[] { 5, 30, 31 });
        gD.Town[5][0] = gD.Town[1][0] = gD.Town[0][0] = 3;
        // Drawing 5 sets off a chain of outbreaks, each with a dialog closed by closeDialog 0, and
        // the second infection card puts one colour-2 cube on 30.
        Run("click menu11_endTurn", "onClickyesNoDialog true", "closeDialog 0", "closeDialog 0", "closeDialog 0");
        // Towns 0, 1 and 5 end at 3, and OLevel counts just three outbreaks, so none broke out
        // twice.
        int[] expected = { 3, 3, 1, 0, 2, 3, 1, 0, 0, 1 };
        Assert.Equal(expected, gD.Town.Take(10).Select(t => t[0]));
        Assert.Equal(3, gD.OLevel);
        Assert.Equal(1, gD.Town[30][2]);
        Assert.Equal(1, gD.turnPL);
    }

    [Fact]
    public void TheEighthOutbreakLosesAndRecordsByLevelAndRole()
    {
        Game(2, 3, 4);
        Decks(new[] { 6, 7, 8 }, new[] { 5, 30 });
        gD.Town[5][0] = 3;
        gD.OLevel = 7;
        // The outbreak raises OLevel to 8 and loses; level 2 is recorded at ClearLevel[0][1] and
        // roles 3 and 4 at ClearJob[0].
        Run("click menu11_endTurn", "onClickyesNoDialog true", "closeDialog 0");
        Lost(GameMessages.GetMessage(2));
        Assert.Equal(new[] { 0, 1, 0 }, ClearData.Instance.ClearLevel[0]);
        Assert.Equal(new[] { 0, 0, 0, 1, 1 }, ClearData.Instance.ClearJob[0]);
        Run("backTitle");
        Assert.Contains("scene Title", screen.ToString());
        Assert.False(Find<Button>("Button_load").interactable);
    }

    [Fact]
    public void TheTwentyFourthCubeOfAColourLoses()
    {
        Game(1, 0, 1);
        Decks(new[] { 6, 7, 8 }, new[] { 19, 30 });
        // Seven towns at 3 plus town 19 at 2 make 23 colour-1 cubes; infecting 19 adds the 24th.
        for (int town = 12; town < 19; town++) gD.Town[town][1] = 3;
        gD.Town[19][1] = 2;
        Run("click menu11_endTurn", "onClickyesNoDialog true");
        Lost(GameMessages.GetMessage(0, "黄"));
    }

    [Fact]
    public void AnEmptyPlayerDeckLoses()
    {
        Game(1, 0, 1);
        Decks(new[] { 6, 7 }, new[] { 29, 30 });
        // Drawing the last two cards, 6 and 7, empties the player deck.
        Run("click menu11_endTurn", "onClickyesNoDialog true");
        Lost(GameMessages.GetMessage(1));
    }

    [Fact]
    public void LoadResumesTheSavedGameAfterARestart()
    {
        Game(1, 0, 1);
        gD.Town[7][1] = 2;
        gD.bgmVol = 0.3f;
        // Walking spends one action, so actNum is 2 after loading.
        Run("click menu00_walk", "click cur_move(Clone) 1");
        var saved = new { gD.pHere, gD.pDeck, gD.vDeck, hand = gD.pCard[1], town = gD.Town[7], gD.actNum };
        // Restart and Player.Start return to Title as a new launch does; Load reads everything
        // back, including bgmVol on AudioBGM0.
        Restart();
        Player.Start();
        Run("click Button_load");
        Assert.Equal(saved.pHere, gD.pHere);
        Assert.Equal(saved.pDeck, gD.pDeck);
        Assert.Equal(saved.vDeck, gD.vDeck);
        Assert.Equal(saved.hand, gD.pCard[1]);
        Assert.Equal(saved.town, gD.Town[7]);
        Assert.Equal(2, gD.actNum);
        Assert.Equal(0.3f, Find<AudioSource>("AudioBGM0").volume);
        Assert.True(Find<Button>("menu00_walk").interactable);
    }

    [Fact]
    public void MusicFollowsTheDanger()
    {
        Game(1, 0, 1);
        Engine.Frame(0.1f);
        Assert.Equal(0, gD.bgmNO);
        // epiFlag raises the music to 1; three-cube towns of colours 3 and 2 leave it there, but
        // one of colour 0 raises it to 2.
        gD.epiFlag = 1;
        Engine.Frame(0.1f);
        Assert.Equal(1, gD.bgmNO);
        gD.Town[0][3] = gD.Town[5][2] = 3;
        Engine.Frame(0.1f);
        Assert.Equal(1, gD.bgmNO);
        gD.Town[4][0] = 3;
        Engine.Frame(0.1f);
        Assert.Equal(2, gD.bgmNO);
        gD.Town[4][0] = 0;
        // With vCube[3] at 23 the music stays at 2; OLevel 7 raises it to 3, and a four-card
        // player deck keeps it there.
        gD.vCube[3] = 23;
        Engine.Frame(0.1f);
        Assert.Equal(2, gD.bgmNO);
        gD.OLevel = 7;
        Engine.Frame(0.1f);
        Assert.Equal(3, gD.bgmNO);
        gD.OLevel = 0;
        gD.pDeck.RemoveRange(4, gD.pDeck.Count - 4);
        Engine.Frame(0.1f);
        Assert.Equal(3, gD.bgmNO);
    }

    [Fact]
    public void SystemWindowSetsTheVolumesOpensInstructionsAndGoesToTitle()
    {
        Game(1, 0, 1);
        Run("onClickSystemButton");
        // The sliders open at 0.5 and 1, and onSlide copies them into gameData and the BGM source.
        Assert.Equal(0.5f, Find<Slider>("Slide_bgm").value);
        Assert.Equal(1f, Find<Slider>("Slide_SE").value);
        Run("slide Slide_bgm 0.2", "slide Slide_SE 0.7", "onSlide");
        Assert.Equal(new[] { 0.2f, 0.7f }, new[] { gD.bgmVol, gD.SEVol });
        Assert.Equal(0.2f, Find<AudioSource>("AudioBGM0").volume);
        Run("SystemMenu.onInstClickButton");
        Assert.True(Shown("Panel_INST(Clone)"));
        Run("onInstCloseButton", "closeDialog 0");
        Assert.False(Shown("Panel_system(Clone)"));
        Assert.True(Find<Button>("menu00_walk").interactable);
        Run("onClickSystemButton", "onTitleClickButton");
        Assert.Contains("scene Title", screen.ToString());
    }
}
