/// <summary>
/// リザルトエンティティ
/// </summary>
public class NetworkResultEntity {
	/// <summary>
	/// ネットワークエラー
	/// </summary>
	public const int CODE_ERR_NETWORK = -1;
	/// <summary>
	/// ステータスコード
	/// </summary>
	public long Code = CODE_ERR_NETWORK;
	/// <summary>
	/// リザルト
	/// </summary>
	public string Result = string.Empty;
	/// <summary>
	/// リザルトエンティティ
	/// </summary>
	public NetworkResultEntity() {
	}
	/// <summary>
	/// リザルトエンティティ作成
	/// </summary>
	public static NetworkResultEntity Create(
		long code = CODE_ERR_NETWORK, string result = "") {
		return new NetworkResultEntity {
			Code = code,
			Result = result
		};
	}
	/// <summary>
	/// ステータスコードが成功か？
	/// </summary>
	/// <value>ステータスコードが成功か？</value>
	public bool IsSuccess {
		get {
			return 200 <= Code && Code < 300;
		}
	}
	/// <summary>
	/// 文字列化
	/// </summary>
	public override string ToString() {
		return string.Format(
			"[NetworkResultEntity: code:{0}, result: {1}]", Code, Result);
	}
}
