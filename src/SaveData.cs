/*
 * Holds game state and settings that SavableSingleton stores as JSON in PlayerPrefs, with the
 * field names used as the JSON keys.
 */
using System.Collections.Generic;
using UnityEngine;


public class SaveData : SavableSingleton<SaveData>
{
    public int gameLevel;
    public int playerNum;
    public List<int> playJob = new List<int>();
    public int turnNum;
    public int roundNum;
    public int actNum;

    public List<int> pBase = new List<int>();
    public List<int> pHere = new List<int>();
    public List<int> pDeck = new List<int>();
    public List<int> vDeck = new List<int>();
    public List<int> g_pDeck = new List<int>();
    public List<int> g_vDeck = new List<int>();

    public List<List<int>> pCard = new List<List<int>>();
    public List<int> spCard = new List<int>();

    public List<List<int>> Town = new List<List<int>>();

    public List<int> Vac = new List<int>();
    public List<int> vCube = new List<int>();

    public List<int> obHis = new List<int>();

    public int turnPL;

    public int pLevel;
    public int OLevel;
    public bool virusSkip;
    public int epiFlag;

    /// <summary>
    /// These volume defaults apply only to a fresh object; a loaded save replaces them with the
    /// stored values.
    /// </summary>
    public float bgmVol = 0.5f;
    public float SEVol = 1.0f;
    public int bgmNO;

}
