using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Clear records persisted as JSON; each outer list has two entries, so the record panel's label
/// names expect index 0 and 1.
/// </summary>
public class ClearData : SavableSingleton<ClearData>
{
    // True until a game is saved: with no save there is nothing to load.
    public bool clearFlag = true;

    public List<int> ClearNum;
    public List<List<int>> ClearLevel;
    public List<List<int>> ClearJob;

    public ClearData()
    {
        ClearNum = new List<int>{0,0};
        ClearLevel = new List<List<int>>{
            new List<int>(){0,0,0},
            new List<int>(){0,0,0}
        };
        ClearJob = new List<List<int>>{
            new List<int>(){0,0,0,0,0},
            new List<int>(){0,0,0,0,0}
        };
    }
}
