/*
 * A settings row with a sound toggle and a restore-purchases button. UpdateView shows ON or OFF
 * with the matching icon, based on Game.IsSound. OnToggleSound flips that flag, resumes or pauses
 * the background music to match, and then redraws.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;


public class SettingScrollerCellControl : ScrollerCellControl
{
    [SerializeField]
    protected Text _soundBtnTxt;
    [SerializeField]
    protected Image _soundBtnImg;

    public SettingScrollerCellControl() : base() { }

    public override void UpdateView()
    {
        base.UpdateView();

        var gm = DataManager.Instance;
        if (gm.Game.IsSound)
        {
            _soundBtnTxt.text = "ON";

            // Loads "Textures/UI/ui_tab_sound_on" from Resources; the other branch loads the "off"
            // variant.
            var path = string.Format("Textures/UI/ui_tab_sound_{0}", "on");
            var tex = UnityEngine.Resources.Load<Texture2D>(path);

            Utils.UI.LoadImage(_soundBtnImg, tex, new Rect(0f, 0f, 100f, 100f));
        }
        else
        {
            _soundBtnTxt.text = "OFF";

            var path = string.Format("Textures/UI/ui_tab_sound_{0}", "off");
            var tex = UnityEngine.Resources.Load<Texture2D>(path);

            Utils.UI.LoadImage(_soundBtnImg, tex, new Rect(0f, 0f, 100f, 100f));
        }
    }

    public void OnToggleSound()
    {
        var gm = DataManager.Instance;
        // The flag is flipped before the check below, so the music follows the new value.
        gm.Game.IsSound = !gm.Game.IsSound;

        if (gm.Game.IsSound)
        {
            Singleton<SoundManager>.Instance.ResumeBgm();
        }
        else
        {
            Singleton<SoundManager>.Instance.PauseBgm();
        }

        UpdateView();
    }

    public void OnRestore()
    {
        // Restoring purchases is handed to the UI controller.
        GameAccessControl.Instance.UICtl.RestorePurchase();
    }
}
