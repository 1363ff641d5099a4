/*
 * Plays an ordered list of Spine animations on one track of a SkeletonGraphic as a single animator
 * step. OnStartPlay first records the animation already on the track, then sets the animator
 * length to the summed duration from StartPlay2. It then queues the clips through ApplySequence so
 * Spine itself runs them, which is why the interpolation hooks are empty. OnStop clears the track,
 * while OnReset and OnRemove put back the recorded animation, or clear the track if none was
 * recorded.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using AnimationState = Spine.AnimationState;

namespace UIAnimation
{
	[ExecuteAlways]
	public class UIAnimationPlaySpineSequence : UIAnimator
	{
		public SkeletonGraphic m_pkSkeletonGraphic;

		/// <summary>
		/// 动画播放轨道，默认 0
		/// </summary>
		public int m_iTrackIndex = 0;

		public List<SpineAnimSequenceItem> m_tSequenceItems = new List<SpineAnimSequenceItem>();

		[HideInInspector]
		public string m_kInitialAnimName;
		[HideInInspector]
		public bool m_bInitialLoop;

		public UIAnimationPlaySpineSequence() : base(1) { }

		protected override void OnStartPlay()
		{
			if (m_pkSkeletonGraphic == null || !m_pkSkeletonGraphic.IsValid)
			{
				return;
			}

			AnimationState state = m_pkSkeletonGraphic.AnimationState;
			if (state == null)
			{
				return;
			}

			// 保存初始动画状态
			var currentTrack = state.GetCurrent(m_iTrackIndex);
			// Recorded only when the track holds an animation; otherwise the two hidden fields
			// keep their previous values.
			if (currentTrack != null && currentTrack.Animation != null)
			{
				m_kInitialAnimName = currentTrack.Animation.Name;
				m_bInitialLoop = currentTrack.Loop;
			}

			// 用序列总时长作为动画长度
			float totalDuration = StartPlay2();
			// A zero total, from an empty list or no matching clips, leaves length unchanged.
			if (totalDuration > 0f)
			{
				length = totalDuration;
			}

			// PLAY 时拼接序列
			ApplySequence(state);
		}

		private void ApplySequence(AnimationState state) {
			if (m_tSequenceItems == null || m_tSequenceItems.Count == 0) {
				return;
			}

			var skeletonData = m_pkSkeletonGraphic.SkeletonDataAsset;
			if (skeletonData == null) {
				return;
			}

			var data = skeletonData.GetSkeletonData(true);
			if (data == null) {
				return;
			}

			// 依次将序列动画加入 Spine 队列
			bool isAllFirstItem = true;
			// Empty names and names missing from the skeleton data are skipped, as in StartPlay2,
			// so the queued clips and the computed length agree.
			for (int i = 0; i < m_tSequenceItems.Count; i++) {
				var item = m_tSequenceItems[i];
				if (string.IsNullOrEmpty(item.kAnimName)) {
					continue;
				}

				var anim = data.FindAnimation(item.kAnimName);
				if (anim == null) {
					continue;
				}

				// Repeat counts below 1 count as one play. The first play replaces whatever is on
				// the track; every later one is queued with AddAnimation and delay 0 so it follows
				// the previous clip, and none of them loop.
				int repeat = Mathf.Max(1, item.iRepeatCount);
				for (int r = 0; r < repeat; r++) {
					if (isAllFirstItem) {
						state.SetAnimation(m_iTrackIndex, item.kAnimName, false);
						isAllFirstItem = false;
					} else {
						state.AddAnimation(m_iTrackIndex, item.kAnimName, false, 0f);
					}
				}
			}
		}

		/// <summary>
		/// 计算整个序列的总时长，不播放动画
		/// </summary>
		private float StartPlay2() {
			if (m_pkSkeletonGraphic == null || !m_pkSkeletonGraphic.IsValid) {
				return 0f;
			}

			var skeletonData = m_pkSkeletonGraphic.SkeletonDataAsset;
			if (skeletonData == null) {
				return 0f;
			}

			var data = skeletonData.GetSkeletonData(true);
			if (data == null) {
				return 0f;
			}

			float total = 0f;
			for (int i = 0; i < m_tSequenceItems.Count; i++) {
				var item = m_tSequenceItems[i];
				if (string.IsNullOrEmpty(item.kAnimName)) {
					continue;
				}

				var anim = data.FindAnimation(item.kAnimName);
				if (anim == null) {
					continue;
				}

				// 单个动画长度 ×  重复次数
				int repeat = Mathf.Max(1, item.iRepeatCount);
				// Example: items ("a", 2) and ("b", 0) with durations 1.5 s and 0.8 s give 1.5 × 2
				// + 0.8 × 1 = 3.8 s.
				total += anim.Duration * repeat;
			}

			return total;
		}
		
		/// <summary>
		/// Public entry to the same duration calculation; it does not touch the animation state.
		/// </summary>
		public float StartPlay2_1() {
			return StartPlay2();
		}

		protected override void InternalInterpolate(float timeArg)
		{
		}

		protected override void Interpolate(params float[] args)
		{
		}

		protected override void OnTargetChanged()
		{
		}

		public override void OnRemove()
		{
			ResetToInitialState();
		}

		protected override void OnStop()
		{
			if (m_pkSkeletonGraphic == null || !m_pkSkeletonGraphic.IsValid)
			{
				return;
			}

			AnimationState state = m_pkSkeletonGraphic.AnimationState;
			if (state == null)
			{
				return;
			}

			// Stop empties the track without restoring the recorded animation; that happens only
			// on reset or removal.
			state.ClearTrack(m_iTrackIndex);
		}

		protected override void OnReset()
		{
			ResetToInitialState();
		}

		private void ResetToInitialState()
		{
			if (m_pkSkeletonGraphic == null || !m_pkSkeletonGraphic.IsValid)
			{
				return;
			}

			AnimationState state = m_pkSkeletonGraphic.AnimationState;
			if (state == null)
			{
				return;
			}

			if (!string.IsNullOrEmpty(m_kInitialAnimName))
			{
				// The recorded clip is set again with its recorded loop flag, replacing any part
				// of the sequence still queued.
				state.SetAnimation(m_iTrackIndex, m_kInitialAnimName, m_bInitialLoop);
			}
			else
			{
				state.ClearTrack(m_iTrackIndex);
			}
		}

		protected override string GetTypeSuffix()
		{
			return "SpineSequence";
		}
	}

	[System.Serializable]
	public class SpineAnimSequenceItem
	{
		public string kAnimName;
		/// <summary>
		/// Values below 1 are treated as 1 by both StartPlay2 and ApplySequence.
		/// </summary>
		public int iRepeatCount = 1;
	}
}
