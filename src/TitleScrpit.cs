/*
 * Drives the title screen, which switches between the menu, record and info panels. Start hides
 * the record and info panels, disables Load while ClearData.clearFlag is true, resets the save
 * data and clears GameFlags.LoadStart. The Start button loads the Start scene with LoadStart
 * false; the Load button loads Main with it true. The record panel fills text objects named after
 * ClearData list indices.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class TitleScrpit : MonoBehaviour
{
    GameObject menu_panel;
    GameObject record_panel;
    GameObject info_panel;
    void Start()
    {

        menu_panel = GameObject.Find("Panel_Menu");

        record_panel = GameObject.Find("Panel_record");
        // Panels are found before being hidden because GameObject.Find skips inactive objects; the
        // kept references let the back button show them again.
        record_panel.SetActive(false);
        info_panel = GameObject.Find("Panel_info");
        info_panel.SetActive(false);

        if (ClearData.Instance.clearFlag)
        {
            GameObject.Find("Button_load").GetComponent<Button>().interactable = false;
        }
        GameUtility.resetSaveData();
        GameFlags.LoadStart = false;
        // timeScale persists across scene loads, so normal speed is restored here.
        Time.timeScale = 1;
    }

    void Update()
    {
    }

    public void onClickStartButton()
    {
        GameUtility.AudioPlay(false,"AudioButton");
        GameFlags.LoadStart = false;
        Application.LoadLevel("Start");
        Destroy(gameObject);
    }

    public void onClickLoadButton()
    {
        GameUtility.AudioPlay(false,"AudioButton");
        GameFlags.LoadStart = true;
        Application.LoadLevel("Main");
        Destroy(gameObject);
    }

    public void onClickRecordButton()
    {
        GameUtility.AudioPlay(false,"AudioButton");
        menu_panel.SetActive(false);
        record_panel.SetActive(true);
        // Each count goes to the text named by its indices; for example, ClearLevel[1][2] fills
        // Text_level_1_2. The scene needs one object per entry, 2, 2×3 and 2×5 by default, or Find
        // returns null and the assignment throws.
        for (int i = 0; i < ClearData.Instance.ClearNum.Count; ++i)
        {
            GameObject.Find("Text_all_" + i).GetComponent<Text>().text = "" + ClearData.Instance.ClearNum[i];
        }
        for (int j = 0; j < ClearData.Instance.ClearLevel.Count; ++j)
        {
            for (int i = 0; i < ClearData.Instance.ClearLevel[j].Count; ++i)
            {
                string name = string.Format("Text_level_{0}_{1}", j, i);
                GameObject.Find(name).GetComponent<Text>().text = "" + ClearData.Instance.ClearLevel[j][i];
            }
        }
        for (int j = 0; j < ClearData.Instance.ClearJob.Count; ++j)
        {
            for (int i = 0; i < ClearData.Instance.ClearJob[j].Count; ++i)
            {
                string name = string.Format("Text_job_{0}_{1}", j, i);
                GameObject.Find(name).GetComponent<Text>().text = "" + ClearData.Instance.ClearJob[j][i];
            }
        }
    }

    public void onClickInfoButton()
    {
        GameUtility.AudioPlay(false,"AudioButton");
        menu_panel.SetActive(false);
        info_panel.SetActive(true);
    }
    public void onClickBackButton()
    {
        GameUtility.AudioPlay(false,"AudioButton");
        menu_panel.SetActive(true);
        info_panel.SetActive(false);
        record_panel.SetActive(false);
    }

    public void onInstClickButton()
    {
        GameUtility.AudioPlay(false,"AudioButton");
        //instruction
        Vector3 prefabPos;
        prefabPos.x = 0;
        prefabPos.y = 0;
        prefabPos.z = 0;
        GameObject prefab = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Panel_INST"), prefabPos, transform.rotation);
        var canvas = GameObject.Find("Canvas").GetComponent<Transform>();// Canvasを検索
        prefab.transform.SetParent(canvas, false);
    }


}
