using UnityEngine;
using DG.Tweening;

/// <summary>
/// A piece of a hit block: flies off, falls and disappears.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class GameBlockPieceControl : MonoBehaviour
{
    #region Field

    protected static int _count = 0;

    protected Tween _tw;

    #endregion

    /// <summary>
    /// Pieces alive now (callers cap the count on it).
    /// </summary>
    public static int Count { get { return _count; } }

    /// ********************************************
    /// <summary> 生成 </summary>
    /// ********************************************
    public static GameBlockPieceControl Create()
    {
        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/GameBlockPiecePrefab"));
        return go.GetComponent<GameBlockPieceControl>();
    }

    #region System

    protected void Awake()
    {
        _count++;
    }

    protected void OnDestroy()
    {
        _count--;

        if (_tw != null)
        {
            _tw.Kill();
            _tw = null;
        }
    }

    #endregion

    #region Method

    public void RunPlay(Vector2 pos)
    {
        transform.localPosition = pos;

        float duration = Random.Range(0.4f, 0.7f);
        Vector3 move = new Vector3(Random.Range(-0.5f, 1.5f), -pos.y - 0.5f, 0f);

        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOJump(transform.position + move, Random.Range(0.5f, 1.5f), 1, duration));
        seq.Join(transform.DOLocalRotate(new Vector3(0f, 0f, Random.Range(-360f, 360f)), duration));
        seq.Insert(duration * 0.6f, GetComponent<SpriteRenderer>().DOFade(0f, duration * 0.4f));
        seq.OnComplete(() =>
        {
            Destroy(gameObject);
        });
        _tw = seq;
    }

    #endregion
}
