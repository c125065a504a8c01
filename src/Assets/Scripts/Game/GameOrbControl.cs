/*
 * A charge orb particle. RunPlay puts it at a random offset with a random scale and the given
 * color at zero alpha. Three parallel sequences then pull it to the centre, shrink it, and fade it
 * in and out, all over the same random duration. The end of the move destroys the object, and each
 * sequence is kept in _twList for pause, resume and destroy.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GameOrbControl : MonoBehaviour, IPauseControl
{
    #region //Field

    private List<Tween> _twList = new List<Tween>();
    
    #endregion //Field

    public static GameOrbControl Create()
    {
        GameObject obj = (GameObject)GameObject.Instantiate((GameObject)Resources.Load("Prefabs/GameOrbPrefab"));
        GameOrbControl ctrl = obj.GetComponent<GameOrbControl>();
        return ctrl;
    }

    protected void OnDestroy()
    {
        // Kills every tween and empties the list, so none runs on after the object is gone.
        while (0 < _twList.Count)
        {
            _twList[0].Kill();
            _twList.RemoveAt(0);
        }
        ClassEx.DestroySprites(this);
    }

    #region //IPauseControl

    public virtual void Pause()
    {
        for (var i = 0; i < _twList.Count; i++)
        {
            _twList[i].Pause();
        }
    }

    public virtual void Resume()
    {
        for (var i = 0; i < _twList.Count; i++)
        {
            _twList[i].Play();
        }
    }

    #endregion //IPauseControl
    
    public void Remove()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    public void RunPlay(float areaRate, Color clr)
    {
        var tf = transform;
        var sr = GetComponent<SpriteRenderer>();

        // The duration is 0.30 s plus a random part from Utils.GetRandom(10), in hundredths of a
        // second.
        var attackRate = (30 + Utils.GetRandom(10)) * 0.01f;
        // The spread grows with areaRate, from 70 at 0 to 110 at 1. Subtracting half centres the
        // offset on zero, and dividing by 32 converts it to local units.
        var randomArea = 70 + 40 * areaRate;
        var pos = new Vector2(Utils.GetRandom((int)randomArea) - randomArea * 0.5f, Utils.GetRandom((int)randomArea) - randomArea * 0.5f);
        pos /= 32f;
        // Start scale is 60 + 80 * areaRate plus a random part, times 0.02. At areaRate 0 with no
        // random part, that is 1.2.
        var scaleRate = 60 + 80 * areaRate + Utils.GetRandom(20 + (int)(20 * areaRate));
        scaleRate *= 0.02f;
        sr.color = new Color(clr.r, clr.g, clr.b, 0);
        tf.localScale = new Vector3(scaleRate, scaleRate, 1);
        tf.localPosition = pos;

        var seq = DOTween.Sequence();
        seq.Append(tf.DOLocalMove(Vector3.zero, attackRate));
        seq.AppendCallback(OnRunPlayEnded);
        _twList.Add(seq);
        
        seq = DOTween.Sequence();
        // The orb shrinks to half scale in the first 20% of the time, then to 0.2 in the rest.
        seq.Append(tf.DOScale(new Vector3(scaleRate * 0.5f, scaleRate * 0.5f, 1), attackRate * 0.2f));
        seq.Append(tf.DOScale(new Vector3(0.2f, 0.2f, 1), attackRate * 0.8f));
        _twList.Add(seq);
        
        seq = DOTween.Sequence();
        // It fades in to 180/255 over a quarter of the time, holds for half, and fades out over
        // the last quarter, so it is invisible when the move ends.
        seq.Append(sr.DOFade((float)180 / 255, attackRate * 0.25f));
        seq.AppendInterval(attackRate * 0.5f);
        seq.Append(sr.DOFade(0, attackRate * 0.25f));
        _twList.Add(seq);
    }

    private void OnRunPlayEnded()
    {
        Remove();
    }
}
