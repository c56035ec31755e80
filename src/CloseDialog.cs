/*
 * Handles dialog buttons: each handler plays a click sound, stores the player's choice in
 * GameFlags, destroys the dialog and clears GameFlags.dialogLoop. A yes answer leaves the menu
 * disabled; any other choice re-enables it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class CloseDialog : MonoBehaviour
{
    public void closeDialog(int n)
    {
        GameUtility.AudioPlay(false,"AudioUp");
        GameFlags.SelectNo = n;
        Destroy(gameObject);
        GameFlags.menuEnabled = true;
        GameFlags.dialogLoop = false;
    }
    public void onClickyesNoDialog(bool yes)
    {
        GameUtility.AudioPlay(false,"AudioUp");
        GameFlags.YesNO = yes;
        Destroy(gameObject);
        if (yes)
        {
            GameFlags.menuEnabled = false;
        }
        else
        {
            GameFlags.menuEnabled = true;
        }
        GameFlags.dialogLoop = false;
    }

    public void backTitle()
    {
        Application.LoadLevel("Title");

    }
}
