// Stand-in for UnityEngine.CharacterController: no ground or walls, so SimpleMove moves by speed times deltaTime.
namespace UnityEngine
{
    public class CharacterController : Component
    {
        public bool SimpleMove(Vector3 speed)
        {
            // Gravity has no ground to settle on here, so only the horizontal speed moves it.
            speed.y = 0f;
            transform.position += speed * Time.deltaTime;
            return true;
        }
    }
}
