/*
 * Animates the vertex distances of a UIPolygon on the target, passing a full distance array to
 * DrawPolygon at each step. The mode in targetValType decides how distances come from a 0 to 1
 * amount. One mode uses a single shared value between InitVerticesDistances and
 * TargetVerticesDistances; the others use per-vertex values read from the polygon's
 * DynamicVerticesDistances, VerticesDistances and m_OriginalSides. OnStartPlay draws amount 0,
 * Interpolate draws the given amount right after redrawing the start, and OnRemove draws amount 1
 * unless Target is null.
 */
using UnityEngine.UI.Extensions;

namespace UIAnimation {
    [UnityEngine.AddComponentMenu("UIAnimation/UIAnimatorPolygon")]
    public class UIAnimatorPolygon : UIAnimator {

        /// <summary>
        /// Selects the interpolation mode; a value matching none of the four branches draws
        /// nothing.
        /// </summary>
        public PolygonAnimationType targetValType = PolygonAnimationType.InitToTrarget;
        public float InitVerticesDistances = 1;
        public float TargetVerticesDistances = 1;
        /// <summary>
        /// Side count for InitToTrarget and InitToDynamic; the other two modes take
        /// Polygon.m_OriginalSides instead.
        /// </summary>
        public int sides = 3;
        public bool useSelfAlpha;

        UIPolygon mTarget;
        /// <summary>
        /// 目标对象
        /// </summary>
        private UIPolygon Polygon {
            // Resolved on first use and cached. An existing UIPolygon on Target is reused,
            // otherwise one is added, so reading this property can change the object.
            get {
                if (mTarget != null) {
                    return mTarget;
                }

                mTarget = Target.GetComponent<UIPolygon>();
                if (mTarget == null) {
                    mTarget = Target.AddComponent<UIPolygon>();
                }

                return mTarget;
            }
        }

        public float targetAlpha;

        public UIAnimatorPolygon() : base(1) {

        }

        public void PlayDistances(float initDistance, float targetDistance) {
            // The distances are stored before Play(true), whose first frame draws with them.
            InitVerticesDistances = initDistance;
            TargetVerticesDistances = targetDistance;
            Play(true);
        }

        protected override void OnPlay() {
            OnStartPlay();
        }

        protected override void OnStartPlay() {
            if (targetValType == PolygonAnimationType.InitToTrarget) {
                float startAlpha = InitVerticesDistances;
                SetValue(startAlpha);
            } else if (targetValType == PolygonAnimationType.DynamicToTarget) {
                UpdateValue(0);
            } else if (targetValType == PolygonAnimationType.InitToDynamic) {
                SetValueToDynamic(0);
            } else if (targetValType == PolygonAnimationType.DynamicToNextDynamic) {
                DynamicToNextDynamic(0);
            }
        }

        protected override void Interpolate(params float[] args) {
            // Only the first argument is used; 0 gives the start state and 1 the end state.
            float amount = args[0];
            // The start state is drawn first and then replaced by the interpolated draw below, so
            // each step calls DrawPolygon twice.
            OnStartPlay();
            if (targetValType == PolygonAnimationType.InitToTrarget) {
                float startAlpha = InitVerticesDistances;
                float endAlpha = TargetVerticesDistances;
                // Linear blend: init 1, target 0.5 and amount 0.4 give 1 + (0.5 - 1) * 0.4 = 0.8
                // for every vertex.
                float alpha = startAlpha + (endAlpha - startAlpha) * amount;
                SetValue(alpha);
            } else if (targetValType == PolygonAnimationType.DynamicToTarget) {
                UpdateValue(amount);
            } else if (targetValType == PolygonAnimationType.InitToDynamic) {
                SetValueToDynamic(amount);
            } else if (targetValType == PolygonAnimationType.DynamicToNextDynamic) {
                DynamicToNextDynamic(amount);
            }
        }

        private void SetValueToDynamic(float amount) {
            int side = sides;
            // DrawPolygon always receives side + 1 distances, one more than the side count.
            float[] dis = new float[side + 1];
            for (int i = 0; i < side + 1; i++) {
                if (Polygon.DynamicVerticesDistances != null && Polygon.DynamicVerticesDistances.Length > i) {
                    float start = InitVerticesDistances;
                    float end = Polygon.DynamicVerticesDistances[i];
                    dis[i] = start + (end - start) * amount;
                } else {
                    // A missing dynamic entry draws at 0 here, at 1 in UpdateValue and at
                    // InitVerticesDistances in DynamicToNextDynamic.
                    dis[i] = 0f;
                }
            }
            Polygon.DrawPolygon(side, dis);
        }

        private void UpdateValue(float amount) {
            int side = Polygon.m_OriginalSides;
            float[] dis = new float[side + 1];
            for (int i = 0; i < side + 1; i++) {
                if (Polygon.DynamicVerticesDistances != null && Polygon.DynamicVerticesDistances.Length > i) {
                    float start = Polygon.DynamicVerticesDistances[i];
                    float end = TargetVerticesDistances;
                    dis[i] = start + (end - start) * amount;
                } else {
                    dis[i] = 1f;
                }
            }
            Polygon.DrawPolygon(side, dis);
        }

        private void DynamicToNextDynamic(float amount) {
            int side = Polygon.m_OriginalSides;
            float[] dis = new float[side + 1];
            for (int i = 0; i < side + 1; i++) {
                if (Polygon.DynamicVerticesDistances != null && Polygon.DynamicVerticesDistances.Length > i) {
                    float start = InitVerticesDistances;
                    // The start is the polygon's current VerticesDistances entry when one exists,
                    // otherwise InitVerticesDistances.
                    if (Polygon.VerticesDistances != null && Polygon.VerticesDistances.Length > i) {
                        start = Polygon.VerticesDistances[i];
                    }
                    float end = Polygon.DynamicVerticesDistances[i];
                    dis[i] = start + (end - start) * amount;
                } else {
                    dis[i] = InitVerticesDistances;
                }
            }
            Polygon.DrawPolygon(side, dis);
        }

        private void SetValue(float value) {
            float[] dis = new float[sides + 1];
            for (int i = 0; i < sides + 1; i++) {
                dis[i] = value;
            }
            Polygon.DrawPolygon(sides, dis);
        }

        public override void OnRemove() {
            // Skipped when Target is null, because the Polygon property would call GetComponent on
            // it.
            if (Target == null)
                return;
            if (targetValType == PolygonAnimationType.InitToTrarget) {
                float endAlpha = TargetVerticesDistances;
                SetValue(endAlpha);
            } else if (targetValType == PolygonAnimationType.DynamicToTarget) {
                UpdateValue(1);
            } else if (targetValType == PolygonAnimationType.InitToDynamic) {
                SetValueToDynamic(1);
            } else if (targetValType == PolygonAnimationType.DynamicToNextDynamic) {
                DynamicToNextDynamic(1);
            }
        }

        protected override void OnTargetChanged() {
            if (Target == null)
                return;
        }
    }
}
