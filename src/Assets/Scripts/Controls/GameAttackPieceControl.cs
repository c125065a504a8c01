using UnityEngine;
using DG.Tweening;

/// <summary>
/// A chip thrown off by the hammer (mini hammers): flies off, falls and disappears.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class GameAttackPieceControl : MonoBehaviour
{
    #region Field

    protected Tween _tw;

    #endregion

    /// ********************************************
    /// <summary> 生成 </summary>
    /// ********************************************
    public static GameAttackPieceControl Create()
    {
        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/GameAttackPiecePrefab"));
        return go.GetComponent<GameAttackPieceControl>();
    }

    #region System

    protected virtual void OnDestroy()
    {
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
