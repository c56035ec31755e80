/*
 * Tests each action of the main menu by driving the game with the same command lines a player
 * types. Each test sets up a game, puts positions, hands and board values into gD, and refreshes
 * the menu with Arrange or Arranged. It then runs commands and asserts on gD, saved data, counts
 * of live objects and screen text. Commands given to one Run call execute in order.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ActionTest : GameTest
{
    /// <summary>
    /// The expected arrays follow the twelve menu buttons in Player's order, walk through endTurn;
    /// index 10, status, is enabled in every state checked.
    /// </summary>
    [Fact]
    public void MenuEnablesOnlyWhatTheTurnPlayerCanDo()
    {
        Game(1, 2, 3);
        gD.Town[0][2] = 1;
        Arrange(new[] { 0, 0 }, new[] { 0, 12, 13, 14, 15 }, new[] { 30 });
        Assert.Equal(new[] { true, true, true, false, false, true, true, true, false, false, true, true }, Menu());
        // With nobody to move, moveOther opens no pawn choice and leaves the menu as it was.
        Run("click menu08_moveOther");
        Assert.Equal(0, Live("Button_job(Clone)"));
        Assert.Equal(new[] { true, true, true, false, false, true, true, true, false, false, true, true }, Menu());
        Run("click menu00_walk");
        Assert.Equal(2, Live("cur_move(Clone)"));
        Run("click Button_back(Clone)");
        gD.pBase.Add(5);
        Arrange(new[] { 5, 0 }, new[] { 48 }, new[] { 30 });
        Assert.Equal(new[] { true, false, false, true, false, false, false, false, false, true, true, true }, Menu());
        // With actNum at 5, only special, status and endTurn remain enabled.
        gD.actNum = 5;
        Arranged();
        Assert.Equal(new[] { false, false, false, false, false, false, false, false, false, true, true, true }, Menu());
    }

    [Fact]
    public void WalkGoesToALinkedTownCountsTheActionAndSaves()
    {
        Game(1, 0, 1);
        Run("click menu00_walk");
        Assert.Equal(2, Live("cur_move(Clone)"));
        // Index 1 is the second town button, which moves the pawn to town 4. actNum counts from 1,
        // so one walk makes it 2.
        Run("click cur_move(Clone) 1");
        Assert.Equal(4, gD.pHere[0]);
        Assert.Equal(2, gD.actNum);
        Restart();
        Assert.Equal(new[] { 4, 0 }, SaveData.Instance.pHere);
    }

    [Fact]
    public void CharterDiscardsTheCurrentTownShuttleNoneFlightTheDestination()
    {
        Game(1, 0, 1);
        gD.pBase.Add(30);
        Arrange(new[] { 0, 0 }, new[] { 0, 20, 30 }, new[] { 9 });
        // The hand starts as {0, 20, 30}. Charter discards 0 for the town left, shuttle discards
        // nothing, and flight discards 20, the destination. That leaves {30} in the hand and {0,
        // 20} in the discard pile after three actions.
        Run("click menu02_charter", "click cur_move(Clone) 29");
        Assert.Equal(30, gD.pHere[0]);
        Run("click menu03_shuttle", "click cur_move(Clone) 0");
        Assert.Equal(0, gD.pHere[0]);
        Run("click menu01_flight", "click cur_move(Clone) 0");
        Assert.Equal(20, gD.pHere[0]);
        Assert.Equal(new[] { 30 }, gD.pCard[0]);
        Assert.Equal(new[] { 0, 20 }, gD.g_pDeck);
        Assert.Equal(4, gD.actNum);
    }

    [Fact]
    public void BuildBaseDiscardsTheCardButNotForRoleZeroAndASeventhAsksWhichToRemove()
    {
        Game(1, 2, 0);
        gD.pBase.AddRange(new[] { 1, 2, 3, 4 });
        Arrange(new[] { 5, 6 }, new[] { 5, 7 }, new[] { 9 });
        // Player 0 pays town card 5 for the base at town 5, leaving {7}. Player 1 then builds at
        // town 6 and keeps {9}.
        Run("click menu04_base");
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, gD.pBase);
        Assert.Equal(new[] { 7 }, gD.pCard[0]);
        gD.turnPL = gD.turnNum = 1;
        Arranged();
        Run("click menu04_base", "closeDialog 0");
        Assert.Equal(7, Live("cur_move(Clone)"));
        // With six bases, the seventh asks which to remove. Index 1 drops base 1, giving {0, 2, 3,
        // 4, 5, 6}.
        Run("click cur_move(Clone) 1");
        Assert.Equal(new[] { 0, 2, 3, 4, 5, 6 }, gD.pBase);
        Assert.Equal(new[] { 9 }, gD.pCard[1]);
    }

    [Fact]
    public void TreatRemovesOneCubeOfTheColourChosenWhenThereAreSeveral()
    {
        Game(1, 0, 1);
        gD.Town[0][0] = 2;
        gD.Town[0][3] = 1;
        Arranged();
        // Town 0 holds colours 0 and 3 only, so colour 1's button stays disabled and the click
        // prints that.
        Run("click menu05_treat", "click virButton1");
        Assert.Contains("virButton1 is not interactable", screen.ToString());
        Run("click virButton3");
        Assert.Equal(new[] { 2, 0, 0, 0 }, gD.Town[0]);
        // Only colour 0 is left, so treat asks nothing and takes one cube: 2 becomes 1.
        Run("click menu05_treat");
        Assert.Equal(new[] { 1, 0, 0, 0 }, gD.Town[0]);
        Assert.Equal(3, gD.actNum);
    }

    [Fact]
    public void RoleOneAndCuredColoursClearTheTownAndTheLastCubeEradicates()
    {
        Game(1, 0, 1);
        gD.Vac[2] = 1;
        gD.Town[0][2] = 3;
        gD.Town[4][2] = 2;
        gD.Town[4][1] = 3;
        Arranged();
        // Colour 2 is cured, so one treat clears all three cubes.
        Run("click menu05_treat");
        Assert.Equal(0, gD.Town[0][2]);
        gD.turnPL = gD.turnNum = 1;
        Arranged();
        // Player 1 walks into town 4, which empties its cured colour on arrival. That removes the
        // last cubes of colour 2, so Vac[2] goes from 1 to 2.
        Run("click menu00_walk", "click cur_move(Clone) 1");
        Assert.Equal(new[] { 0, 3, 0, 0 }, gD.Town[4]);
        Assert.Equal(2, gD.Vac[2]);
        Assert.Equal(GameMessages.GetMessage(5, "黒"), Find<Text>("dialogText").text);
        // Player 1's treat clears all three cubes of the uncured colour 1.
        Run("closeDialog 0", "click menu05_treat");
        Assert.Equal(new[] { 0, 0, 0, 0 }, gD.Town[4]);
    }

    [Fact]
    public void CureTakesFiveCardsOrFourForRoleTwoAndAllFourWin()
    {
        Game(1, 0, 2);
        gD.Vac[3] = 1;
        Arrange(new[] { 0, 0 }, new[] { 3, 12, 13, 14, 15, 16, 17 }, new[] { 24, 25, 26, 27 });
        // Toggles 0 to 3 and 5 select cards 12, 13, 14, 15 and 17. These go to the discard pile,
        // leaving {3, 16}.
        Run("click menu06_cure", "toggle Toggle_card(Clone) 0", "toggle Toggle_card(Clone) 1", "toggle Toggle_card(Clone) 2", "toggle Toggle_card(Clone) 3", "toggle Toggle_card(Clone) 5", "click csButton", "closeDialog 0");
        Assert.Equal(new[] { 3, 16 }, gD.pCard[0]);
        Assert.Equal(new[] { 12, 13, 14, 15, 17 }, gD.g_pDeck);
        Assert.Equal(new[] { 0, 1, 0, 1 }, gD.Vac);
        gD.turnPL = gD.turnNum = 1;
        Arranged();
        // Player 1's four cards cure colour 2 with no card choice, and with one colour still
        // uncured no end panel shows.
        Run("click menu06_cure");
        Assert.Empty(gD.pCard[1]);
        Assert.Equal(new[] { 0, 1, 1, 1 }, gD.Vac);
        Assert.False(Shown("Panel_End(Clone)"));
        gD.pCard[1].AddRange(new[] { 0, 1, 2, 4 });
        Run("closeDialog 0");
        Arranged();
        // Curing the fourth colour wins: the end message shows and ClearNum[1] becomes 1.
        Run("click menu06_cure", "closeDialog 0");
        Assert.Equal(GameMessages.GetMessage(3), Find<Text>("dialogText").text);
        Assert.Equal(1, ClearData.Instance.ClearNum[1]);
    }

    [Fact]
    public void ShareGivesOrTakesTheCardOfTheTownBothStandIn()
    {
        Game(1, 0, 1);
        Arrange(new[] { 5, 5 }, new[] { 5, 7 }, new[] { 9 });
        // Both stand in town 5. chgButton1 gives card 5 to player 1, and chgButton2 takes it back.
        Run("click menu07_share", "click chgButton1(Clone)");
        Assert.Equal(new[] { 7 }, gD.pCard[0]);
        Assert.Equal(new[] { 5, 9 }, gD.pCard[1]);
        Run("click menu07_share", "click chgButton2(Clone)");
        Assert.Equal(new[] { 5, 7 }, gD.pCard[0]);
        Assert.Equal(3, gD.actNum);
    }

    [Fact]
    public void RoleThreeGivesTheTownCardChosenAndAFullHandDiscards()
    {
        Game(1, 3, 0);
        Arrange(new[] { 5, 5 }, new[] { 2, 7, 48 }, new[] { 9, 10, 11, 12, 13, 14, 15 });
        // Role three may give card 7, which is not the town's card. That leaves player 1 with
        // eight cards, so a card choice follows.
        Run("click menu07_share", "click chgButton1(Clone)", "click Button_card(Clone) 1");
        Assert.Equal(new[] { 2, 48 }, gD.pCard[0]);
        // One card, 9, goes to the discard pile, bringing the hand back to seven.
        Run("toggle Toggle_card(Clone) 1", "click csButton");
        Assert.Equal(new[] { 7, 10, 11, 12, 13, 14, 15 }, gD.pCard[1]);
        Assert.Equal(new[] { 9 }, gD.g_pDeck);
    }

    [Fact]
    public void RoleFourMovesAnotherPawnWithTheTurnPlayersCards()
    {
        Game(1, 4, 0);
        Arrange(new[] { 0, 0 }, new[] { 0, 20 }, new[] { 9 });
        Assert.True(Find<Button>("menu08_moveOther").interactable);
        // mo_move3 sends move 3 and spends player 0's card 0 to move player 1 to town 30. mo_move5
        // sends 12 and brings the pawn back to town 0 with no card spent.
        Run("click menu08_moveOther", "click Button_job(Clone) 1", "click mo_move3", "click cur_move(Clone) 29");
        Assert.Equal(new[] { 0, 30 }, gD.pHere);
        Assert.Equal(new[] { 20 }, gD.pCard[0]);
        Run("click menu08_moveOther", "click Button_job(Clone) 1", "click mo_move5", "click cur_move(Clone) 0");
        Assert.Equal(new[] { 0, 0 }, gD.pHere);
        Assert.Equal(3, gD.actNum);
    }

    [Fact]
    public void SpecialsTakeAnInfectionDiscardBuildABaseAndSkipTheInfection()
    {
        Game(1, 0, 1);
        gD.g_vDeck = new[] { 3, 7, 9 }.ToList();
        Arrange(new[] { 0, 0 }, new[] { 1, 48, 49, 50 }, new[] { 9 });
        // The three specials are used in turn: 48 takes card 7 from the infection discard {3, 7,
        // 9}, 49 builds a base at town 10, and 50 skips the next infection.
        Run("click menu09_special", "click Button_spCard(Clone) 0", "closeDialog 0", "click cur_move(Clone) 1");
        Assert.Equal(new[] { 3, 9 }, gD.g_vDeck);
        Run("click menu09_special", "click Button_spCard(Clone) 0", "closeDialog 0", "click cur_move(Clone) 9");
        Assert.Equal(new[] { 0, 10 }, gD.pBase);
        Run("click menu09_special", "click Button_spCard(Clone) 0", "closeDialog 0");
        Assert.True(gD.virusSkip);
        Assert.Equal(new[] { 1 }, gD.pCard[0]);
        Assert.Empty(gD.spCard);
        Assert.Equal(new[] { 48, 49, 50 }, gD.g_pDeck);
        // The used specials land in the discard pile, and actNum stays 1, so specials cost no
        // action.
        Assert.Equal(1, gD.actNum);
    }

    [Fact]
    public void SpecialsMoveAnyPawnAnywhereAndReorderTheTopInfectionCards()
    {
        Game(1, 0, 1);
        gD.vDeck = Enumerable.Range(1, 10).ToList();
        Arrange(new[] { 0, 0 }, new[] { 51 }, new[] { 52 });
        // Button_job 1 picks player 1, whose pawn goes to town 47.
        Run("click menu09_special", "click Button_spCard(Clone) 0", "click Button_job(Clone) 1", "closeDialog 0", "click cur_move(Clone) 46");
        Assert.Equal(new[] { 0, 47 }, gD.pHere);
        // Each upButton moves an entry up one place. Index 2 swaps 2 and 3, and index 5 swaps 5
        // and 6, giving {1, 3, 2, 4, 6, 5, 7, 8, 9, 10}.
        Run("click menu09_special", "click Button_spCard(Clone) 0", "click upButton 2", "click upButton 5", "click csButton");
        Assert.Equal(new[] { 1, 3, 2, 4, 6, 5, 7, 8, 9, 10 }, gD.vDeck);
        Assert.Empty(gD.spCard);
        // Special 52 came from player 1's hand, so the turn player can use specials held by
        // others.
        Assert.All(gD.pCard, hand => Assert.Empty(hand));
    }

    [Fact]
    public void BackCancelsATownACardOrASpecialChoice()
    {
        Game(1, 0, 1);
        Arrange(new[] { 5, 5 }, new[] { 5, 48 }, new[] { 9 });
        foreach (string action in new[] { "menu00_walk", "menu07_share", "menu09_special" })
        {
            // Each cancel must restore the menu, remove its choice buttons and keep the hand and
            // action count unchanged.
            Run("click " + action, "click Button_back(Clone)");
            Assert.True(Find<Button>("menu00_walk").interactable);
        }
        Assert.Equal(0, Live("cur_move(Clone)") + Live("chgButton1(Clone)") + Live("Button_spCard(Clone)"));
        Assert.Equal(new[] { 5, 48 }, gD.pCard[0]);
        Assert.Equal(1, gD.actNum);
    }
}
