/*
 * Runs one cooperative board-game session in a Unity scene. Start builds the town map, the virus
 * deck and a player deck with epidemic cards mixed into equal packs, then either restores a save
 * or seeds nine starting virus cards. Play is driven by UI callbacks that start coroutines. The
 * game data object gD holds all shared state, and the static GameFlags fields menuEnabled,
 * dialogLoop, SelectNo and YesNO pass control between a waiting coroutine and the button that
 * releases it. Each action ends in endAction, which counts it, redraws with ScreenUpdate and
 * re-runs menuEval to decide which buttons are enabled, and after the last action turnNext draws
 * player cards, resolves epidemics and draws virus cards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class mainScript : MonoBehaviour {
	/// <summary>
	/// Indexed by gD.pLevel: each normal turn draws vRate[pLevel] virus cards, and the gauge text
	/// shows the same value.
	/// </summary>
	public List<int> vRate      = new List<int>();		//ウィルス最大値配列
	public List<string> cName   = new List<string>();	//都市名
	/// <summary>
	/// One Hashtable per town holding "vir" (its virus colour index), "X" and "Y" (map position);
	/// the list index is the town id, which is also the card id of that town's card.
	/// </summary>
	public List<Hashtable> Tinfo= new List<Hashtable>();//都市情報マスタ
	/// <summary>
	/// Six neighbour town ids per town; negative entries are skipped by the outbreak and music
	/// checks, so they mark unused slots.
	/// </summary>
	public List<List<int>> Tcon = new List<List<int>>();//都市繋がりマスタ
	/// <summary>
	/// Rebuilt by menuEval as four lists, one per colour, holding the turn player's city cards of
	/// that colour; menuVac and SelectCard read it afterwards, so menuEval must have run first.
	/// </summary>
	public List<List<int>> cardColor = new List<List<int>>();//所持カードの色チェック用
	public List<int> meetCard = new List<int>();//交代カードチェック用配列(0:なし 1:兵士(移動カード渡し) 2:研究者(カードもらう) 3:指導者(1&2のミックス))
	/// <summary>
	/// Filled by onToggleCardSelect with the card ids whose toggles are on, then consumed and
	/// cleared by onClickCardSelect.
	/// </summary>
	public List<int> onNum = new List<int>();//チェックされた配列を取っておくよう
	/// <summary>
	/// Card ids in the order SelectCard laid out the toggles.
	/// </summary>
	List<int> sCard = new List<int>();//カード選択で並べたカード

	public int actMax;	//1ターンの移動回数
	public int cubeMax;	//キューブ最大値
	public int pCardMax;	//プレイヤーカード最大所持数
	public int townNum = 0;	//都市数
	public int epidemicCardId;	//エピデミックカードのナンバー
	/// <summary>
	/// Last seen value of GameFlags.menuEnabled; Update compares against it so menuEval or
	/// menuPause runs once per change instead of every frame.
	/// </summary>
	bool mE;//メニュー活性フラグ
	public int vacCard;//ワクチン都市抽出用
	gameData gD = new gameData();
	/// <summary>
	/// Reset at the start of each DrawPcCard; ClonePcCard increments it and DrawPcCard then
	/// resolves that many epidemics after both draws.
	/// </summary>
	int epiNum = 0;//引いたエピデミックカード数	

	//PCカードサイズ
	int pcardW = 140;
	int pcardH = 19;
	//PCカードウィンドウサイズ
	int pwinW = 222;
	int pwinH = 137;

	GameObject button_panel;
	GameObject moveOther_panel;

	/// <summary>
	/// Number of the BGM track now playing, or -1 for none; changBGM stops this track's AudioSource
	/// when switching.
	/// </summary>
	int nowbgm;

	//位置計算用
	Vector3 pos;
	
	// ステージ開始時
	void Start () {
		// All menu buttons start disabled until setup or the opening virus draw sets
		// GameFlags.menuEnabled.
		menuPause();
		button_panel = GameObject.Find("Panel_button");
		moveOther_panel = GameObject.Find("Panel_moveButton");
		// Looked up before being hidden, because GameObject.Find only returns active objects;
		// menuMoveOther later shows it through this reference.
		moveOther_panel.SetActive(false);
		TownMasterTable masterT = new TownMasterTable();
		masterT.Load();
		// Every master row gets a name in cName, but only rows with Area >= 0 become towns, so
		// cName can hold more entries than Tinfo; cName[id] is also read for special card ids at
		// or above townNum.
		foreach(TownMaster entry in masterT.All){
			cName.Add(entry.Name);
			if(entry.Area >= 0){
				Hashtable TmpinfoRow = new Hashtable();
				TmpinfoRow["vir"] = entry.Area;
				TmpinfoRow["X"] = entry.PX;
				TmpinfoRow["Y"] = entry.PY;
				Tinfo.Add(TmpinfoRow);
				List<int> TmpconRow = new List<int>();
				TmpconRow.Add(entry.Town1);
				TmpconRow.Add(entry.Town2);
				TmpconRow.Add(entry.Town3);
				TmpconRow.Add(entry.Town4);
				TmpconRow.Add(entry.Town5);
				TmpconRow.Add(entry.Town6);
				Tcon.Add(TmpconRow);
			}
		}
		int x;
		// Each town starts with four zero cube counts, one per virus colour, and its map label
		// takes the name with the same index.
		for( x = 0 ; x < Tinfo.Count ; x++ ){
			List<int> plus = new List<int>{0,0,0,0};
			gD.Town.Add( plus );
			GameObject.Find("townText" + x).GetComponent<Text>().text = cName[x];
		}
		townNum = Tinfo.Count;
		// The epidemic id is one past the last name index, so it never equals an id that has a
		// name.
		epidemicCardId = cName.Count;
		//都市カードをデッキに積む
		GameUtility.ListMinMax(gD.vDeck,0,townNum);
		//都市カードをシャッフルする
		GameUtility.shuffle(gD.vDeck);
		//山札を人数分に割る
		List<int> pileSrc = new List<int>();
		// Source for dealing the hands; whatever is left afterwards is split into the epidemic
		// packs.
		GameUtility.ListMinMax(pileSrc,0,epidemicCardId);
		//シャッフルする（エピナンバー含む)
		GameUtility.shuffle(pileSrc);
		for( int a = 0 ; a < gD.playerNum ; a++ ){
			//配る人数分の山札を作る
			List<int> plus = new List<int>();
			// Hand size is 6 - playerNum: two players get 4 cards each, four players get 2.
			for( int i = gD.playerNum ; i < 6 ; i++ ){
				//カードを引く
				int tix = pileSrc[0];
				//引いたものは無くす
				pileSrc.RemoveAt(0);
				//配る人数のデッキを作る
				plus.Add(tix);
				plus.Sort();
				//特殊カードは特殊カードリストに追加する
				if(tix >= townNum){
					// Special cards dealt at start are also recorded in gD.spCard, which is what
					// enables the special-card button in menuEval.
					gD.spCard.Add(tix);
					gD.spCard.Sort();
				}
			}
			gD.pCard.Add(plus);
		}
		//枚数決め＋エピナンバー追加
		int setE = gD.gameLevel + 3;
		// Example: 40 cards left and gameLevel 1 give setE 4 and iNum 10, so four packs of 11 once
		// an epidemic is added to each; cards left over by the integer division go to the bottom
		// of the deck.
		int iNum = pileSrc.Count / setE;
		List<List<int>> packCheck = new List<List<int>>();
		for( int c = 0 ; c < setE ; c++ ){
			List<int> cPack = new List<int>();
			for( int d = 0 ; d < iNum ; d++ ){
				int putN = pileSrc[0];
				pileSrc.RemoveAt(0);
				cPack.Add(putN);
			}
			// Each pack gets exactly one epidemic, shuffled in so it lands somewhere inside that
			// pack, which spreads epidemics through the whole deck.
			cPack.Add(epidemicCardId);
			GameUtility.shuffle(cPack);
			packCheck.Add(cPack);
		}
		//上で作った山札を結合する
		for( int e = 0 ; e < setE ; e++ ){
			// Packs are appended in order, so pDeck[0] is the top card that ClonePcCard draws.
			gD.pDeck.AddRange(packCheck[e]);
		}
		//最後に余りカード
		gD.pDeck.AddRange(pileSrc);

		/******************** ゲーム設定 ***********************/
		actMax = 4;				//アクション数
		cubeMax = 24;		//キューブ上限数
		pCardMax = 7;		//プレイヤーカードの上限枚数
		gD.turnNum = 0;			//ターン番号
		gD.roundNum = 1;		//ラウンド番号
		gD.actNum = 1;			//アクション番号
		gD.turnPL = 0;			//ターンプレイヤー
		gD.pLevel = 0;			//ゲーム側の脅威レベル
		gD.OLevel = 0;			//アウトブレイク進行度
		// Town 0 starts with a base, and every player also starts there (the pHere entries of 0
		// below).
		gD.pBase.Add(0);		//基地の登録
		/******************** 基本データ ***********************/
		List<int> vacArray = new List<int>{0,0,0,0};		//ワクチンマスター
		gD.Vac.AddRange(vacArray );
		gD.vCube.AddRange(vacArray );		//ウィルスが置かれた数
		// Seven threat levels; pLevel rises by one per epidemic and indexes this list.
		List<int> exArray = new List<int>{2,2,2,3,3,4,4};	//脅威レベルの数値リスト
		vRate.AddRange(exArray );
		for( int k = 0 ; k < gD.playJob.Count ; k++){
			gD.pHere.Add(0);//参加PCの位置情報（初期地はこの時点で決まっている）
		}
		gD.bgmVol = SaveData.Instance.bgmVol;//BGM初期音量読み込み
		gD.bgmNO = 0;//BGM決定用
		gD.SEVol = SaveData.Instance.SEVol;//SE初期音量読み込み
		nowbgm = -1;//BGM切り替えチェック用

		/**************************** ギミック **********************************/
		//ウィルスカード
		GameObject.Find("Img_vcard").GetComponent<Renderer>().enabled = false;
		GameObject.Find("Text_vcard").GetComponent<Text>().text = string.Empty;
		//感染カード
		GameObject.Find("Img_Ccard1").GetComponent<Renderer>().enabled = false;
		GameObject.Find("Img_Ccard2").GetComponent<Renderer>().enabled = false;
		//発症進行オブジェクト
		GameObject[] ob_gage = GameObject.FindGameObjectsWithTag("Ogage");
		foreach (var clone in ob_gage){
			clone.GetComponent<Renderer>().enabled = false;
		}
		//脅威レベルオブジェクト
		string f_name = "level"+ gD.gameLevel;
		Sprite sp = GameUtility.GetSprite("Sprites", f_name);
		SpriteRenderer lv = GameObject.Find("Img_level").GetComponent<SpriteRenderer>();
			// Sprite name is "level" plus the difficulty number; the load branch sets it again
			// after gameLevel may have changed.
			lv.sprite = sp;

		// Load path: GameUtility restores the saved state, then cubes and the screen are rebuilt
		// from it and the menu is enabled directly; otherwise the opening
		// DrawVirusCard(3,3,true,false) places cubes and enables the menu when done.
		if(GameFlags.LoadStart){//ロードするなら
			Debug.Log("load");
			GameUtility.resetSaveData();
			GameUtility.makeLoadData();
			//各種設定
			virImageSet();//ウィルスイメージセット
			ScreenUpdate();//画面の更新
			GameFlags.menuEnabled = true;//メニュー無効切り替え
			sp = GameUtility.GetSprite("Sprites", "level"+ gD.gameLevel);
			lv.sprite = sp;
		}else{
			//画面更新
			ScreenUpdate();
			//ウィルスカード3枚を引く
			StartCoroutine(DrawVirusCard(3,3, true, false));
		}
	}

	// Update is called once per frame
	void Update () {
		// Refreshed every frame so counters and icons follow gD even when a coroutine changes it
		// without calling ScreenUpdate.
		infoImageSet();
		changBGM();//BGM切り替え
		//メニュー評価処理
		bool con_flag = false;//メニュー評価が走ったら一回だけ
		// Edge detection: only a change of GameFlags.menuEnabled triggers menuEval or menuPause,
		// so button states are not rewritten each frame.
		if(mE != GameFlags.menuEnabled){
	    	mE = GameFlags.menuEnabled;
			con_flag = true;
	    }
        if(con_flag){
		    if(GameFlags.menuEnabled){
				menuEval();
		    }else{
				menuPause();
		    }
		}
	}

	/// <summary>
	/// Chooses a BGM track number from the danger on the board and switches audio only when it
	/// changes. Later checks override earlier ones, so the deck-shortage and outbreak-level track
	/// wins. A negative gD.bgmNO skips all checks and starts no track.
	/// </summary>
	void changBGM() {
		int num = gD.bgmNO;
		if( num >= 0 ){
			//基本BGM
			if( gD.epiFlag > 0 ){
				num = 1;
			}else{
				num = 0;
			}
			//アウトブレイクBGM
			if( nowbgm <= 2 ){
				// Only evaluated while the current track is 2 or lower; it looks for a town
				// holding exactly 3 cubes of some colour next to a neighbour that also holds
				// exactly 3 of some colour.
				for(int i = 0 ; i < gD.Town.Count ; i++ ){
					if(gD.Town[i].IndexOf(3) >= 0){
						foreach(int t in Tcon[i]){
							if( t >= 0 ){
								if(gD.Town[t].IndexOf(3) >= 0){
									num = 2;break;
								}
							}
						}
					}
					if(num == 2){break;}
				}
			}
			//ダンジョンBGM
			foreach(int v in gD.vCube){
				// With cubeMax 24, any colour with 23 or more cubes on the board selects track 2.
				if(v > (cubeMax - 2)){
					num = 2;
					break;
				}
			}
			//カード切れBGM
			if((gD.pDeck.Count - gD.playJob.Count*2) <= 0){
				// Example: 3 players and 6 cards left give 6 - 6 = 0, so track 3 plays once the
				// deck can cover no more than two draws per player.
				num = 3;
			}
			//ゲームオーバ回避BGM
			if(gD.OLevel >= 7){
				num = 3;
			}
		}
		gD.bgmNO = num;
		if(nowbgm != gD.bgmNO){
			if(gD.bgmNO >= 0){
				// The new track starts before the old one stops; the old AudioSource is found by
				// the same "AudioBGM" plus number naming.
				GameUtility.AudioPlay(true,"AudioBGM" + gD.bgmNO);
				if(nowbgm >= 0){
					GameObject.Find("AudioBGM" + nowbgm).GetComponent<AudioSource>().Stop();
				}
			}
			nowbgm = gD.bgmNO;
		}
	}

	GameObject[] menuPause() {
		// Buttons are sorted by name so that their position maps to an action; menuEval reuses the
		// returned array for that mapping.
		GameObject[] obj = GameObject.FindGameObjectsWithTag("menuButton").OrderBy(c =>c.name).ToArray();
		//無効化
		foreach(var a in obj){
			a.GetComponent<Button>().interactable = false;
		}
		return obj;
	}

	void menuEval() {
		// The turn player's location, whether they hold that city's card, and whether that city
		// has a base drive most button conditions below.
		int nHere = gD.pHere[gD.turnPL];
		//選択プレイヤーが現在地カード持っているか
		bool hereFlag = gD.pCard[gD.turnPL].Contains(nHere);
		//現在地が基地か
		bool baseFlag = gD.pBase.Contains(nHere);
		//都市カードを所持しているか(真なら行先カード＆カードと交換可能　偽なら任意の都市に移動可能)
		bool tcFlag = false;
		//どんなカードを持っているか
		cardColor.Clear();
		// Four colour buckets; card ids at or above townNum are special cards and are not counted.
		for(int x = 0 ; x < 4 ; x++) {
			List<int> cC = new List<int>();
			cardColor.Add(cC);
		}
		for(int i = 0 ; i < gD.pCard[gD.turnPL].Count ; i ++){
			int tcNo = gD.pCard[gD.turnPL][i];
			if(tcNo < townNum){
				tcFlag = true;
				int vNo = ( int )Tinfo[tcNo]["vir"];
				cardColor[vNo].Add(tcNo);
			}
		}
		//ワクチン所持数を満たしているか
		vacCard = -1;
		// Five cards of one colour make a vaccine, four for a job value of 2; vacCard ends as the
		// highest colour index that qualifies and has no vaccine yet, or -1.
		int vAns = 5;
		if(gD.playJob[gD.turnPL] == 2){
			vAns = 4;
		}
		for(int i = 0 ; i < cardColor.Count ; i ++){
			// gD.Vac is 1 once menuVac makes a vaccine and 2 once virExterm marks the colour
			// eradicated; only 0 allows research.
			if(cardColor[i].Count >= vAns && gD.Vac[i] <= 0){
				vacCard = i;
			}
		}
		//治療できるかどうか判定
		List<int> medicFlag = new List<int>();
		// Colours with at least one cube in the current city can be treated.
		for(int i = 0 ; i < gD.Town[nHere].Count ; i ++ ){
			if(gD.Town[nHere][i] > 0){
				medicFlag.Add(i);
			}
		}
		//他プレイヤーと出会えているか
		meetCard.Clear();
		// One entry per player, nonzero only for others in the same city: 1 when the turn player
		// can give the city card, 2 when the other can give it, and for a job-3 partner 2 when
		// they hold any city card or 3 when both sides can give.
		for(int i = 0 ; i < gD.playJob.Count ; i ++){
			meetCard.Add(0);
			//自分じゃなく、現在地が同じ
			if(gD.turnPL != i && gD.pHere[gD.turnPL] == gD.pHere[i]){
				//自分が都市名カードを持っている
				if(hereFlag){
					meetCard[i] = 1;
				}
				//相手が都市カードを持っている
				if(gD.pCard[i].Contains(nHere)){
					meetCard[i] = 2;
				}
				//どちらも持っている場合
				if(gD.playJob[i] == 3){
					bool tFlag = false;//都市キューブ持っているかフラグ
					for(int j = 0 ; j < gD.pCard[i].Count ; j ++){
						int tCard = gD.pCard[i][j];
						if(tCard < townNum){
							tFlag = true;
							break;
						}
					}
					if(tFlag){
						meetCard[i] = 2;
					}
					if(hereFlag && tFlag){
						meetCard[i] = 3;
					}
				}
			}
		}
		// Exchange is offered when any meetCard entry is positive, or when a job-3 turn player
		// holds a city card and at least one other player shares the city (two or more matching
		// pHere values).
		bool exCng = false;
		//交代可能メンバーがいるか
		if(GameUtility.ArrSum(meetCard) > 0){
			exCng = true;
		}else if(gD.playJob[gD.turnPL] == 3 && tcFlag && GameUtility.ArrCount(gD.pHere,gD.pHere[gD.turnPL]) >= 2){
			//研究者は、交代先を選択して行動するので先決めておく
			exCng = true;
		}

		//選択方式
		GameObject[] tButton = menuPause();
		// objN is each button's position in the name-sorted array; every branch below ties one
		// position to the condition that enables it.
		int objN = 0;
		foreach(var tB in tButton){
			bool bFlg = false;
			if(objN == 0){//散歩
				bFlg = true;
			}else if(objN == 1 && tcFlag){//直行便
				bFlg = true;
			}else if(objN == 2 && hereFlag){//シャトルフライト
				bFlg = true;
			}else if(objN == 3 && gD.pBase.Count >= 2 && baseFlag){//クリエイティブスペース
				bFlg = true;
			}else if(objN == 4 && (hereFlag || gD.playJob[gD.turnPL] == 0) && !baseFlag){//セットアップスペース
				bFlg = true;
			}else if(objN == 5 && medicFlag.Count > 0){//治療
				//治療できる場所にいるか
				bFlg = true;
			}else if(objN == 6 && baseFlag && vacCard >= 0){//ワクチン
				//基地にいてワクチン作れるか
				bFlg = true;
			}else if(objN == 7 && exCng){//カード交換
				//交換相手が友好
				bFlg = true;
			}else if(objN == 8 && gD.playJob[gD.turnPL] == 4){//その人は今
				bFlg = true;
			}else if(objN == 9 && gD.spCard.Count > 0){//特殊カード
	    		bFlg = true;
			}else if(objN == 10){//状況確認
	    		bFlg = true;
			}else if(objN == 11){//ターン終了
	    		bFlg = true;
			}
			// Positions 0 to 8 use an action, so they stay off once actNum passes actMax;
			// positions 9 to 11 remain available.
			if(objN <= 8 && gD.actNum > actMax){//アクション回数判定
				bFlg = false;
			}
			// Buttons are only switched on here; menuPause already switched every one of them off.
			if(bFlg){
				tB.GetComponent<Button>().interactable = true;
			}
			objN ++;
		};
	}

	//エフェクトフェードイン
	void fadeObject(string obj_name) {
		// Spawns Prefab/ plus the name at the scene origin; DrawPcCard, DrawVirusCard,
		// startEpidemic and startOutbreak each wait three seconds after calling it.
		Instantiate(Resources.Load("Prefab/"+ obj_name), CenterPosition, transform.rotation) ;
	}

	//画面更新
	void ScreenUpdate() {
		//情報を更新
		infoImageSet();
		//PCの位置情報を更新
		pcImageSet();
		//PCのカードを更新
		pCardSet();
	}

	//画面イメージのセット
	void infoImageSet() {
		//画面のゲージ表示
		GameObject vir_gage = GameObject.Find("vir_gage");
		// Shows how many virus cards the next turn draws; the slider is one-based while pLevel is
		// zero-based.
		vir_gage.transform.Find("per_num_Text").GetComponent<Text>().text = vRate[gD.pLevel] + "枚";
		vir_gage.transform.Find("Slider").GetComponent<Slider>().value = gD.pLevel+1;
		// Outbreak markers 1 to 8 are only switched on here, one for each outbreak counted in
		// OLevel.
		for(int i = 1 ; i < 9 ; i ++){
			if(gD.OLevel >= i){
				GameObject.Find("obgage_"+i).GetComponent<Renderer>().enabled = true;
			}
		}
		GameObject.Find("base_num_Text").GetComponent<Text>().text = gD.pBase.Count + "/6";
		GameObject.Find("vcard_num_Text").GetComponent<Text>().text = gD.vDeck.Count + "/"+ Tinfo.Count;
		// Denominator for the player deck, computed from the name count and difficulty rather than
		// read from the deck built in Start.
		int tmpCt = 3 + cName.Count + gD.gameLevel;
		GameObject.Find("pcard_num_Text").GetComponent<Text>().text = gD.pDeck.Count + "/"+ tmpCt;
		GameObject.Find("round_Text").GetComponent<Text>().text = "" + gD.roundNum;
		GameObject.Find("turn_Text").GetComponent<Text>().text = "" + (gD.turnNum + 1);
		GameObject.Find("action_Text").GetComponent<Text>().text = gD.actNum + "/"+ actMax;
		for(int i = 0 ; i < gD.vCube.Count ; i ++){
			GameObject.Find("mark_Text" + i).GetComponent<Text>().text = gD.vCube[i] + "/"+ cubeMax;
		}
		//PCアイコンを更新
		for(int j=0;j<gD.playJob.Count;j++){
			// The turn player's icon uses the "_a" sprite variant.
			GameObject pc_obj = GameObject.Find("Win_PC" + j);
			string f_name = "job" + gD.playJob[j];
			if(gD.turnPL == j){
				f_name += "_a";
			}
			Sprite sp = GameUtility.GetSprite("Sprites", f_name);
			SpriteRenderer sr = pc_obj.GetComponent<SpriteRenderer>();
				sr.sprite = sp;
		}
		//ワクチンマークアイコンを更新
		for(int k=0;k<GameMessages.vir_name.Count;k++){
			GameObject v_obj = GameObject.Find("mark_v" + k);
            string f_name = "mark_v" + k;
			// Vaccine marker sprite: mark_v with no vaccine, mark_m when Vac is 1, mark_x when Vac
			// is 2.
			if(gD.Vac[k] == 1){
				f_name = "mark_m" + k;
			}
			if(gD.Vac[k] == 2){
				f_name = "mark_x" + k;
			}
			Sprite sp = GameUtility.GetSprite("Sprites", f_name);
			SpriteRenderer sr = v_obj.GetComponent<SpriteRenderer>();
				sr.sprite = sp;
		}
	}

	//PCイメージをセット
	void pcImageSet() {
		for(int j=0;j<gD.playJob.Count;j++){
			// Each map piece is found by job number, so pieces are tied to jobs, not to player
			// index.
			Transform png = GameObject.Find("img_PC" + gD.playJob[j]).GetComponent<Transform>();//PCイメージのトランスフォームを取得
			//選択中は大きく、そうでないなら小さく
			int pHere = gD.pHere[j];
			if(j == gD.turnPL){
				Vector3 vSc = png.transform.localScale;
				vSc.x = 50.0f;
       			vSc.y = 50.0f;

				png.transform.localScale = vSc;
			}else{
				Vector3 vSc = png.transform.localScale;
				vSc.x = 25.0f;
       			vSc.y = 25.0f;
				png.transform.localScale = vSc;
			}
			// Each player is shifted 7 units right per index so pieces in the same town do not
			// overlap; player 2 sits 14 units right of the town point.
			float px = (float)Tinfo[pHere]["X"] + j*7;
			float py = (float)Tinfo[pHere]["Y"];
			Vector3 pos = png.transform.position;
			pos.x = px;
       		pos.y = py;
			png.transform.position = pos;
		}
		//基地作成
		GameObject[] clones = GameObject.FindGameObjectsWithTag("Base");
		// Base markers are destroyed and re-created from gD.pBase on every refresh, so the map
		// mirrors pBase afterwards.
		foreach (var map in clones){
			Destroy(map) ;
		}
		for( int k = 0 ; k < gD.pBase.Count ; k++ ){
			int pBase = gD.pBase[k];
			Instantiate(Resources.Load("Prefab/base"),posXY(pBase,"base"), transform.rotation) ;
		}
	}

	//プレイヤー所持カードをセット
	void pCardSet() {
		//一旦プレイヤーカードを削除
		GameObject[] clone_pcs = GameObject.FindGameObjectsWithTag("Pcard");
		// Cards are rebuilt from scratch on every call; Destroy takes effect at the end of the
		// frame, so old and new objects briefly coexist.
		foreach (var map in clone_pcs){
			Destroy(map);
		}
		for(int j=0;j<gD.pCard.Count;j++){
			//プレイヤーの持ちカードを配置
			for(int i=0;i<gD.pCard[j].Count;i++){
	 			int tc_no = gD.pCard[j][i];
				GameObject pl;
				//通常カードスプライト
				if(tc_no < Tinfo.Count){
					// Town ids use their colour's prefab; higher ids use the special prefab but
					// still take their label from cName.
					pl = (GameObject)Resources.Load("Prefab/pcards_" + Tinfo[tc_no]["vir"]);
				}else{//特殊カード（本来はユニーク化で獲得の記録をとっておく制度）
				    pl = (GameObject)Resources.Load("Prefab/pcards_sp");
				}
				// pcardXY places one block per player and one row per card inside it.
				GameObject clone = Instantiate(pl,pcardXY(j, i),transform.rotation);
				Transform panel_can = GameObject.Find("Panel_Pcard").GetComponent<Transform>();
				clone.transform.SetParent(panel_can,false);
				clone.transform.Find("Text").GetComponent<Text>().text = cName[tc_no];
			}
		}
	}

	//プレイヤーカードを引く
	IEnumerator DrawPcCard(int pn) {
		//エピデミック枚数
		epiNum = 0;
		//ターンプレイヤー動画
		fadeObject("pturn");
		yield return new WaitForSeconds(3.0f);
		//複製推移準備
		int cd = 2;
		// Two draws: the first card shows in Img_Ccard2, the second in Img_Ccard1.
		while(cd > 0){
			//複製ステップ
			yield return StartCoroutine(ClonePcCard(pn,cd));
			cd --;
		}
		//カードめくる音
		GameUtility.AudioPlay(false, "AudioCard");
		yield return new WaitForSeconds(1.0f);
		//デッキにあるカードに変身したステージカードを消去
		GameObject[] clones = GameObject.FindGameObjectsWithTag("Ccard");
		foreach(var clone in clones){
			clone.GetComponent<Renderer>().enabled = false;
		    clone.transform.Find("Text_Ccard").GetComponent<Text>().text = string.Empty;
		}
		//エピデミック処理
		while(epiNum > 0){
			// Epidemics are resolved one at a time after both cards are shown, each finishing
			// before the next starts.
			yield return StartCoroutine(startEpidemic());
			epiNum --;
		}
		//カード溢れ
		if(gD.pCard[pn].Count > pCardMax){
			yield return StartCoroutine(SelectCard(gD.turnPL, gD.pCard[pn].Count - pCardMax, false));
		}
		//カード表示
		pCardSet();
	}

	//カード複製表示
	IEnumerator ClonePcCard(int pn, int num) {
		//ドロー
		int tc_no = gD.pDeck[0];
		gD.pDeck.RemoveAt(0);
		if( tc_no != epidemicCardId ){
			gD.pCard[pn].Add(tc_no);
			gD.pCard[pn].Sort();//通常とスペシャル入り混じり
			// Special cards drawn are also listed in gD.spCard.
			if(tc_no >= townNum){
				gD.spCard.Add(tc_no);
				gD.spCard.Sort();
			}
		}else{
			epiNum ++;
		}
		//オブジェクト名
		string fname = string.Empty;
		if( tc_no == epidemicCardId ){
			fname = "ecard";
		}else if(tc_no >= townNum){
			fname = "spcard" + tc_no;
		}else{
			int vn = ( int )Tinfo[tc_no]["vir"];
			fname = "pcard" + vn;
		}
		//オブジェクト取得
		GameObject obj = GameObject.Find("Img_Ccard" + num);
		Sprite sp = GameUtility.GetSprite("Sprites", fname);
		SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
			sr.sprite = sp;
		string cn = string.Empty;
		// Text stays empty for special and epidemic cards; cName is only read for town ids here.
		if(tc_no < Tinfo.Count){
			cn = cName[tc_no];
		}
	    obj.GetComponent<Renderer>().enabled = true;
        obj.transform.Find("Text_Ccard").GetComponent<Text>().text = cn;
		yield return null;
		// Drawing the last card ends the game at once through gameOver.
		if(gD.pDeck.Count <= 0){
			StartCoroutine(gameOver(GameMessages.GetMessage(1,string.Empty)));
		}
	}

	//プレイヤーのカードを捨てる
	void DisPcCard(int pn, int cn) {
		// List.Remove drops only the first matching id; the card goes to the end of the discard
		// pile gD.g_pDeck.
		gD.pCard[pn].Remove(cn);
		gD.g_pDeck.Add(cn);//捨て札には順番に積んでいく
	}

	//ウィルスカードを引く
	IEnumerator DrawVirusCard(int vcube, int n, bool startSet, bool epidemic) {
		//メニュー非活性
		GameFlags.menuEnabled = false;
		//ターンプレイヤー動画
		fadeObject("vturn");
		yield return new WaitForSeconds(3.0f);
		// vcube is the cube count per card and n the number of cards per round. With startSet,
		// rounds repeat with one cube fewer each time: (3,3,true) draws three cards with 3 cubes,
		// three with 2 and three with 1.
		while(vcube > 0){
			int num = n;
			while(num > 0){
				yield return StartCoroutine(virSet(vcube, epidemic));
				num --;
			}
			// Without startSet the loop stops after the first round, e.g. a normal turn draws n
			// cards of one cube each.
			if(startSet){
				vcube --;
			}else{
				break;
			}
		}
	    // Re-enabling here lets Update run menuEval once the whole drawing sequence ends.
	    GameFlags.menuEnabled = true;
	}

	//ウィルスを描写
	void virImageSet(){
		// Rebuilds every cube graphic and recounts gD.vCube from gD.Town, capping each colour at 4
		// per town.
		GameObject[] clones = GameObject.FindGameObjectsWithTag("Virus");
		//一旦消去
		foreach (var clone in clones){
			Destroy(clone) ;
		}
		gD.vCube = new List<int>{0,0,0,0};//vCubeカラ
		//Town配列からキューブ数とキューブを見つけ
		for(int tn = 0 ; tn < gD.Town.Count ; tn ++){
			for(int j = 0 ; j < gD.Town[tn].Count ; j ++){
				if(gD.Town[tn][j] > 0){
					// The cap means virSet's outbreak check sees exactly 4 even if more cubes were
					// added.
					if( gD.Town[tn][j] > 4 ){
						gD.Town[tn][j] = 4;
					}
					// Prefab name combines colour and count, e.g. v2_3 for three cubes of colour
					// 2.
					string fname = "v" + j + "_"+ gD.Town[tn][j];
					Instantiate(Resources.Load("Prefab/"+ fname), posXY(tn,"vir",j), transform.rotation);
					// vCube[j] ends as the board-wide total for colour j, read by infoImageSet,
					// changBGM and the game-over check.
					gD.vCube[j] += gD.Town[tn][j];
				}
			}
		}
		//情報を更新
		infoImageSet();
	}

	//ウィルスセット処理
	IEnumerator virSet(int num, bool ep) {
		GameObject obj_vir = GameObject.Find("Img_vcard");
		//都市カードを引く
		int n;
		// Epidemic draws take the bottom card of gD.vDeck; normal draws take the top.
		if( ep ){
			n = gD.vDeck[gD.vDeck.Count -1];
			gD.vDeck.RemoveAt(gD.vDeck.Count -1);
		}else{
			n = gD.vDeck[0];
			gD.vDeck.RemoveAt(0);
		}
		int vn = ( int )Tinfo[n]["vir"];
		//ウィルスカード表示
		string fname = "vcard" + vn;
		Sprite sp = GameUtility.GetSprite("Sprites", fname);
		SpriteRenderer sr = obj_vir.GetComponent<SpriteRenderer>();
			sr.sprite = sp;
		//めくる音
		GameUtility.AudioPlay(false, "AudioCard");
	    obj_vir.GetComponent<Renderer>().enabled = true;
		obj_vir.transform.Find("Text_vcard").GetComponent<Text>().text = cName[n];
		yield return new WaitForSeconds(1.0f);
		obj_vir.GetComponent<Renderer>().enabled = false;
		obj_vir.transform.Find("Text_vcard").GetComponent<Text>().text = string.Empty;
		//ウィルスエフェクト
		Transform loc = GameObject.Find("ef_vir").GetComponent<Transform>();//3Dオブジェクトの入れ物
		loc.position = posXY(n,"effect");
		GameUtility.AudioPlay(false, "ef_vir");
		yield return new WaitForSeconds(0.5f);
		// The shared effect object is hidden by moving it far away rather than by disabling it.
		loc.position *= 9999f;//隠す
		// Drawn virus cards go to the discard pile gD.g_vDeck, which startEpidemic later
		// reshuffles onto the top.
		gD.g_vDeck.Add(n);
		//ウィルスカードの色のウィルスを置く
		int i = num;
		// A count of zero still places one cube.
		if(i == 0){
			i = 1;
		}
		// An eradicated colour (Vac 2) gets no cubes, but the card is still drawn and discarded.
		if(gD.Vac[vn] != 2){//根絶してないなら
			gD.Town[n][vn] += i;
		}
		//ウィルスをセットする
		virImageSet();
		//終了判定
		for(int j=0;j<gD.vCube.Count;j++){
			// Any colour reaching cubeMax starts gameOver; the loop does not break.
			if(gD.vCube[j] >= cubeMax){
				StartCoroutine(gameOver(GameMessages.GetMessage(0, GameMessages.vir_name[j])));
			}
		}
        //医者がいれば治療
		yield return StartCoroutine(autoMedic());
		//ウィルスが4以上になった場合
		if(gD.Town[n][vn] >= 4){
			//アウトブレイクを開始
			yield return StartCoroutine(startOutbreak(n,vn));
		}
	}

	//ウィルス根絶処理
	IEnumerator virExterm() {
		// A colour becomes eradicated (Vac 2) once it has a vaccine and no cubes remain anywhere,
		// which virSet then honours.
		for(int i = 0 ; i < GameMessages.vir_name.Count ; i ++){
			if(gD.Vac[i] == 1 && gD.vCube[i] == 0){
				gD.Vac[i] = 2;
				yield return StartCoroutine(DialogWindow("dialog",GameMessages.GetMessage(5, GameMessages.vir_name[i])));
			}
		}
	}

	//アクションボタンクリック
	public void onClickButton(int num) {
		//ボタン非活性化
    	GameFlags.menuEnabled = false;
		GameUtility.AudioPlay(false, "AudioButton");
    	//都市移動アクションクリック
    	if(num>=1 && num<=4){//散歩 or 直行便 or 砲弾 or セットアップ
	    	// Buttons 1 to 4 pass their number on as the menuMove mode.
	    	menuMove(gD.turnPL, num);

		}else if (num == 5){//クリエイティブ
			menuBase(gD.pHere[gD.turnPL], false);
		}else if(num == 6){//治療
			StartCoroutine(menuMedic(gD.turnPL, false, -1));
		}else if(num == 7){//ワクチン研究
			StartCoroutine(menuVac());
		}else if(num == 8){//カード交換
			menuCngCard();
		}else if(num == 9){//ネクストウィーク
			StartCoroutine(menuMoveOther());
		}else if(num == 10){//特殊カード
			StartCoroutine(menuSpecial());
		}else if(num == 11){//ターン終了
			StartCoroutine(turnNext());
		}
	}

	//ボタンクリック都市選択クリック
	public void onClickTownSelect(int tn, int pn, int mvNO) {
		GameUtility.AudioPlay(false, "AudioUp");
		//移動選択ウィンドウ削除
		buttonTownDestroy();
		//メニューボタンウィンドウ表示
		button_panel.SetActive(true);
		// Modes up to 4, 12 and 51 are moves; 5 removes a base, 48 removes a card from the virus
		// discard pile, 49 builds a base anywhere.
		if(mvNO <= 4 || mvNO == 12 || mvNO == 51){//テレポート is 都市移動
			//都市移動処理
			moveResult(tn, pn, mvNO);
		}else if(mvNO == 5){//基地撤去
			gD.pBase.Remove(tn);
			//アクション終了
			endAction();
		}else if(mvNO == 48){//追加ステージカード
			gD.g_vDeck.Remove(tn);
			GameFlags.menuEnabled = true;
		}else if(mvNO == 49){//帰投装置
			menuBase(tn, true);
			GameFlags.menuEnabled = true;
		}
		//特殊カードを失う
		if(mvNO >= 48){
			// Special-card modes use the card id as the mode number, so the used card is removed
			// by that same id.
			removeSPcard(mvNO);
		}
	}

	//都市選択(テレポードカードクリックより移動)
	void buttonTownSelect(int tn, int pn, int mvNO) {
		// Each candidate city gets a cursor button on Panel_townButton; tn, pn and mvNO are
		// parameters of this call, so each button keeps its own target.
		GameObject pl = (GameObject)Resources.Load("Prefab/cur_move");
		GameObject clone = Instantiate(pl,posXY(tn,"cur"),transform.rotation);
		Transform panel_can = GameObject.Find("Panel_townButton").GetComponent<Transform>();
		clone.transform.SetParent(panel_can,false);
		Button button = clone.transform.GetComponent<Button>();
		button.onClick.AddListener(()=>{
			onClickTownSelect(tn, pn, mvNO);
		});
	}

	//ボタン都市選択の削除
	void buttonTownDestroy() {
		// Clears the cursor buttons tagged TownSelect; endAction, ableMenu and onClickBackButton
		// also rely on it.
		GameObject[] clones = GameObject.FindGameObjectsWithTag("TownSelect");
		foreach(var clone in clones){
			Destroy(clone);
		}
	}

	//移動アクションメニュー処理
	void menuMove(int pn, int mvNO) {
		//pnの移動を判定しているが、交代後は操作PCで判定
		//プレイヤーの現在地
		int nHere = gD.pHere[pn];
		//操作プレイヤー＝pnじゃないなら、操作プレイヤーが優先
		int pid = pn;
		// Only mode 2 reads a hand, and it reads the turn player's, so the turn player pays even
		// when another player is moved.
		if(gD.turnPL != pn){
			pid = gD.turnPL;
		}
		//移動可能な都市をMove
		for(int i=0;i<gD.Town.Count;i++){
			//移動選択肢の条件
			if(nHere != i){
				// The mover's current city is never offered.
				bool nf = false;
				//都市を選ぶなら、行先が連結している
				if(mvNO == 1 && Tcon[nHere].Contains(i)){
					nf = true;
				}
				//シャトルフライトなら、選んだカードの都市
				if(mvNO == 2 && gD.pCard[pid].Contains(i)){
					nf = true;
				}
				//砲弾なら、任意の都市
				if(mvNO == 3){
					nf = true;
				}
				//クリエイティブなら基地
				if(mvNO == 4 && gD.pBase.Contains(i)){
					nf = true;
				}
				// Mode 12 offers any city where some player stands.
				if(mvNO == 12 && gD.pHere.Contains(i)){
					nf = true;
				}
				if(mvNO == 51){
					nf = true;
				}
				//どれかが真なら、それが選ばれる
				if(nf){
					buttonTownSelect(i, pn, mvNO);
				}
			}
		}
		//戻るボタン
		makeBackButton();
	}

	//移動アクションメニュー処理
	void moveResult(int tn, int pn, int mvNO) {
		//シャトルフライトなら、そのカードを捨てる
		if(mvNO == 2){
			// Mode 2 spends the destination's card and mode 3 spends the card of the moved
			// player's current city, both from the turn player's hand.
			DisPcCard(gD.turnPL, tn);
		}
		//砲弾なら、現在地と同じカードを捨てる
		if(mvNO == 3){
			DisPcCard(gD.turnPL, gD.pHere[pn]);
		}
		//移動
		gD.pHere[pn] = tn;
		//出張医者なら治療オート
		if(gD.playJob[pn] == 1){
			// A job-1 player treats automatically after arriving.
			StartCoroutine(autoMedic());
		}
		//どこでもドア
		if(mvNO == 51){
			// Mode 51 uses no action: the menu is re-enabled and the special card removed instead
			// of calling endAction.
			GameFlags.menuEnabled = true;
			removeSPcard(mvNO);
            ScreenUpdate();
		}else{
			endAction();
		}
	}

	//基地で移動アクションメニュー処理
	void menuBase(int tn, bool sp) {
		//基地を増やす
		gD.pBase.Add(tn);
		//特殊カードじゃないなら、カードを捨てる
		if(gD.playJob[gD.turnPL] != 0 && !sp){
			// Job 0 and special-card placement add the base without discarding.
			DisPcCard(gD.turnPL, tn);
		}
        //基地設置が７個以上なら基地設置選択
		if(gD.pBase.Count > 6){
			// A seventh base starts removeBase, whose mode-5 choice then ends the action;
			// otherwise special-card placement only refreshes the screen.
			StartCoroutine(removeBase());
		}else if(sp){
			ScreenUpdate();
		}else{
            //アクション終了
			endAction();
		}
	}

	//基地撤去処理
    IEnumerator removeBase() {
        //メニュー非活性
        button_panel.SetActive(false);
		yield return StartCoroutine(DialogWindow("dialog",GameMessages.GetMessage(8,string.Empty)));
		for(int i = 0 ; i < gD.pBase.Count ; i ++){
		    // pn is -1 because removing a base moves no player.
		    buttonTownSelect(gD.pBase[i], -1, 5);
		}
	}

	//治療アクションメニュー処理
	IEnumerator menuMedic(int pn , bool auto, int mvNO) {
		//現在地にいる人全員に治療出来るように
		int tn = gD.pHere[pn];
		List<int> sel = new List<int>();
		for(int i = 0 ; i < gD.Town[tn].Count ; i ++ ){
			if(gD.Town[tn][i] > 0){
				sel.Add(i);
			}
		}
		//ウィルスブロック数を-1減らす
		int n=-1;
		bool medicFlg = false;
		// Auto mode clears every colour here that has a vaccine and leaves the rest, without
		// asking the player.
		if(auto && sel.Count > 0){//オートモード
			for(int i = 0 ; i < sel.Count ; i ++ ){
				n = sel[i];
				if(gD.Vac[n] == 1){
					gD.Town[tn][n] = 0;
					medicFlg = true;
				}
			}
		}else{//通常モード
			// Manual mode needs at least one colour present; menuEval only enables treatment in
			// that case.
			medicFlg = true;
			n = sel[0];
			// With two or more colours the player picks one through medicSelect, and the choice
			// arrives in GameFlags.SelectNo.
			if(sel.Count >= 2){
	            yield return StartCoroutine(medicSelect(sel));
				n = GameFlags.SelectNo;
			}
			// The whole colour is removed for job 1 or a vaccinated colour; otherwise one cube,
			// e.g. 3 becomes 2.
			if(gD.playJob[pn] == 1 || gD.Vac[n] == 1){//出張医者or根絶済み
				gD.Town[tn][n] = 0;
			}else{
				gD.Town[tn][n] -= 1;
			}
		}
		if(medicFlg){
			//ビームエフェクト
			Transform loc = GameObject.Find("ef_md").GetComponent<Transform>();//3Dオブジェクトの入れ物
			loc.position = posXY(tn,"effect");
			GameUtility.AudioPlay(false, "ef_md");
			yield return new WaitForSeconds(0.5f);
			loc.position *= 9999f;//隠す
	    	//ウィルスをセットする
			virImageSet();
		}
		//アクション終了
		if(mvNO >= 48){
			// autoMedic passes a town index as mvNO; values of 48 or more only refresh and
			// re-enable the menu, while a lower auto call leaves the action count alone.
			ScreenUpdate();
			GameFlags.menuEnabled = true;
		}else if(!auto){
			endAction();
		}
		//ウィルスを根絶済みに移行
		StartCoroutine(virExterm());
	}

	//医療決定
	IEnumerator medicSelect(List<int> sel) {
		// The wait below ends only when another handler clears GameFlags.dialogLoop.
		GameFlags.dialogLoop = true;
		GameObject pl = (GameObject)Instantiate(Resources.Load("Prefab/Panel_VirSelect"), OffsetPosition30, transform.rotation) ;
		Transform can_obj = GameObject.Find("Canvas").GetComponent<Transform>();
		pl.transform.SetParent(can_obj,false);//Canvasの子供にする
		for(int i = 0 ; i < sel.Count ; i ++){
			// Only buttons for colours present are enabled, each found by "virButton" plus the
			// colour index.
			Transform ch_obj = GameObject.Find("virButton" + (sel[i])).GetComponent<Transform>();
        	ch_obj.GetComponent<Button>().interactable = true;//選択根絶数以上は非活性
		}
		while(GameFlags.dialogLoop){
			yield return new WaitForSeconds(0.1f);
		}
	}

	//ワクチン研究処理
	IEnumerator menuVac() {
		// Relies on vacCard from the latest menuEval; the vaccine button is enabled only when it
		// is non-negative.
		int vNum = 5;
		int vn = vacCard;
		if(gD.playJob[gD.turnPL] == 2){
			vNum = 4;
		}
		//所持カードに記載されている色のカードを色ボックスに入れる
		if(cardColor[vn].Count > vNum){
	        // With more matching cards than needed the player chooses which to discard; otherwise
	        // every card of that colour is discarded.
	        yield return StartCoroutine(SelectCard(gD.turnPL, vNum, true));
		}else{
			foreach(int x in cardColor[vn]){
				DisPcCard(gD.turnPL, x);
			}
		}
		gD.Vac[vn] = 1;
		GameUtility.AudioPlay(false, "AudioBell");
		//画面の更新
		ScreenUpdate();
		yield return StartCoroutine(DialogWindow("dialog",GameMessages.GetMessage(4, GameMessages.vir_name[vn])));
		//医者の治療発動
		yield return StartCoroutine(autoMedic());
		//根絶済み全体チェック
		bool gameclear = true;
		// Winning needs every colour to have at least a vaccine (Vac 1 or more), not eradication.
		for(int i = 0 ; i < GameMessages.vir_name.Count ; i ++){
			if(gD.Vac[i] < 1){
				gameclear = false;
			}
		}
		if(gameclear){
			yield return StartCoroutine(gameClear());
		}
		//アクション終了
		endAction();
	}

	//出張医者の自動治療処理
	IEnumerator autoMedic() {
		//PCの現在地情報で治療発動
		int mn = gD.playJob.IndexOf(1);
		//出張医者がいる場合
		if(mn >= 0){
			// Only the first player with job 1 is considered.
			int tn = gD.pHere[mn];
			//都市にいればウィルス値減らす
			int vNum = GameUtility.ArrSum(gD.Town[tn]);
			if(vNum > 0){
	        	// Started without waiting; menuMedic's auto clearing runs before its first yield,
	        	// so the cubes are already gone when this returns.
	        	StartCoroutine(menuMedic(mn, true, tn));
			}
		}
		yield return null;
	}

	//カード交換アクションメニュー処理
	void menuCngCard() {
		//戻るボタン
		makeBackButton();
		//研究者がいるかどうか
		int eIndex = gD.playJob.IndexOf(3);
		//研究者の都市カードを記録しておく
		bool exFlg = false;
			// Only the first job-3 player's city cards are collected; tcn is the list such a
			// player can hand over.
			List<int> tcn = new List<int>();
		if(eIndex >= 0){
			gD.pCard[eIndex].Sort();
			foreach(int i in gD.pCard[eIndex]){
				if(i < townNum){
					exFlg = true;
					tcn.Add(i);
				}
			}
		}
		//研究者と交換
		for(int i=0;i<gD.playJob.Count;i++){
			if(i != gD.turnPL && gD.pHere[gD.turnPL] == gD.pHere[i]){
				// chgButton1 sends a card from the turn player to player i; chgButton2 below sends
				// one from player i to the turn player.
				if((gD.playJob[gD.turnPL] == 3 && exFlg) || (meetCard[i] == 1 || meetCard[i] == 3)){
					int pN = i;
					GameObject pl = (GameObject)Resources.Load("Prefab/chgButton1");
					GameObject clone = Instantiate(pl,posXY(-1,"cng_a", i),transform.rotation);
					Transform panel_can = GameObject.Find("Canvas").GetComponent<Transform>();
					clone.transform.SetParent(panel_can,false);
					Button button = clone.transform.GetComponent<Button>();
					button.onClick.AddListener(()=>{
						// pN is a fresh copy per iteration, so each button keeps its own partner
						// instead of the loop's final i.
						StartCoroutine(changeCard(gD.turnPL, pN, tcn));
					});
				}
			}
			if(i != gD.turnPL && gD.pHere[gD.turnPL] == gD.pHere[i]){
				if((gD.playJob[i] == 3 && exFlg) || (meetCard[i] == 2)){
					int pN = i;
					GameObject pl = (GameObject)Resources.Load("Prefab/chgButton2");
					GameObject clone = Instantiate(pl,posXY(-1,"cng_b", i),transform.rotation);
					Transform panel_can = GameObject.Find("Canvas").GetComponent<Transform>();
					clone.transform.SetParent(panel_can,false);
					Button button = clone.transform.GetComponent<Button>();
					button.onClick.AddListener(()=>{
						StartCoroutine(changeCard(pN, gD.turnPL, tcn));
					});
				}
			}
		}
	}

	//カード交換アクション
	IEnumerator changeCard(int p1, int p2, List<int> tcn) {
		//吹き出しボタン消去
		GameObject[] clones = GameObject.FindGameObjectsWithTag("cardButton");
		foreach(var clone in clones){
			Destroy(clone);
		}
		// The card given defaults to the giver's current city; a job-3 giver picks from tcn
		// instead, through SelectChangeCard when there is more than one.
		int c_card = gD.pHere[p1];
		if(gD.playJob[p1] == 3){//研究者の場合
			if(tcn.Count > 1){//複数持ってたら
				GameFlags.SelectNo = -1;
				yield return StartCoroutine(SelectChangeCard(tcn));
				c_card = GameFlags.SelectNo;
			}else{
				c_card = tcn[0];
			}
		}
		// A negative choice moves no card and, below, uses no action.
		if(c_card >= 0){
			gD.pCard[p2].Add(c_card);
			gD.pCard[p1].Remove(c_card);
			gD.pCard[p1].Sort();
			gD.pCard[p2].Sort();
			// The receiver may now exceed the hand limit and must discard the excess.
			if(gD.pCard[p2].Count > pCardMax){
				yield return StartCoroutine(SelectCard(p2, gD.pCard[p2].Count - pCardMax, false));
			}
		}
		//メニュー活性
		GameFlags.menuEnabled = true;
		button_panel.SetActive(true);
		//画面更新
		ScreenUpdate();
		//アクション終了
		if(c_card >= 0){
			endAction();
		}
	}

	//ネクストウィーク処理
	IEnumerator menuMoveOther() {
		//対象プレイヤー選択
		yield return StartCoroutine(SelectJobButton());
		int pn = GameFlags.SelectNo;
		//キャンセル処理
		if(pn < 0){
			// A SelectNo below 0 means the player choice was cancelled.
			yield break;
		}
		// Location checks use the chosen player's city, but card checks read the turn player's
		// hand.
		int now = gD.pHere[pn];
		//選択プレイヤーが現在地カード持っているか
		bool nowFlag = gD.pCard[gD.turnPL].Contains(now);
		//現在地が基地か
		bool baseFlag = gD.pBase.Contains(now);
		//都市を１つでも持っているか
		bool tcFlag = false;
		for(int i = 0 ; i < gD.pCard[gD.turnPL].Count ; i ++){
			int tcNo = gD.pCard[gD.turnPL][i];
			if(tcNo < townNum){
				tcFlag = true;break;
			}
		}
		//別の都市にいるプレイヤーがいるかどうか
		bool contFlg = false;
		for(int i = 0 ; i < gD.playJob.Count ; i ++){
			// True when any two consecutive players stand in different cities, i.e. not everyone
			// shares one city.
			if(i > 0 && gD.pHere[i] != gD.pHere[i-1]){
				contFlg = true;break;
			}
		}
		//活性化
		moveOther_panel.SetActive(true);
		// Each of mo_move2 to mo_move5 is enabled from one of the checks above.
		Transform ch_obj = GameObject.Find("mo_move2").GetComponent<Transform>();
		if(tcFlag){
			ch_obj.GetComponent<Button>().interactable = true;
		}else{
			ch_obj.GetComponent<Button>().interactable = false;
		}
		ch_obj = GameObject.Find("mo_move3").GetComponent<Transform>();
		if(nowFlag){
			ch_obj.GetComponent<Button>().interactable = true;
		}else{
			ch_obj.GetComponent<Button>().interactable = false;
		}
		ch_obj = GameObject.Find("mo_move4").GetComponent<Transform>();
		if(gD.pBase.Count >= 2 && baseFlag){
			ch_obj.GetComponent<Button>().interactable = true;
		}else{
			ch_obj.GetComponent<Button>().interactable = false;
		}
		ch_obj = GameObject.Find("mo_move5").GetComponent<Transform>();
		if(contFlg){
			ch_obj.GetComponent<Button>().interactable = true;
		}else{
			ch_obj.GetComponent<Button>().interactable = false;
		}
	}

	//ネクストウィーク 移動結果処理
	public void onClickButtonMoveOther(int num) {
		// Moves the player chosen in menuMoveOther, whose index is still held in
		// GameFlags.SelectNo.
		GameUtility.AudioPlay(false, "AudioButton");
		//活性を戻す
		moveOther_panel.SetActive(false);
		//移動先設定
		menuMove(GameFlags.SelectNo, num);
	}

	//特殊カード消去
	void removeSPcard(int spN) {
		//特殊カードを使ったのでなくす
		gD.spCard.Remove(spN);
		//ほかPCの持っていたら捨てる
		for(int i = 0 ; i < gD.playJob.Count ; i ++){
			// A copy held in any hand is discarded as well.
			if(gD.pCard[i].Contains(spN)){
				DisPcCard(i, spN);
			}
		}
		//画面更新
		ScreenUpdate();
	}

	//特殊カード特殊処理
	IEnumerator menuSpecial() {
		//対象の特殊カードを選択する
		yield return StartCoroutine(SelectSPButton());
		int spN = GameFlags.SelectNo;
		//キャンセル判定
		if(spN < 48){
			// Ids below 48, including the -1 preset by SelectSPButton, are treated as a cancel.
			yield break;
		}

		if(spN == 48){//追加ステージカード
            yield return StartCoroutine(DialogWindow("dialog",GameMessages.GetMessage(11,string.Empty)));
			//メニュー非活性
			GameFlags.menuEnabled = false;
			// Each discarded virus card becomes a choice; picking one removes it from the pile
			// (mode 48).
			for(int i = 0 ; i < gD.g_vDeck.Count ; i ++){
				buttonTownSelect(gD.g_vDeck[i], -1, spN);
			}
			//戻るボタン
			makeBackButton();
		}
		if(spN == 49){//帰投装置
            yield return StartCoroutine(DialogWindow("dialog",GameMessages.GetMessage(7,string.Empty)));
			//メニュー非活性
			GameFlags.menuEnabled = false;
			// Any city without a base can receive one (mode 49).
			for(int i = 0 ; i < gD.Town.Count ; i ++){
				if(!(gD.pBase.Contains(i))){
		    		buttonTownSelect(i, -1, spN);
				}
			}
			//戻るボタン
			makeBackButton();

		}
		// Skips the virus draw of the next turnNext once; turnNext clears the flag after skipping.
		if(spN == 50){//黒いエレベーター
			//ウィルス引かないフラグ
			gD.virusSkip = true;
			//対象カードを消去
			removeSPcard(spN);
            yield return StartCoroutine(DialogWindow("dialog",GameMessages.GetMessage(10,string.Empty)));
			//非活性化解除
			GameFlags.menuEnabled = true;
            button_panel.SetActive(true);
		}
		if(spN == 51){//どこでもドア
			//プレイヤーを選択
			yield return StartCoroutine(SelectJobButton());
	    	int pn = GameFlags.SelectNo;
			//キャンセルじゃないなら
			if(pn >= 0){
                yield return StartCoroutine(DialogWindow("dialog",GameMessages.GetMessage(9,string.Empty)));
		    	GameFlags.menuEnabled = false;
		    	menuMove(pn, spN);
			}else{
			//非活性化解除
			GameFlags.menuEnabled = true;
            button_panel.SetActive(true);
			}
		}
		if(spN == 52){//ワープゲート
			//選択カードを並び順に都市カードの上に積む
			List<int> cList = new List<int>();
			// Takes the top six virus cards for reordering; the player can only move a card up one
			// place per click.
			for(int i = 0 ; i < 6 ; i ++){
				cList.Add(gD.vDeck[0]);
				gD.vDeck.RemoveAt(0);
			}
			buttonTownDestroy();//都市選択削除
            yield return StartCoroutine(SelectReplaceCard(cList));
	    	//非活性化解除
	    	ableMenu();
		}
	}

	//行動回数の終了処理
	void endAction() {
		// Every action that ends normally is counted here; menuEval runs after the increment so
		// the action buttons reflect the new count.
		buttonTownDestroy();
		//アクション回数加算
		gD.actNum ++;
		//画面更新
		ScreenUpdate();
		//メニュー表示
		GameFlags.menuEnabled = true;
		//アクションメニュー表示
		menuEval();
		//オートターン終了
		if(gD.actNum > actMax){
			// After the last action the turn ends automatically; saving happens here only
			// mid-turn, and turnNext saves at its own end.
			GameFlags.menuEnabled = false;//非活性化
			StartCoroutine(turnNext());
		}else{
			GameUtility.makeSaveData();
		}
	}

    //ターン終了処理
    IEnumerator turnNext() {
        // Ending early asks for confirmation; after the final action the answer is taken as yes.
        if(gD.actNum <= actMax){//オートターンなら
			yield return StartCoroutine(DialogWindow("YesNo",GameMessages.GetMessage(16,string.Empty)));
		}else{
            GameFlags.YesNO = true;
        }
		//はいなら
		if(GameFlags.YesNO){
	    	//非表示
            button_panel.SetActive(false);
	    	//PC引く
	    	yield return StartCoroutine(DrawPcCard(gD.turnPL));
	    	//ウィルス引く
	    	if(!gD.virusSkip){//バギー後はウィルスカードを引かない
		    	// Draws vRate[pLevel] cards with one cube each.
		    	yield return StartCoroutine(DrawVirusCard(1,vRate[gD.pLevel], false, false));
	    	}else{
				gD.virusSkip = false;
		    }
	    	//アウトブレイク済み初期化
            gD.obHis.Clear();
		    //ターン加算と次のターンプレイヤーへ
	    	gD.turnNum ++;
			//ターン番号がプレイヤー数を超えた場合
	    	if(gD.turnNum >= gD.playJob.Count){
		 		// Wrapping back to player 0 starts a new round, e.g. with 3 players turnNum 3
		 		// becomes 0.
		 		gD.turnNum = 0;
				gD.roundNum ++;
	    	}
	    	//アクションリセット　
	    	gD.actNum = 1;
	    	//ターンプレイヤー
	    	gD.turnPL = gD.turnNum;
		}else{//いいえなら
	    	// Declining keeps the turn and re-enables the menu.
	    	GameFlags.menuEnabled = true;
		}
        //表示
        button_panel.SetActive(true);
		//画面更新
		ScreenUpdate();
	    //アクションメニュー表示
		menuEval();
		//データを記録する
		GameUtility.makeSaveData();
	}

    //エピデミック処理
	IEnumerator startEpidemic() {
		// One bottom card gets three cubes, then the discard pile is reshuffled onto the top and
		// the threat level rises.
		GameUtility.AudioPlay(false, "AudioEpidemic");
		//演出
		fadeObject("epiturn");
		yield return new WaitForSeconds(3.0f);
		//感染深化処理
		//ウィルスを３個置く
		yield return StartCoroutine(DrawVirusCard(3, 1, false, true));
		//捨て札をシャッフルして山札の上に置く
        GameUtility.shuffle(gD.g_vDeck);
		// The shuffled discards are placed in front of the remaining deck, so they are drawn next
		// since draws take index 0.
		List<int> sublist = new List<int>();//捨て札用リスト
		sublist.AddRange(gD.g_vDeck);//捨て札を0にいれて
		sublist.AddRange(gD.vDeck);//積まれたカードをその前に
		gD.vDeck.Clear();//からにし
		gD.vDeck.AddRange(sublist);//リストを戻す
		gD.g_vDeck.Clear();//捨て札を初期化
		//ウィルス脅威度を１上げる
		gD.pLevel ++;//脅威レベルを１あげる
		//エピデミックフラグを立てる
		gD.epiFlag ++;
    }

    //アウトブレイク処理
    IEnumerator startOutbreak(int tn, int vn) {
		//アウトブレイクエフェクト
		Transform loc = GameObject.Find("ef_ob").GetComponent<Transform>();//3Dオブジェクトの入れ物
		loc.position = posXY(tn,"effect");
		GameUtility.AudioPlay(false, "ef_ob");
		//演出
		fadeObject("oturn");
		yield return new WaitForSeconds(3.0f);
		loc.position *= 9999f;//隠す
		yield return StartCoroutine(DialogWindow("dialog",GameMessages.GetMessage(6,cName[tn])));
		// Towns already broken out in this chain get no spill-over cube, so the chain does not
		// bounce back into them.
		gD.obHis.Add(tn);//アウトブレイク済みに記録
		gD.OLevel ++;
		//ウィルスを3に戻す
		gD.Town[tn][vn]=3;
		//隣接都市に置かれたウィルス数を加算
		for(int i = 0 ; i < Tcon[tn].Count ; i ++){
			// Negative neighbour ids are empty slots.
			int cn = Tcon[tn][i];
			//アウトブレイク済みのところはスルー
			if(!gD.obHis.Contains(cn) && cn >= 0){
				gD.Town[cn][vn] += 1;
			}
		}
		//ウィルスをセットする
		virImageSet();
 		//アウトブレイク上限に達したか
       	if(gD.OLevel >= 8){
			// The eighth outbreak ends the game.
			StartCoroutine(gameOver(GameMessages.GetMessage(2, string.Empty)));
		}else{
		//アウトブレイクは起きているか
			for(int i=0;i<gD.Town.Count;i++){
				// Every town now at 4 of this colour breaks out in turn, recursively.
				if(gD.Town[i][vn] >= 4){
			        yield return StartCoroutine(startOutbreak(i, vn));
				}
			}
            gD.obHis.Clear();
		}
    }

	//ゲームクリア
	IEnumerator gameClear() {
		// Pausing time and stopping coroutines halts play before the end dialog opens.
		Time.timeScale = 0.0f;
	    StopAllCoroutines();
		//ボタンは非活性
		button_panel.SetActive(false);
		//セーブデータを消去
		GameUtility.makeClearData(1);
		//勝利サウンド
		GameUtility.AudioPlay(false, "AudioEnd");
		//ダイアログ
		yield return StartCoroutine(DialogWindow("End",GameMessages.GetMessage(3,string.Empty)));
	}

	//ゲームオーバ
	IEnumerator gameOver(string str) {
		// Same shutdown as gameClear, but makeClearData gets 0 and the message comes from the
		// caller.
		Time.timeScale = 0.0f;
	    StopAllCoroutines();
		//ボタンは非活性
		button_panel.SetActive(false);
		//セーブデータを消去
		GameUtility.makeClearData(0);
		//敗北サウンド
		GameUtility.AudioPlay(false, "AudioGameOver");
		//ダイアログウィンドウ表示
		yield return StartCoroutine(DialogWindow("End",str));
	}

	//戻るボタン作成
	void makeBackButton() {
       	// Hides the action panel while a choice is pending; onClickBackButton restores it through
       	// ableMenu.
       	button_panel.SetActive(false);
		GameObject pl = (GameObject)Resources.Load("Prefab/Button_back");
		GameObject clone = Instantiate(pl,posXY(-1,"back"),transform.rotation);
		Transform panel_can = GameObject.Find("Panel_townButton").GetComponent<Transform>();
		clone.transform.SetParent(panel_can,false);
		Button button = clone.transform.GetComponent<Button>();
		button.onClick.AddListener(()=>{
			onClickBackButton();
		});
	}

	//戻る処理
	void onClickBackButton() {
		GameUtility.AudioPlay(false, "AudioButton");
		//都市の選択ボタンを消去
		buttonTownDestroy();
		//ダイアログのオブジェクトを削除
		GameObject[] clones = GameObject.FindGameObjectsWithTag("Dialog");
		foreach(var clone in clones){
		    Destroy(clone);
		}
		//都市カード選択のオブジェクトを削除
		GameObject[] cclones = GameObject.FindGameObjectsWithTag("cardButton");
		foreach(var cclone in cclones){
		    Destroy(cclone);
		}
		ableMenu();
	}

	//メニュー操作非活性
	void disableMenu() {
	    //都市の選択ボタンを消去
		buttonTownDestroy();
	    // Setting dialogLoop keeps any waiting coroutine looping until a handler clears it.
	    GameFlags.menuEnabled = false;
		GameFlags.dialogLoop = true;
	}

	//メニュー操作活性
	void ableMenu() {
	    //都市の選択ボタンを消去
		buttonTownDestroy();
		//アクションメニュー表示
        button_panel.SetActive(true);
	    // Clearing dialogLoop releases any coroutine still waiting on it.
	    GameFlags.menuEnabled = true;
		GameFlags.dialogLoop = false;
	}

	//ダイアログウィンドウオブジェクトの表示(基本は画面中央)
	IEnumerator DialogWindow(string panelName, string mainTxt) {
		//メニュー非活性
	    disableMenu();
		//パネルオブジェクト表示
		GameObject pl = (GameObject)Instantiate(Resources.Load("Prefab/Panel_"+panelName), CenterPosition, transform.rotation) ;
		Transform panel_can = GameObject.Find("Canvas").GetComponent<Transform>();//親オブジェクトの入れ物
		pl.transform.SetParent(panel_can,false);//Canvasの子供にする
		//テキスト文言を記載する
        pl.transform.Find("dialogText").GetComponent<Text>().text = mainTxt;
		//ボタンsが操作されるまで待つ
		while(GameFlags.dialogLoop){
	    	yield return new WaitForSeconds(0.1f);
		}
	}

	//ユーザーウィンドウオブジェクトの表示
	IEnumerator SystemWindow() {
		//メニュー非活性
		GameFlags.menuEnabled = false;
		GameFlags.dialogLoop = true;
		//パネルオブジェクト表示
		GameObject pl = (GameObject)Instantiate(Resources.Load("Prefab/Panel_system"), CenterPosition, transform.rotation) ;
		Transform panel_can = GameObject.Find("Canvas").GetComponent<Transform>();//親オブジェクトの入れ物
		pl.transform.SetParent(panel_can,false);//Canvasの子供にする
		//ボタンsが操作されるまで待つ
		while(GameFlags.dialogLoop){
	    	yield return new WaitForSeconds(0.1f);
		}
	}

	//システムボタンクリック処理
	public void onClickSystemButton() {
		GameUtility.AudioPlay(false, "AudioUp");
		//ユーザーウィンドウオブジェクト表示
		StartCoroutine(SystemWindow());
	}

	//カード選ぶオブジェクトの表示
	IEnumerator SelectCard(int pn, int num, bool VacSelect) {
		//非活性化
		GameFlags.menuEnabled = false;
		// The panel stays until dialogLoop is cleared; onClickCardSelect re-enables the menu.
		GameFlags.dialogLoop = true;
		//パネルオブジェクト表示
		GameObject pl = (GameObject)Instantiate(Resources.Load("Prefab/Panel_cardSelect"),OffsetPosition30,transform.rotation) ;
		Transform panel_can = GameObject.Find("Canvas").GetComponent<Transform>();//親オブジェクトの入れ物
		pl.transform.SetParent(panel_can,false);//Canvasの子供にする
		//ワクチン決定時の場合は文章変更
		if(VacSelect){
        	pl.transform.Find("dialogText").GetComponent<Text>().text = GameMessages.GetMessage(12,string.Empty);
		}
		//決定ボタンのイベント付加
		Transform ch_obj = GameObject.Find("csButton").GetComponent<Transform>();
			Button button = ch_obj.GetComponent<Button>();
		    // The listener reads the onNum field when clicked, so it sees the toggles that were on
		    // at that moment.
		    button.onClick.AddListener(()=>{
				onClickCardSelect(pn, onNum);
		    });
		//決定ボタンに選択枚数の文言
        ch_obj = pl.transform.Find("csButton").Find("Text").GetComponent<Transform>();
	        ch_obj.GetComponent<Text>().text = GameMessages.GetMessage(13, num.ToString());

		//選択内容のカード配列
		sCard = new List<int>();
		// Vaccine selection lists only cards of the colour found by menuEval; otherwise the whole
		// sorted hand.
		if(VacSelect){
			sCard.AddRange(cardColor[vacCard]);
		}else{
			gD.pCard[pn].Sort();
			sCard.AddRange(gD.pCard[pn]);
		}
		//カードリストを配置する
		for(int i = 0 ; i < sCard.Count ; i ++){
			GameObject ob_prefab = (GameObject)Instantiate(Resources.Load("Prefab/Toggle_card"),posXY(-1, "select", i),transform.rotation) ;
		    ob_prefab.transform.SetParent(pl.transform,false);//pl_stageの親にする
			int tn = sCard[i];
			ob_prefab.transform.Find("Label_card").GetComponent<Text>().text = cName[tn];//都市名表示
			//都市名を取って
			string f_name = string.Empty;
			if( tn >= Tinfo.Count ) {
				f_name = "pcards_sp";
			}else{
				f_name = "pcards_" + Tinfo[tn]["vir"];
			}
			//スプライト表示
	        Sprite wj_sp = GameUtility.GetSprite("Sprites", f_name);
		        Image wj_sr = ob_prefab.transform.Find("Background_card").GetComponent<Image>();
		        wj_sr.sprite = wj_sp;
		    //配列に加えたらonNumに送る
			ob_prefab.GetComponent<Toggle>().onValueChanged.AddListener((bool a)=>{
				onToggleCardSelect(num, pn);
		    });
		}
		while(GameFlags.dialogLoop){//ボタンが操作されるまで待つ
			yield return new WaitForSeconds(0.1f);
		}
	}

	//チェック未満数の変化＆無しなら戻る
	public void onToggleCardSelect(int num, int pn) {
		int def = num;
		Transform ch_okb = GameObject.Find("csButton").GetComponent<Transform>();
		Button button = ch_okb.GetComponent<Button>();
        Transform ch_okt = ch_okb.Find("Text").GetComponent<Transform>();

		onNum.Clear();
		int k=0;
		foreach(var tg in GameObject.FindGameObjectsWithTag("Toggle")){
			if(tg.GetComponent<Toggle>().isOn){
				// The k-th toggle stands for the k-th card that SelectCard listed.
				onNum.Add(sCard[k]);
			}
			k++;
		}
		// def is how many more cards are needed: with num 2, one checked gives 1 and disables OK,
		// two enable it, three show the over-limit text and disable it.
		def = num - onNum.Count;
		if(def > 0){
	        ch_okt.GetComponent<Text>().text = GameMessages.GetMessage(13, def.ToString());
			button.interactable = false;
		}else if(def == 0){
	        ch_okt.GetComponent<Text>().text = GameMessages.msg_ok;
			button.interactable = true;
		}else{
	        ch_okt.GetComponent<Text>().text = GameMessages.GetMessage(14, num.ToString());
			button.interactable = false;
		}
	}

	//カード選択完了
	public void onClickCardSelect(int pn, List<int> onNum) {
		GameUtility.AudioPlay(false, "AudioUp");
		// Chosen cards are discarded, and special ones are also removed from gD.spCard.
		foreach(int t in onNum){
			DisPcCard(pn, t);//カード捨てる
			if(t >= townNum){
				gD.spCard.Remove(t);
			}
		}
		//onNumリストもクリア
		onNum.Clear();
		//プレイヤーのカードを更新する
		pCardSet();
		GameFlags.menuEnabled = true;
	}

	//ターンプレイヤーのカード数オーバー＆研究者と交換が可能ならカード選定
	IEnumerator SelectChangeCard(List<int> cList) {
		//メニュー非活性
		GameFlags.menuEnabled = false;
		GameFlags.dialogLoop = true;
		//パネルオブジェクト表示
		GameObject pl = (GameObject)Instantiate(Resources.Load("Prefab/Panel_cardButton"),OffsetPosition30,transform.rotation) ;
		Transform panel_can = GameObject.Find("Canvas").GetComponent<Transform>();//親オブジェクトの入れ物
		pl.transform.SetParent(panel_can,false);//Canvasの子供にする
		//ボタンの配置
		for(int i = 0 ; i < cList.Count ; i ++){
			// One button per card in cList, laid out by posXY mode "select".
			makeSelectCardbutton(i, cList, pl);
		}
		while(GameFlags.dialogLoop){//ボタンが操作されるまで待つ
			yield return new WaitForSeconds(0.1f);
		}
	}

	//SelectChangeCard向け、カード一枚のボタンを表示する
	void makeSelectCardbutton(int i, List<int> cList, GameObject prefab) {
		int tc = cList[i];
		GameObject pl = (GameObject)Instantiate(Resources.Load("Prefab/Button_card"),posXY(-1, "select", i),transform.rotation) ;
		pl.transform.SetParent(prefab.transform,false);//pl_stageの親にする
		//都市名表示
		pl.transform.Find("Text_card").GetComponent<Text>().text = cName[tc];
		//ボタン画像表示
		string f_name = "pcards_" + Tinfo[tc]["vir"];
		Sprite wj_sp = GameUtility.GetSprite("Sprites", f_name);
		Image wj_sr = pl.transform.GetComponent<Image>();
		wj_sr.sprite = wj_sp;
		//ボタン押すと消える
		Transform ch_obj = pl.GetComponent<Transform>();
		Button button = ch_obj.GetComponent<Button>();
		button.onClick.AddListener(()=>{
			onClickChangeCardSelect(tc);
		});
	}

	//選択系のカードを選択して、GameFlags.menuEnabledを再活性
	public void onClickChangeCardSelect(int tn) {
		GameUtility.AudioPlay(false, "AudioUp");
		GameObject[] clones = GameObject.FindGameObjectsWithTag("Dialog");
		foreach(var clone in clones){
		    Destroy(clone);
		}
		// The chosen card id is returned through GameFlags.SelectNo and the wait in
		// SelectChangeCard ends.
		GameFlags.SelectNo = tn;
		GameFlags.menuEnabled = true;
		GameFlags.dialogLoop = false;
	}

	//出張医者と分裂者のボタン
	IEnumerator SelectJobButton() {
		//非活性化
		disableMenu();
		//パネルオブジェクト表示
		GameObject pl = (GameObject)Instantiate(Resources.Load("Prefab/Panel_jobButton"),pos30job,transform.rotation) ;
		Transform panel_can = GameObject.Find("Canvas").GetComponent<Transform>();//親オブジェクトの入れ物
		pl.transform.SetParent(panel_can,false);//Canvasの子供にする
		//ボタンの配置
		for(int i = 0 ; i < gD.playJob.Count ; i ++){
			// One button per player, returning the player index when clicked.
			makeSelectJobButton(i, pl);
		}
		while(GameFlags.dialogLoop){//ボタンが操作されるまで待つ
			yield return new WaitForSeconds(0.1f);
		}
	}

	//jobボタンを表示する
	void makeSelectJobButton(int i, GameObject prefab) {
		GameObject pl = (GameObject)Instantiate(Resources.Load("Prefab/Button_job"),posXY(-1, "job", i),transform.rotation) ;
		pl.transform.SetParent(prefab.transform,false);//pl_stageの親にする
		//ボタン画像表示
		string f_name = "job" + gD.playJob[i];
		Sprite wj_sp = GameUtility.GetSprite("Sprites", f_name);
		Image wj_sr = pl.transform.GetComponent<Image>();
		wj_sr.sprite = wj_sp;
		//ボタン押すと消える
		Transform ch_obj = pl.GetComponent<Transform>();
		Button button = ch_obj.GetComponent<Button>();
		button.onClick.AddListener(()=>{
			onClickSelectButton(i);
		});
	}

	//jobボタンを選択して、ダイアログ待ちを解除
	public void onClickSelectButton(int n) {
		GameUtility.AudioPlay(false, "AudioUp");
		GameObject[] clones = GameObject.FindGameObjectsWithTag("Dialog");
		foreach(var clone in clones){
		    Destroy(clone);
		}
		// Returns a player index or a special card id through SelectNo, depending on which button
		// was built.
		GameFlags.SelectNo = n;
		GameFlags.dialogLoop = false;
	}

	//特殊カードボタン
	IEnumerator SelectSPButton() {
		//非活性化
		GameFlags.menuEnabled = false;
		GameFlags.dialogLoop = true;
		// -1 remains the result if the back button closes the choice.
		GameFlags.SelectNo = -1;
		//戻るボタン
		makeBackButton();
		//パネルオブジェクト表示
		GameObject pl = (GameObject)Instantiate(Resources.Load("Prefab/Panel_spCard"),posXY(-1,"spWin"),transform.rotation) ;
		Transform panel_can = GameObject.Find("Canvas").GetComponent<Transform>();//親オブジェクトの入れ物
		pl.transform.SetParent(panel_can,false);//Canvasの子供にする
		//ボタンの配置
		for(int i = 0 ; i < gD.spCard.Count ; i ++){
			makeSelectSPButton(i, pl);
		}
		while(GameFlags.dialogLoop){//ボタンが操作されるまで待つ
			yield return new WaitForSeconds(0.1f);
		}
	}

	//特殊カードボタンを表示する
	void makeSelectSPButton(int i, GameObject prefab) {
		GameObject pl = (GameObject)Instantiate(Resources.Load("Prefab/Button_spCard"),posXY(-1,"spB", i),transform.rotation) ;
		pl.transform.SetParent(prefab.transform,false);//pl_stageの親にする
		//ボタン画像表示
		string f_name = "spcard" + gD.spCard[i];
		Sprite wj_sp = GameUtility.GetSprite("Sprites", f_name);
		Image wj_sr = pl.transform.GetComponent<Image>();
		wj_sr.sprite = wj_sp;
		//ボタン押すと消える
		Transform ch_obj = pl.GetComponent<Transform>();
		Button button = ch_obj.GetComponent<Button>();
		button.onClick.AddListener(()=>{
			// i is a parameter of this method, so each button keeps its own index; the id is
			// looked up at click time.
			onClickSelectButton(gD.spCard[i]);
		});
	}

	//ワープゲートのカード入れ替え
	IEnumerator SelectReplaceCard(List<int> cList) {
		//メニュー非活性
		GameFlags.menuEnabled = false;
		GameFlags.dialogLoop = true;
		//パネルオブジェクト表示
		GameObject pl = (GameObject)Instantiate(Resources.Load("Prefab/Panel_cardSelect"),OffsetPosition30,transform.rotation) ;
		Transform panel_can = GameObject.Find("Canvas").GetComponent<Transform>();//親オブジェクトの入れ物
		pl.transform.SetParent(panel_can,false);//Canvasの子供にする
		//文章変更
        pl.transform.Find("dialogText").GetComponent<Text>().text = GameMessages.GetMessage(15,string.Empty);
		//決定ボタンのイベント付加
		Transform ch_obj = GameObject.Find("csButton").GetComponent<Transform>();
			Button button = ch_obj.GetComponent<Button>();
		    button.onClick.AddListener(()=>{
				onClickReplaceEndCard(cList);
		    });
			// Confirm is enabled at once because any order is acceptable.
			button.interactable = true;
		//ボタンの配置
		for(int i = 0 ; i < cList.Count ; i ++){
			makeReplaceCardbutton(i, cList, pl);
		}
		while(GameFlags.dialogLoop){//ボタンが操作されるまで待つ
			yield return new WaitForSeconds(0.1f);
		}
	}

	//Replace向け、カードボタンを表示する
	void makeReplaceCardbutton(int i, List<int> cList, GameObject prefab) {
		GameObject pl = (GameObject)Instantiate(Resources.Load("Prefab/vCards"),posXY(-1, "replace", i),transform.rotation) ;
		pl.transform.SetParent(prefab.transform,false);//pl_stageの親にする
		int tn = cList[i];
		pl.transform.Find("vCards_Text").GetComponent<Text>().text = cName[tn];//都市名表示
		//ボタン画像表示
		string f_name = "vcard_s" + Tinfo[tn]["vir"];
		Sprite wj_sp = GameUtility.GetSprite("Sprites", f_name);
		Image wj_sr = pl.transform.GetComponent<Image>();
		wj_sr.sprite = wj_sp;
		//上げるボタンイベント
		Transform ch_obj = pl.transform.Find("upButton").GetComponent<Transform>();
		Button button = ch_obj.GetComponent<Button>();
		button.onClick.AddListener(()=>{
			onClickReplaceCard(i,cList,prefab);
		});
		//上なら無効
		if(i == 0){
			// The top card cannot move up.
			button.interactable = false;
		}
	}

	//カードを上げる
	void onClickReplaceCard(int n, List<int> cList, GameObject prefab) {
		GameUtility.AudioPlay(false, "AudioUp");
		GameObject[] clones = GameObject.FindGameObjectsWithTag("cardButton");
		foreach(var clone in clones){
		    Destroy(clone);
		}
		// Moves card n one place up: [A,B,C] with n 2 becomes [A,C,B]; the buttons are then
		// rebuilt to show the new order.
		int tmpCard = cList[n];
		cList.RemoveAt(n);
		cList.Insert(n-1, tmpCard);
		for(int i = 0 ; i < cList.Count ; i ++){
			makeReplaceCardbutton(i, cList, prefab);
		}
	}

	//並べ替えたカードを山札の上に戻して特殊カード除去
	void onClickReplaceEndCard(List<int> cList) {
		GameUtility.AudioPlay(false, "AudioUp");
		// The reordered cards go back in front of the rest of the deck, so the first in cList is
		// drawn next.
		cList.AddRange(gD.vDeck);
		gD.vDeck.Clear();
		gD.vDeck.AddRange(cList);
		removeSPcard(52);
	}

	//オブジェクトをセンター　++部品にくばる++
    public Vector3 CenterPosition  {
		// Each property writes the shared pos field and returns the Vector3 by value, so callers
		// get independent copies.
		get {pos.x=0.0f;pos.y=0.0f;pos.z=0.0f;
				return pos;
		}
	}
    public Vector3 OffsetPosition30 {
		get {pos.x=0.0f;pos.y=30.0f;pos.z=0.0f;
				return pos;
		}
	}
    public Vector3 pos30job {
		get {pos.x=-100.0f;pos.y=30.0f;pos.z=0.0f;
				return pos;
		}
	}

	//pcカードをステージのカード下地の位置　と　プレイヤー番号 * 横幅 + カードの番号 * カード高さ から起算
	public Vector3 pcardXY(int i, int j) {
		// x is fixed at 329; each player's block is pwinH lower and each card pcardH lower, e.g.
		// player 1, card 2 gives y = -137 - 38 + 237 = 62.
		Vector3 pos1;
		//x座標を設定
		pos1.x=329;
		//y座標を設定
		pos1.y = i*(-pwinH)+j*(-pcardH)+237;
		//z座標を0に設定
		pos1.z= 0;
		return pos1;
	}

	//都市の番号から、オブジェクトの定位置を算出する
	public Vector3 posXY(int n = -1, string mode = "", int i = 0) {
		//プラス分
		int x = 0;
		int y = 0;
		if(mode == "base"){//基地
			x=15;y=8;
		}else if(mode == "vir"){//最大ウィルス
			x=i*8;y=0;
		}else if(mode == "effect"){//ビーム
			x=10;y=-10;
		}else if(mode == "cur"){//カーソル
			x=10;y=-20;
		}else if(mode == "cng_a"){//カードあり友好A
			x=155;y=215-i*pwinH;
		}else if(mode == "cng_b"){//カードあり友好B
			x=155;y=155-i*pwinH;
		}else if(mode == "back"){//戻るボタン
			x=375;y=275;
		}else if(mode == "select"){//選べるカード
			x=5;y=90-i*(23);
		}else if(mode == "job"){
			// Centres the player buttons: with 2 players, i 0 gives x -65 and i 1 gives 25.
			x=-135+(4-gD.playJob.Count)*35+i*90;y=0;
		}else if(mode == "spWin"){
			x=0;y=-300;
		}else if(mode == "spB"){
			x=0;y=145-i*(90);
		}else if(mode == "replace"){
			x=5;y=90-i*(30);
		}

		// A town index adds that town's map position to the mode offset; -1 leaves the offset
		// relative to the origin.
		if(n >= 0){
			x += System.Convert.ToInt32(Tinfo[n]["X"]);
			y += System.Convert.ToInt32(Tinfo[n]["Y"]);//起算値
		}
		Vector3 pos1;
		//x座標を設定
		pos1.x=x;
		//y座標を設定
		pos1.y =y;
		//z座標を0に設定
		pos1.z= 0;
		return pos1;
	}
};
