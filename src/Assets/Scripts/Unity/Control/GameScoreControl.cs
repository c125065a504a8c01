/*
 * Shows a floating readout of gold, experience and score: for each value of at least 1 it builds a
 * unit sprite and digit sprites, placed right to left inside a container, then centres the row. A
 * DOTween sequence shows the row, lifts it and fades it out, and then destroys the object. Two
 * static counters are shared by all live readouts: Awake raises them and OnDestroy lowers them, so
 * each newer readout gets a higher sorting order. Pause and Resume act on the stored sequence.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// スコアコントロール
/// </summary>
public class GameScoreControl : GameBaseScoreControl, IPauseControl {

    /// <summary>
    /// Picks the unit texture suffix in CreateUnitSprite.
    /// </summary>
    public enum UnitType {
        PT,
        PTS,
        EXP,
        G,
    }

    /// <summary>
    /// Base sorting order; each readout adds _orderMax to it, so one created later draws above the
    /// ones before it.
    /// </summary>
    protected const int ORDER_BASE = 200;  // 0:背景, 100:オーバーレイ, 200:UI背景, 300:UI前景, 1000:フェード

    /// <summary>
    /// Goes up by one on each Awake, up to 100. It goes back to 0 only when _order reaches 0, so
    /// the sorting order keeps rising while any readout is still alive.
    /// </summary>
    protected static int _orderMax = 0;

    /// <summary>
    /// Number of live readouts, capped at 100 and never below 0.
    /// </summary>
    protected static int _order = 0;

    [SerializeField]
    protected Transform _containerTf;

    /// <summary>
    /// The running show, rise and fade sequence; OnDestroy kills it so it cannot call back into a
    /// destroyed object.
    /// </summary>
    protected Tween _tw = null;

    /// <summary>
    /// Awake runs inside Instantiate, so the static counters are already raised when this returns.
    /// </summary>
    public static GameScoreControl Create() {

        var prf = Resources.Load("Prefabs/GameScorePrefab");
        var obj = Instantiate(prf) as GameObject;
        var ctl = obj.GetComponent<GameScoreControl>();
        return ctl;
    }

    protected void OnDestroy() {

        if (_tw != null) { 
            _tw.Kill();
            _tw = null;
        }

    	// テクスチャ解放
    	this.DestroySprites ();

        _order = Mathf.Max(_order - 1, 0);
        if (_order <= 0) {
            _orderMax = 0;
        }
    }

    public virtual void Pause () {
        if (_tw != null) {
            _tw.Pause();
        }
    }

    public virtual void Resume () {
        if (_tw != null) {
            _tw.Play();
        }
    }

    protected void Remove () {
        Destroy(gameObject);
    }

    protected Transform CreateUnitSprite (UnitType type) {

        var spriteTf = CreateSprite();
        var rdr = spriteTf.GetComponent<SpriteRenderer>();

        spriteTf.gameObject.name = "Unit";
        rdr.sortingLayerName = "UI";
        // Uses the same order as the digit sprites in RunPlay, so the unit and the digits stack
        // alike.
        rdr.sortingOrder = ORDER_BASE + _orderMax;

        rdr.sprite = null;

        string unitName = string.Empty;

        switch (type) {
            case UnitType.PT:  unitName = "pt"; break;
            case UnitType.PTS: unitName = "pts"; break;
            case UnitType.EXP: unitName = "exp"; break;
            case UnitType.G:   unitName = "g"; break;
        }

        // "Textures/Etc/damage_pt

        string texName = $"Textures/Etc/damage_{unitName}";
        var tex = Resources.Load<Texture2D>(texName);
        // Pivot (1,0) is the bottom-right corner, so the sprite extends left from its local
        // position, matching the right-to-left layout in RunPlay.
        rdr.sprite = Sprite.Create(tex,
  			new Rect(0, 0, tex.width, tex.height), new Vector2(1.0f, 0f), 16f);

        // RunPlay parents this sprite again under _containerTf right after this call.
        spriteTf.SetParent(transform);
        spriteTf.localScale = new Vector3(0.5f, 0.5f, 1f);

        return spriteTf;
    }

    protected void Awake() {
        _order = Mathf.Min(_order + 1, 100);
        _orderMax = Mathf.Min(_orderMax + 1, 100);
    }

    /// <summary>
    /// Example: with gold 0, exp 5 and score 120, gold is skipped, "5 exp" is placed at the far
    /// right and "120 pts" to its left, and the row is centred.
    /// </summary>
    public void RunPlay(Vector2 pos, double score, double exp, double gold) {

    	float offsetX = 0f;
        // Counts down 3, 2, 1, so gold is placed first at the right edge, then exp, then score,
        // because offsetX only ever decreases.
        for (int i = 3; 1 <= i; i--) {

    		double val = 0;
            UnitType type = UnitType.G;
            Color clr = Constants.CLR_STD;

            switch (i) {
    		case 1:  // score
    			val = score;
                // A score above 1 takes "pts"; exactly 1 takes "pt". Values below 1 never reach
                // this point.
                type = (1 < score)? UnitType.PTS : UnitType.PT;
    		    clr = Constants.CLR_SCORE;
    			break;
    		case 2:  // exp
    			val = exp;
    			type = UnitType.EXP;
    		    clr = Constants.CLR_EXP;
    			break;
    		case 3:  // gold
    			val = gold;
    			type = UnitType.G;
    		    clr = Constants.CLR_GOLD;
    			break;
    		}

    		// Any value below 1, zero included, is left out. If all three are left out, offsetX
    		// stays 0 and the container is placed at x = 0.
    		if (val < 1)
    		    continue;

            // Adds a one-dot gap between groups, but only once something has been placed.
            if (offsetX < 0f)
                offsetX -= Utils.DotToUnit(1f);

            // 数値の末尾に、単位を付加
            var unitTf = CreateUnitSprite(type);
            unitTf.SetParent(_containerTf);
            unitTf.localPosition = new Vector2(offsetX, 0f);

            /////
            Color unitClr = Color.Lerp(clr, Color.black, 0.2f);
            unitTf.GetComponent<SpriteRenderer>().color = unitClr;
            // Bounds are in world units; moves left by the sprite width.
            offsetX -= unitTf.GetComponent<SpriteRenderer>().bounds.size.x;
            /////

            // スコアの数値は、下位より一つ上（数値の右側）
            string str = Utils.GetScoreString(val, true);
            // Reads characters from the end of the string, so each digit lands left of the one
            // placed before it.
            for (int j = 0; j < str.Length; j++) {

                // 右から取得
                string num = str.Substring(str.Length - 1 - j, 1);

                var numTf = CreateNumberSprite(num, "UI", ORDER_BASE + _orderMax);
                // A character with no sprite is skipped and takes no width.
                if (numTf == null)
                    continue;

                numTf.SetParent(_containerTf);
                numTf.localPosition = new Vector2(offsetX, 0f);
                numTf.localScale = new Vector3(0.5f, 0.5f, 1f);

                /////
                numTf.GetComponent<SpriteRenderer>().color = clr;
                offsetX -= numTf.GetComponent<SpriteRenderer>().bounds.size.x;
                /////
            }
        }

        // 中央揃え、ということで、先ほどの左に行く分を除いて再調整
        Vector2 cp = _containerTf.localPosition;
        // offsetX is the negative total width. Moving the container right by half of it centres
        // the row: with a width of 3, the container x becomes 1.5.
        cp.x = Mathf.Abs(offsetX) * 0.5f;
        _containerTf.localPosition = cp;


        // Draws after its siblings in the hierarchy.
        transform.SetAsLastSibling();
        transform.localPosition = pos;

        // 透明
        UpdateAlpha(0f);

        // Timeline: wait 0.3 s, jump at once to alpha 200/255, wait 0.1 s, rise 4 dots over 0.2 s,
        // fade to 0 over 0.25 s, then destroy. About 0.85 s in total.
        var seq = DOTween.Sequence();
        seq.AppendInterval(0.3f);
        seq.Append(DOVirtual.Float(0f, 200f/255f, 0f, delegate(float value) {
            UpdateAlpha(value);
        }));
        seq.AppendInterval(0.1f);
        seq.Append(transform.DOLocalMoveY(Utils.DotToUnit(4f), 0.2f, false).SetRelative().SetEase(Ease.Linear));	
        seq.Append(DOVirtual.Float(200f/255f, 0f, 0.25f, delegate(float value) {
            UpdateAlpha(value);
        }));

        seq.AppendCallback(OnRunPlayEnd);
        _tw = seq;
    }

    public void OnRunPlayEnd () {
        Remove();
    }

    /// <summary>
    /// Changes only the alpha of each SpriteRenderer under this object and keeps its RGB tint.
    /// </summary>
    protected void UpdateAlpha (float a) {

		var rdrs = transform.GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0; i < rdrs.Length; i++) {
			var clr = rdrs[i].color;
			clr.a = a;
			rdrs[i].color = clr;
		}
    }
}
