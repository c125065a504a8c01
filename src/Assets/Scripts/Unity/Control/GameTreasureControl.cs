/*
 * A treasure chest in the game world. Create instantiates the prefab; Init picks the level,
 * raising it by one for an "up" chest below the maximum, builds the TreasureData and starts
 * loading the reward's icon without waiting, chosen by reward type. Start applies the box texture
 * list, hides the reward group and, for up or accessory chests, loops a tint pulse on the box.
 * UpdateView picks the box frame from Hp. RunDie plays the collect animation, which moves the
 * reward group to a fixed container, then grants the reward and reports the death. Pause and
 * Resume also act on the box tween.
 */
using UnityEngine;
using DG.Tweening;

public class GameTreasureControl : GameObjectControl, IPauseControl {

    /// <summary>
    /// Frame indices for the box part: LIFE1 while Hp is above 0, LIFE2 at 0 or below.
    /// </summary>
    protected enum TexId {
        LIFE1,
        LIFE2,
    }

    [SerializeField]
    protected GameResourcePartControl _boxResPartCtl;
    protected SpriteRenderer _boxRdr = null;

    [SerializeField]
    protected Transform _treasureGrpTf;
    [SerializeField]
    protected Transform _treasureTf;
    [SerializeField]
    protected Transform _treasureLightTf;

    protected TreasureData _treasureDt = null;

    /// <summary>
    /// Last image type, stored as the TexId value plus 1, so 0 means not yet set and the first
    /// UpdateView always counts as a change.
    /// </summary>
    protected int _imageType;

    protected Tween _boxTw;

    public TreasureType Type { get; protected set; }
    public bool IsUp { get; protected set; }
    public Transform TreasureGroupTf { get { return _treasureGrpTf; } }

    protected int _id;
    public int Id { get { return _id; } }

    protected bool _isViewChanged = false;
    public bool IsViewChanged { get { return _isViewChanged; } }

    /// <summary>
    /// Box tint for up chests; CLR_ACC is the tint for accessory rewards.
    /// </summary>
    protected static Color CLR_UP = new Color(1f, 1f, 0f);
    protected static Color CLR_ACC = new Color(111f/255f, 115f/255f, 251f/255f);
    
    /// <summary>
    /// Shared by all chests. It steps by 2 so that each collect animation gets one sorting slot for
    /// the light and the next one for the reward.
    /// </summary>
    protected static int _orderIdx = 0;

    /// <summary>
    /// Shared by all chests so that the collect sound plays at most once every 0.1 s.
    /// </summary>
    private static double _lastSoundTime = 0.0D;
    
    protected static GameTreasureControl Create() {

        var prf = Resources.Load("Prefabs/GameTreasurePrefab");
        var obj = Instantiate(prf) as GameObject;
        var ctl = obj.GetComponent<GameTreasureControl>();
        return ctl;
    }

    public static GameTreasureControl Create(TreasureType type, int level, bool isUp, RewardEntity rewardEt = null) {

    	var ctl = Create();
    	ctl.Init(type, level, isUp, rewardEt);
    	return ctl;
    }

    protected virtual bool Init(TreasureType type, int level, bool isUp, RewardEntity rewardEt) {

    	Type = type;

        // 最大レベルだと UP は作成しない
        if (isUp) { 
            // A chest already at ID_MAX cannot be up. Example: level = ID_MAX with isUp true gives
            // isUp false and the level stays the same.
            isUp = level < TreasureData.ID_MAX;
        }

        // An up chest uses the next level, for example 3 becomes 4, and the result is kept within
        // ID_MIN..ID_MAX.
        level = Mathf.Clamp(((isUp)? level + 1 : level), TreasureData.ID_MIN, TreasureData.ID_MAX);
        _id = level;
        IsUp = isUp;

        var dt = TreasureData.Create(Type, level, rewardEt);
    	SetData(dt);

    	// Reward types not listed here get no reward image.
    	switch (dt.RewardEt.Type) {
    	case RewardType.GEM:  InitGemView ((IntAmountRewardEntity)dt.RewardEt); break;
    	case RewardType.GOLD: InitGoldView((DoubleAmountRewardEntity)dt.RewardEt); break;

    	case RewardType.WEAPON:   InitWeaponView   ((EquipRewardEntity)dt.RewardEt); break;
    	case RewardType.WEAR_HEAD:InitHeadWearView ((EquipRewardEntity)dt.RewardEt); break;
    	case RewardType.WEAR_BODY:InitBodyWearView ((EquipRewardEntity)dt.RewardEt); break;
    	case RewardType.WEAR_ACC: InitAccWearView  ((EquipRewardEntity)dt.RewardEt); break;
        }
        return true;
    }

