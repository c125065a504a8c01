/// <summary>
/// 表示・非表示を切り替えるUI
/// </summary>
public interface IFade
{
    void Show(bool isAnim);
    void Hide(bool isAnim);
}
