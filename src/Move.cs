/*
 * Drives the local player's first-person movement and look, and shares where each player is
 * looking. Start attaches the main camera only for the local or offline player and begins a
 * 0.1-second repeating broadcast of a look point. Update returns early for remote copies;
 * otherwise, each frame it checks ground contact, picks a speed tier, handles sprint, crouch and
 * jump, smooths camera and collider height, and applies gravity and mouse look. IsMoveDisabled and
 * item dragging gate most of the input, and on every client OnAnimatorIK turns the avatar's head
 * toward the last received look point.
 */
using UnityEngine;
using Photon.Pun;
public class Move : MonoBehaviourPun
{
    public float currentSpeed;
    /// <summary>
    /// Speed tiers come from baseSpeed: backwards or drowning gives 4 × 0.25 = 1, sideways or
    /// crouched gives 4 × 0.75 = 3, and forward only gives 4. Sprinting multiplies the chosen tier
    /// by 1.5, so a straight forward sprint is 6.
    /// </summary>
    float baseSpeed = 4f;
    float slowSpeedMod = 0.25f;
    float medSpeedMod = 0.75f;
    float fastSpeedMod = 1.5f;

    float groundDistance = 0.3f;
    float gravity = 29.43f; //(3x Normal gravity)
    /// <summary>
    /// Jump launch speed is sqrt(2 × jumpHeight × gravity) = sqrt(117.72) ≈ 10.85, which peaks
    /// about 2 units up.
    /// </summary>
    float jumpHeight = 2f;

    public float lookSpeed = 2.0f;
    public float lookXLimit = 65.0f;

    public Vector3 moveAir;
    public float moveSideways = 0;
    public float moveForwards = 0;

    public float vertical = 0;
    public float horizontal = 0;


    Vector3 moveDirection = Vector3.zero;

    float smoothTime = 0.3f;
    [HideInInspector]
    public bool canMove = true;

    /// <summary>
    /// Standing targets for camera height, collider height and collider centre; crouching swaps
    /// them for 1, 1.35 and 0.75.
    /// </summary>
    float targetY = 1.9f;
    float controllerHeight = 1.8f;
    float controllerCentre = 1.1f;



    public Transform groundCheck;
    public LayerMask groundMask;

    public bool isGrounded;
    public bool isCrouched;
    public bool isBlocked;

    public bool isSprinting;

    private Camera playerCamera;
    private Animator anim;

    public CharacterController characterController;
    private float rotationX = 0;
    private float rotationY = 0;

    /// <summary>
    /// SmoothDamp velocity state, one per smoothed value; sharing them would tie the camera easing
    /// and the collider easing together.
    /// </summary>
    private float velocityY;
    private float velocityH;
    private float velocityC;

    PlayerCrouchCheck[] playerCrouchChecks;
    PlayerBreathManager playerBreathManager;

    GameMenuManager MenuManger;
    TutorialController TutorialController;
    PuzzleHolder PuzzleHolder;
    GameController GameController;

    MoveWithMouse MoveWithMouse;

    float prefsSensitivity;

    StaminaBar StaminaBar;

    bool isDraggingItem;

    // Start is called before the first frame update
    void Start()
    {
        if (photonView.IsMine || !PhotonNetwork.IsConnected)
        {
            prefsSensitivity = PlayerPrefs.GetFloat("Sensitivity", 1);

            playerCamera = Camera.main;

            characterController = GetComponent<CharacterController>();

            // Parenting with worldPositionStays false places the camera at the player's origin
            // before the 0.6 lift.
            playerCamera.transform.SetParent(transform, false);
            playerCamera.transform.position += new Vector3(0, 0.6f, 0);
            MoveWithMouse = Camera.main.GetComponent<MoveWithMouse>();

            InvokeRepeating(nameof(LookPositionCoRoutine), 0, 0.1f);

        }

        anim = GetComponent<Animator>();
        playerCrouchChecks = GetComponentsInChildren<PlayerCrouchCheck>();
        playerBreathManager = GetComponentInChildren<PlayerBreathManager>();

        MenuManger = FindObjectOfType<GameMenuManager>();
        TutorialController = FindObjectOfType<TutorialController>();
        PuzzleHolder = FindObjectOfType<PuzzleHolder>();

        GameController = FindObjectOfType<GameController>();

        StaminaBar = FindObjectOfType<StaminaBar>(true); 

        Camera.main.transform.rotation = Quaternion.identity;
        Camera.main.transform.localRotation = Quaternion.identity;
    }

