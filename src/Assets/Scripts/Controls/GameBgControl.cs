using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stage background: its child layers (GameResourcePartControl, type BG, far to near)
/// scroll with the camera, the far ones slower (parallax), each repeating every LoopWidth.
/// </summary>
public class GameBgControl : MonoBehaviour
{
    #region Field

    [SerializeField]
    protected float _loopWidth = GameControl.SCREEN_WIDTH;

    protected List<Transform> _layerTfList = new List<Transform>();

    #endregion

    #region System

    protected void Awake()
    {
        GameResourcePartControl[] list = GetComponentsInChildren<GameResourcePartControl>();
        for (int i = 0; i < list.Length; i++)
        {
            _layerTfList.Add(list[i].transform);
        }
    }

    #endregion

    #region Method

    /// <summary>
    /// Scrolls the layers for the camera position: the nearest layer keeps pace with the stage.
    /// </summary>
    public void UpdateView(Vector2 cameraPos)
    {
        int cnt = _layerTfList.Count;
        for (int i = 0; i < cnt; i++)
        {
            float rate = (i + 1f) / cnt;
            Transform tf = _layerTfList[i];
            Vector3 pos = tf.localPosition;
            float x = cameraPos.x * rate;
            pos.x = -(x - Mathf.Floor(x / _loopWidth) * _loopWidth);
            tf.localPosition = pos;
        }
    }

    #endregion
}
