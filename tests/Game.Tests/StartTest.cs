/*
 * Tests the role-picking Start scene, which each test reaches from Title in the constructor. Picks
 * fill the player slots in order, and Button_start is enabled only when the picks match the player
 * count.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTest : GameTest
{
    public StartTest()
    {
        Run("onClickStartButton");
    }

    [Fact]
    public void RolesFillTheSlotsInPickOrderAndStartNeedsEverything()
    {
        Run("onClickLevelButton 2", "onClickNumButton 2", "toggle Toggle_job3");
        Assert.Equal("1/2", Find<Text>("jobText_num").text);
        Assert.Equal(GameMessages.jobText(3), Find<Text>("job_explain").text);
        Assert.False(Find<Button>("Button_start").interactable);
        Run("toggle Toggle_job1", "toggle Toggle_job4");
        // Toggle_job4 was refused because both slots were full; Text_job1 shows its place in the
        // pick order.
        Assert.Equal(new[] { 3, 1 }, gD.playJob);
        Assert.False(Find<Toggle>("Toggle_job4").isOn);
        Assert.Equal("* 2 *", Find<Text>("Text_job1").text);
        Assert.Equal("", Find<Text>("Text_job4").text);
        Assert.True(Find<Button>("Button_start").interactable);
        // Dropping to one player with two roles picked turns the count red and disables start
        // until a role is untoggled; the remaining pick is then renumbered to 1.
        Run("onClickNumButton 1");
        Assert.Equal(Color.red, Find<Text>("jobText_num").color);
        Assert.False(Find<Button>("Button_start").interactable);
        Run("toggle Toggle_job3");
        Assert.Equal(new[] { 1 }, gD.playJob);
        Assert.Equal("* 1 *", Find<Text>("Text_job1").text);
        Assert.Equal(Color.white, Find<Text>("jobText_num").color);
        Assert.True(Find<Button>("Button_start").interactable);
    }

    [Fact]
    public void RandomRolesPickADistinctRoleForEveryPlayer()
    {
        // The random button fills all four slots with distinct roles, each shown toggled on.
        Run("onClickNumButton 2", "toggle Toggle_job0", "onClickNumButton 4", "onrandomJobButton");
        Assert.Equal(4, gD.playJob.Distinct().Count());
        Assert.All(gD.playJob, job => Assert.True(Find<Toggle>("Toggle_job" + job).isOn));
        Assert.Equal("4/4", Find<Text>("jobText_num").text);
    }

    [Fact]
    public void StartOpensMainWithTheChosenGame()
    {
        Run("onClickLevelButton 3", "onClickNumButton 2", "toggle Toggle_job2", "click Button_start");
        // With one of two roles picked, Button_start does not change the scene.
        Assert.DoesNotContain("scene Main", screen.ToString());
        Run("toggle Toggle_job4", "click Button_start");
        Assert.Contains("scene Main", screen.ToString());
        Assert.Equal(3, gD.gameLevel);
        Assert.Equal(new[] { 2, 4 }, gD.playJob);
    }
}
