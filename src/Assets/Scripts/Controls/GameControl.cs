/*
 * Runs one stage of play: Start subscribes to the resource, player-attack and camera events and
 * calls Init, which rebuilds the stage and player and then asks GameResourceControl to load. When
 * loading finishes, OnResourceLoaded either replays a pending death straight into the result or
 * calls StartGame, which switches the state to PLAY. Update works only in PLAY: it moves the
 * player and camera, resolves player and enemy attack waves, and checks for death or reaching the
 * stage end. Either ending leads to StopGame, which sets RESULT, records the outcome in
 * DataManager and raises OnResult. Pause and Resume store the interrupted state in _pauseState and
 * let only the matching PauseId undo a pause.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GameControl : MonoBehaviour {

	/// <summary>
	/// スクリーン幅
	/// </summary>
	public const float SCREEN_WIDTH = 10f;

	/// <summary>
	/// ゲームスコア - hard
	/// </summary>
	public const float kGameScoreHard = 500f;

	/// <summary>
	/// ゲームスコア - 100 meters
	/// </summary>
	public const float kGameScore100m = 100f;

	/// <summary>
	/// ゲームスコア - time limit
	/// </summary>
	public const float kGameScoreTimeLimit = 99.99999f;

	/// <summary>
	/// 1ステージあたりの距離(100m)
	/// </summary>
	const float STAGE_DISTANCE = 100f;

	/// <summary>
	/// スタート時のマージン(5m)
	/// </summary>
	const float STAGE_START_MARGIN = 5f;

	/// <summary>
	/// 触れているか.
	/// </summary>
	protected bool _isTouch;

	/// <summary>
	/// プレイ中に触れているか.
	/// </summary>
	protected bool _isTouchInPlay;

	/// <summary>
	/// ポーズ中か.
	/// </summary>
	protected bool _isPause;

	/// <summary>
	/// プレイ中の状態
	/// </summary>
	protected GameState _state;

	/// <summary>
	/// ポーズ時の状態を保存
	/// </summary>
	protected GameState _pauseState;

	/// <summary>
	/// 終了種別.
	/// </summary>
	protected GameEndType _endType;

	/// <summary>
	/// スコア.
	/// </summary>
	protected double _score;

	/// <summary>
	/// プレイ時間(秒).
	/// </summary>
	protected float _playTime;

	/// <summary>
	/// 時間切れか.
	/// </summary>
	protected bool _isTimeisup;

	/// <summary>
	/// クリアしたか.
	/// </summary>
	protected bool _isCleared;

	/// <summary>
	/// 表示対象になっているステージコントロール.
	/// </summary>
	protected GameStageBaseControl _stage;

	/// <summary>
	/// コントロールプレイヤーウェーブコントロールリスト.
	/// </summary>
	List<GamePlayerWaveControl> _playerWaveCtlList = new List<GamePlayerWaveControl>();

	/// <summary>
	/// 敵攻撃ウェーブコントロールリスト.
	/// </summary>
	List<GameEnemyWaveControl> _enemyWaveCtlList = new List<GameEnemyWaveControl>();

	/// <summary>
	/// ポーズID
	/// </summary>
	protected PauseId LastPauseId;

	/// <summary>
	/// These start as empty delegates, so they can be invoked without a null check as long as no
	/// caller assigns null. OnAttack fires after each player attack has been visualised, OnStart
	/// once per StartGame, and OnResult once per StopGame.
	/// </summary>
	public System.Action<AttackEntity> OnAttack = (AttackEntity et) => { };
	public System.Action OnStart = () => { };
	public System.Action<GameEndType> OnResult = (GameEndType type) => { };

	#region property

	/// <summary>
	/// 状態を取得する
	/// </summary>
	public GameState State {
		get { return _state; }
	}

	/// <summary>
	/// シリアル
	/// </summary>
	public int Serial {
		// Init copies this from the quest's CurrentSerial before building the stage, so the stage
		// is always created for the serial that was current at initialisation.
		get;
		protected set;
	}

	/// <summary>
	/// スコア.
	/// </summary>
	public double Score {
		get { return _score; }
	}

	/// <summary>
	/// プレイ時間(秒).
	/// </summary>
	public float PlayTime {
		get { return _playTime; }
	}

	/// <summary>
	/// 時間切れか.
	/// </summary>
	public bool IsTimeisup {
		get { return _isTimeisup; }
	}

	/// <summary>
	/// クリアしたか.
	/// </summary>
	public bool IsCleared {
		get { return _isCleared; }
	}

	#endregion property

	#region Unity function

	protected void Awake() {
		Application.targetFrameRate = 60;
	}

	// Use this for initialization
	protected void Start () {
		// Each handler subscribed here is unsubscribed in OnDestroy, so the shared singletons do
		// not keep calling this destroyed component.
		GameResourceControl.Instance.OnUpdateAll += OnResourceLoaded;
		
		GameAccessControl.Instance.PlayerCtl.OnAttack += OnAttackPlayer;
		GameAccessControl.Instance.CameraCtl.OnUpdatePos += OnUpdatePosCamera;

		// Init runs after the subscriptions so that the OnUpdateAll raised by its Load call
		// reaches OnResourceLoaded.
		Init(); 
	}

	protected void OnDestroy(){
		// The stage can still be null if Init never ran, so its OnDie handler is detached only
		// when a stage exists.
		if(_stage != null){
			_stage.OnDie -= OnDieObject;
		}

		GameResourceControl.Instance.OnUpdateAll -= OnResourceLoaded;

		GameAccessControl.Instance.PlayerCtl.OnAttack -= OnAttackPlayer;
		GameAccessControl.Instance.CameraCtl.OnUpdatePos -= OnUpdatePosCamera;
	}

	#endregion Unity function

	#region function

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(){
		// Init can be called again to restart a stage: it resets every per-run value, tears down
		// the previous stage and effects, and ends by loading resources. StartGame then runs from
		// OnResourceLoaded.
		GameData gameData = DataManager.Instance.Game;
		QuestControlData questCtlData = DataManager.Instance.Quest;
		QuestData questData = DataManager.Instance.Quest.SelectedQuest();

		// 初期化
		_state = GameState.INIT;
		// INIT is the only state from which StartGame advances, and NONE keeps UpdateView's upper
		// camera limit at STAGE_DISTANCE.
		_endType = GameEndType.NONE;

		// 各種スコアを設定
		_score = 0f;
		_playTime = 0f;
		_isTimeisup = false;
		_isCleared = false;

		_isTouchInPlay = false;

		// ステージを生成
		if(_stage != null){
			// イベント削除
			_stage.OnDie -= OnDieObject;
			// The old stage's objects are removed, and OnDie was detached first, so their removal
			// cannot trigger rewards through OnDieObject.
			_stage.RemoveAllObjects();
		}
		_stage = null;

		// 破片コンテナ削除
		Transform[] tfList = GameAccessControl.Instance.InfoContainerTf.GetComponentsInChildren<Transform>();
		// GetComponentsInChildren includes the container's own Transform, so that entry is
		// skipped. Only its descendants (damage numbers, pieces, waves, impacts) are destroyed.
		for(int i = 0; i < tfList.Length; i++){
			if(GameAccessControl.Instance.InfoContainerTf.Equals(tfList[i])){
				continue;
			}

			Debug.Log("削除しました。" + i);
			UnityEngine.Object.Destroy(tfList[i].gameObject);
		}

		// プレイヤーウエーブ削除
		_playerWaveCtlList.Clear();

		// 敵ウエーブ削除
		_enemyWaveCtlList.Clear();

		// Damage totals collected by UpdatePlayerAttack through AddDmg start from zero for each
		// run.
		gameData.ClearDmg();

		// ステージシリアル取得
		Serial = questCtlData.CurrentSerial.Value; 

		// ステージ情報を作成
		Transform stageTf = GameAccessControl.Instance.StageTf;
		// The stage is built under StageTf and holds its objects in ObjContainerTf, at the origin,
		// for the current Serial.
		_stage = GameStageBaseControl.Create(
			stageTf,
			GameAccessControl.Instance.ObjContainerTf,
			Vector2.zero,
			Serial
		);

		// イベント
		_stage.OnDie += OnDieObject;

		// プレイヤーの初期位置設定
		GamePlayerControl playerCtl = GameAccessControl.Instance.PlayerCtl;
		// The player starts at local x = 1 and also targets x = 1, so it stays still until Update
		// gives it a new walk target. Auto special stays off until the player stands at a ground
		// object.
		playerCtl.Init();

		Vector2 playerPos = playerCtl.ContainerTf.localPosition;
		playerPos.x = 1f;
		playerCtl.ContainerTf.localPosition = playerPos;
		playerCtl.WalkPositionX = playerPos.x;
		playerCtl.IsSpAutoEnale = false;
		playerCtl.RunKeep();

		// 暴力表現カバーを消す(必要な時に表示する)
		SpriteRenderer coverFgSpr = GameAccessControl.Instance.CoverFgTf.GetComponent<SpriteRenderer>();
		// The cover is shown at 20% alpha in the quest's colour only when a quest is selected and
		// enables it. Otherwise it is hidden. ShowDie later fades it out.
		if(questData != null && questData.CoverEneble){
			Color coverColor = questData.CoverColor;
			coverColor.a = 0.2f;
			coverFgSpr.enabled = true;
			coverFgSpr.color = coverColor; 
		} else {
			coverFgSpr.enabled = false; 
		}

		// BlackoutBgを隠す
		SpriteRenderer blackoutBg = GameAccessControl.Instance.BlackoutBgTf.GetComponent<SpriteRenderer>();
		blackoutBg.enabled = false;

		// Spotlightを隠す
		SpriteRenderer spotlightSpr = GameAccessControl.Instance.SpotlightTf.GetComponent<SpriteRenderer>();
		spotlightSpr.enabled = false;
		 
		// 壁表示
		UpdateView(5f);

		// リソース読み込み
		GameResourceControl.Instance.Load();
	}

	/// <summary>
	/// リソースが読み込まれたら呼ばれる
	/// </summary>
	protected void OnResourceLoaded() {
		// This handler is subscribed to OnUpdateAll, so it can run on every resource update. The
		// delayed body itself checks DieTime and _state, so a repeat call cannot restart a game
		// that is already running.
		DataManager dataMgr = DataManager.Instance;

		GamePlayerControl playerCtl = GameAccessControl.Instance.PlayerCtl;

		// DelayedCallだと場合によってInit()前に呼び出されるようになったので、遅延時間を考慮
		DOVirtual.DelayedCall(0.2f, delegate () {
			// 明示回避から開始
			if (dataMgr.DieTime.Enable && dataMgr.DieTime.HasSecLeft()) {
				// 座標設定
				Vector3 playerPos = playerCtl.ContainerTf.localPosition;
				// Putting the player at SCREEN_WIDTH (10) instead of the usual starting x of 1
				// moves the replayed death scene away from the starting edge.
				playerPos.x = SCREEN_WIDTH;
				playerCtl.ContainerTf.localPosition = playerPos;

				// 走るようにする
				playerCtl.RunDie();

				// 暗くする
				ShowDie(false);

				// 死亡しているのでリザルト
				_endType = GameEndType.DIE;
				// DieTime.Enable is still true here, so StopGame takes its early branch: fade and
				// OnResult only, with no second death penalty and no save.
				StopGame();
			} else {
				// 時間切れでも残HPを補充
				if (dataMgr.DieTime.Enable) {
					// Time ran out on the pending death, so HP is refilled to the status maximum
					// and the flag is cleared. This makes StopGame's next run take its normal
					// path, and playerCtl.Init is called again to reflect the restored HP.
					dataMgr.Player.LastHp = dataMgr.Player.Status.Hp.Value;
					dataMgr.DieTime.Enable = false;
					playerCtl.Init();
				}

				// The guard prevents a second StartGame if the state has already left INIT, for
				// example because the game was paused or stopped in the meantime.
				if (_state == GameState.INIT) {
					StartGame();
				}
			}
		}, true);
	}

	/// <summary>
	/// ゲームを開始する
	/// </summary>
	public void StartGame(){
		DataManager dataMgr = DataManager.Instance;
		GamePlayerControl playerCtl = GameAccessControl.Instance.PlayerCtl;

		// A touch made during loading set _isTouch, so charging starts at once instead of waiting
		// for a new touch.
		if(_state == GameState.INIT){
			_state = GameState.PLAY;

			playerCtl.RunWalk();

			if(_isTouch){
				PlayerCharge();
			} 

			// スぺシャル
			SpResume();

			// ポーズ中だったらポーズ状態にする
			if(_isPause){
				// A pause requested before play began is applied again here, forced so that the
				// LastPauseId guard does not reject it. This stores PLAY as the state to return
				// to.
				Pause(LastPauseId, true);
			} 

			OnStart();
		}
	}

	/// <summary>
	/// ゲームを再開する
	/// </summary>
	public void Resume(PauseId pauseId, bool isForce = false){
		// Only the PauseId that made the pause can lift it, unless isForce is set. For example, a
		// pause made with id A ignores Resume(B) but accepts Resume(B, true).
		if(!isForce && LastPauseId != pauseId){
			return;
		}

		DataManager dataMgr = DataManager.Instance;

		// 中断情報も解除
		IPauseControl[] ctlList = GameAccessControl.Instance.StageTf.GetComponentsInChildren<IPauseControl>();
		for(int i = 0; i < ctlList.Length; i++){
			// Every IPauseControl under the stage is resumed, matching the set that Pause paused.
			ctlList[i].Resume();
		}

		// スぺシャル
		SpResume();

		_isPause = false; 
		// Clearing LastPauseId to NONE lets the next non-forced Pause succeed. The state saved by
		// Pause is restored right after this.
		LastPauseId = PauseId.NONE;

		// 中断していた状態
		_state = _pauseState;
	}

	/// <summary>
	/// ゲームを中断する
	/// 
	/// isForce:true
	/// PauseId:NONE
	/// は、必ず中断解除できるようにする
	/// </summary>
	public void Pause(PauseId pauseId, bool isForce = false){
		// While any pause id is held, a non-forced Pause is ignored, so the first pauser owns the
		// pause. A forced call takes it over and replaces LastPauseId.
		if(!isForce && LastPauseId != PauseId.NONE){
			return;
		}

		LastPauseId = pauseId;

		DataManager dataMgr = DataManager.Instance;

		_isPause = true;

		// 現在の状態 
		_pauseState = _state;
		// _pauseState remembers what Resume must return to, and PAUSE stops Update because Update
		// works only in PLAY.
		_state = GameState.PAUSE;

		// 中断情報
		IPauseControl[] ctlList = GameAccessControl.Instance.StageTf.GetComponentsInChildren<IPauseControl>();
		for(int i = 0; i < ctlList.Length; i++){
			ctlList[i].Pause();
		}

		// ポーズ時にインターバルが増えるのを防ぐ
		SpPause();
	}

	/// <summary>
	/// スぺシャルを再生する
	/// </summary>
	protected void SpResume(){
		DataManager dataMgr = DataManager.Instance;

		// スぺシャルを再開する
		for(int i = 0; i < dataMgr.OwnSpecial.List.Count; i++){
			// Both the owned specials and the auto special are resumed, mirroring SpPause, so
			// their timers run only during play.
			dataMgr.OwnSpecial.List[i].Target.Resume();
		}

		// オートスぺシャルを再開する
		dataMgr.OwnSpecial.Auto.Resume();
	}

	/// <summary>
	/// スぺシャルを停止する
	/// </summary>
	protected void SpPause(){
		DataManager dataMgr = DataManager.Instance;

		// スぺシャルを停止する
		for(int i = 0; i < dataMgr.OwnSpecial.List.Count; i++){
			dataMgr.OwnSpecial.List[i].Target.Pause();
			dataMgr.OwnSpecial.List[i].Target.Test();
		}

		// オートスぺシャルを停止する
		dataMgr.OwnSpecial.Auto.Pause();
	}

	/// <summary>
	/// スぺシャルチャージを復活させる
	/// </summary>
	protected void SpRecovery(){
		DataManager dataMgr = DataManager.Instance;

		// スぺシャルチャージを復活させる
		for(int i = 0; i < dataMgr.OwnSpecial.List.Count; i++){
			// Called only when the run ends in DIE, before SpPause, so the recovered charge is
			// kept for the next run.
			dataMgr.OwnSpecial.List[i].Target.RunRecovery();
		}
	}

	/// <summary>
	/// ゲームを停止する
	/// </summary>
	public void StopGame() {
		DataManager dataMgr = DataManager.Instance;

		// リザルト用に状態を変更
		_state = GameState.RESULT;
		  
		// スぺシャル
		if(_endType == GameEndType.DIE){
			// 死んだ時は、スぺシャルをある程度復活させておく
			SpRecovery();
		}

		// スぺシャルを中断しておく
		SpPause();

		// 攻撃を禁止にしつつ非表示にする
		for(int i = 0; i < _stage.EnemyCtlList.Count; i++){
			// Entries that are not GameEnemyControl (for example blocks) are skipped. Enemies lose
			// attacks and their life display so that nothing changes during the result.
			GameEnemyControl enemyCtl = _stage.EnemyCtlList[i] as GameEnemyControl;
			if(enemyCtl == null){
				continue;
			} 

			enemyCtl.SetAttackEnable(false);

			enemyCtl.LifeCtl.IsAutoHide = false;
			enemyCtl.LifeCtl.Visible = false;
		}
 
		// 明示回避成功の場合はリザルト画面をスキップ
		if(dataMgr.DieTime.Enable){
			// A pending death replay is shown with the result fade only: no distance, HP, quest,
			// achievement or save updates are made on this path.
			GameAccessControl.Instance.FadeViewCtl.Run(
				FadeViewStatus.RESULT, 
				true
			);
			OnResult(_endType);
			return;
		}

		GamePlayerControl playerCtl = GameAccessControl.Instance.PlayerCtl;
		PlayerData playerData = dataMgr.Player;
		AchievementControlData achievementCtlData = dataMgr.Achievement;
		// questDetailData may be null, and both result branches check it before recording stars or
		// failures.
		QuestDetailData questDetailData = dataMgr.Quest.SelectedDetail();

		// 距離を設定
		dataMgr.Game.AddDistance(GetDistance());


		// 残りHPを操作
		playerData.LastHp = playerCtl.Hp;

		// 演出
		GameAccessControl.Instance.FadeViewCtl.Run(
			FadeViewStatus.RESULT,
			true
		);

		// A CLEAR ending records a star result, and any other ending is recorded as a failure.
		if(_endType == GameEndType.CLEAR){
			// ステージクリア数
			if(questDetailData != null){
				// hpRate is the remaining HP fraction, for example 30 of 120 gives 0.25, and it
				// feeds the star rating together with the play time.
				float hpRate = (float)(playerCtl.Hp / playerCtl.HpMax);
				long starCnt = questDetailData.GetStarResult(true, _playTime, hpRate); 
				questDetailData.AddResult(true, starCnt, _isTouchInPlay);
				// Five or more stars add to the quest level counter, and fewer stars reset it to
				// zero.
				if(5 <= starCnt){
					dataMgr.Quest.AddQuestLevelCnt();
				} else {
					dataMgr.Quest.ClearQuestLevelCnt();
				}
				GameAccessControl.Instance.UICtl.ShowResultDialog(_playTime, hpRate);
				playerData.AddCount();
				Debug.Log("starCnt: " + starCnt + " (" + _playTime + "sec)");
			}

			// 実績
			achievementCtlData.Add(AchievementId.STAGE_CNT, 1);
			achievementCtlData.UpdateMax(AchievementId.STAGE_MAX, dataMgr.Quest.CurrentSerial.Value);

			// ランキング送信
			Singleton<NetworkManager>.Instance.PostLeaderboards((NetworkResultEntity resultEt) => {
				if(resultEt.IsSuccess){
					Debug.Log("スコアを送信しました。");
				}
			});
		} else {
			// クエストレベルを下げる
			if(questDetailData != null){
				questDetailData.AddResult(false, 0, _isTouchInPlay);
			}
			// A failed run lowers the quest level and arms DieTime, which OnResourceLoaded checks
			// on the next Init to replay the death or refill HP.
			dataMgr.Quest.DownQuestLevel(); 

			// 残り機会を減らす
			dataMgr.DieTime.Clear();
			dataMgr.DieTime.Enable = true;

			// 実績
			achievementCtlData.Add(AchievementId.DEATH_CNT, 1);
		}

		// OnResult is raised before the quest id is updated and the data is saved, so listeners
		// see the quest as it was when the run ended.
		OnResult(_endType);

		// 復活表示
		dataMgr.Network.UpdateCloseUtcDate();

		QuestControlData questCtlData = DataManager.Instance.Quest;
		questCtlData.UpdateQuestId(_endType);

		// 保存
		dataMgr.Save();
	}

	/// <summary>
	/// ゲームにおける距離を開始位置から取得する
	/// </summary>
	/// <returns></returns>
	public float GetDistance(){
		GamePlayerControl playerCtl = GameAccessControl.Instance.PlayerCtl;
		// The distance is measured from the 5 m start margin and clamped to 0..999. For example,
		// player x 42 gives 37, and x 3 gives 0.
		float distance = Mathf.Min(Mathf.Max(playerCtl.ContainerTf.localPosition.x - STAGE_START_MARGIN, 0f), 999);
		return distance;
	}

	/// <summary>
	/// ゲームにおける終了距離を取得する
	/// </summary>
	/// <returns></returns>
	public float GetDistanceLeft(){
		// The distance left is never negative: a distance of 37 leaves 63, and anything of 100 or
		// more leaves 0.
		return Mathf.Max(STAGE_DISTANCE - GetDistance(), 0);
	}

	/// <summary>
	/// ゲームにおけるプレイ時間を取得する
	/// </summary>
	/// <returns></returns>
	public float GetTimeLeft(){
		// Uses the fixed 120-second limit from GetTimeDef. Update stops _playTime from growing
		// past 100 seconds.
		return Mathf.Max(GetTimeDef() - _playTime, 0f);
	}

	/// <summary>
	/// ゲームにおける規定プレイ時間を取得する
	/// </summary>
	/// <returns></returns>
	public float GetTimeDef(){
		return 120f;
	}

	private void ShowClear() {
		GamePlayerControl playerCtl = GameAccessControl.Instance.PlayerCtl;
		// The camera pans from its current x to the player's centre over 0.4 s. StopGame sets
		// _endType to CLEAR right after this, which lifts UpdateView's upper limit for later pan
		// steps.
		playerCtl.RunGlad();

		// アニメーション
		Rect playerRect = playerCtl.GetLocalBounds();
		float from = Camera.main.transform.localPosition.x;
		float to = playerRect.center.x;
		DOVirtual.Float(
			from: from,
			to: to,
			duration: 0.4f,
			onVirtualUpdate: delegate (float value) {
				UpdateView(value);
			}
		);
	}

	private void ShowDie(bool isAnim = true) {
		GamePlayerControl playerCtl = GameAccessControl.Instance.PlayerCtl;

		// 背景を暗くする
		SpriteRenderer blackoutBg = GameAccessControl.Instance.BlackoutBgTf.GetComponent<SpriteRenderer>();
		Color blackoutBgColor = blackoutBg.color;
		// Alpha is forced to 0 before the fade so that the blackout always fades in from
		// transparent.
		blackoutBgColor.a = 0;
		blackoutBg.enabled = true;
		blackoutBg.color = blackoutBgColor;

		if(isAnim){
			Sequence seq = DOTween.Sequence();
			// Animated: a 0.2 s wait and then a 0.4 s fade. Non-animated (death replay): a
			// zero-length fade. Either way, stage objects are removed only once the screen is
			// black.
			seq.AppendInterval(0.2f);
			seq.Append(blackoutBg.DOFade(1f, 0.4f));
			seq.OnComplete(delegate () {
				_stage.RemoveAllObjects();
			});
		} else {
			blackoutBg.DOFade(1f, 0f).OnComplete(delegate () {
				_stage.RemoveAllObjects();
			});
		} 

		// もしcoverFgだったらフェードアウト
		SpriteRenderer coverFg = GameAccessControl.Instance.CoverFgTf.GetComponent<SpriteRenderer>();
		// The cover is faded only if Init enabled it for this quest.
		if (coverFg.enabled){
			if(isAnim){
				Sequence seq = DOTween.Sequence();
				seq.AppendInterval(0.2f);
				seq.Append(coverFg.DOFade(0f, 0.4f));
			} else {
				coverFg.DOFade(0f, 0f);
			}
		}

		// spotlightを強調
		SpriteRenderer spotlightSpr = GameAccessControl.Instance.SpotlightTf.GetComponent<SpriteRenderer>();
		spotlightSpr.enabled = true;
		// The spotlight starts fully transparent white and fades in on the same timing as the
		// blackout.
		spotlightSpr.color = new Color(1f, 1f, 1f, 0f);

		if(isAnim){
			Sequence seq = DOTween.Sequence();
			seq.AppendInterval(0.2f);
			seq.Append(spotlightSpr.DOFade(1f, 0.4f));
		} else {
			spotlightSpr.DOFade(1f, 0f);
		}

		// アニメーション
		Rect playerRect = playerCtl.GetLocalBounds();
		float from = Camera.main.transform.localPosition.x;
		float to = playerRect.center.x;
		// Without animation the camera jumps straight to the player's centre.
		if(isAnim){
			DOVirtual.Float(
				from: from,
				to: to,
				duration: 0.4f,
				onVirtualUpdate: delegate (float value) {
					UpdateView(value);
				}
			);
		} else {
			UpdateView(to);
		}

		// BGM を止める
		SoundManager soundMgr = Singleton<SoundManager>.Instance;
		soundMgr.StopBgm();
		// The BGM stops in both cases, but the death sound plays only for a live death, not for a
		// replay.
		if(isAnim){
			soundMgr.PlaySound(SoundType.Die);
		}
	}

	private void ShowDamage(Vector2 pos, DamageEntity et, DamageType type) {
		// Damage numbers, score popups and pieces are all parented to InfoContainerTf, which Init
		// clears on restart.
		GameDamageControl damageCtl = GameDamageControl.Create(et, type);
		damageCtl.transform.SetParent(GameAccessControl.Instance.InfoContainerTf);
		damageCtl.transform.localPosition = pos;
		damageCtl.RunPlay();
	}

	private void ShowScore(Vector2 pos, double score, double exp, double gold) {
		GameScoreControl scoreCtl = GameScoreControl.Create();
		scoreCtl.transform.SetParent(GameAccessControl.Instance.InfoContainerTf);
		scoreCtl.RunPlay(pos, score, exp, gold);
	}

	private void ShowBlockPiece(Vector2 pos, float rate){
		// The piece count rises with rate in steps of 0.2: rate 0.45 gives 3 pieces and rate 0.85
		// gives 5. Once 100 or more block pieces exist, only 1 is spawned.
		int pieceCnt = 1;

		if(GameBlockPieceControl.Count < 100){
			if(0.8f <= rate){
				pieceCnt = 5;
			} else if(0.6f <= rate){
				pieceCnt = 4;
			} else if(0.4f <= rate){
				pieceCnt = 3;
			} else if(0.2f <= rate){
				pieceCnt = 2;
			}
		}

		for(int i = 0; i < pieceCnt; i++){
			GameBlockPieceControl blockPieceCtl = GameBlockPieceControl.Create();
			blockPieceCtl.transform.SetParent(GameAccessControl.Instance.InfoContainerTf);
			blockPieceCtl.RunPlay(pos);
		}
	}

	private void ShowAttackPiece(Vector2 pos, float rate){
		PlayerData playerData = DataManager.Instance.Player;

		// ミニハンマーは固定
		if(301 <= playerData.Weapon.Id && playerData.Weapon.Id <= 310){
			// 3つ出す
		} else {
			return;
		}

		// Only weapon ids 301..310 reach this point, and they always emit 3 pieces whatever the
		// rate.
		int pieceCnt = 3;

		for(int i = 0; i < pieceCnt; i++){
			GameAttackPieceControl pieceCtl = GameAttackPieceControl.Create();
			pieceCtl.transform.SetParent(GameAccessControl.Instance.InfoContainerTf);
			pieceCtl.RunPlay(pos);
		}
	}

	/// <summary>
	/// プレイヤー攻撃チャージ
	/// </summary>
	protected void PlayerCharge() {
		GamePlayerControl playerCtl = GameAccessControl.Instance.PlayerCtl;
		// The auto special is charged together with the player's charge, on every touch start
		// during play.
		DataManager.Instance.OwnSpecial.Auto.Charge();
		playerCtl.RunCharge();
	}

	/// <summary>
	/// プレイヤー攻撃実行
	/// </summary>
	protected void PlayerAttack() {
		GamePlayerControl playerCtl = GameAccessControl.Instance.PlayerCtl;
		DataManager.Instance.OwnSpecial.Auto.Run();

		// The auto special runs even when player control is disabled. In that case the charge is
		// dropped instead of attacking.
		if(!playerCtl.ControlEnable){
			playerCtl.ClearCharge();
			return;
		}

		playerCtl.RunAttack();
	}

	/// <summary>
	/// プレイヤー攻撃
	/// </summary>
	public void OnAttackPlayer(AttackEntity et) {
		GamePlayerControl playerCtl = GameAccessControl.Instance.PlayerCtl;
		Transform infoContainerTf = GameAccessControl.Instance.InfoContainerTf;

		// 座標
		Vector2 attackPos = new Vector2(playerCtl.GetHammerCenterPositionX(), 0f);
 
		// The wave spawned for the attack is tracked in _playerWaveCtlList, so Update tests it
		// against enemies every frame until OnPlayerAttackEnded removes it.
		GamePlayerWaveControl waveCtl = GamePlayerWaveControl.Create(et);
		waveCtl.transform.SetParent(infoContainerTf);
		waveCtl.transform.localPosition = et.Position;
		_playerWaveCtlList.Add(waveCtl);

		// 衝撃
		float maxDamage = 1000;
		// Impact size scales with base attack and tops out at 1000: an attack of 250 gives 0.25,
		// and 1500 gives 1.
		float impactScale = Mathf.Min(et.BaseAttack / maxDamage, 1f);
		bool isAttackArea = et.IsAttackArea;

		// Throw attacks get no impact effect. The other types get one at the hammer's x on the
		// ground line (y = 0).
		if(et.WeaponType != WeaponType.THROW){
			GameImpactControl impactCtl = GameImpactControl.Create();
			impactCtl.transform.SetParent(GameAccessControl.Instance.InfoContainerTf);
			impactCtl.transform.localPosition = attackPos;
			impactCtl.RunPlay(impactScale, isAttackArea);
		}

		// 破片演出
		ShowAttackPiece(attackPos, 1f);

		// 会心時、通常時は画面を上げる
		if(et.IsCritical && !et.IsSpecial){
			// Critical hits shake the camera only when they are not specials.
			GameAccessControl.Instance.CameraCtl.AnimCritical();
		}
		 
		// OnAttack is raised after the wave and effects exist, so listeners can rely on them.
		OnAttack(et);
	}

	/// <summary>
	/// プレイヤー攻撃処理が終了しました。
	/// </summary>
	public void OnPlayerAttackEnded(GamePlayerWaveControl ctl) {
		// プレイヤー攻撃処理を実行
		UpdatePlayerAttack(ctl);

		// ステージ情報
		GameStageBaseControl stage = _stage;

		// リレーション更新フラグをリセットする
		for(int i = 0; i < stage.EnemyCtlList.Count; i++){
			GameObjectControl itemCtl = stage.EnemyCtlList[i];
			// Relation update counters are reset after the final hit pass, so the next wave counts
			// again from zero.
			itemCtl.ClearRelationUpdateCnt();
		}

		// リレーションの表示状態を更新
		for(int i = stage.RelationList.Count - 1; 0 <= i; i--){
			// The loop walks backwards so that removing an entry does not skip the one after it.
			TowerRelation relation = stage.RelationList[i];
			if(relation.RemoveEnable){
				// マージ直後で表示対象ではない要素を削除する
				stage.RelationList.Remove(relation);
				continue;
			}

			relation.UpdateView();
		}

		// プレイヤーウエーブ削除
		_playerWaveCtlList.Remove(ctl);
	}

	/// <summary>
	/// プレイヤー攻撃処理の更新
	/// </summary>
	protected void UpdatePlayerAttack(GamePlayerWaveControl waveCtl) {
		GameStageBaseControl stage = _stage;

		// foreachだと処理中にリスト削除が発生したときに変になるので、
		// 一度新たに複製してから走る
		List<GameObjectControl> _ctlList = new List<GameObjectControl>();
		// The snapshot also covers objects added during the pass, which are not hit until the next
		// call.
		_ctlList.AddRange(stage.EnemyCtlList.ToArray());
		 
		// 攻撃距離を現在距離により更新する
		AttackEntity attackEt = waveCtl.AttackEt;
		float distance = waveCtl.GetDistance();
		// DistanceNow is refreshed from the wave's current travel before any hits, so damage uses
		// the distance for this frame.
		attackEt.DistanceNow = distance;
		 

		// 与えたダメージの記録
		double totalDmg = 0;

		// RunDamage returns null when the object is not hit. Only hits count toward totalDmg,
		// which goes into GameData through AddDmg after the loop.
		for (int i = 0, count = _ctlList.Count; i < count; i++) {
			GameObjectControl ctl = _ctlList[i];
			 
			Rect eBound = ctl.GetLocalBounds();
			Vector2 collisionPosition = ctl.GetCollisionPosition();

			// 攻撃範囲と距離を算出する
			float enemyDistance = attackEt.GetDistance(collisionPosition);
			 
			// 実行可能か搭乗員やらなんやらを使って検査し
			// 実行可能だったらダメージを与えて、攻撃力を減少させる
			DamageEntity et = ctl.RunDamage(attackEt);
			if (et != null) {
				waveCtl.RunCollide();
				ShowDamage(new Vector2(eBound.center.x, eBound.yMin), et, DamageType.ENEMY);

				// ブロックのかけら
				GameBlockControl blockCtl = ctl as GameBlockControl;
				if(blockCtl != null){
					// Block pieces scale with both view state and distance: rate = (1 or 0.5) ×
					// max((6 − d)/6, 0.1). With a changed view at d = 3 this gives 0.5, so 3
					// pieces. An unchanged view at d = 8 gives 0.05, so 1 piece.
					float rate = blockCtl.IsViewChanged ? 1f : 0.5f;
					rate *= Mathf.Max((6f - enemyDistance) / 6f, 0.1f);
					ShowBlockPiece(new Vector2(eBound.xMin, eBound.center.y), rate);
				}

				// ダメージの記録
				totalDmg += et.Damage;

				// 範囲ではない攻撃の場合、ヒットしたら削る
				if (!attackEt.IsAttackArea) {
					// A single-target attack stops at its first hit, while an area attack keeps
					// damaging every object in the snapshot.
					break;
				}
			}
		}

		// ダンメージ記録
		DataManager.Instance.Game.AddDmg(totalDmg);
	}

	/// <summary>
	/// エネミー攻撃開始
	/// </summary>
	public void OnEnemyAttackBegin(AttackEntity et) {
		GamePlayerControl playerCtl = GameAccessControl.Instance.PlayerCtl;

		// Attacks that begin after the player has died are not spawned, so they cannot hit a dead
		// player.
		if(!playerCtl.IsLive){
			return;
		}

		GameEnemyWaveControl ctl = GameEnemyWaveControl.Create(et);
		ctl.transform.SetParent(GameAccessControl.Instance.InfoContainerTf);
		ctl.transform.localPosition = et.Position;
		_enemyWaveCtlList.Add(ctl);
	}

	/// <summary>
	/// エネミー攻撃処理が終了しました。
	/// </summary>
	public void OnEnemyAttackEnded(GameEnemyWaveControl ctl) {
		// Once removed, the wave is no longer tested against the player in Update.
		_enemyWaveCtlList.Remove(ctl);
	}

	/// <summary>
	/// 死亡イベント
	/// </summary>
	public void OnDieObject(GameObjectControl ctl) {
		DataManager dataMgr = DataManager.Instance;
		GameData gameData = dataMgr.Game;
		QuestControlData questCtlData = DataManager.Instance.Quest;

		Rect eBound = ctl.GetLocalBounds();

		// Rewards are given only before the result and only for objects that are really dead, so
		// deaths caused by clearing the stage give nothing.
		if(_state != GameState.RESULT && !ctl.IsLive) {
			// 死亡演出
			double score = 0;
			double gold = 0;
			double exp = 0;

			if(ctl is GameTreasureControl) {
				GameTreasureControl treasureCtl = ctl as GameTreasureControl;

				// 宝箱直前のシリアルを記録
				dataMgr.Quest.LastTreasureSerial.Value = questCtlData.CurrentSerial.Value;

				// The treasure serial is saved at once, separately from StopGame's save.
				dataMgr.Save();


				Debug.Log("宝箱でした。 (serial: " + dataMgr.Quest.LastTreasureSerial + ")");
			} else {
				// 取得する経験値、スコア、ゴールドを計算
				float expRate = (100 + dataMgr.Player.Status.AdditionalExp.Percent) * 0.01f;
				float goldRate = (100 + dataMgr.Player.Status.AdditionalGold.Percent) * 0.01f;

				exp = ctl.Exp * Mathf.Clamp(expRate, 0, 2f);
				gold = ctl.Gold * Mathf.Clamp(goldRate, 0, 2f);

				if(ctl is GameEnemyControl) {
					GameEnemyControl enemyCtl = ctl as GameEnemyControl;
					
					// 最終ボスを倒したら、宝箱を出現させる
					bool isCreateTreasure = false;
					// A boss drops a treasure when the quest detail id is 10, or on serial 5
					// before any reborn. The drop comes 0.2 s later at x = 102, past the 100 m
					// stage distance.
					if(enemyCtl.IsBoss && questCtlData.CurrentQuestDetailId == 10){
						isCreateTreasure = true;
					} else if(enemyCtl.IsBoss && dataMgr.Game.RebornCnt == 0 && dataMgr.Quest.CurrentSerial.Value == 5){
						isCreateTreasure = true;
					}
					if(isCreateTreasure){
						DOVirtual.DelayedCall(0.2f, delegate () {
							_stage.DropTreasure(posX: 102f);
						}, true);
					}

					// 実績
					DataManager.Instance.Achievement.Add(AchievementId.ENEMY_CNT, 1);
					if(enemyCtl.IsBoss){
						DataManager.Instance.Achievement.Add(AchievementId.BOSS_CNT, 1);
					}
				}
			}

			ShowScore(eBound.center, score, exp, gold);

			// Gold and exp are added only when positive, and a level-up from AddExp updates the
			// maximum-level achievement.
			if(0 < gold){
				DataManager.Instance.GoldAmount.Add(gold);
			}

			if(0 < exp){
				// レベルアップ
				if(DataManager.Instance.Player.AddExp(exp)){
					DataManager.Instance.Achievement.UpdateMax(AchievementId.LEVEL_MAX, DataManager.Instance.Player.Level);
				}
			}
		}
	}

	#endregion function
  
	#region Unity function

	// Update is called once per frame
	protected void Update () {
		// Nothing advances during INIT, PAUSE or RESULT, so play time, waves and collisions stay
		// frozen.
		if(_state != GameState.PLAY){
			return;
		}
		

		GameStageBaseControl stage = _stage;
		GamePlayerControl playerCtl = GameAccessControl.Instance.PlayerCtl;
		Transform stageCameraTf = GameAccessControl.Instance.StageTf;
		List<GameObjectControl> ctlList = stage.EnemyCtlList; 
		float deltaTime = Time.deltaTime;
 
		// プレイヤー更新
		playerCtl.UpdateView(deltaTime);

		// カメラ更新
		Vector3 camPos = Camera.main.transform.position;
		// The camera leads the player by 3 units and never goes left of the start margin: a player
		// at world x 10 gives camera x 13, and a player at 0 gives 5.
		camPos.x = Mathf.Max(playerCtl.ContainerTf.position.x + 3, STAGE_START_MARGIN);
		UpdateView(camPos.x);

		// ゲームスコア算出
		_playTime = Mathf.Min(_playTime + deltaTime, STAGE_DISTANCE);

		// プレイヤーの攻撃が実行されたら、オブジェクトのヒット判定
		for(int i = 0; i < _playerWaveCtlList.Count; i++){
			// Play time has just advanced, capped at 100 seconds through STAGE_DISTANCE. Each
			// active player wave is tested against enemies every frame, and OnPlayerAttackEnded
			// runs one last test.
			UpdatePlayerAttack(_playerWaveCtlList[i]);
		}

		// 敵の攻撃が実行されたら、プレイヤー自身へのヒット判定
		for(int i = 0; i < _enemyWaveCtlList.Count; i++) {
			GameEnemyWaveControl waveCtl = _enemyWaveCtlList[i];
			AttackEntity attackEt = waveCtl.AttackEt;

			// プレイヤーとの距離表示までの間は表示しない
			float distance = waveCtl.GetDistance();


			// 攻撃を挿入して、プレイヤーの表示を許可するか否か
			waveCtl.Visible = 1f < distance;
			// The wave is hidden until it has travelled more than 1 unit, and its current distance
			// is stored before the damage test.
			attackEt.DistanceNow = distance;

			// プレイヤーの状態を取得
			Rect playerBound = playerCtl.GetLocalBounds();

			// 攻撃範囲と距離を算出する
			float playerAttack = attackEt.GetAttack(playerCtl.GetCollisionRect());

			// RunDamage returns null when the wave does not hit the player, so damage numbers
			// appear only on hits.
			DamageEntity et = playerCtl.RunDamage(attackEt);
			if (et != null) {
				ShowDamage(new Vector2(playerBound.center.x, playerBound.yMin), et, DamageType.PLAYER);
			}

			// 死亡チェック
			if(!playerCtl.IsLive){
				// Death is checked after each enemy wave. ShowDie starts the effects, StopGame
				// records the loss, and the return skips the rest of this frame, including the
				// clear check.
				ShowDie();
				_endType = GameEndType.DIE;
				StopGame();
				return;
			}
		}

		// 衝接判定
		for(int i = 0; i < ctlList.Count; i++){
			// Each stage object resolves its own contact with the player's current local x.
			ctlList[i].RunCollide(
				playerCtl.ContainerTf.localPosition.x
			);
		}

		// 地面上のオブジェクトを検索して、プレイヤーを足場の状態にする
		bool isGround = false;
		for(int i = 0; i < ctlList.Count; i++){
			GameObjectControl enemyCtl = ctlList[i];
			// Only the first live ground object counts: the player walks to its collision x with
			// auto special enabled, and later objects are ignored.
			if(enemyCtl.IsLive && enemyCtl.IsGround){
				// プレイヤーの位置を更新するのと同時に、自動スぺシャル攻撃を有効にする
				float ctlWidth = enemyCtl.GetCollisionPosition().x;
				playerCtl.WalkPositionX = ctlWidth;
				playerCtl.IsSpAutoEnale = true;

				isGround = true;
				break;
			}
		}

		// ゴール位置を先回り計算
		if(!isGround){
			// With no ground object, the player walks toward the stage end (stage x + EndLength)
			// with auto special disabled. A non-positive EndLength leaves the previous target in
			// place.
			if(0 < stage.EndLength){
				playerCtl.WalkPositionX = stageCameraTf.position.x + stage.EndLength;
				playerCtl.IsSpAutoEnale = false;
			} 
		}

		// クリア判定
		if(0 < stage.EndLength){
			float endPosX = stageCameraTf.position.x + stage.EndLength;
			if (_state == GameState.PLAY) {
				// Clear fires once the player's local x reaches the end position. StopGame then
				// sets RESULT, so this cannot fire again.
				if(endPosX <= playerCtl.ContainerTf.localPosition.x) {
					// ゲームクリア
					ShowClear();
					_isCleared = true;
					_endType = GameEndType.CLEAR;
					StopGame();
				}
			}
		}
	}

	/// <summary>
	/// 壁を表示する
	/// </summary>
	private void UpdateView(float posX) {
		GamePlayerControl playerCtl = GameAccessControl.Instance.PlayerCtl;

		Camera cam = Camera.main;

		// 最大値
		float limitPosX = _endType == GameEndType.NONE ? STAGE_DISTANCE : posX;

		// カメラ
		Vector3 camPos = cam.transform.position;
		// During play the camera stays within 5..100: 120 becomes 100, and 3 becomes 5. After any
		// ending the upper limit equals posX, so only the lower limit applies, which lets end
		// animations pan past 100.
		camPos.x = Mathf.Clamp(posX, STAGE_START_MARGIN, limitPosX);
		cam.transform.localPosition = camPos;


		// BG灰色
		GameBgControl bgCtl = GameAccessControl.Instance.BgCtl;
		Transform bgCameraTf = bgCtl.transform;

		Vector2 bgCameraPos = bgCameraTf.localPosition;
		// The background and wave mask follow the camera shifted by the start margin, so they sit
		// at 0 when the camera is at its leftmost x of 5.
		bgCameraPos.x = camPos.x - STAGE_START_MARGIN;
		bgCameraTf.localPosition = bgCameraPos;

		bgCtl.UpdateView(camPos);


		// ウェーブマスク
		Transform WaveMaskTf = GameAccessControl.Instance.WaveMaskTf;
		Vector2 waveMaskPos = WaveMaskTf.localPosition;
		waveMaskPos.x = bgCameraPos.x;
		WaveMaskTf.localPosition = waveMaskPos;
	}

	#region EventHandler

	/// <summary>
	/// タッチ開始
	/// </summary>
	public void OnTouchesBegan() {
		// チャージ中にする - 状態に関わらず触る
		_isTouch = true;

		// _isTouch is recorded in every state so that StartGame can begin charging a touch held
		// during loading. Charging itself happens only in PLAY.
		if(_state != GameState.PLAY){
			return;
		}
		PlayerCharge();
		// _isTouchInPlay stays true for the rest of the run and is passed to the quest result in
		// StopGame.
		_isTouchInPlay = true;
	}

	/// <summary>
	/// タッチ終了
	/// </summary>
	public void OnTouchesEnded() {
		_isTouch = false;

		GamePlayerControl playerCtl = GameAccessControl.Instance.PlayerCtl;

		// チャージ解除するか無視するだけのもの
		if(_state != GameState.PLAY) {
			// A release outside PLAY never attacks. It only drops any charge.
			playerCtl.ClearCharge();
			return;
		}

		// Every release during play counts toward the tap achievement, even when PlayerAttack
		// drops the charge because control is disabled.
		PlayerAttack();

		// 実績
		DataManager.Instance.Achievement.Add(AchievementId.TAP_CNT, 1);
	}

	/// <summary>
	/// ビューイングカメラの位置を移動させる
	/// </summary>
	protected void OnUpdatePosCamera(float y, float duration){
		// The fade view moves opposite to the reported camera y over the same duration.
		GameAccessControl.Instance.FadeViewCtl.transform.DOLocalMoveY(-y, duration);
	}

	#endregion EventHandler 

	#endregion Unity function
}
