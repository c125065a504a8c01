/*
 * Shows a small badge image on a tab for one InformationType. Show picks a texture by type, loads
 * it only when the path changes, and fades it in. Hide or any unmapped type clears it. Each change
 * raises OnUpdate.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening; // DOTween.

[DefaultExecutionOrder(-99), RequireComponent(typeof(Image))]
public class TabStatusControl : MonoBehaviour {

	public System.Action<TabStatusControl> OnUpdate = delegate { };

	private RectTransform _tf;
	public RectTransform RectTransform
	{
		get
		{
			if (_tf == null) { _tf = GetComponent<RectTransform>(); }
			return _tf;
		}
	}

	/// <summary>
	/// Reflects the shown state; TabButtonControl compares against it to skip redundant Show calls.
	/// </summary>
	public InformationType InfoType;

	protected Image _img;
	/// <summary>
	/// Last requested texture path, kept so repeat Show calls don't start a new load.
	/// </summary>
	protected string _imgPath = string.Empty;
	private void Awake()
	{
		_img = GetComponent<Image>();
		this.Hide(false);
	}

	public void Show(InformationType type, bool isAnim = true)
	{
		var fileName = string.Empty;
		// Only NEW, UPDATE and ERROR have textures; any other value, NONE included, hides at once
		// and returns.
		switch (type)
		{
		case InformationType.NEW:
			fileName = "new";
			break;
		case InformationType.UPDATE:
			fileName = "up";
			break;
		case InformationType.ERROR:
			fileName = "err";
			break;
		default:
			InfoType = InformationType.NONE;
			this.Hide(false);
			return;
		}
		InfoType = type;
		var path = string.Format("Textures/UI/ui_tab_{0}", fileName);
		if(_imgPath != path)
		{
			Utils.UI.LoadAsyncImage(_img, path, new Rect(0f, 0f, 100f, 100f), null);
			_imgPath = path;
		}
		// 透明にしてアニメが効くように.
		var col = _img.color;
		col.a = 0f;
		_img.color = col;

		if(isAnim)
		{
			_img.DOFade(1f, 1.0f);
		}
		else
		{
			col.a = 1f;
			_img.color = col;
		}

		OnUpdate(this);
	}
	public void Hide(bool isAnim = true)
	{
		if(isAnim)
		{
			_img.DOFade(0f, 1.0f);
		}
		else
		{
			var col = _img.color;
			col.a = 0f;
			_img.color = col;
		}
		InfoType = InformationType.NONE;

		OnUpdate(this);
	}
}
