/*
 * Draws one leaderboard summary row: the rank with a percentile colour and a movement arrow, the
 * board name, the formatted score with its explanation, and a badge image picked from the rank
 * ratio. A rank of zero or less means no rank yet; the row then shows placeholder text and hides
 * the arrow. GetImageId maps the ratio to one of twelve badge textures.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardScrollerCellControl : ScrollerCellControl
{
    [SerializeField]
    protected Text _nameTxt;
    [SerializeField]
    protected Text _rankTxt;
    [SerializeField]
    protected Text _infoTxt;
    [SerializeField]
    protected Image _showImg;
    [SerializeField]
    protected Image _arrowImg;

    public LeaderboardScrollerCellControl() : base() { }

    public override void UpdateView()
    {
        base.UpdateView();

        var dt = _dt as LeaderboardData;
        if (dt == null) { return; }

        var pl = DataManager.Instance.Player;

        if (0 < dt.Rank)
        {
            var perRank = dt.RankPercentCeil;

            Color rankClr = Constants.CLR_STD;
            rankClr = Constants.CLR_STD;
            // The top 10% get a fixed custom colour, up to 30% get CLR_UPDATE and all other ranks
            // keep CLR_STD.
            if (perRank <= 10)      // 上位10％
            { rankClr = new Color(1f, 0.78431374f, 0.23529412f); }
            else if(perRank <= 30)  // 上位30％
            { rankClr = Constants.CLR_UPDATE; }

            // Colouring happens before formatting, so the {0} and {1} placeholders sit inside the
            // coloured parts. Rank 12 of 340 shows "12" followed by "/340位".
            _rankTxt.text = string.Format(
                ClassEx.Color("{0}", rankClr)
                + ClassEx.Color("/{1}位", Constants.CLR_SUB), dt.Rank, dt.RankTotal);

            // The percentile line, at size 8 in the rank colour, is added only for the top half. A
            // perRank of 25 adds "(上位25％)" on a new line.
            if (perRank <= 50)  // 上位50％
            {
                _rankTxt.text += string.Format(
                    ClassEx.Color(ClassEx.Size("\n(上位{0}％)", 8), rankClr), perRank);
            }

            _arrowImg.enabled = true;
            // The arrow is level for no change, turned 45 degrees one way for a rise and 45
            // degrees the other way for a drop. Any other status keeps the previous rotation and
            // colour.
            switch (dt.Status)
            {
                case LeaderboardStatus.STAY:
                    _arrowImg.rectTransform.localRotation = Quaternion.Euler(
                        new Vector3(0, 0, 0));
                    _arrowImg.color = Constants.CLR_STD;
                    break;
                case LeaderboardStatus.UP:
                    _arrowImg.rectTransform.localRotation = Quaternion.Euler(
                        new Vector3(0, 0, 45));
                    _arrowImg.color = Constants.CLR_SIGN_PLUS;
                    break;
                case LeaderboardStatus.DOWN:
                    _arrowImg.rectTransform.localRotation = Quaternion.Euler(
                        new Vector3(0, 0, -45));
                    _arrowImg.color = Constants.CLR_SIGN_MINUS;
                    break;
            }

            // Moves the arrow left of the rank text's position by the text's preferred width plus
            // 10. Text at x -20 with a preferred width of 60 puts the arrow at x -90.
            var anchoePos = _rankTxt.rectTransform.anchoredPosition3D;
            anchoePos.x -= (_rankTxt.preferredWidth + 10);

            ClassEx.AnchoredPositionX(_arrowImg.rectTransform, anchoePos.x);

        }
        else
        {
            _rankTxt.text = ClassEx.Color(
                "未取得", Constants.CLR_SUB);

            _arrowImg.enabled = false;
        }

        _nameTxt.text = string.Format("{0}", dt.Name);

        // FormatString must contain a {0} placeholder, which receives the score string from
        // Utils.GetScoreString.
        var infoStr = string.Format(dt.FormatString, Utils.GetScoreString(dt.Score));
        infoStr += "\n" + ClassEx.Color(dt.Explanation, Constants.CLR_EXPL);

        _infoTxt.text = infoStr;

        {
            // 順位
            var rankRate = 0 < dt.RankTotal ? ((float)dt.Rank / (float)dt.RankTotal) : 0f;
            // The rate is Rank divided by RankTotal, or 0 when there is no total. Rank 5 of 200
            // gives 0.025, then id 10, then "Textures/UI/ui_acv_010". This block also runs when
            // there is no rank, and such a rate gives id 0.
            var id = GetImageId(rankRate);
            var path = string.Format("Textures/UI/ui_acv_{0:000}", id);

            var tex = UnityEngine.Resources.Load<Texture2D>(path);

            Utils.UI.LoadImage(_showImg, tex, new Rect(0f, 0f, 100f, 100f));
        }
    }

    /// <summary>
    /// Turns the rate into a percentage and picks a badge: up to 1% gives 11, up to 10% gives 10,
    /// then one less for each further ten percent, down to 1 for anything below 100%. Zero,
    /// negative values and 100% or more give 0. The bounds are inclusive, so exactly 10% gives 10
    /// and exactly 90% gives 2.
    /// </summary>
    protected int GetImageId(float rate)
    {
        var percent = rate * 100f;
        if (0f < percent)
        {
            if (percent <= 1f) { return 11; }
            if (percent <= 10f) { return 10; }
            if (percent <= 20f) { return 9; }
            if (percent <= 30f) { return 8; }
            if (percent <= 40f) { return 7; }
            if (percent <= 50f) { return 6; }
            if (percent <= 60f) { return 5; }
            if (percent <= 70f) { return 4; }
            if (percent <= 80f) { return 3; }
            if (percent <= 90f) { return 2; }
            if (percent < 100f) { return 1; }
        }

        return 0;
    }
}
