// Stand-in for EasyTouch's BaseFinger (named Obf_VF by the obfuscator): what a finger and a gesture share.
using UnityEngine;

namespace Obf_u
{
	public class Obf_VF
	{
		public int fingerIndex;

		public int touchCount;

		public Vector2 startPosition;

		public Vector2 position;

		public Vector2 deltaPosition;

		public float actionTime;

		public float deltaTime;
	}
}
