/*
 * Draws a horizontal attack area as three sprites, a lead cap, an end cap and a stretched body
 * between them, and repeats that layout for a travelling charge effect and a completion flash.
 * UpdateView sizes the area from the distance the base class holds, OnUpdateChargeEff sweeps the
 * effect along that length on every call, and RunComplete copies the area's shape onto the flash
 * sprites and fades them. RunStart zeroes the effect so a reused instance starts empty, and Start
 * and RunStop hide all nine sprites.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// プレイヤー用横持ち攻撃エリアコントローラ
/// </summary>
public class GamePlayerHorizonAreaControl : GamePlayerAreaControl
{
    [SerializeField]
    protected Transform _leadAreaTf;            // 先端部分
    [SerializeField]
    protected Transform _endAreaTf;             // 終端部分
    [SerializeField]
    protected Transform _bodyAreaTf;            // 間部分
    [SerializeField, Space(10f)]
    protected Transform _leadAreaEffTf;         // 先端部分
    [SerializeField]
    protected Transform _endAreaEffTf;          // 終端部分
    [SerializeField]
    protected Transform _bodyAreaEffTf;         // 間部分
    [SerializeField, Space(10f)]
    protected Transform _leadAreaEffCompTf;     // 先端部分
    [SerializeField]
    protected Transform _endAreaEffCompTf;      // 終端部分
    [SerializeField]
    protected Transform _bodyAreaEffCompTf;     // 間部分

    /// <summary>
    /// Length of the lead part, capped at 1; it and _bodyDis are recomputed by every UpdateView and
    /// together give the full area length that the charge effect wraps at.
    /// </summary>
    protected float _leadDis;   // 先端部分距離
    protected float _bodyDis;   // 終端部分距離

    /// <summary>
    /// ゲーム用クリエーター
    /// </summary>
    /// <returns></returns>
    static public new GamePlayerHorizonAreaControl Create()
    {
        // The prefab must carry this component on its root, or out_ctl comes back null.
        GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlayerHorizonAreaPrefab"));
        GamePlayerHorizonAreaControl out_ctl = obj.GetComponent<GamePlayerHorizonAreaControl>();
        return out_ctl;
    }

    /// <summary>
    /// インスペクタ上のステータスから実行
    /// </summary>
    protected void Start()
    {
    	// Every part starts hidden, and UpdateView shows the area and effect sprites once there is
    	// a positive distance.
    	var render = _leadAreaTf.GetComponent<SpriteRenderer>();
    	render.enabled = false;
    	render = _endAreaTf.GetComponent<SpriteRenderer>();
    	render.enabled = false;
    	render = _bodyAreaTf.GetComponent<SpriteRenderer>();
    	render.enabled = false;

    	render = _leadAreaEffTf.GetComponent<SpriteRenderer>();
    	render.enabled = false;
    	render = _endAreaEffTf.GetComponent<SpriteRenderer>();
    	render.enabled = false;
    	render = _bodyAreaEffTf.GetComponent<SpriteRenderer>();
    	render.enabled = false;

    	render = _leadAreaEffCompTf.GetComponent<SpriteRenderer>();
    	render.enabled = false;
    	render = _endAreaEffCompTf.GetComponent<SpriteRenderer>();
    	render.enabled = false;
    	render = _bodyAreaEffCompTf.GetComponent<SpriteRenderer>();
    	render.enabled = false;
    }

    public override void RunStart()
    {
    	base.RunStart();

        		// 再利用を考慮して、ポジションをリセットする
    	_leadDis = 0f;
		_bodyDis = 0f;
        // Only scale is reset; OnUpdateChargeEff reads the lead effect's position plus scale as
        // its current extent, so a zero scale restarts the sweep close to the start.
        _leadAreaEffTf.localScale = new Vector3(0f, 0f, 1f);
        _endAreaEffTf.localScale = new Vector3(0f, 0f, 1f);
        _bodyAreaEffTf.localScale = new Vector3(0f, 0f, 1f);
    }

    public override void RunComplete()
    {
    	base.RunComplete();

        // コンプ演出
        _leadAreaEffCompTf.localScale = _leadAreaTf.localScale;
        _leadAreaEffCompTf.localPosition = _leadAreaTf.localPosition;
    	// The end and body flash sprites take only the scale; the lead one also needs the
    	// position, because its x holds the body length.
    	SetEffCompAnim(_leadAreaEffCompTf);

        _endAreaEffCompTf.localScale = _endAreaTf.localScale;
    	SetEffCompAnim(_endAreaEffCompTf);

        _bodyAreaEffCompTf.localScale = _bodyAreaTf.localScale;
    	SetEffCompAnim(_bodyAreaEffCompTf);
    }

    /// <summary>
    /// Makes the sprite visible at zero alpha, then fades it to 200/255 in 0.05 s and back to 0 in
    /// 0.3 s; the renderer stays enabled until RunStop turns it off.
    /// </summary>
    protected void SetEffCompAnim(Transform tf)
    {
        var render = tf.GetComponent<SpriteRenderer>();
        Color col = render.color;
        col.a = 0f;
        render.enabled = true;
        render.color = col;

        Sequence seq = DOTween.Sequence();
        seq.Append(render.DOFade(200 / 255f, 0.05f));
        seq.Append(render.DOFade(0f, 0.3f));
    }

    public override void RunStop()
    {
    	var render = _leadAreaTf.GetComponent<SpriteRenderer>();
    	render.enabled = false;
    	render = _endAreaTf.GetComponent<SpriteRenderer>();
    	render.enabled = false;
    	render = _bodyAreaTf.GetComponent<SpriteRenderer>();
    	render.enabled = false;

    	render = _leadAreaEffTf.GetComponent<SpriteRenderer>();
    	render.enabled = false;
    	render = _endAreaEffTf.GetComponent<SpriteRenderer>();
    	render.enabled = false;
    	render = _bodyAreaEffTf.GetComponent<SpriteRenderer>();
    	render.enabled = false;

    	render = _leadAreaEffCompTf.GetComponent<SpriteRenderer>();
    	render.enabled = false;
    	render = _endAreaEffCompTf.GetComponent<SpriteRenderer>();
    	render.enabled = false;
    	render = _bodyAreaEffCompTf.GetComponent<SpriteRenderer>();
    	render.enabled = false;

    	// The sprites are hidden before base.RunStop runs.
    	base.RunStop();
    }

    public override void UpdateView(float distance, ChargeRateEntity rateEt)
    {
        base.UpdateView(distance, rateEt);

        // Reads _distance only after base.UpdateView has run. For a distance of 3.5 the lead gets
        // 1 and the body 2.5, so the lead sits at x 2.5; for 0.4 the lead shrinks to 0.4 and the
        // body to 0.
        _leadDis = Mathf.Min(_distance, 1f);
        _bodyDis = Mathf.Max(_distance - _leadDis, 0f);

        Vector3 pos = _leadAreaTf.localPosition;
        pos.x = _bodyDis;

        // A zero or negative distance hides both the area and the effect, but not the completion
        // flash.
        bool visible = 0f < _distance;

        _leadAreaTf.localScale = new Vector3(_leadDis, _leadDis, 1f);
        _leadAreaTf.localPosition = pos;

        _endAreaTf.localScale = _leadAreaTf.localScale;
        _bodyAreaTf.localScale = new Vector3(_bodyDis, 1f, 1f);

        _leadAreaTf.GetComponent<Renderer>().enabled = visible;
        _endAreaTf.GetComponent<Renderer>().enabled = visible;
        _bodyAreaTf.GetComponent<Renderer>().enabled = visible;

        _leadAreaEffTf.GetComponent<Renderer>().enabled = visible;
        _endAreaEffTf.GetComponent<Renderer>().enabled = visible;
        _bodyAreaEffTf.GetComponent<Renderer>().enabled = visible;
    }

    protected override void OnUpdateChargeEff(float time)
    {
        base.OnUpdateChargeEff(time);

        var data = DataManager.Instance;
        PlayerData player = data.Player;

        // The effect's current tip is its lead position plus lead scale, which equals its last
        // lead + body length, so the tip moves forward by a step based on agility: (1 + 3 × 1) ×
        // time × 4 at Agility 255, and 4 × time at Agility 0.
        float adr = _leadAreaEffTf.localPosition.x + _leadAreaEffTf.localScale.x + (1f + (3f * (player.Status.Agility.Value / 255f))) * time * 4f;
        
        // When the tip reaches the area's full length, the sweep wraps back to the start, so the
        // effect loops along the area.
        if (_leadDis + _bodyDis <= adr)
        {
            adr = 0f;
        }

        // Split the same way as UpdateView, so the effect lines up with the area sprites.
        float lead = Mathf.Min(adr, 1f);
        float body = Mathf.Max(adr - lead, 0f);

        Vector3 pos = _leadAreaEffTf.localPosition;
        pos.x = body;

        _leadAreaEffTf.localScale = new Vector3(lead, lead, 1f);
        _leadAreaEffTf.localPosition = pos;

        _endAreaEffTf.localScale = _leadAreaEffTf.localScale;
        _bodyAreaEffTf.localScale = new Vector3(body, 1f, 1f);
    }
}
