/*
 * Drives the setup screen, where the player picks a level, a player count and one job (0 to 4) per
 * player, all held in gD. Jobs are kept in the order they were chosen, and changeMessage shows
 * that order beside each job. Every frame, Update enables Button_start only when the level and
 * count are set and the chosen jobs match the player count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class StartScrpit : MonoBehaviour
{
    private gameData gD = new gameData();
    private Text jobText;
    void Start()
    {
        jobText = GameObject.Find("job_explain").GetComponent<Text>();
    }

    void Update()
    {

        if (gD.gameLevel > 0 && gD.playerNum > 0 &&
             gD.playerNum == gD.playJob.Count)
        {
            GameObject.Find("Button_start").GetComponent<Button>().interactable = true;
        }
        else
        {
            GameObject.Find("Button_start").GetComponent<Button>().interactable = false;
        }
    }

    public void onClickLevelButton(int i)
    {
        GameUtility.AudioPlay(false,"AudioUp");
        gD.gameLevel = i;
    }

    public void onClickNumButton(int i)
    {
        GameUtility.AudioPlay(false,"AudioUp");
        gD.playerNum = i;
        changeMessage();
    }

    public void onClickJobButton(int i)
    {
        GameUtility.AudioPlay(false,"AudioUp");
        bool toggle = GameObject.Find("Toggle_job" + i).GetComponent<Toggle>().isOn;
        if (toggle)
        {
            // Once every player has a job, a further pick is refused by switching its toggle back
            // off.
            if (gD.playerNum - gD.playJob.Count > 0)
            {
                gD.playJob.Add(i);
                jobText.text = GameMessages.jobText(i);
            }
            else
            {
                GameObject.Find("Toggle_job" + i).GetComponent<Toggle>().isOn = false;
            }
        }
        else
        {
            gD.playJob.Remove(i);
        }
        changeMessage();
    }

    public void onrandomJobButton()
    {
        GameUtility.AudioPlay(false,"AudioUp");
        clearJob();
        int p = 0;
        while (p < gD.playerNum)
        {
            // Unity's int Range excludes the upper bound, giving jobs 0 to 4; a job already in
            // playJob is drawn again.
            int c = UnityEngine.Random.Range(0, 5);
            if (!gD.playJob.Contains(c))
            {
                GameObject.Find("Toggle_job" + c).GetComponent<Toggle>().isOn = true;
                p++;
            }

        }
        jobText.text = string.Empty;
    }

    public void onClickStartButton()
    {
        GameUtility.AudioPlay(false,"AudioUp");
        Application.LoadLevel("Main");
        Destroy(gameObject);
    }

    private void clearJob()
    {
        // Nothing inside this loop shrinks playJob except the toggle change itself.
        while (gD.playJob.Count > 0)
        {
            GameObject.Find("Toggle_job" + gD.playJob[0]).GetComponent<Toggle>().isOn = false;
        }
        gD.playJob.Clear();
    }

    private void changeMessage()
    {
        Text t = GameObject.Find("jobText_num").GetComponent<Text>();
        // Shows chosen over needed, for example 2/3.
        t.text = "" + gD.playJob.Count + "/" + gD.playerNum;

        // Red flags more jobs than players, which can happen when the player count is lowered
        // after jobs are picked.
        if (gD.playJob.Count > gD.playerNum)
        {
            t.color = Color.red;
        }
        else
        {
            t.color = Color.white;
        }

        for (int i = 0; i < 5; ++i)
        {
            Text job = GameObject.Find("Text_job" + i).GetComponent<Text>();
            // IndexOf gives the selection order. With playJob {3,1}, job 3 shows "* 1 *", job 1
            // shows "* 2 *", and the other jobs show nothing.
            int order = gD.playJob.IndexOf(i);
            if (order < 0)
            {
                job.text = string.Empty;
            }
            else
            {
                order++;
                job.text = "* " + order + " *";
            }
        }
    }
}
