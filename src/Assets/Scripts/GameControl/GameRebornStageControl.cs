/*
 * Plays the reborn scene as a popup: the player walks in from the left, lights rise, spotlights
 * and a flash fade in, and the player is squashed away, after which the stage fades out and calls
 * OnClose. Awake and Start leave the stage hidden with its lights paused, StartStage runs the
 * timed sequence, and EndStage closes it. ControlEnable is on only from the end of the opening
 * dialog fade until EndStage.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class GameRebornStageControl : GamePopupControl
{
    [SerializeField]
    protected Transform _stageTf;
    [SerializeField]
    protected List<GameRebornLightControl> _lightList = new List<GameRebornLightControl>();
    [SerializeField]
    protected GamePlayerControl _playerCtl;
    [SerializeField]
    protected Transform _playerContainerTf;
    
    [SerializeField]
    protected Transform _spotTopTf;
    [SerializeField]
    protected Transform _spotBottomTf;
    [SerializeField]
    protected Transform _flashTf;
    
    protected override void Awake()
    {
        // Visible is set to true first; SetVisible then hides every sprite.
        Visible = true;

        SetVisible(false);
        ControlEnable = false;
        

        Vector3 pos = transform.localPosition;
        pos.x = 0f;
        pos.y = 0f;
        transform.localPosition = pos;
    }

    protected override void Start()
    {
        // The layer argument is not used by UpdateSortingLayer, and −1 keeps each renderer's
        // order.
        UpdateSortingLayer(transform, LAYER, -1);
        
        _playerCtl.SpEnable = false;
        
        // The lights start their loops in their own Awake, so they are paused here until
        // StartStage.
        InitStage();

        for (int i = 0; i < _lightList.Count; ++i)
        {
            _lightList[i].Pause();
        }
    }

    protected override void Update()
    {
        float elapsed = Time.deltaTime;
        // The player is updated by this stage every frame, even while it is hidden.
        _playerCtl.UpdateView(elapsed);
    }

    protected void InitStage()
    {
        // Places the player 9 units left of centre; StartStage then walks the player to x 0.
        Vector3 pos = new Vector3(-9f, 0f, 0f);

        _playerCtl.Init();
        _playerCtl.ContainerTf.localPosition = pos;
        _playerCtl.WalkPositionX = pos.x;
    }

    public void StartStage()
    {
		GameAccessControl.Instance.FadeViewCtl.PriorityRun(FadeViewStatus.DIALOG, true, null, () =>
		{
			ControlEnable = true;
		});
        // Resetting the player here lets the stage be played again after EndStage.
        InitStage();
        SetVisible(true);
        
        _playerCtl.WalkPositionX = 0f;
        _playerCtl.RunWalk();
        
        _playerContainerTf.localScale = new Vector3(1f, 1f, 1f);
        _playerCtl.UpdateColorRate(0f);
        // Player timeline: 3 s walk, 1 s colour blend from 0 to 1, 0.3 s squash to zero width,
        // then EndStage at about 4.3 s.
        Sequence playerSeq = DOTween.Sequence();
        playerSeq.AppendInterval(3f);
        playerSeq.Append(DOVirtual.Float(0f, 1f, 1f, (rate) =>
        {
            _playerCtl.UpdateColorRate(rate);
        }));
        // The BGM stops and the reborn sound plays when the squash begins, not when the sequence
        // is built.
        playerSeq.Append(_playerContainerTf.DOScale(new Vector3(0f, 3f, 1f), 0.3f).OnStart(() =>
        {
			SoundManager.Instance.StopBgm();
			SoundManager.Instance.PlaySound(SoundType.Reborn);
        }));
        playerSeq.AppendCallback(EndStage);

        for (int i = 0; i < _lightList.Count; ++i)
        {
            _lightList[i].Resume();
        }

		// たそがれスポット_上
		{
			SpriteRenderer render = _spotTopTf.GetComponent<SpriteRenderer>();
			Color col = render.color;
			col.a = 0f;
			render.color = col;
			// Both spotlights start at 0.3 s and are fully visible at 2.3 s.
			render.DOFade(1f, 2f).SetDelay(0.3f);
		}
		// たそがれスポット_下
		{
			SpriteRenderer render = _spotBottomTf.GetComponent<SpriteRenderer>();
			Color col = render.color;
			col.a = 0f;
			render.color = col;
			render.DOFade(1f, 2f).SetDelay(0.3f);
		}
		// 輝き
		{
			SpriteRenderer render = _flashTf.GetComponent<SpriteRenderer>();
			Color col = render.color;
			col.a = 0f;
			render.color = col;
			// The flash starts at 4 s and peaks at 5.5 s, after EndStage has already begun at
			// about 4.3 s.
			render.DOFade(1f, 1.5f).SetDelay(4f);
		}

		SoundManager.Instance.PlayBgm(BgmType.Scenario);
    }

    protected void EndStage()
    {
        ControlEnable = false;

        for (int i = 0; i < _lightList.Count; ++i)
        {
            _lightList[i].Pause();
        }

        // After a 1 s pause the fade begins, and only when it finishes is the stage hidden and
        // OnClose called.
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(1f);
        seq.AppendCallback(() => 
        {
			GameAccessControl.Instance.FadeViewCtl.PriorityRun(FadeViewStatus.IN, true, null, () =>
			{
            	SetVisible(false);
            	OnClose(this);
			});
        });
    }
}
