/*
 * Moves a CharacterController from the keyboard axes every frame and turns the object around the
 * vertical axis with horizontal mouse motion while the left button is held. Destroying it also
 * destroys its parent object.
 */
using UnityEngine;
public class AudioSceneCharacter : MonoBehaviour
{
    public float MoveSpeed = 1f;
    public float XRotationSpeed = 1f;
    private CharacterController characterController;
    private Vector3 moveDirection = Vector3.zero;
    private float rotationY = 0f;
    void Start()
    {
        characterController = GetComponent<CharacterController>();
    }
    void Update()
    {
        Move();
        Rotate();
    }
    private void Move()
    {
        float inputX = Input.GetAxis("Horizontal");
        float inputZ = Input.GetAxis("Vertical");
        // Both axes use MoveSpeed, so full input on both moves about 1.41 times as fast as on one;
        // SimpleMove takes a per-second speed and adds gravity.
        Vector3 moveDir = transform.forward * inputZ * MoveSpeed + transform.right * inputX * MoveSpeed;
        characterController.SimpleMove(moveDir);
    }
    private void Rotate()
    {
        if (Input.GetMouseButton(0))
        {
            rotationY += Input.GetAxis("Mouse X") * XRotationSpeed;
            transform.rotation = Quaternion.Euler(0f, rotationY, 0f);
        }
    }
    void OnDestroy()
    {
        Destroy(transform.parent.gameObject);
    }
}
