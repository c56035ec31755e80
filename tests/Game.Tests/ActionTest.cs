using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ActionTest : GameTest
{
    readonly mainScript main;

    public ActionTest()
    {
        main = StartMain(1, 0, 1);
        foreach (var town in gD.Town) town.Clear();
        foreach (var town in gD.Town) town.AddRange(new[] { 0, 0, 0, 0 });
    }

    void Hand(int player, params int[] cards)
    {
        gD.pCard[player] = cards.ToList();
        gD.spCard.Clear();
        gD.spCard.AddRange(gD.pCard.SelectMany(h => h).Where(c => c >= 48).OrderBy(c => c));
        Arranged();
    }

    [Fact]
    public void CureWithMoreCardsDiscardsExactlyThePickedOnes()
    {
        Hand(0, 2, 3, 12, 13, 14, 15, 16, 17);
        Run("onClickButton 7", "toggle Toggle_card(Clone) 0", "toggle Toggle_card(Clone) 1", "toggle Toggle_card(Clone) 2", "toggle Toggle_card(Clone) 3", "toggle Toggle_card(Clone) 5", "click csButton");
        Assert.Equal(new[] { 2, 3, 16 }, gD.pCard[0]);
        Assert.Equal(new[] { 12, 13, 14, 15, 17 }, gD.g_pDeck);
        Assert.Equal(1, gD.Vac[1]);
        Assert.Equal(GameMessages.GetMessage(4, "黄"), Find<Text>("dialogText").text);
    }
}