    public void SetData (TreasureData dt) {
    	_treasureDt = dt;

        // Starts at full health, with Hp equal to HpMax.
        HpMax = dt.Hp.Value;
        Hp = dt.Hp.Value;
        Defense = dt.Defense.Value;
    	_size = dt.Size;

    }

    /// <summary>
    /// 前に初期化が必要
    /// </summary>
    protected override void Awake() {
        base.Awake();

        // Removed again in OnDestroy. Each time the box part updates, it applies this chest's
        // texture list again.
        _boxResPartCtl.OnUpdate += OnUpdateResourcePart;
        _boxRdr = _boxResPartCtl.GetComponent<SpriteRenderer>();
    }

    protected override void OnDestroy() {

		// イベント解除
        _boxResPartCtl.OnUpdate -= OnUpdateResourcePart;

        if (_boxTw != null) {
            _boxTw.Kill();
            _boxTw = null;
        }
        base.OnDestroy();
    }

    protected void Start () {

        // The reward stays hidden until AnimGet shows it.
        SetTreasureVisible (false);

        if (_treasureDt != null) {
            _boxResPartCtl.UpdateTexList(_treasureDt.BoxId);
        }

    	UpdateView();

    	bool update = false;
        if (IsUp) {

            // The up tint wins over the accessory tint.
            _boxRdr.material.SetColor("_Color", CLR_UP);
            update = true;

        } else if (_treasureDt != null && _treasureDt.RewardEt.Type == RewardType.WEAR_ACC) {

            _boxRdr.material.SetColor("_Color", CLR_ACC);
            update = true;
        }

        if (update == true) {

            // Starts at 0.3, then the loop moves between 0.4 and 0.7 every second without end,
            // until the tween is killed.
            UpdateBoxColorRate (0.3f);

            var seq = DOTween.Sequence();
            seq.SetLoops(-1);
            seq.Append(DOVirtual.Float(0.4f, 0.7f, 1f, UpdateBoxColorRate));
            seq.Append(DOVirtual.Float(0.7f, 0.4f, 1f, UpdateBoxColorRate));
            _boxTw = seq;
        }
    }

    public override void Pause () {
        base.Pause();
        if (_boxTw != null) {
            _boxTw.Pause();
        }
    }

    public override void Resume () {
        base.Resume();
        if (_boxTw != null) {
            _boxTw.Play();
        }
    }

