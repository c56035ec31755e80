/*
 * Tests standalone parts of the game: the CSV master table loader, SaveData and ClearData
 * persistence through PlayerPrefs, the fading turn effect, the draggable instructions panel and
 * the role toggle's off image. Restart makes the singletons reload what was saved.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class PartsTest : GameTest
{
    /// <summary>
    /// MasterTableBase fills these private-setter properties, matching each CSV column to a
    /// property by its header name.
    /// </summary>
    class Row : MasterBase
    {
        public int ID { get; private set; }
        public string Name { get; private set; }
        public float PX { get; private set; }
    }

    [Fact]
    public void MasterTableReadsColumnsByHeaderSkipsBlankAndDropsShortRows()
    {
        // The header order differs from the property order, and there is a blank line and a row
        // with only two of its three fields.
        File.WriteAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "test_rows.csv"), "PX,ID,Name\r\n1.5,-7,a\r\n\r\n2,8\r\n3,9,c\r\n");
        var table = new MasterTableBase<Row>();
        foreach (string culture in new[] { "de-DE", "fa-IR" })
        {
            // The device's locale: a comma for decimals, or another minus sign.
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            table.Load("test_rows");
            // The blank line is skipped and the short row dropped, leaving IDs -7 and 9; -7 is
            // read even where the locale writes minus differently.
            Assert.Equal(new[] { -7, 9 }, table.All.ConvertAll(r => r.ID));
            Assert.Equal("c", table.All[1].Name);
            Assert.Equal(1.5f, table.All[0].PX);
        }
        Assert.Contains("can't load: 2,8", screen.ToString());
    }

    [Fact]
    public void SavesReadBackAfterARestartAndResetDeletesThem()
    {
        SaveData.Instance.pCard = new List<List<int>> { new List<int> { 3, 48 }, new List<int> { 9 } };
        SaveData.Instance.bgmVol = 0.25f;
        SaveData.Instance.SEVol = 1f;
        SaveData.Instance.virusSkip = true;
        SaveData.Instance.Save();
        ClearData.Instance.ClearJob[1][4] = 2;
        ClearData.Instance.Save();
        Restart();
        Assert.Equal(new[] { 3, 48 }, SaveData.Instance.pCard[0]);
        Assert.Equal(new[] { 9 }, SaveData.Instance.pCard[1]);
        Assert.Equal(0.25f, SaveData.Instance.bgmVol);
        Assert.Equal(1f, SaveData.Instance.SEVol);
        Assert.True(SaveData.Instance.virusSkip);
        Assert.Equal(new[] { 0, 0, 0, 0, 2 }, ClearData.Instance.ClearJob[1]);
        SaveData.Instance.Reset();
        Assert.Equal("", PlayerPrefs.GetString("SaveData"));
        Assert.Empty(SaveData.Instance.pCard);
    }

    [Fact]
    public void FadeoutFadesInThenOutThenIsDestroyed()
    {
        var effect = (GameObject)Object.Instantiate(Resources.Load("Prefab/oturn"), new Vector3(0, 0, 0), new Quaternion());
        var alpha = new List<float>();
        for (int i = 0; i < 3; i++)
        {
            Engine.Frame(0.5f);
            alpha.Add(effect.GetComponent<SpriteRenderer>().color.a);
        }
        // Half-second frames give alpha 0.5, then 1, then 0.5: a fade in over one second, then out
        // over the next, after which the clone is gone.
        Assert.Equal(new[] { 0.5f, 1f, 0.5f }, alpha);
        Engine.Frame(0.5f);
        Assert.False(Shown("oturn(Clone)"));
    }

    [Fact]
    public void DraggedInstructionsFollowTheMouseInsideTheScreen()
    {
        Run("onInstClickButton", "drag Panel_INST(Clone) 700 400");
        var panel = GameObject.Find("Panel_INST(Clone)").transform;
        // The panel sits at the mouse less (480, 270), so 700,400 gives 220,130.
        Assert.Equal(new[] { 220f, 130f }, new[] { panel.position.x, panel.position.y });
        Run("drag Panel_INST(Clone) 2000 -50");
        // Out of range it is clamped: 2000,-50 would give 1520,-320 and ends at 480,-270.
        Assert.Equal(new[] { 480f, -270f }, new[] { panel.position.x, panel.position.y });
    }

    [Fact]
    public void ToggleImageShowsTheOffImageOnlyWhileOff()
    {
        Run("onClickStartButton", "onClickNumButton 1");
        var off = GameObject.Find("Toggle_job2").transform.Find("Image_off").GetComponent<UnityEngine.UI.Image>();
        Assert.True(off.enabled);
        Run("toggle Toggle_job2");
        Assert.False(off.enabled);
        // With one player and Toggle_job2 already on, a second role is refused and its off image
        // stays.
        var refused = GameObject.Find("Toggle_job3").transform.Find("Image_off").GetComponent<UnityEngine.UI.Image>();
        Run("toggle Toggle_job3");
        Assert.True(refused.enabled);
        Run("toggle Toggle_job2");
        Assert.True(off.enabled);
    }
}
