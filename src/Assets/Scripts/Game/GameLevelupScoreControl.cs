/*
 * Shows a level-up label at a given position. It waits, appears, rises, fades out and then
 * destroys itself, and it plays the level-up sound. The whole animation is one sequence kept in
 * _tw, so Pause, Resume and OnDestroy can reach it.
 */
using DG.Tweening;
using UnityEngine;

public class GameLevelupScoreControl : GameBaseScoreControl, IPauseControl
{
    #region //Field

    protected const int ORDER_BASE = 300;

    protected Tween _tw;
    
    #endregion //Field

    public static GameLevelupScoreControl Create()
    {
        GameObject obj = (GameObject)GameObject.Instantiate((GameObject)Resources.Load("Prefabs/GameLevelupScorePrefab"));
        GameLevelupScoreControl ctrl = obj.GetComponent<GameLevelupScoreControl>();
        return ctrl;
    }

    protected void OnDestroy()
    {
        // Killing the sequence first keeps its end callback from running against an object that is
        // being destroyed.
        if (_tw != null)
        {
            _tw.Kill();
            _tw = null;
        }
        
        ClassEx.DestroySprites(this);
    }

    #region //IPauseControl

    public virtual void Pause()
    {
        if (_tw != null)
        {
            _tw.Pause();
        }
    }

    public virtual void Resume()
    {
        if (_tw != null)
        {
            _tw.Play();
        }
    }

    #endregion //IPauseControl
    
    protected void Remove()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    #region //Method

    public void RunPlay(Vector2 pos)
    {
        transform.SetAsFirstSibling();

        transform.localPosition = pos;
        var sr = GetComponent<SpriteRenderer>();
        // Puts the label on the UI sorting layer at order 301.
        sr.sortingLayerName = "UI";
        sr.sortingOrder = 300 + 1;


        var seq = DOTween.Sequence();
        seq.AppendInterval(0.3f);
        // This tween has zero duration, so after the 0.3 s wait the alpha jumps straight to
        // 200/255 instead of fading in.
        seq.Append(DOVirtual.Float(0, 200f / 255f, 0, (float value) =>
        {
            UpdateAlpha(value);
        }));
        // SetRelative makes this a rise of 4 dots from wherever the label was placed, at linear
        // speed over 0.2 s.
        seq.Append(transform.DOLocalMoveY(Utils.DotToUnit(4), 0.2f).SetRelative().SetEase(Ease.Linear));
        seq.Append(DOVirtual.Float(200f / 255f, 0, 0.25f, (float value) =>
        {
            UpdateAlpha(value);
        }));
        seq.AppendCallback(OnRunPlayEnd);
        _tw = seq;

        SoundManager.Instance.PlaySound(SoundType.Levelup);
    }
    public void OnRunPlayEnd()
    {
        Remove();
    }

    /// <summary>
    /// Applies the alpha to every SpriteRenderer on this object and its children. Each renderer
    /// keeps its own RGB.
    /// </summary>
    protected void UpdateAlpha(float a)
    {
        var srs = transform.GetComponentsInChildren<SpriteRenderer>();
        for (var i = 0; i < srs.Length; i++)
        {
            var clr = srs[i].color;
            clr.a = a;
            srs[i].color = clr;
        }
    }

    #endregion //Method
}
