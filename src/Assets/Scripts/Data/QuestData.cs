/*
 * Keeps one quest's settings and totals its progress across its branch entries in DetailList.
 * Create sets Id before Init, and Init hands the object to QuestMaster.SetData for that Id. Init
 * then subscribes to the OnUpdate event of each branch in the list. Each branch update reruns
 * UpdateCnt, which recomputes the totals from scratch and raises this object's own OnUpdate.
 * Loading and resetting also recompute the totals, but quietly. Saving and loading pass the same
 * reader or writer to each branch in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestData : Data, IRelationSave
{
    /// <summary>
    /// Star count range for a branch; the maximum matches the 5 that QuestDetailData.StarCntMax
    /// returns for star branches.
    /// </summary>
    public
    const long STAR_CNT_MIN = 0;
    public
    const long STAR_CNT_MAX = 5;

    protected
    bool _coverEnable;
    protected
    float _timeBonusRate;
    protected
    int _enemyCnt;
    protected
    int _bossCnt;
    protected
    string _name = string.Empty;
    protected
    Color _color = Color.white;
    protected
    Color _coverColor = Color.white;

    // コンストラクタ
    protected QuestData()
    {
        // Counts start at zero and the list starts empty, so the loops here see no branches until
        // something fills DetailList.
        StarCnt = 0;
        StarCntMax = 0;
        DetailList = new List<QuestDetailData>();
    }

    // クエスト番号
    public int Id { get; protected set; }

    // クエスト名
    public string Name
    {
        get
        {
            return _name;
        }
    }

    // カラー
    public Color Color
    {
        get
        {
            return _color;
        }
    }

    // 表紙使用
    public bool CoverEneble
    {
        get
        {
            return _coverEnable;
        }
    }

    // 表紙色
    public Color CoverColor
    {
        get
        {
            return _coverColor;
        }
    }

    // タイムボーナス倍率
    public float TimeBonusRate
    {
        get
        {
            return _timeBonusRate;
        }
    }

    // 敵の数
    public int EnemyCnt
    {
        get
        {
            return _enemyCnt;
        }
    }

    // ボス戦数
    public int BossCnt
    {
        get
        {
            return _bossCnt;
        }
    }

    // 獲得済み星
    public long StarCnt { get; protected set; }

    // 獲得可能な星
    public long StarCntMax { get; protected set; }

    // プレイ回数
    public long PlayCnt { get; protected set; }

    // クリア回数
    public long ClearCnt { get; protected set; }

    // 枝番リスト
    public List<QuestDetailData> DetailList { get; protected set; }

    // 生成
    static public QuestData Create(int id)
    {
        // Id must be assigned before Init, because Init passes it to QuestMaster.SetData.
        var obj = new QuestData();
        obj.Id = id;
        obj.Init();
        return obj;
    }

    // 破棄
    ~QuestData()
    {
        // Detaches the handler from every branch still in the list.
        for (int i = 0; i < DetailList.Count; i++)
        {
            DetailList[i].OnUpdate -= OnUpdateDetail;
        }
    }

    // 初期化
    protected void Init()
    {
        _classId = string.Format("Quest");
        QuestMaster.SetData(this, Id);

        // DetailDataのイベント登録
        for (int i = 0; i < DetailList.Count; i++)
        {
            DetailList[i].OnUpdate += OnUpdateDetail;
        }
    }

    // 枝番取得
    public QuestDetailData GetDetail(int detailId)
    {
        // Linear search that returns the first branch with a matching DetailId, or null when none
        // match.
        for (int i = 0; i < DetailList.Count; i++)
        {
            if (DetailList[i].DetailId == detailId)
            {
                return DetailList[i];
            }
        }
        return null;
    }

    // 計算
    public void UpdateCnt(bool isEvent = true)
    {
        // 親子関係から再計算
        long starCnt = 0;
        long starCntMax = 0;
        long playCnt = 0;
        long clearCnt = 0;
        for (int i = 0; i < DetailList.Count; i++)
        {
            var detail = DetailList[i];
            playCnt += detail.PlayCnt;
            clearCnt += detail.ClearCnt;

            // 星を獲得済みの枝番のみ集計
            if (0 < detail.StarCnt)
            {
                starCnt += detail.StarCnt;
                starCntMax += detail.StarCntMax;
            }
        }

        PlayCnt = playCnt;
        ClearCnt = clearCnt;
        StarCnt = starCnt;
        StarCntMax = starCntMax;
        // Reborn and RelationLoad pass false, so bulk changes update the totals without raising
        // OnUpdate.
        if (isEvent) OnUpdate(this);
    }

    //--------------------------------------

    // 進捗リセット
    public void Reborn()
    {
        // QuestDetailData.Reborn raises no event, so the totals are recomputed once after every
        // branch is reset.
        for (int i = 0; i < DetailList.Count; i++)
        {
            DetailList[i].Reborn();
        }
        UpdateCnt(false);
    }

    //--------------------------------------

    // データ設定
    public void SetData(
        string name,
        int timeBonusRate,
        Color color,
        bool coverEnable,
        Color coverColor,
        int enemyCnt,
        int bossCnt
    )
    {
        _name = name;
        _timeBonusRate = timeBonusRate;
        _color = color;
        _coverEnable = coverEnable;
        _coverColor = coverColor;
        _enemyCnt = enemyCnt;
        _bossCnt = bossCnt;
    }

    //--------------------------------------

    // データの読み込み
    public void RelationLoad(ES2Reader reader)
    {
        // Branches read in list order, which must match the order RelationSave wrote them. Totals
        // are rebuilt afterwards because loaded values bypass the branch events.
        for (int i = 0; i < DetailList.Count; i++)
        {
            DetailList[i].RelationLoad(reader);
        }
        UpdateCnt(false);
    }

    // データの書き込み
    public void RelationSave(ES2Writer writer)
    {
        for (int i = 0; i < DetailList.Count; i++)
        {
            DetailList[i].RelationSave(writer);
        }
    }

    // 情報に変化があった際のイベント
    protected void OnUpdateDetail(Data dt)
    {
        // The argument is ignored; any branch change triggers a full recount and then an event for
        // listeners of this quest.
        UpdateCnt(true);
    }
}
