/*
 * Plays a one-shot hit effect from a prefab loaded out of Resources. Create instantiates it, and
 * RunPlay starts separate DOTween sequences that grow and fade the impact sprite and, for area
 * attacks, the flame and spark sprites. A fourth sequence removes the object after a fixed 0.25 s,
 * whatever attackRate is.
 */
using DG.Tweening;
using UnityEngine;

public class GameImpactControl : MonoBehaviour
{
    #region //Field

    [SerializeField]
    protected Transform _impactTf;
    [SerializeField]
    protected Transform _flameTf;
    [SerializeField]
    protected Transform _sparkTf;

    #endregion //Field

    /// <summary>
    /// Loads the prefab by path, instantiates it and returns its component after Init, so the
    /// prefab must carry a GameImpactControl.
    /// </summary>
    public static GameImpactControl Create()
    {
        GameObject obj = (GameObject)GameObject.Instantiate((GameObject)Resources.Load("Prefabs/GameImpactPrefab"));
        GameImpactControl ctrl = obj.GetComponent<GameImpactControl>();
        ctrl.Init();
        return ctrl;
    }

    #region //Init, Term 

    public bool Init()
    {
        return true;
    }

    protected void OnDestroy()
    {
        ClassEx.DestroySprites(this);
    }
    
    public void Remove()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    #endregion //Init, Term 

    #region //Update

    protected void Start()
    {
        
    }

    #endregion //Update

    #region //Method

    public void RunPlay(float attackRate, bool isAreaAttack)
    {
        _impactTf.localScale = new Vector3(0.5f, 0.5f, 1);
        var seq = DOTween.Sequence();
        // attackRate scales both size and time. At attackRate 1 the impact grows from 0.5 to 2.0
        // over 0.1 s and then fades in 0.05 s. At 0 it stays at 0.5 for 0.05 s before fading.
        seq.Append(_impactTf.DOScale(new Vector3(0.5f + 1.5f * attackRate, 0.5f + 1.5f * attackRate, 1), 0.05f + 0.05f * attackRate));
        seq.Append(_impactTf.GetComponent<SpriteRenderer>().DOFade(0, 0.05f));
        
        // The flame starts 0.1 s after the impact. For a single-target hit its renderer is
        // disabled instead, so only the impact shows.
        if (isAreaAttack)
        {
            _flameTf.localScale = new Vector3(0.5f, 0.5f, 1);
            seq = DOTween.Sequence();
            seq.AppendInterval(0.1f);
            seq.Append(_flameTf.DOScale(new Vector3(0.5f + 1.5f * attackRate, 0.5f + 1.5f * attackRate, 1), 0.05f + 0.05f * attackRate));
            seq.Append(_flameTf.GetComponent<SpriteRenderer>().DOFade(0, 0.05f));
        }
        else
        {
            _flameTf.GetComponent<SpriteRenderer>().enabled = false;
        }
        
        if (isAreaAttack)
        {
            _sparkTf.localScale = new Vector3(0.5f, 0.5f, 1);
            seq = DOTween.Sequence();
            seq.AppendInterval(0.03f);
            // The spark grows by 1 times attackRate rather than 1.5. At attackRate 1 it reaches
            // 1.5 after 0.03 + 0.15 s and fades in 0.01 s.
            seq.Append(_sparkTf.DOScale(new Vector3(0.5f + 1 * attackRate, 0.5f + 1 * attackRate, 1), 0.05f + 0.1f * attackRate));
            seq.Append(_sparkTf.GetComponent<SpriteRenderer>().DOFade(0, 0.01f));
        }
        else
        {
            _sparkTf.GetComponent<SpriteRenderer>().enabled = false;
        }


        
        // This removal timer runs alongside the other sequences. At attackRate 1 the flame ends at
        // 0.1 + 0.1 + 0.05 = 0.25 s, which is exactly when removal fires.
        seq = DOTween.Sequence();
        seq.AppendInterval(0.25f);
        seq.AppendCallback(OnRunPlayEnd);
    }

    protected void OnRunPlayEnd()
    {
        Remove();
    }

    #endregion //Method
}
