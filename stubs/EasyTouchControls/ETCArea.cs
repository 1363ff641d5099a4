// Stand-in for EasyTouch Controls' ETCArea and ETCTouchPad: an area a dynamic joystick may appear in, and a touch pad.
using UnityEngine;

public class ETCArea : MonoBehaviour
{
}

public class ETCTouchPad : ETCBase
{
}
