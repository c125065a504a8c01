/// <summary>
/// プログレスバーの色の変え方
/// </summary>
public enum ProgressColorType
{
    GRADATION,
}