    protected void SetTreasureVisible(bool visible) {

        var rdrs = _treasureGrpTf.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < rdrs.Length; i++) {
            rdrs[i].enabled = visible;
        }
    }

    /// <summary>
    /// 衝突判定矩形の取得
    /// </summary>
    /// <returns></returns>
    public override Rect GetCollisionRect() {

        // Uses the data size, so SetData must have run first.
        return new Rect(GetCollisionPosition(), _treasureDt.Size);
    }

    public RewardEntity Reward () {
    	return _treasureDt.RewardEt;
    }

    /// <summary>
    /// 登場演出
    /// </summary>
    public void RunDrop () {

    	// Drop effect: full up tint, fading to 0 over 0.5 s after a 0.2 s wait, with a single hop
    	// in place of height 0.1.
    	_boxRdr.material.SetColor("_Color", CLR_UP);
    	UpdateBoxColorRate(1f);

        var seq = DOTween.Sequence();
        seq.AppendInterval(0.2f);
        seq.Append(DOVirtual.Float(1f, 0f, 0.5f, UpdateBoxColorRate));

    	_boxTw = seq;

        _boxRdr.transform.DOJump(Vector3.zero, 0.1f, 1, 0.4f).SetRelative();

    }

    /// <summary>
    /// 死んだ時
    /// </summary>
    public override void RunDie () {

    	// 空に昇って離れる

    	OnRemove(2f);
    	AnimGet();

        var playTm = Time.time;
        // Time.time is shared game time, so many chests dying in the same 0.1 s play the sound
        // only once.
        if ((_lastSoundTime + 0.1f) <= playTm) {
            Singleton<SoundManager>.Instance.PlaySound (SoundType.BlockDie);
            _lastSoundTime = playTm;
        }

        // 報酬設定
        RewardEntity.OnReward(_treasureDt.RewardEt);
        OnDie(this);
    }

    protected void OnLoadedInitView (SpriteRenderer rdr, Texture2D tex, Rect bounds) {

        // The pivot is the bounds centre divided by the texture size in units; a texture 2 units
        // wide with a bounds centre at x = 1 gets a pivot x of 0.5.
        var max = Utils.DotToUnit(tex.width, tex.height);
    	var p = new Vector2(bounds.center.x / max.x, bounds.center.y / max.y);

    	tex.filterMode = FilterMode.Point;
    	var sp = Sprite.Create(tex,
  			new Rect(0, 0, tex.width, tex.height), p, Utils.GetDotPerUnit());
  		rdr.sprite = sp;
    }

    protected void InitWeaponView (EquipRewardEntity et) {

    	var dt = (WeaponData)et.Data;

        var rdr = _treasureTf.GetComponent<SpriteRenderer>();
        rdr.sprite = null;

        // The texture loads later; the sprite stays null until the callback runs.
        TexturePart.Create($"Textures/Weapon/weapon_{dt.Id:000}")
            .Load(delegate(TexturePart prt) {
            OnLoadedInitView(rdr, prt.Texture, dt.Bounds);
        });

        // The weapon image is tilted by -45 degrees.
        _treasureTf.rotation = Quaternion.Euler(new Vector3(0f, 0f, -45f));
    }

  	protected void InitHeadWearView (EquipRewardEntity et) {

  		var dt = (WearData)et.Data;

        var rdr = _treasureTf.GetComponent<SpriteRenderer>();
        rdr.sprite = null;
        TexturePart.Create($"Textures/Players/wear_head_{dt.Id:000}")
            .Load( (TexturePart prt) => {
                OnLoadedInitView(rdr, prt.Texture, dt.Bounds);
        });
  	}

  	protected void InitBodyWearView (EquipRewardEntity et) {

  		var dt = (WearData)et.Data;

        var rdr = _treasureTf.GetComponent<SpriteRenderer>();
        rdr.sprite = null;

        TexturePart.Create($"Textures/Players/wear_body_{dt.Id:000}")
            .Load(delegate(TexturePart prt) {
            OnLoadedInitView(rdr, prt.Texture, dt.Bounds);
        });
  	}

  	protected void InitAccWearView (EquipRewardEntity et) {

        // アクセサリ

  		var dt = (WearData)et.Data;

        var rdr = _treasureTf.GetComponent<SpriteRenderer>();
        rdr.sprite = null;
        TexturePart.Create($"Textures/Players/wear_acc_{dt.Id:000}")
            .Load(delegate(TexturePart prt) {

            OnLoadedInitView(rdr, prt.Texture, dt.Bounds);
        });
  	}

  	protected void InitGoldView (DoubleAmountRewardEntity et) {

    	double amount = et.Amount;

        var rdr = _treasureTf.GetComponent<SpriteRenderer>();
        rdr.sprite = null;
        // Always loads image 01; the bounds cover the whole texture, so the pivot is its centre.
        TexturePart.Create($"Textures/PlayersEtc/money_{1:00}")
            .Load(delegate(TexturePart prt) {
            var tex = prt.Texture;
            OnLoadedInitView(rdr, prt.Texture, Utils.DotToUnit(0, 0, tex.width, tex.height));
        });
  	}

  	protected void InitGemView (IntAmountRewardEntity et) {

        var rdr = _treasureTf.GetComponent<SpriteRenderer>();
        rdr.sprite = null;
        TexturePart.Create($"Textures/PlayersEtc/gem_{1:00}")
            .Load(delegate(TexturePart prt) {
            var tex = prt.Texture;
            OnLoadedInitView(rdr, prt.Texture, Utils.DotToUnit(0, 0, tex.width, tex.height));
        });
  	}

    /// <summary>
    /// 取る時
    /// </summary>
    protected void AnimGet () {

        // The light uses sortingOrder and the reward uses sortingOrder + 1. The counter returns to
        // 0 once it reaches 200000.
        int sortOrder = 200 + _orderIdx;
        _orderIdx+=2;

        if (200000 <= _orderIdx) {
            _orderIdx = 0;
        }

        if (_boxTw != null) {
            _boxTw.Kill();
            _boxTw = null;
        }

        SetTreasureVisible(true);

        // Adds the gap between BasePosition and the current local x to the group position; the
        // world y is set to 0.4.
        float offX = BasePosition.x - transform.localPosition.x;
    	var pos = _treasureGrpTf.position;
        pos.x += offX;
        pos.y = 0.4f;

        // 1.5 units up, minus the camera's local y, in the local space of the fixed container.
        var tarPos = new Vector3(0f, 1.5f - Camera.main.transform.localPosition.y, 0f);

        // fixContainerTf
        _treasureGrpTf.SetParent(GameAccessControl.Instance.FixContainerTf);

        _treasureGrpTf.position = pos;
        _treasureGrpTf.DOLocalMove(tarPos, 0.5f, false);

	    {
            // 宝箱中身
            var rdr = _treasureTf.GetComponent<SpriteRenderer>();
            var mat = rdr.material;
            rdr.sortingLayerName = "Fade";
            rdr.sortingOrder = sortOrder + 1;
            _treasureTf.localScale = new Vector3(0.1f, 0.1f, 1f);
            // A duration of 0 makes the reward fully transparent at once.
            rdr.DOFade(0f, 0f);

            // 箱が消えて出現
            Sequence boxSeq = DOTween.Sequence();
            boxSeq.Append(_treasureTf.DOScale(new Vector3(1f, 1f, 1f), 0.4f));
            boxSeq.Append(_treasureTf.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.1f));
            boxSeq.Append(_treasureTf.DOScale(new Vector3(1f, 1f, 1f), 0.1f));
            boxSeq.AppendInterval(1.4f);
            boxSeq.Append(_treasureTf.DOScale(new Vector3(0.9f, 0.9f, 1f), 0.2f));
 
            // The variable is used again; the earlier sequence still plays. Fade in 0.2 s, hold
            // 1.8 s, fade out 0.2 s, then destroy the whole reward group.
            boxSeq = DOTween.Sequence();
            boxSeq.Append(rdr.DOFade(1f, 0.2f));
            boxSeq.AppendInterval(1.8f);
            boxSeq.Append(rdr.DOFade(0f, 0.2f));
            boxSeq.OnComplete(delegate() {
                Object.Destroy(_treasureGrpTf.gameObject);
             });

            // After 0.7 s, the reward's _ColorRate goes from 1 to 0 over 0.3 s.
            boxSeq = DOTween.Sequence();
            boxSeq.AppendInterval(0.7f);
            boxSeq.Append(DOVirtual.Float(1f, 0f, 0.3f, delegate(float val) {
                mat.SetFloat("_ColorRate", val);
            }));
        }

        {
            // ゴールド
            // 箱が消えて出現
            var rdr = _treasureLightTf.GetComponent<SpriteRenderer>();
            rdr.sortingLayerName = "Fade";
            rdr.sortingOrder = sortOrder;

            _treasureLightTf.localScale = new Vector3(0.1f, 0.1f, 1f);
            rdr.DOFade(0f, 0f);
            // A half turn over 8 s; the group is destroyed after about 2.2 s, so only part of the
            // turn is seen.
            _treasureLightTf.DORotate(new Vector3(0f, 0f, -180f), 8f, RotateMode.Fast).SetRelative();

            Sequence litSeq = DOTween.Sequence();
            litSeq.AppendInterval(0.3f);
            litSeq.Append(_treasureLightTf.DOScale(new Vector3(0.8f, 0.8f, 1f), 0.2f));
            litSeq.AppendInterval(1.4f);
            litSeq.Append(_treasureLightTf.DOScale(new Vector3(0.7f, 0.7f, 1f), 0.2f));

            litSeq = DOTween.Sequence();
            litSeq.AppendInterval(0.3f);
            litSeq.Append(rdr.DOFade(0.5f, 0.2f));
            litSeq.AppendInterval(1.4f);
            litSeq.Append(rdr.DOFade(0f, 0.2f));


            // 代わりに箱に光
            {
                // After 0.6 s, the box _ColorRate rises from 0 to 1 while the alpha of this yellow
                // tint falls from 1 to 0.
                var clr = new Color(1f, 0.9f, 0.1f);
                _boxRdr.material.SetColor("_Color", clr);

                Sequence boxSeq = DOTween.Sequence();
                boxSeq.AppendInterval(0.6f);
                boxSeq.Append(DOVirtual.Float(0f, 1f, 0.2f, delegate(float value) {

                    clr.a = 1f - value;
                    _boxRdr.material.SetFloat("_ColorRate", value);
                    _boxRdr.material.SetColor("_Color", clr);
                }));
            }
      }
    }


	/// <summary>
	/// 表示状態の更新
	/// </summary>
	public override void UpdateView() {
        base.UpdateView();

		int imgType = 0;

		// 体力0
		if (Hp <= 0) {

			_boxResPartCtl.UpdateView((int)TexId.LIFE2);
			imgType = (int)TexId.LIFE2 + 1;
		}
		// 体力あり
		else {

			_boxResPartCtl.UpdateView((int)TexId.LIFE1);
			imgType = (int)TexId.LIFE1 + 1;
		}

        // IsViewChanged is true only when the box frame differs from the one set by the last call.
        _isViewChanged = (_imageType != imgType);
        _imageType = imgType;
	}

    protected void UpdateBoxColorRate (float rate) {

        // Fetched here if Awake has not set it yet.
        if (_boxRdr == null) {
            _boxRdr = _boxResPartCtl.GetComponent<SpriteRenderer>();
        }

        _boxRdr.material.SetFloat("_ColorRate", rate);
    }

    protected void OnUpdateResourcePart (GameResourcePartControl ctl) {
        // The ctl argument is not used; the box list comes from _treasureDt, which must be set.
        _boxResPartCtl.UpdateTexList(_treasureDt.BoxId);  
    }
}
