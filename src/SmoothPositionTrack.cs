/*
 * Drives an AutoSmoothPosition toward a point that itself moves linearly from _from to _to over
 * _duration. Each Tick that is due re-samples that point and issues a fresh MoveTo lasting one
 * interval.
 */
using UnityEngine;

public class SmoothPositionTrack
{
    private Vector3 _from;
    private Vector3 _to;
    private float _duration;
    private float _startTime;
    private float _interval;
    private float _timer;

    public bool IsRunning;

    public void Start(Vector3 from, Vector3 to, float duration, float interval)
    {
        _from = from;
        _to = to;
        _duration = duration;
        _startTime = Time.time;
        _interval = interval;
        _timer = 0;
        IsRunning = true;
    }

    public void Stop()
    {
        if (!IsRunning)
        {
            return;
        }
        IsRunning = false;
    }

    public void Tick(AutoSmoothPosition autoSmoothPosition)
    {
        if (!IsRunning)
        {
            return;
        }

        _timer -= Time.deltaTime;
        if (_timer > 0)
        {
            return;
        }

        float now = Time.time;
        Vector3 position = Vector3.Lerp(_from, _to, Mathf.Clamp01((now - _startTime) / _duration));
        autoSmoothPosition.MoveTo(position.x, position.y, position.z, _interval);
        // The next sample comes after half an interval, so legs overlap. For example, interval 0.2
        // re-targets about every 0.1 s, and the first tick at or past the end samples _to and
        // stops.
        _timer = _interval * 0.5f;

        if (now >= _startTime + _duration)
        {
            IsRunning = false;
        }
    }
}
