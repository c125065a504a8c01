/*
 * Grows a horizontal attack wave out to the attack's maximum distance at a fixed speed. Up to a
 * length of 1 it scales the wave; past that it keeps the scale and slides the object forward, then
 * ends through OnRunPlayEnd.
 */
using UnityEngine;
using DG.Tweening;

public class GamePlayerHorizonWaveControl : GamePlayerWaveControl
{
    protected float _dis;

    public override float GetDistance()
    {
        return _dis;
    }

    public override void RunPlay()
    {
        // Starts at 0.1 so GetDistance never reports zero before the tween's first update.
        _dis = 0.1f;
        WaveScale = 0f;

        float distance = Mathf.Max(_attackEt.DistanceMax, 1f);
        // Speed is 30 units per second; a DistanceMax of 6 takes 0.2 s, and anything below 1 is
        // raised to 1 and takes about 0.033 s.
        float duration = distance / 30f;

        Sequence seq = DOTween.Sequence();
        seq.Append(DOVirtual.Float(0.1f, distance, duration, (value) => 
        {
            float borderDis = 1f;

            _dis = value;

            // 縮尺調整
            if (borderDis < _dis)
            {
                // Past the border the visible wave stays one unit long and moves right by the
                // excess from the attack's start position; at _dis 4 it sits 3 units ahead.
                WaveScale = borderDis / _texScaleRate;
                Vector2 ps = _attackEt.Position;
                ps.x += (_dis - borderDis);
                transform.localPosition = ps;
            }
            else
            {
                WaveScale = _dis / _texScaleRate;
            }
        }));
        // A 0.05 s pause before the end callback, which reports the attack as finished.
        seq.AppendInterval(0.05f);
        seq.AppendCallback(OnRunPlayEnd);
        _tw = seq;
    }
}
