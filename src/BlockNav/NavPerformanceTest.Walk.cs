using HappyEngine.Base;
using UnityEngine;

namespace BlockNav
{
    /// <summary>
    /// The walk half of the harness: StartTrans walks toward TargetTrans over the loaded grid, so the
    /// map streams its blocks around it.
    /// </summary>
    public partial class NavPerformanceTest
    {
        private bool _navigating;

        /// <summary>
        /// Puts StartTrans back where it began and starts the walk; the markers are laid along the
        /// straight line to the target at its ground height.
        /// </summary>
        public void OnStartNavClick()
        {
            StartTrans.position = _mStart;
            _navigating = true;
            Vector3 target = TargetTrans.position;
            for (int i = 0; i < _pointGos.Count; i++)
            {
                Vector3 p = Vector3.Lerp(_mStart, target, (i + 1f) / _pointGos.Count);
                float height = PF_AStar.CheckRayLine(p.x, _mStart.y, p.z);
                if (height > -1000f)
                {
                    p.y = height;
                }
                _pointGos[i].transform.position = p;
            }
        }

        /// <summary>
        /// Moves StartTrans (and SelfTrans) toward the target at MoveSpeed on the ground; the walk
        /// ends at the target or where the next step cannot be walked on.
        /// </summary>
        private void ChangeTarget()
        {
            if (!_navigating)
            {
                return;
            }
            Vector3 from = StartTrans.position;
            Vector3 to = TargetTrans.position;
            to.y = from.y;
            Vector3 offset = to - from;
            float step = MoveSpeed * Time.deltaTime;
            Vector3 next = offset.magnitude <= step ? to : from + offset / offset.magnitude * step;
            if (!SingletonMonoBehaviour<PF_AStar>.Instance.IsCanMove(next.x, from.y, next.z))
            {
                _navigating = false;
                return;
            }
            float height = PF_AStar.CheckRayLine(next.x, from.y, next.z);
            if (height > -1000f)
            {
                next.y = height;
            }
            StartTrans.position = next;
            if (SelfTrans != null)
            {
                SelfTrans.position = next;
            }
            if (new Vector2(to.x - next.x, to.z - next.z).sqrMagnitude < 1e-6f)
            {
                _navigating = false;
            }
        }
    }
}
