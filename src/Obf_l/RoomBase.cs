/*
 * Declares the abstract contract for room operations: room type, room sharing, switching rooms,
 * custom data, audio ranges, positions and per-user audio mode. Every operation returns an int
 * except GetQualityTips, which returns a string.
 */
namespace Obf_l
{
	public abstract class RoomBase
	{
		/// <summary>
		/// Protected, so instances exist only through derived classes.
		/// </summary>
		protected RoomBase()
		{
		}

		public abstract string GetQualityTips();

		public abstract int ChangeRoomType(GME.ITMGRoomType p0);

		public abstract int GetRoomType();

		public abstract int StartRoomSharing(string p0, string p1);

		public abstract int StopRoomSharing();

		public abstract int SwitchRoom(string p0, string p1);

		public abstract int SendCustomData(byte[] p0, int p1, int p2);

		public abstract int StopSendCustomData();

		public abstract int UpdateAudioReceiveRange(float p0);

		public abstract int UpdateAudioSendRange(float p0);

		public abstract int UpdateSelfPosition(float[] p0, float[] p1, float[] p2, float[] p3);

		public abstract int UpdateOtherPosition(string p0, float[] p1);

		public abstract int SetUserAudioMode(string p0, int p1);
	}
}
