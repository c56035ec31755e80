/*
 * Runs the in-game settings menu. Start copies the BGM and SE volumes from gD into the sliders.
 * onSlide writes both slider values back and sets the volume of the AudioSource on the object
 * named AudioBGM plus gD.bgmNO. Other buttons open the instruction panel under Canvas or load the
 * Title scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class SystemMenu : MonoBehaviour
{
    private gameData gD = new gameData();
    private Slider _slider1;
    private Slider _slider2;
    void Start()
    {
        _slider1 = GameObject.Find("Slide_bgm").GetComponent<Slider>();
        _slider2 = GameObject.Find("Slide_SE").GetComponent<Slider>();
        _slider1.value = gD.bgmVol;
        _slider2.value = gD.SEVol;
    }

    void Update()
    {

    }

    public void onInstClickButton()
    {
        GameUtility.AudioPlay(false, "AudioUp");
        //instruction
        Vector3 prefabPos;
        prefabPos.x = 0;
        prefabPos.y = 0;
        prefabPos.z = 0;
        GameObject prefab = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Panel_INST"), prefabPos, transform.rotation);
        var canvas = GameObject.Find("Canvas").GetComponent<Transform>();// Canvasを検索
        // Passing false keeps the prefab's own local layout under the Canvas instead of its world
        // position.
        prefab.transform.SetParent(canvas, false);
    }

	public void onTitleClickButton()
	{
        GameUtility.AudioPlay(false,"AudioUp");
        Application.LoadLevel("Title");
        Destroy(gameObject);
	}
    public void onSlide()
    {
        gD.bgmVol = _slider1.value;
        GameObject.Find("AudioBGM" + gD.bgmNO).GetComponent<AudioSource>().volume = gD.bgmVol;
        gD.SEVol = _slider2.value;
    }
    public void onCloseButton()
    {
        GameUtility.AudioPlay(false, "AudioUp");
    }
}
