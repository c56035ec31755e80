/*
 * Utility code for a Unity card game: list helpers, sprite and sound lookup, saving and loading,
 * and fixed message text. State shared by the whole program is held in gameData, whose instance
 * properties all read and write static fields, so every new gameData() sees the same values.
 * makeSaveData copies that shared state into SaveData and saves it, makeLoadData copies it back,
 * and resetSaveData returns it to its start values. makeClearData adds to the win/loss counters in
 * ClearData at the end of a game, and makeSaveData clears its clearFlag. GameMessages builds the
 * Japanese text shown to the player from numeric codes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class GameUtility : MonoBehaviour {

	void Start() {}

	void Update() {}

	public static IEnumerator infoWin() {
		yield return false;
	}

	public static IEnumerator selectWin() {
		yield return false;
	}

	/// <summary>
	/// Shuffles the list in place by Fisher–Yates: walking n down from the end, it swaps each slot
	/// with a random slot at or before it. For [a,b,c] it first swaps index 2 with a random index
	/// 0–2, then index 1 with index 0 or 1. Lists of zero or one item are left unchanged.
	/// </summary>
	public static void shuffle(List<int> list) {
		System.Random rng = new System.Random();
		int n = list.Count;

		while (n > 1) {
			n--;
			int k = rng.Next(n + 1);
			int value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}

	/// <summary>
	/// Appends the half-open range min to max-1, so (list, 1, 4) adds 1, 2, 3. When min &gt;= max
	/// nothing is added, and existing items are kept.
	/// </summary>
	public static void ListMinMax(List<int> list, int min, int max) {
		for (int i = min; i < max; i++) {
			list.Add(i);
		}
	}

	/// <summary>
	/// Plain int sum with no overflow check; an empty list gives 0.
	/// </summary>
	public static int ArrSum(List<int> list) {
		int ret = 0;
		for (int i = 0; i < list.Count; i++) {
			ret += list[i];
		}
		return ret;
	}

	//重複
	public static bool ArrDouble(List<int>list, int n) {

		List<int> tmp = new List<int>();
		tmp.AddRange(list);

		tmp.Sort();

		for (int i = 0; i < tmp.Count - 1; i++) {
			if (tmp[i] == n) {
				if (tmp[i] == tmp[i+1]) {
					return true;
				}
			}
		}
		return false;
	}

	//一致した数字を数える
	public static int ArrCount(List<int> list, int n ) {
		int count = 0;
		for(int i=0;i<list.Count;i++){
			if(list[i]==n){
				count++;
			}
		}
		return count;
	}

	//GetSpriteする
	public static Sprite GetSprite(string fileName, string spriteName){
		Sprite[] sprites = Resources.LoadAll<Sprite>(fileName);
		return System.Array.Find<Sprite>(sprites, (sprite) => sprite.name.Equals(spriteName));
	}

	//音楽を流したいね
	public static void AudioPlay(bool bgm, string fn){
		var gD = new gameData();
		GameObject target = GameObject.Find(fn);
		if(bgm){
			target.GetComponent<AudioSource>().volume = gD.bgmVol;
		}else{
			target.GetComponent<AudioSource>().volume = gD.SEVol;
		}
		target.GetComponent<AudioSource>().Play();
	}

	//セーブデータのリセット
	public static void resetSaveData() {
		var gD = new gameData();

		gD.gameLevel = 0;
		gD.playerNum = 0;
		gD.playJob.Clear();
		gD.turnNum = 0;
		gD.roundNum = 0;
		gD.actNum = 0;
		gD.turnPL = 0;
		gD.pLevel = 0;
		gD.OLevel = 0;
		gD.pBase.Clear();
		gD.pHere.Clear();
		gD.pDeck.Clear();
		gD.vDeck.Clear();
		gD.g_pDeck.Clear();
		gD.g_vDeck.Clear();
		gD.pCard.Clear();
		gD.spCard.Clear();
		gD.Town.Clear();
		gD.Vac.Clear();
		gD.vCube.Clear();
		gD.obHis.Clear();
		gD.virusSkip = false;
		gD.epiFlag = 0;
		gD.bgmVol = 0.5f;
		gD.bgmNO = 0;
		gD.SEVol = 1.0f;
	}

	//セーブデータの作成
	public static void makeSaveData() {

		SaveData.Instance.playJob.Clear();
		SaveData.Instance.pBase.Clear();
		SaveData.Instance.pHere.Clear();
		SaveData.Instance.pDeck.Clear();
		SaveData.Instance.vDeck.Clear();
		SaveData.Instance.g_pDeck.Clear();
		SaveData.Instance.g_vDeck.Clear();
		SaveData.Instance.pCard.Clear();
		SaveData.Instance.spCard.Clear();
		SaveData.Instance.Town.Clear();
		SaveData.Instance.Vac.Clear();
		SaveData.Instance.vCube.Clear();
		SaveData.Instance.obHis.Clear();

		var gD = new gameData();

		SaveData.Instance.gameLevel = gD.gameLevel;
		SaveData.Instance.playerNum = gD.playerNum;
		SaveData.Instance.playJob.AddRange(gD.playJob);
		SaveData.Instance.turnNum = gD.turnNum;
		SaveData.Instance.roundNum = gD.roundNum;
		SaveData.Instance.actNum = gD.actNum;
		SaveData.Instance.turnPL = gD.turnPL;
		SaveData.Instance.pLevel = gD.pLevel;
		SaveData.Instance.OLevel = gD.OLevel;
		SaveData.Instance.pBase.AddRange(gD.pBase);
		SaveData.Instance.pHere.AddRange(gD.pHere);
		SaveData.Instance.pDeck.AddRange(gD.pDeck);
		SaveData.Instance.vDeck.AddRange(gD.vDeck);
		SaveData.Instance.g_pDeck.AddRange(gD.g_pDeck);
		SaveData.Instance.g_vDeck.AddRange(gD.g_vDeck);
		SaveData.Instance.pCard.AddRange(gD.pCard);
		SaveData.Instance.spCard.AddRange(gD.spCard);
		SaveData.Instance.Town.AddRange(gD.Town);
		SaveData.Instance.Vac.AddRange(gD.Vac);
		SaveData.Instance.vCube.AddRange(gD.vCube);
		SaveData.Instance.obHis.AddRange(gD.obHis);
		SaveData.Instance.virusSkip = gD.virusSkip;
		SaveData.Instance.epiFlag = gD.epiFlag;
		SaveData.Instance.bgmVol = gD.bgmVol;
		SaveData.Instance.bgmNO = gD.bgmNO;
		SaveData.Instance.SEVol = gD.SEVol ;

		SaveData.Instance.Save();

		// A new save also lowers clearFlag and saves ClearData separately.
		ClearData.Instance.clearFlag = false;
		ClearData.Instance.Save();

	}

	//セーブデータの読み込みなど
	public static void makeLoadData() {
		var gD = new gameData();

		gD.gameLevel = SaveData.Instance.gameLevel;
		gD.playerNum = SaveData.Instance.playerNum;
		gD.playJob.AddRange(SaveData.Instance.playJob);
		gD.turnNum = SaveData.Instance.turnNum;
		gD.roundNum = SaveData.Instance.roundNum;
		gD.actNum = SaveData.Instance.actNum;
		gD.turnPL = SaveData.Instance.turnPL;
		gD.pLevel = SaveData.Instance.pLevel;
		gD.OLevel = SaveData.Instance.OLevel;
		gD.pBase.AddRange(SaveData.Instance.pBase);
		gD.pHere.AddRange(SaveData.Instance.pHere);
		gD.pDeck.AddRange(SaveData.Instance.pDeck);
		gD.vDeck.AddRange(SaveData.Instance.vDeck);
		gD.g_pDeck.AddRange(SaveData.Instance.g_pDeck);
		gD.g_vDeck.AddRange(SaveData.Instance.g_vDeck);
		gD.pCard.AddRange(SaveData.Instance.pCard);
		gD.spCard.AddRange(SaveData.Instance.spCard);
		gD.Town.AddRange(SaveData.Instance.Town);
		gD.Vac.AddRange(SaveData.Instance.Vac);
		gD.vCube.AddRange(SaveData.Instance.vCube);
		gD.obHis.AddRange(SaveData.Instance.obHis);
		gD.virusSkip = SaveData.Instance.virusSkip;
		gD.epiFlag = SaveData.Instance.epiFlag;
		gD.bgmVol = SaveData.Instance.bgmVol;
		gD.bgmNO = SaveData.Instance.bgmNO;
		gD.SEVol = SaveData.Instance.SEVol;

	}

	//クリアデータ作成
	public static void makeClearData(int result) {

		var gD = new gameData();

		//勝敗別にゲーム数を強化するよ
		ClearData.Instance.ClearNum[result]++;
		//難易度別にゲーム数を強化するよ
		int lv = gD.gameLevel - 1;
		ClearData.Instance.ClearLevel[result][lv]++;
		//職業別にゲーム数を強化するよ
		for ( int i = 0,imax=gD.playJob.Count; i < imax; i++) {
			ClearData.Instance.ClearJob[result][ gD.playJob[i] ]++;
		}

		//クリアフラグオン
		ClearData.Instance.clearFlag = true;
		ClearData.Instance.Save();

	}

}

//ゲームで使うデータの保存場所
public class gameData {

	static int gameLevelData;

	public int gameLevel {
		get {return gameLevelData;}
		set {gameLevelData = value;}
	}

	static int playerNumData;

	public int playerNum {
		get {return playerNumData;}
		set {playerNumData = value;}
	}

	static List<int> playJobData = new List<int>();

	public List<int> playJob {
		get {return playJobData;}
		set {playJobData = value;}
	}

	static int turnNumData;

	public int turnNum {
		get {return turnNumData;}
		set {turnNumData = value;}
	}

	static int roundNumData;

	public int roundNum {
		get {return roundNumData;}
		set {roundNumData=value;}
	}

	static int actNumData;

	public int actNum {
		get {return actNumData;}
		set {actNumData = value;}
	}

	static int turnPLData;

	public int turnPL {
		get {return turnPLData;}
		set {turnPLData = value;}
	}

	static int pLevelData;

	public int pLevel {
		get {return pLevelData;}
		set {pLevelData = value;}
	}

	static int OLevelData;

	public int OLevel {
		get {return OLevelData;}
		set {OLevelData = value;}
	}

	static List<int> pBaseData = new List<int>();

	public List<int> pBase {
		get {return pBaseData;}
		set {pBaseData = value;}
	}

	static List<int> pHereData = new List<int>();

	public List<int> pHere {
		get {return pHereData;}
		set {pHereData = value;}
	}

	static List<int> pDeckData = new List<int>();

	public List<int> pDeck {
		get {return pDeckData;}
		set {pDeckData = value;}
	}

	static List<int> vDeckData= new List<int>();

	public List<int> vDeck {
		get {return vDeckData;}
		set {vDeckData = value;}
	}

	static List<int> g_pDeckData = new List<int>();

	public List<int> g_pDeck {
		get {return g_pDeckData;}
		set {g_pDeckData = value;}
	}

	static List<int> g_vDeckData = new List<int>();

	public List<int> g_vDeck {
		get {return g_vDeckData;}
		set {g_vDeckData = value;}
	}

	static List<List<int>> pCardData = new List<List<int>>();

	public List<List<int>> pCard {
		get {return pCardData;}
		set {pCardData = value;}
	}

	static List<int> spCardData = new List<int>();

	public List<int> spCard {
		get {return spCardData;}
		set {spCardData = value;}
	}

	static List<List<int>> TownData = new List<List<int>>();

	public List<List<int>> Town {
		get {return TownData;}
		set {TownData = value;}
	}

	static List<int> VacData = new List<int>();

	public List<int> Vac {
		get {return VacData;}
		set {VacData = value;}
	}

	static List<int> vCubeData = new List<int>();

	public List<int> vCube {
		get {return vCubeData;}
		set {vCubeData = value;}
	}

	static List<int> obHisData = new List<int>();

	public List<int> obHis {
		get {return obHisData;}
		set {obHisData = value;}
	}

	static bool virusSkipData;

	public bool virusSkip {
		get {return virusSkipData;}
		set {virusSkipData = value;}
	}

	static int epiFlagData;

	public int epiFlag {
		get {return epiFlagData;}
		set {epiFlagData = value;}
	}

	static float bgmVolData;

	public float bgmVol {
		get {return bgmVolData;}
		set {bgmVolData = value;}
	}

	static int bgmNOData;

	public int bgmNO {
		get {return bgmNOData;}
		set {bgmNOData = value;}
	}

	static float SEVolData;

	public float SEVol {
		get {return SEVolData;}
		set {SEVolData = value;}
	}

}

//フラグ
public class GameFlags {
	public static bool dialogLoop;
	public static bool YesNO;
	public static int SelectNo;
	public static bool LoadStart;
	public static bool menuEnabled = false;
}

//定数集
public class GameMessages {

	public static List<string> level_name = new List<string>{ "初心者", "標準", "英雄級" };
	public static List<string> job_name = new List<string>{ "商隊", "看護人", "医師", "わんこ", "天の光" };
	public static List<string> vir_name = new List<string>{ "青", "黄", "黒", "赤" };

	public static string msg_base = "拠点";
	public static string msg_drug = "治療薬";
	public static string msg_medic = "治療";
	public static string msg_remove = "除去";
	public static string msg_virus = "病原体";
	public static string msg_exterm = "根絶";
	public static string msg_infect = "感染";
	public static string msg_town = "都市";
	public static string msg_player = "人類";
	public static string msg_phase2 = "感染処理";
	public static string msg_ob = "アウトブレイク";

	public static string msg_ok = "決　定";

	//職業の説明
	public static string jobText(int num) {
		string def = string.Empty;

		switch (num) {
			case 0:
				def = string.Format("【商隊】\n" +
					"［拠点設置］アクションにカードを必要としない。");
				break;
			case 1:
				def = string.Format("【看護人】\n" +
					"［治療］アクションの際、同色の病原体を全て除去できる。\n" +
					"また、治療薬開発の後は、［治療］アクションを起こさなくても、現在地の" +
					"同色の病原体を自動除去する。");
				break;
			case 2:
				def = string.Format("【医師】\n" +
					"［治療薬開発］アクションを同色の都市カード四枚で起こせる。");
				break;
			case 3:
				def = string.Format("【わんこ】\n" +
					"［カード移動］アクションの際、制限なしにどの都市カードでも渡すことができる。\n" +
					"ただし、スペシャルカードの受け渡しはできない。");
				break;
			case 4:
				def = string.Format("【天の光】\n" +
					"［他者移動］アクションで、自分の代わりに他のコマを移動させることができる。" +
					"通常の四つの方法のほかに、他プレイヤーの位置まで移動できる［接触指示］が" +
					"追加される。");
				break;
		}
		return def;
	}

	//メッセージ作成はこちら
	public static string GetMessage(int num, string argText="") {

		string def = string.Empty;

		switch (num) {
			// Codes 0 to 3 end the game: 0 to 2 announce a loss for the players' side and 3 a win.
			case 0:
				//○○のキューブが上限に達しました。
				def = string.Format("{0}【{1}】のキューブが上限に達しました。\n" +
										"{2}側の敗北です。", msg_virus, argText, msg_player);
				break;
			case 1:
				//デッキが尽きました。⇒プレイヤーカードorプレイヤーディスプレイ
				def = string.Format("プレイヤーカードが尽きました。\n" +
										"{0}側の敗北です。", msg_player);
				break;
			case 2:
				//アウトブレイクが尽きました。
				def = string.Format("{0}レベルが上限に達しました。\n" +
										"{1}側の敗北です。", msg_ob, msg_player);
				break;
			case 3:
				//全ての治療薬を開発しました。
				def = string.Format("全ての{0}を開発しました。\n" +
										"{1}側の勝利です！", msg_drug, msg_player);
				break;
			case 4:
				//治療薬○○を作成しました。
				def = string.Format("{0}【{1}】を作成しました", msg_drug, argText);
				break;
			case 5:
				//○○が根絶しました。
				def = string.Format("{0}【{1}】が{2}しました。", msg_virus, argText, msg_exterm);
				break;
			case 6:
				//アウトブレイクが起きました。
				def = string.Format("【{0}】\nが{1}しました", argText, msg_ob);
				break;
			case 7:
				//拠点を作る都市を選んでください
				def = string.Format("{0}を作る{1}を選択してください。", msg_base, msg_town);
				break;
			case 8:
				//撤去する拠点を選んでください
				def = string.Format("撤去する{0}を選択してください。", msg_base);
				break;
			case 9:
				//移動先の都市を選んでください。
				def = string.Format("移動先の{0}を選択してください。", msg_town);
				break;
			case 10:
				//次の感染処理をスキップします。
				def = string.Format("次の{0}をスキップします。", msg_phase2);
				break;
			case 11:
				//取り除くカードを選んでください
				def = string.Format("取り除く捨て札を選択してください。");
				break;
			case 12:
				//どれを
				def = string.Format("どれを使用しますか？");
				break;
			// Codes 13 and 14 take a card count as argText, for example "2" for two cards.
			case 13:
				//(残り)
				def = string.Format("あと{0}枚選択", argText);
				break;
			case 14:
				//枚まで
				def = string.Format("選択は{0}枚まで", argText);
				break;
			case 15:
				//説明
				def = string.Format("順番を入れ替えられます");
				break;
			case 16:
				//確認
				def = string.Format("行動がまだ残っています。\nターンを終了しますか？");
				break;
		}
		return def;
	}

}