    // Update is called once per frame
    void Update()
    {
        // Remote copies skip all input and physics here and only take part through the RPC and IK.
        if (!photonView.IsMine && PhotonNetwork.IsConnected)
        {
            return;
        }

        if (photonView.Owner == null)
        {
            return;
        }

        if (photonView.IsMine && MoveWithMouse.dragObj != null)
        {
            isDraggingItem = true;
        } else
        {
            isDraggingItem = false;
        }

        isGrounded = Physics.CheckSphere(groundCheck.position, groundDistance, groundMask, QueryTriggerInteraction.Ignore);

        // While grounded, the accumulated fall speed is reset to a small constant -2 instead of
        // growing, which still pulls the controller onto the ground.
        if (isGrounded && moveAir.y < 0)
        {
            moveAir.y = -2f;
        }

        //Move Speed: Slow
        if (moveForwards < 0 || playerBreathManager.checkDrowning)
        {
            currentSpeed = baseSpeed * slowSpeedMod;
        }
        else if (moveSideways != 0 || isCrouched)
        {
            //Move Speed: Medium
            currentSpeed = baseSpeed * medSpeedMod;
        }
        else
        {
            //Move Speed: Fast
            currentSpeed = baseSpeed;
        }

        anim.SetFloat("vertical", moveForwards);

        if (!IsMoveDisabled())
        {
            if (GameInputManager.GetKeyHeld(GameInputManager.SPRINT) && IsSprintEnabled())
            {
                currentSpeed *= fastSpeedMod;
                anim.SetFloat("vertical", moveForwards * fastSpeedMod);
                isSprinting = true;
            }
            else
            {
                isSprinting = false;
            }

            // Crouch toggles on with the crouch key. Standing up takes crouch or jump and is
            // refused while any crouch check reports a ceiling. Because this runs before the jump
            // check, a jump press that stands the player up also passes the jump's crouch test in
            // the same frame.
            if (GameInputManager.GetKeyDown(GameInputManager.CROUCH) && !isCrouched && !isDraggingItem)
            {
                anim.SetBool("crouching", true);
                isCrouched = true;
                targetY = 1;
                controllerHeight = 1.35f;
                controllerCentre = 0.75f;
            }
            else if (GameInputManager.GetKeyDown(GameInputManager.CROUCH) || GameInputManager.GetKeyDown(GameInputManager.JUMP))
            {
                if (isCrouched && !WillHitCeiling())
                {
                    anim.SetBool("crouching", false);
                    isCrouched = false;
                    targetY = 1.9f;
                    controllerHeight = 1.8f;
                    controllerCentre = 1.1f;
                }
            }
        }

        // Camera x and z are pinned to 0, and height eases toward targetY over about smoothTime,
        // for example from 1.9 toward 1 on crouch.
        float targetYValue = Mathf.SmoothDamp(playerCamera.transform.localPosition.y, targetY, ref velocityY, smoothTime);
        playerCamera.transform.localPosition = new Vector3(0, targetYValue, 0);

        //CONTROLLER HEIGHT AND CENTER CHANGE
        float newControllerCenter = Mathf.SmoothDamp(characterController.center.y, controllerCentre, ref velocityC, smoothTime);
        characterController.center = new Vector3(0, newControllerCenter, 0);
        float newControllerHeight = Mathf.SmoothDamp(characterController.height, controllerHeight, ref velocityH, smoothTime);
        characterController.height = newControllerHeight;

        //JUMP
        if (GameInputManager.GetKeyDown(GameInputManager.JUMP) && isGrounded && !isCrouched && !isDraggingItem && !IsMoveDisabled())
        {
            moveAir.y = Mathf.Sqrt(jumpHeight * 2f * gravity);

            anim.SetBool("airborne", true);
        }

        // FALLING
        anim.SetBool("falling", !isGrounded);

        if (isGrounded)
        {
            anim.SetBool("airborne", !isGrounded);
        }


        // CEILING
        if ((characterController.collisionFlags & CollisionFlags.Above) != 0 && moveAir.y > 0f)
        {
            moveAir.y = -moveAir.y;
        }



        // Direction input is read only on the ground, so in the air the last direction keeps being
        // applied.
        if (isGrounded && !isDraggingItem && !IsMoveDisabled())
        {

            moveForwards = 0;
            moveSideways = 0;

            if ( GameInputManager.GetKeyHeld(GameInputManager.MOVE_FORWARDS) )
            {
                moveForwards = 1;
            }
            else if ( GameInputManager.GetKeyHeld(GameInputManager.MOVE_BACKWARDS) )
            {
                moveForwards = -1;
            }

            if ( GameInputManager.GetKeyHeld(GameInputManager.MOVE_LEFT) )
            {
                moveSideways = -1;
            }
            else if ( GameInputManager.GetKeyHeld(GameInputManager.MOVE_RIGHT) )
            {
                moveSideways = 1;
            }

            anim.SetFloat("horizontal", moveSideways);
        }

        if (!isDraggingItem && !IsMoveDisabled())
        {
            // Normalizing keeps diagonal movement at currentSpeed rather than about 1.41 times it.
            Vector3 move = transform.right * moveSideways + transform.forward * moveForwards;
            characterController.Move(move.normalized * currentSpeed * Time.deltaTime);
        }




        // GRAVITY
        moveAir.y -= gravity * Time.deltaTime;
        // Vertical motion is a separate Move call, so gravity still applies when horizontal
        // movement is disabled.
        characterController.Move(moveAir * Time.deltaTime);



        // Yaw turns the whole body; pitch is clamped to ±lookXLimit (65) and applied only to the
        // camera.
        if (canMove && !IsMoveDisabled())
        {
            float mouseX = GetMouseX();
            float mouseY = -GetMouseY();
            rotationX += mouseY * lookSpeed;
            rotationX = Mathf.Clamp(rotationX, -lookXLimit, lookXLimit);
            rotationY += mouseX * lookSpeed;
            transform.rotation *= Quaternion.Euler(0, mouseX * lookSpeed, 0);
            Quaternion xQuaternion = Quaternion.Euler(rotationX, 0, 0);
            if (playerCamera == null)
            {
                playerCamera = Camera.main;
            }
                

            playerCamera.transform.localRotation = xQuaternion;
        }
    }

