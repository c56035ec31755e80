/*
 * Runs a tutorial panel with fifteen text objects, Text_0 to Text_14, all hidden at Start.
 * onClickButton hides the intro text and every page, then shows page n, which must be 0 to 14.
 * Closing destroys the panel.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{

    GameObject[] Ttext = new GameObject[15];
    GameObject preText;
    void Start()
    {
        for (int i = 0; i < 15; ++i)
        {
            Ttext[i] = GameObject.Find("Text_" + i);
            Ttext[i].SetActive(false);
        }
        preText = GameObject.Find("Text_pre");
    }

    void Update()
    {
    }
    public void onClickButton(int n)
    {
        preText.SetActive(false);
        GameUtility.AudioPlay(false,"AudioUp");
        foreach (GameObject go in Ttext)
        {
            go.SetActive(false);
        }
        Ttext[n].SetActive(true);
    }

    public void onInstCloseButton()
    {
        GameUtility.AudioPlay(false,"AudioUp");
        Destroy(gameObject);
    }
}
