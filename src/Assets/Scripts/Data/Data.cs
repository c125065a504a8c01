using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// データ
/// </summary>
public abstract class Data {

  /// <summary>
  /// データ取得用
  /// </summary>
  public static int FileId = 0;
  /// <summary>
  /// デフォルトファイルID
  /// </summary>
  public const int FILE_ID_DEF = 0;
  /// <summary>
  /// バックアップファイルID
  /// </summary>
  public const int FILE_ID_BACKUP = 1;

  /// <summary>
  /// データ保存時のキー
  /// </summary>
  protected string _classId = "data";
  /// <summary>
  /// ファイルのベースの名前
  /// </summary>
  protected string _baseFileName = string.Empty;
  /// <summary>
  /// 更新時の処理
  /// </summary>
  System.Action<Data> _onUpdate = (Data dt) => { return; };

  /// <summary>
  /// コンストラクタ
  /// </summary>
  public Data() {
  }
  /// <summary>
  /// 更新担当
  /// </summary>
  public virtual System.Action<Data> OnUpdate {
    get { return _onUpdate; }
    set { _onUpdate = value; }
  }
  /// <summary>
  /// 開放判定
  /// </summary>
  public virtual bool IsRelease {
    get { return true; }
  }
  #region Methods
  /// <summary>
  /// ファイル名から決定
  /// </summary>
  /// <returns></returns>
  public string GetFileName() {
    return "{0}/{1}".Format(FileId, _baseFileName);
  }
  /// <summary>
  /// 暗号化パラメータ付きのファイル名を取得
  /// </summary>
  /// <param name="name"></param>
  /// <param name="pass"></param>
  /// <returns></returns>
  public static string GetDataFileWithParam(string name, string pass) {
    string fileName = string.Format("{0}?encrypt=true&encryptiontype=obfuscate&password={1}", name, pass);
    return fileName;
  }
  /// <summary>
  /// 保存用のキーを生成
  /// </summary>
  /// <param name="id"></param>
  /// <returns></returns>
  protected virtual string CreateId(string id) {
    return string.Format("{0}_{1}", _classId, id);
  }
  /// <summary>
  /// ロード
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="reader"></param>
  /// <param name="id"></param>
  /// <param name="def"></param>
  /// <returns></returns>
  protected virtual T GetVars<T>(ES2Reader reader, string id, T def) {
    string tagId = CreateId(id);
    if (reader.TagExists(tagId)) {
      T val = reader.Read<T>(tagId);
      return val;
    }
    return def;
  }
  /// <summary>
  /// ロード
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="reader"></param>
  /// <param name="id"></param>
  /// <param name="def"></param>
  /// <returns></returns>
  protected virtual List<T> GetVarsList<T>(ES2Reader reader, string id, List<T> def) {
    string tagId = CreateId(id);
    if (reader.TagExists(tagId)) {
      List<T> val = reader.ReadList<T>(tagId);
      return val;
    }
    return def;
  }
  /// <summary>
  /// セーブ
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="writer"></param>
  /// <param name="id"></param>
  /// <param name="value"></param>
  protected virtual void SetVars<T>(ES2Writer writer, string id, T value) {
    string tagId = CreateId(id);
    writer.Write<T>(value, tagId);
  }
  /// <summary>
  /// セーブ
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="writer"></param>
  /// <param name="id"></param>
  /// <param name="value"></param>
  protected virtual void SetVarsList<T>(ES2Writer writer, string id, List<T> value) {
    string tagId = CreateId(id);
    writer.Write<T>(value, tagId);
  }
  #endregion

}