    Vector3 LookPosition;

    [PunRPC]
    public void SetLookPosition(Vector3 point)
    {
        LookPosition = point;
    }


    /// <summary>
    /// Invoked every 0.1 s on the local player. It sends a point 25 units along the camera's view,
    /// measured from the body position, to all clients including itself.
    /// </summary>
    public void LookPositionCoRoutine()
    {
        if (playerCamera != null)
        {
            Ray ray = new Ray(transform.position, playerCamera.transform.forward);
            Vector3 point = ray.GetPoint(25);
            photonView.RPC("SetLookPosition", RpcTarget.All, point);
        }
    }

    /// <summary>
    /// Runs on every client; until the first RPC arrives, LookPosition is Vector3.zero. Weights are
    /// full overall, body 0.3, head 0.6, and eyes and clamp 0.
    /// </summary>
    void OnAnimatorIK(int layerIndex)
    {
        anim.SetLookAtWeight(1f, 0.3f, 0.6f, 0, 0);

        anim.SetLookAtPosition(LookPosition);
    }

    /// <summary>
    /// Sprint needs ground contact, forward input, no drowning or crouch, and stamina left.
    /// Sideways input is still allowed, which gives 3 × 1.5 = 4.5.
    /// </summary>
    public bool IsSprintEnabled()
    {
        return isGrounded && moveForwards > 0 && !playerBreathManager.checkDrowning && !isCrouched && !StaminaBar.IsExhausted();
    }

	private float GetMouseX()
	{
        // Mouse axes are scaled by the saved sensitivity, which is 1 when none is stored.
        return Input.GetAxis("Mouse X") * prefsSensitivity;
	}
    private float GetMouseY()
    {
        return Input.GetAxis("Mouse Y") * prefsSensitivity;
    }

    public void UpdateSensitivity()
	{
        // Re-reads sensitivity after a settings change; it has no effect on copies this client
        // doesn't own.
        if (photonView.IsMine)
		{
            prefsSensitivity = PlayerPrefs.GetFloat("Sensitivity", 1);
        }
	}


    private bool WillHitCeiling()
    {

        // An empty check array never blocks standing up.
        for (int i = 0; i < playerCrouchChecks.Length; i++)
        {
            if (playerCrouchChecks[i].checkCeiling)
            {
                return true;
            }
        }

        return false;
    }



    public bool IsMoveDisabled()
    {
        // TutorialController may be absent from the scene, so it alone is null-checked.
        return (MenuManger.IsDialogShowing() 
            || (TutorialController != null && TutorialController.TutorialWindowShowing) 
            || PuzzleHolder.IsPuzzleOpen() 
            || isBlocked 
            || !GameController.Started 
        );
    }
}
