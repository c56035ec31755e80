/*
 * Starts a level-1 game with roles 0 and 1 and checks what Main's first turn sees: 48 town labels,
 * four-card hands, epidemic cards spread over the player deck, nine infected towns and an enabled
 * menu.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainTest : GameTest
{
    [Fact]
    public void SetupDealsInfectsAndEnablesTheMenu()
    {
        var main = StartMain(1, 0, 1);
        Assert.Equal(48, main.townNum);
        Assert.Equal("Alder", Find<Text>("townText0").text);
        Assert.Equal("Ember", Find<Text>("townText47").text);
        Assert.All(gD.pCard, hand => Assert.Equal(4, hand.Count));
        Assert.Equal(gD.pCard.SelectMany(h => h).Where(c => c >= 48).OrderBy(c => c), gD.spCard);
        // 53 cards less the 8 dealt to two players, plus one epidemic card for each of the four
        // 12-card shares checked below.
        Assert.Equal(53 - 8 + 4, gD.pDeck.Count);
        for (int share = 0; share < 4; share++)
        {
            Assert.Single(gD.pDeck.Skip(share * 12).Take(12), c => c == main.epidemicCardId);
        }
        Assert.Equal(new[] { 0 }, gD.pBase);
        Assert.Equal(new[] { 0, 0 }, gD.pHere);
        Assert.Equal(new[] { 1, 1, 1, 2, 2, 2, 3, 3, 3 }, gD.Town.Select(t => t.Sum()).Where(n => n > 0).OrderBy(n => n));
        Assert.Equal(39, gD.vDeck.Count);
        Assert.True(Find<Button>("menu00_walk").interactable);
        Assert.True(Find<Button>("menu11_endTurn").interactable);
    }
}
