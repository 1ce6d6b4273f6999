/*
 * Drives a 2D physics character that charges and aims a jump by holding a button, hangs from walls
 * with two hands, and walks while standing on a block. Input System callbacks only record raw
 * input and start coroutines. Update then runs a fixed sequence of checks each frame that read
 * that input and the flags of the two Grabber hands. A hold moves from Grab, which attaches one
 * hand with its grabJoint, through Latch and TestLatch, which swap both hands to fixed joints
 * after half a second, to Jump, which releases everything through FullUngrab and sets the launch
 * velocity. The shared flags grabbing, latching, tryingLatch, launching and startingLaunch gate
 * each step, and GrabTimer forces a release if latching never happens.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;
using UnityEngine.SceneManagement;
using System.Data.Common;
using System.Runtime.CompilerServices;

public class Launcher : MonoBehaviour
{
    [Header("Cached Refs")]
    [SerializeField] private GameObject player;
    /// <summary>
    /// One Grabber per hand. This class reads and writes their grabbing, collidingWallRB, joint and
    /// rb fields directly.
    /// </summary>
    [SerializeField] private Grabber hand;
    /// <summary>
    /// The positions of these objects stand for the hands in Grab's overlap and width checks and in
    /// BreakGrab's distance check.
    /// </summary>
    [SerializeField] private GameObject realHand;
    [SerializeField] private Grabber hand1;
    [SerializeField] private GameObject realHand1;
    /// <summary>
    /// Pushed away from the body while a jump charges to preview the aim. Its SpriteRenderer shows
    /// the face sprites and the grab-timer blinking.
    /// </summary>
    [SerializeField] private GameObject head;
    private GameStatus gameStatus;
    private UIManager uiManager;

    private Grabber grabHand;

    private Rigidbody2D rb;

    private SpriteRenderer spriteRenderer;
    private PlayerInput playerInput;

    [Header("Audio")]
    [SerializeField] private AudioClip thudClip;
    [SerializeField] private AudioClip grabClip;
    [SerializeField] private AudioClip jumpClip;
    [SerializeField] private AudioClip crunchClip;
    private AudioSource audioSource;
    private UnityEngine.Experimental.Rendering.Universal.Light2D playerLight;

    [Header("Power Vars")]
    [SerializeField] private float powerMultiplier = 10f;
    /// <summary>
    /// Torque per second applied while airborne. Control stops adding it once angular velocity
    /// passes 360 degrees per second in that direction.
    /// </summary>
    [SerializeField] private float torqueMultipler = 10f;
    [SerializeField] private float walkingSpeed = 1f;
    /// <summary>
    /// Length in seconds of the window after a grab press during which Control attaches any hand
    /// that touches a wall.
    /// </summary>
    [SerializeField] private float grabTime = 0.25f;
    /// <summary>
    /// The z angle the body snaps to when walking or when CheckGround rights it.
    /// </summary>
    [SerializeField] float naturalRotation;
    [SerializeField] private float maxHandPower = 100000f;
    /// <summary>
    /// MotorDeteriorate drains this by handPowerChange per second while a hand motor runs, and Jump
    /// refills it to maxHandPower. At the defaults it lasts about 300 seconds.
    /// </summary>
    [SerializeField] private float handPower = 100000f;
    [SerializeField] private float handPowerChange = 333;


    [Header("Arm Refs and Variables")]
    [SerializeField] private HingeJoint2D leftArmJoint;
    [SerializeField] private HingeJoint2D rightArmJoint;
    /// <summary>
    /// Speeds given to the arm joint motors by TrySecondaryGrab while exactly one hand holds.
    /// </summary>
    [SerializeField] private float leftMotorSpeed;
    [SerializeField] private float rightMotorSpeed;
    [SerializeField] private HingeJoint2D leftHandJoint;
    [SerializeField] private HingeJoint2D rightHandJoint;

    [Header("Public Bools")]
    public bool launching;
    public bool folding;
    /// <summary>
    /// grabbing and latching both start true, so Jump's latching condition already passes before
    /// any grab has happened.
    /// </summary>
    public bool grabbing = true;
    public bool latching = true;
    public bool grabTimerActive;
    public bool controlable = true;
    /// <summary>
    /// True only during a TimedGrab window, and cleared early by TestLatch.
    /// </summary>
    public bool tryingGrab;
    /// <summary>
    /// True during TestLatch's half-second wait. Jump also accepts this state as a valid place to
    /// launch from.
    /// </summary>
    public bool tryingLatch;
    /// <summary>
    /// True while Launch is charging. A new jump press is ignored and BreakGrab is skipped during
    /// this time.
    /// </summary>
    public bool startingLaunch;
    public bool walking;
    public bool onGround;
    public bool facingBlock;
    private bool usingGamepad = true;
    private bool cameraTimerActive;

    private float startHeight;
    private float endHeight;

    /// <summary>
    /// Speed below which CheckStopped treats a launch as finished.
    /// </summary>
    private float stoppedMoveDelta = 0.5f;
    
    [Header("Controls")]
    [SerializeField] public float rawInputMovement;
    [SerializeField] public bool rawJump;
    [SerializeField] public bool rawGrab;
    [SerializeField] public bool rawUngrab;

    [Header("Sprites")]
    [SerializeField] private Sprite neutralFace;
    [SerializeField] private Sprite angryFace;
    [SerializeField] private Sprite happyFace;

    /// <summary>
    /// Compared each frame in OnControlsChanged. A mismatch switches the hint type and whether
    /// rumble is used.
    /// </summary>
    private string currentControlScheme = null;
    /// <summary>
    /// Set by CheckBlock to the object hit below the body. Walk reads its tag only while
    /// facingBlock is true, and Jump checks it for null.
    /// </summary>
    [SerializeField] private GameObject currentBlock;
    /// <summary>
    /// Kept up to date by AddInteractableItem and RemoveInteractableItem. Interact only ever uses
    /// index 0.
    /// </summary>
    [SerializeField] private List<InteractableObject> interactableObjects;

    /// <summary>
    /// These fields hold the running enumerator so StopCoroutine can target that exact instance. A
    /// finished enumerator cannot be rerun, so each restart assigns a fresh one first.
    /// </summary>
    private IEnumerator launchCoroutine;
    private IEnumerator grabTimer;
    private IEnumerator latchCoroutine;

    private GameObject currentDialogueObject;
    /// <summary>
    /// Selects which dialogue component a jump press continues while control is lost.
    /// </summary>
    private string currentDialogueType = null;
    /// <summary>
    /// Grab refuses when the two hands are this far apart or more.
    /// </summary>
    [SerializeField] private float maxGrabWidth = 3.5f;

    void Start()
    {
        gameStatus = FindObjectOfType<GameStatus>();
        uiManager = FindObjectOfType<UIManager>();

        spriteRenderer = head.GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();

        playerInput = GetComponent<PlayerInput>();
        audioSource = GetComponent<AudioSource>();
        playerLight = GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.Light2D>();

        // Seeded so that Abort, FullUngrab and Ungrab have an enumerator to stop before any launch
        // or latch has started.
        launchCoroutine = Launch();
        grabTimer = GrabTimer();
        latchCoroutine = TestLatch();

        // Opens a grab window at spawn, so a hand already touching a wall is attached on the first
        // frames.
        StartCoroutine(TimedGrab());
        Debug.Log("Max grba distance is "+maxGrabWidth);
        spriteRenderer.sprite = neutralFace;

    }

    /// <summary>
    /// The order matters. Control attaches hands before Latch checks for two holds. CheckGround and
    /// CheckBlock refresh onGround and facingBlock before Walk uses them. StopGrabTimer runs after
    /// everything that can change latching or grabbing.
    /// </summary>
    void Update()
    {
        Control();
        TrySecondaryGrab();
        Latch();
        CheckGround();
        CheckStopped();
        CheckBlock();
        BreakGrab();
        SetArmColliders();
        Walk();
        StopGrabTimer();

        OnControlsChanged();
    }

    //Inputs
    public void OnJump(InputAction.CallbackContext value)
    {
        // rawJump mirrors the held state on every phase. Launch keeps charging only while it stays
        // true, so releasing the button ends the charge.
        rawJump = value.ReadValueAsButton();
        if(value.started){
            if(controlable){
                // A second press during a charge is ignored, so only one Launch runs at a time.
                if(!startingLaunch){
                    gameStatus.SetPlayerPos(transform);
                    // Fresh enumerator so that Abort stops this instance.
                    launchCoroutine = Launch();
                    StartCoroutine(launchCoroutine);
                }
            }
            else{

                // With control lost, a press advances the dialogue named by currentDialogueType. A
                // null or unknown type does nothing.
                if(currentDialogueType == "teller"){
                    currentDialogueObject.GetComponent<DialogueTeller>().Continue();
                }
                if(currentDialogueType == "manager"){
                    currentDialogueObject.GetComponent<DialogueManager>().Continue();
                }
            }
            
        }
    }
    public void OnGrab(InputAction.CallbackContext value)
    {
        if(controlable){
            rawGrab = value.ReadValueAsButton();
            if(value.started){
                // No new window opens while one is still open.
                if (!tryingGrab){
                    StartCoroutine(TimedGrab());
                }
            }
        }
    }
    public void OnUngrab(InputAction.CallbackContext value)
    {
        if(controlable){
            rawUngrab = value.ReadValueAsButton();
            if(value.started){
                FullUngrab();
            }
        }
    }
    public void OnMovement(InputAction.CallbackContext value)
    {
        if(controlable){
            Vector2 movementVector = value.ReadValue<Vector2>();
            // Only the horizontal axis is kept. Vertical input is discarded.
            rawInputMovement = movementVector.x;
        }
    }

    public void OnPause(InputAction.CallbackContext value)
    {
        Debug.Log("Toggling pause");
        // The pause only toggles on the started phase. The log above runs on every phase.
        if(value.started){
            uiManager.Pause();
            Debug.Log("Toggling pause");
        }
    }

    public void OnDebug(InputAction.CallbackContext value)
    {
        if(value.started){
            Debug.Log("Debugging");
            uiManager.Debug();
        }
    }

    public void Interact(InputAction.CallbackContext value)
    {
        Debug.Log("Trying to interact, nearby interactable objects = "+interactableObjects.Count); 
        if(value.started){
            // An empty list does nothing. Otherwise only the first entry is used.
            if(interactableObjects.Count > 0){
                Debug.Log("Interacting with "+ interactableObjects[0]);
                interactableObjects[0].Intereact();
            }
        }
    }

    //Functionality

    void MotorDeteriorate()
    {
        // Runs when either hand motor is on, and applies handPower as the max torque of both
        // motors.
        if(rightHandJoint.useMotor || leftHandJoint.useMotor){
            // JointMotor2D is a struct, so it is copied, changed and assigned back for the change
            // to take effect.
            JointMotor2D right = rightHandJoint.motor;
            right.maxMotorTorque = handPower;
            rightHandJoint.motor = right;

            JointMotor2D left = leftHandJoint.motor;
            left.maxMotorTorque = handPower;
            leftHandJoint.motor = left;

            if (handPower > 0)
            {
                handPower -= handPowerChange * Time.deltaTime;
            }

            // Clamps at zero, since the last subtraction can overshoot. For example, 3 minus 333
            // times 0.016 gives about -2.3, which becomes 0.
            if (handPower < 0) 
            {
                handPower = 0;
            }
        }
    }

    void StopGrabTimer() //action
    {
        // Cancels the countdown once the hands latch or let go. The head colour is reset because
        // the coroutine may have been stopped during a gray blink.
        if(latching ||!grabbing){
            if(grabTimerActive)
            {
                StopCoroutine(grabTimer);
                grabTimerActive = false;
                spriteRenderer.color = Color.white;
            }  
        }
    }

    void SetArmColliders(){
        // A hand's collider is off while that hand grabs and on otherwise. This is re-evaluated
        // every frame.
        if(hand.grabbing){
            hand.collider.enabled = false;
        }
        else{
            hand.collider.enabled = true;
        }

        if(hand1.grabbing){
            hand1.collider.enabled = false;
        }
        else{
            hand1.collider.enabled = true;
        }
    }

    void Walk(){
        // Walking needs ground under the body and a block below it, and no launch, charge or latch
        // test in progress.
        if(onGround && facingBlock && !launching && !startingLaunch && !tryingLatch)
        {
            walking = true;
        }
        else{
            walking = false;
        }

        if(walking)
        {
            if(rawInputMovement > 0){
                // Walking input drops any hold first.
                FullUngrab();

                // Off ice the velocity is set directly. On ice a force of 33 accelerates the body
                // until it reaches walkingSpeed, then the speed is clamped. With walkingSpeed 1,
                // vx 0.4 gets a push, and vx 1.2 is set to 1.
                if(currentBlock.tag != "ice"){
                    rb.velocity = new Vector2((walkingSpeed), rb.velocity.y);
                }
                else if(rb.velocity.x < walkingSpeed){
                        rb.AddForce(new Vector2(1f,0)*33);
                }
                else{
                    rb.velocity = new Vector2((walkingSpeed), rb.velocity.y);
                }
                
                // Keeps the body upright while moving. This acts on the Rigidbody2D of the player
                // object, which is separate from rb.
                player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
                player.transform.eulerAngles = new Vector3(0, 0, naturalRotation);
                hand.Walk(true);
                hand1.Walk(true);

            }
            else if (rawInputMovement < 0){
                FullUngrab();
                if(currentBlock.tag != "ice"){
                    rb.velocity = new Vector2((-walkingSpeed), rb.velocity.y);
                }
                else if (rb.velocity.x > -walkingSpeed){
                        rb.AddForce(new Vector2(-1f,0)*33);
                }
                else{
                     rb.velocity = new Vector2((-walkingSpeed), rb.velocity.y);
                }
                
                player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
                player.transform.eulerAngles = new Vector3(0, 0, naturalRotation);
                hand.Walk(false);
                hand1.Walk(false);
            }
            else{
                
                // With no input the hands stop walking and rotation is unfrozen. Horizontal
                // velocity is zeroed except on ice, so sliding continues there.
                hand.StopWalking();
                hand1.StopWalking();

                player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;

                if(currentBlock.tag != "ice"){
                    rb.velocity = new Vector2(0, rb.velocity.y);
                }
            }

        } 
        else{
            player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        }
    }

    void Control()
    {   
        

        //Head physics, apply motor based on input
        if(rawInputMovement > 0){ 
            // Right input adds negative (clockwise) torque while airborne and not grabbing, but
            // only while angular velocity is above -360.
            if(launching && !grabbing){ //apply velocity to turn along x axis
                if(rb.angularVelocity > -360){
                    rb.AddTorque(-torqueMultipler * Time.deltaTime);
                }
            }
            
            // The hand motors swing the body only while holding and not yet latched.
            if(grabbing && !latching){
                rightHandJoint.useMotor = true;
                leftHandJoint.useMotor = true;
            }
        }
        else if(rawInputMovement < 0){ //turn afront "left" 
            if(launching && !grabbing){

                if(rb.angularVelocity < 360){
                    rb.AddTorque(torqueMultipler * Time.deltaTime);
                }
            }

             if(grabbing && !latching){
                rightHandJoint.useMotor = true;
                leftHandJoint.useMotor = true;
            }
        }
        else{
            // Zero input turns the hand motors off, whatever the state.
            rightHandJoint.useMotor = false;
            leftHandJoint.useMotor = false;
        }
        

        // During a grab window, any hand touching a wall is attached. Grab itself refuses a hand
        // that already grabs.
        if(tryingGrab){
            if(hand.collidingWallRB != null){
                Grab(realHand, hand.collidingWallRB.GetComponent<Rigidbody2D>());

            }

            if(hand1.collidingWallRB != null){
                Grab(realHand1, hand1.collidingWallRB.GetComponent<Rigidbody2D>());
                            }
        }
    }

    /// <summary>
    /// Charging lasts up to one second while jump is held. Time is split into three buckets: none,
    /// left and right, with the Inverse preference swapping left and right. The aim is x = (right -
    /// left) / total and y = none / total.
    /// </summary>
    IEnumerator Launch() //launch velocity function?
    {
        startingLaunch = true;

        float totalTime = 1;
        float total = 0;
        float[] dirTime = new float[3];

        for(int i = 0; i < 3; i++){dirTime[i] = 0;}
        float magnitude = 0;
        float angle = 0;

        spriteRenderer.sprite = angryFace;

        while(total < totalTime && rawJump)
        {
            if(usingGamepad && Gamepad.current != null){
                // Rumble ramps with the charge fraction, reaching 0.5 on the left motor and 0.1 on
                // the right.
                Gamepad.current.SetMotorSpeeds(total/totalTime/2,total/totalTime/10);
            }
            if(rawInputMovement < 0)
            {
                if(PlayerPrefs.GetInt("Inverse") == 0){dirTime[1] += Time.deltaTime;}
                else{dirTime[2] += Time.deltaTime;}
            }
            else if(rawInputMovement > 0)
            {
                if(PlayerPrefs.GetInt("Inverse") == 0){dirTime[2] += Time.deltaTime;}
                else{dirTime[1] += Time.deltaTime;}
            }
            else
            {
                dirTime[0] += Time.deltaTime;
            }

            total = 0;
            for(int i = 0; i < 3; i++){total += dirTime[i];}

            // The preview offset is at most 0.2, because total stops growing at about 1.
            magnitude = total / totalTime/5;

            Vector2 direction = new Vector2((-dirTime[1] + dirTime[2]) / total, dirTime[0] / total);
            // The preview angle is 180 degrees off the aim, so the head sits opposite the launch
            // direction. A pure no-input charge gives atan2 of 90, minus 180, which is -90, so the
            // head sits below the body.
            angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg -180;

            head.transform.position = new Vector2(this.transform.position.x,this.transform.position.y) + magnitude * new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));

            //Tutorial arrows and areas show the charge and the aim
            foreach(TutorialArrow arrow in FindObjectsOfType<TutorialArrow>())
            {
                arrow.SetSlider(total / totalTime, angle);
            }
            foreach(TutorialArea area in FindObjectsOfType<TutorialArea>())
            {
                area.SetSlider(total / totalTime, angle);
            }

            yield return new WaitForEndOfFrame();
        }

        // Power is the held fraction, capped at 1. A half-second hold gives 0.5.
        magnitude = total / totalTime;
        if(magnitude > 1){
            magnitude = 1;
        }

        // For example, 0.3 s with no input and 0.6 s right gives a direction of (0.667, 0.333) and
        // an angle of about 26.6 degrees, up and to the right.
        Vector2 dir = new Vector2((-dirTime[1] + dirTime[2]) / total, dirTime[0] / total);
        angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

        hand.Jump();
        hand1.Jump();
        head.transform.position = this.transform.position;

        if(usingGamepad && Gamepad.current != null){
            Gamepad.current.SetMotorSpeeds(magnitude,magnitude);
        }

        // Jump decides whether the launch actually happens. The charge is consumed either way.
        Jump(magnitude, angle);

        // The launch rumble runs at the power level for 0.1 s before haptics are reset and a new
        // charge is allowed.
        yield return new WaitForSeconds(0.1f);

        if(usingGamepad && Gamepad.current != null){
            Gamepad.current.ResetHaptics();
        }

        startingLaunch = false;

        Debug.Log("Launch control ended with a time of "+total+ " with "+dirTime[0]+" straight, "+dirTime[1]+" left, "+dirTime[2]+ " right.");
    }

    private IEnumerator TimedGrab()
    {
        tryingGrab = true;

        yield return new WaitForSeconds(grabTime);

        tryingGrab = false;
    }

    void BreakAim(){
        // Cancels a charge when the body moves faster than 1 while not already launching.
        if(rb.velocity.magnitude > 1 && !launching){
            Abort();
            Debug.Log("Player is moving again, jumping");
        }
    }

    void Abort(){
        // Stops only the instance stored in launchCoroutine, recentres the head and allows a new
        // charge.
        StopCoroutine(launchCoroutine);
        head.transform.position = this.transform.position;
        startingLaunch = false;
    }

    /// <summary>
    /// Casts along the body's own down axis. On a hit, the body is parented to that object so it
    /// rides with it, and it is only reparented when the hit object changes.
    /// </summary>
    void CheckBlock(){
        RaycastHit2D hit = BlockCast();

        if(hit){
            if (hit.transform != this.transform.parent){
                this.transform.parent = hit.transform;    
                currentBlock = hit.collider.gameObject; 

                Debug.Log("setting player parent object");
                
            }
        }
        else{
            this.transform.parent = null;
            currentBlock = null;
        }

        // RaycastHit2D converts to true only when a collider was hit.
        facingBlock = hit;
    }

    void CheckPlayerIsInCamera(){

        Vector3 viewPortPosition = Camera.main.WorldToViewportPoint(transform.position);

        // The viewport test allows a 0.1 margin on each side, and z above 0 means the point is in
        // front of the camera.
        if(!(viewPortPosition.x >= -0.1 && viewPortPosition.x <= 1.1 && viewPortPosition.y >= -0.1 && viewPortPosition.y <= 1.1 && viewPortPosition.z > 0)){
            FindObjectOfType<FollowPlayer>().SetFollow(true);
            
            if(Camera.main.transform.position.z > (-1)){
                FindObjectOfType<FollowPlayer>().SetTarget(new Vector3(0,0,-10), false, false );
            }
            
            Debug.LogWarning("Player is out of view and will now be followed");
            
        }
    }

    /// <summary>
    /// Holds cameraTimerActive true for t seconds.
    /// </summary>
    IEnumerator CameraTimeCheck(float t){
        cameraTimerActive = true;

        yield return new WaitForSeconds(t);

        cameraTimerActive = false;
    }

    /// <summary>
    /// Casts straight down in world space. The body is set back to naturalRotation when ground is
    /// below but the body-relative cast finds nothing, for example when lying on its side, unless
    /// it is launching, grabbing or on a surface tagged slide.
    /// </summary>
    void CheckGround(){
        RaycastHit2D hit = FlipCast();

        onGround = hit;

        if(onGround && !launching && !facingBlock && !grabbing && hit.collider.tag != "slide"){
            Debug.Log("Flipping");
            transform.eulerAngles = new Vector3(0,0, naturalRotation);
            
        }
    }

    RaycastHit2D BlockCast() {
        // Layer mask covering layers 10 and 11, cast up to 2 units.
        int layer = 1 << 10 | 1 << 11;
        float distance = 2;

        Debug.DrawRay(transform.position, -transform.up * distance, Color.red);

        return Physics2D.Raycast(transform.position,-transform.up,distance,layer);

    }

    RaycastHit2D FlipCast() {
        int layer = 1 << 10 | 1 << 11;
        float distance = 2;

        Debug.DrawRay(transform.position, Vector2.down * distance, Color.blue);

        return Physics2D.Raycast(transform.position,Vector2.down,distance,layer);

    }

    /// <summary>
    /// pos needs at least three elements. startHeight is reset so the next Jump measures its fall
    /// from here.
    /// </summary>
    public void SetPlayerPos(float[] pos, float rot){
        transform.position = new Vector3(pos[0],pos[1],pos[2]);
        transform.eulerAngles = new Vector3(0,0,rot);
        startHeight = pos[1];
    }

    void Latch() //action, starts the latch test when both hands are grabbing
    {
        // Starts the latch test once both hands hold, with only one test running at a time.
        if(hand.grabbing && hand1.grabbing){ 
            if(!latching && !tryingLatch){
                latchCoroutine = TestLatch();
                StartCoroutine(latchCoroutine);
            }
        }
    }

    IEnumerator TestLatch(){
        tryingLatch = true;
        // Clearing tryingGrab ends the grab window so no new hand attaches during the test.
        tryingGrab = false;

        yield return new WaitForSeconds(0.5f);

        // latching is set true after the wait even if a hand let go in the meantime. The joints
        // are swapped only if both hands still hold.
        tryingLatch = false;
        latching = true;

        if(hand.grabbing && hand1.grabbing){

            // Each fixed joint copies the grab joint's body and anchor, so the hand stays exactly
            // where it grabbed.
            hand.grabFixedJoint.connectedBody = hand.grabJoint.connectedBody;
            hand.grabFixedJoint.connectedAnchor = hand.grabJoint.connectedAnchor;


            hand1.grabFixedJoint.connectedBody = hand1.grabJoint.connectedBody;
            hand1.grabFixedJoint.connectedAnchor = hand1.grabJoint.connectedAnchor;
 
            hand.grabFixedJoint.enabled = true;
            hand1.grabFixedJoint.enabled = true;

            // The wall is the parent set by CheckBlock, if any.
            Rigidbody2D wallRigid = transform.parent ? transform.parent.GetComponent<Rigidbody2D>() : null;

            if(wallRigid){
                // A static wall becomes kinematic, and the body and both hands take the wall's
                // body type. Against a kinematic wall they stop responding to forces. Against a
                // dynamic wall they stay dynamic.
                if(wallRigid.bodyType == RigidbodyType2D.Static){
                    wallRigid.bodyType = RigidbodyType2D.Kinematic;
                }
                rb.bodyType = wallRigid.bodyType;
                hand.rb.bodyType = wallRigid.bodyType;
                hand1.rb.bodyType = wallRigid.bodyType;
            }
            

            // Velocities are zeroed so no swing carries into the latched pose.
            rb.velocity = Vector2.zero;
            hand.rb.velocity = Vector2.zero;
            hand1.rb.velocity = Vector2.zero;

            rb.angularVelocity = 0;
            hand.rb.angularVelocity = 0;
            hand1.rb.angularVelocity = 0;

            // The grab joints are released now that the fixed joints hold.
            hand.grabJoint.enabled = false;
            hand.grabJoint.connectedBody = null;
            hand.grabJoint.connectedAnchor = new Vector2(0,0);

            hand1.grabJoint.enabled = false;
            hand1.grabJoint.connectedBody = null;
            hand1.grabJoint.connectedAnchor = new Vector2(0,0);

            
            Debug.Log("(grab) Latching");

        }
    }

    /// <summary>
    /// Attaches hand h to the closest point on the wall's collider. This only happens if that hand
    /// is not already grabbing, is not inside a solid collider, and the two hands are closer than
    /// maxGrabWidth.
    /// </summary>
    public void Grab(GameObject h, Rigidbody2D wall) //action
    {
        Collider2D wallCollider = wall.GetComponent<Collider2D>();
        Grabber grabberLogic = h.GetComponentInParent<Grabber>();

        if(!grabberLogic.grabbing){
            // A hand inside a non-trigger collider is refused. Trigger colliders are always
            // allowed.
            if(!wallCollider.OverlapPoint(h.transform.position) || wallCollider.isTrigger == true) 
            {
                // The width check measures both hands, whichever one is grabbing.
                if (Vector2.Distance(realHand.transform.position, realHand1.transform.position) < maxGrabWidth){

                    grabHand = h.GetComponentInParent<Grabber>();

                    grabbing = true;
                    grabHand.grabbing = true;

                    audioSource.PlayOneShot(grabClip);

                    Debug.Log("Changing anchor");
            
                    grabberLogic.grabJoint.connectedBody = wall;
                    Debug.Log("Ver very special spot on wall is "+wall.transform.InverseTransformPoint(wallCollider.ClosestPoint(grabberLogic.hand.transform.position)));
                    // The anchor is stored in the wall's local space, so it follows the wall if
                    // the wall moves.
                    grabberLogic.grabJoint.connectedAnchor = wall.transform.InverseTransformPoint(wallCollider.ClosestPoint(grabberLogic.hand.transform.position));

                    grabberLogic.grabJoint.enabled = true;
                    
                    grabHand.StopWalking();

                    // Only the first grab starts the countdown. A second hand does not restart it.
                    if(!grabTimerActive){
                        grabTimer = GrabTimer();
                        StartCoroutine(grabTimer);
                    }

                    StartCoroutine(Rumble(0.25f,0.1f,0.25f));
                    Debug.Log("(grab) "+h.name+" is grabbing");
                    return;
                }
                
            }
        } 
        
        // Reached only when the grab is refused, because success returns early.
        Debug.Log(grabberLogic.name + ".grabbing = "+ grabberLogic.grabbing + ". Hand is in wall: "+wallCollider.bounds.Contains(h.transform.position));

    }

    public IEnumerator Rumble(float leftMotor, float rightMotor, float time){
        
        // Without a gamepad the coroutine ends at once.
        if(usingGamepad && Gamepad.current != null){
            Gamepad.current.SetMotorSpeeds(leftMotor,rightMotor);
            yield return new WaitForSeconds(time);
            Gamepad.current.ResetHaptics();
        }
        
    }

    /// <summary>
    /// Clears every Grabber in the scene, not just the two hands. It also restores dynamic,
    /// unconstrained bodies and stops any latch test.
    /// </summary>
    public void FullUngrab(){ 
        StopCoroutine(latchCoroutine);
        tryingLatch = false;

        rb.constraints = RigidbodyConstraints2D.None;
        hand.rb.constraints = RigidbodyConstraints2D.None;
        hand1.rb.constraints = RigidbodyConstraints2D.None;

        rb.bodyType = RigidbodyType2D.Dynamic;
        hand.rb.bodyType =RigidbodyType2D.Dynamic;
        hand1.rb.bodyType = RigidbodyType2D.Dynamic;
        foreach(Grabber h in FindObjectsOfType<Grabber>())
        {
            h.grabJoint.enabled = false;
            h.grabJoint.connectedBody = null;
            h.grabJoint.connectedAnchor = new Vector2(0,0);

            h.grabFixedJoint.enabled = false;
            h.grabFixedJoint.connectedBody = null;
            h.grabFixedJoint.connectedAnchor = new Vector2(0,0);

            h.grabbing = false;
        }
        grabbing = false;
        latching = false;
    }

    /// <summary>
    /// Releases one hand and also aborts any charge. The shared grabbing and latching flags are
    /// cleared even if the other hand still holds.
    /// </summary>
    public void Ungrab(Grabber h) 
    {
        rb.constraints = RigidbodyConstraints2D.None;
        hand.rb.constraints = RigidbodyConstraints2D.None;
        hand1.rb.constraints = RigidbodyConstraints2D.None;

        Abort();
        StopCoroutine(latchCoroutine);
        tryingLatch = false;

        h.grabJoint.enabled = false;
        h.grabJoint.connectedBody = null;
        h.grabJoint.connectedAnchor = new Vector2(0,0);

        h.grabFixedJoint.enabled = false;
        h.grabFixedJoint.connectedBody = null;
        h.grabFixedJoint.connectedAnchor = new Vector2(0,0);

        h.grabbing = false;
        grabbing = false;
        latching = false;
    }

    /// <summary>
    /// Blinks faster as time runs out: 2 × 0.625 + 4 × 0.375 + 8 × 0.25 = 4.75 seconds. It then
    /// forces FullUngrab unless StopGrabTimer stops it first.
    /// </summary>
    IEnumerator GrabTimer(){
        Debug.Log("Starting Grab Timer");
        grabTimerActive = true;

        for(int i = 0; i < 2; i++){
            spriteRenderer.color = Color.gray;
            yield return new WaitForSeconds(0.125f);

            spriteRenderer.color = Color.white;
            yield return new WaitForSeconds(0.5f);
        }
        for(int i = 0; i < 4; i++){
            spriteRenderer.color = Color.gray;
            yield return new WaitForSeconds(0.125f);

            spriteRenderer.color = Color.white;
            yield return new WaitForSeconds(0.25f);
        }
        for(int i = 0; i < 8; i++){
            spriteRenderer.color = Color.gray;
            yield return new WaitForSeconds(0.125f);

            spriteRenderer.color = Color.white;
            yield return new WaitForSeconds(0.125f);
        }

        Debug.Log("Grab Timer ended and still not latching");
        FullUngrab();
        grabTimerActive = false;
    }

    void TrySecondaryGrab(){ //getting mad gemini coded heuristic mid swing here.
        if(hand.collidingWallRB && hand1.collidingWallRB){
            // When both hands touch walls but only one holds, both are passed to Grab, which skips
            // the hand already holding. This only happens if both walls are on layer 10.
            if(!hand.grabbing || !hand1.grabbing){
                if(hand.grabbing || hand1.grabbing){
                    if(hand.collidingWallRB.gameObject.layer == 10 && hand1.collidingWallRB.gameObject.layer == 10){
                        Debug.Log("(grab) Trying secondary grab");
                        Grab(realHand, hand.collidingWallRB.GetComponent<Rigidbody2D>());
                        Grab(realHand1, hand1.collidingWallRB.GetComponent<Rigidbody2D>());
                    }
                    // Returns even when the layer test fails, leaving the arm motors as they were
                    // this frame.
                    return;
                }
            }
            
        }
        if(!hand.collidingWithWall || !hand1.collidingWithWall){
            if(!hand.grabbing || !hand1.grabbing){
                // When exactly one hand holds and at least one hand is off the wall, the arm
                // motors are driven at their set speeds.
                if(hand.grabbing || hand1.grabbing){
                JointMotor2D right = rightArmJoint.motor;
                right.motorSpeed = rightMotorSpeed;
                rightArmJoint.motor = right;
                rightArmJoint.useMotor = true;

                JointMotor2D left = leftArmJoint.motor;
                left.motorSpeed = leftMotorSpeed;
                leftArmJoint.motor = left;
                leftArmJoint.useMotor = true;
                return;
                }
            }
            
        }
        // In every other case the arm motors are turned off.
        if(rightArmJoint.useMotor == true){
            rightArmJoint.useMotor = false;
            leftArmJoint.useMotor = false;
        }
    }

    void CheckStopped(){
        // && binds tighter than ||. The launch ends when it is slow and either both hands touch
        // walls or the body is on ground, or whenever both hands grab.
        if(launching && rb.velocity.magnitude < stoppedMoveDelta && (hand.collidingWithWall && hand1.collidingWithWall || onGround) ||
                (hand.grabbing && hand1.grabbing) && launching){

            spriteRenderer.sprite = neutralFace;
            launching = false;
        }
        else if(launching && rb.velocity.magnitude < stoppedMoveDelta && onGround){
            spriteRenderer.sprite = neutralFace;
            launching = false;
        }
    }

    public void Jump(float power, float direction)
    {
        // Launching is only allowed when not already launching and when latched, grounded or in a
        // latch test.
        if(!launching && (latching || onGround || tryingLatch))
        {
            spriteRenderer.sprite = happyFace;
            float fallThreshold = 0.5f;
            gameStatus.AddJump();
            Debug.Log("(launch) Launching with a power value of "+power+", and a direction of "+direction);

            endHeight = this.transform.position.y;
            // For example, with startHeight 4, launching from 3.2 counts as a fall, because 3.2 is
            // below 3.5.
            if(endHeight < startHeight-fallThreshold){
                gameStatus.AddFall();
                Debug.Log("(stats) Last jump was a fall");
            }

             Debug.Log("Prelaunch velocity = "+rb.velocity);

            FullUngrab();
            // Volume follows power.
            audioSource.PlayOneShot(jumpClip, power);

            // Adds the velocity of the block underneath, so the launch is relative to a moving
            // platform.
            Rigidbody2D rigid = currentBlock ? currentBlock.GetComponent<Rigidbody2D>() : null;
            if(rigid != null){
                // For example, power 0.5, multiplier 10 and direction 90 give a velocity of (0,
                // 5), plus the block's velocity.
                rb.velocity = rigid.velocity + power * powerMultiplier * new Vector2(Mathf.Cos(direction * Mathf.Deg2Rad), Mathf.Sin(direction * Mathf.Deg2Rad));
            }
            else{
                rb.velocity = power * powerMultiplier * new Vector2(Mathf.Cos(direction * Mathf.Deg2Rad), Mathf.Sin(direction * Mathf.Deg2Rad));

            }


            
            launching = true;
            startHeight = this.transform.position.y;

            handPower = maxHandPower;

            Debug.Log("Jumping");
        }
    }

    /// <summary>
    /// A hand further than 2 units from the body is released, except during a charge.
    /// </summary>
    void BreakGrab(){
        float allowedDistance = 2;
        if(hand.grabbing && !startingLaunch && Vector2.Distance(transform.position, realHand.transform.position) > allowedDistance){
            Ungrab(hand);
            Debug.Log("hand is to far and will break. Distance = "+Vector2.Distance(transform.position, realHand.transform.position));
        }
        if(hand1.grabbing && !startingLaunch && Vector2.Distance(transform.position, realHand1.transform.position) > allowedDistance){
            Ungrab(hand1);
            Debug.Log("hand1 is to far and will break. Distance = "+Vector2.Distance(transform.position, realHand1.transform.position));
        }
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        Debug.Log("Bump "+collision.relativeVelocity.magnitude);
        // Above 30 plays the crunch with full left rumble. Between 5 and 30 plays a thud at
        // speed/30, so 15 gives 0.5. At 5 or below nothing plays.
        if(collision.relativeVelocity.magnitude > 30){
            audioSource.PlayOneShot(crunchClip, 1);
            StartCoroutine(Rumble(1, 0,0.25f));
        }
        else
        if(collision.relativeVelocity.magnitude > 5){
            float volume = collision.relativeVelocity.magnitude/30;
            PlayThudSound(volume);
            StartCoroutine(Rumble(volume,0,0.25f));
        }
    }
    
    private void PlayThudSound(float vol){
        audioSource.PlayOneShot(thudClip, vol);
    }

    public void OnControlsChanged(){
        if(playerInput.currentControlScheme != currentControlScheme){
            Debug.Log("Controls changed");

            currentControlScheme = playerInput.currentControlScheme;
            // Only the scheme named Gamepad enables rumble and hint type 1. Any other scheme uses
            // 0.
            if(currentControlScheme == "Gamepad"){
                Debug.Log("Using gamepad");
                usingGamepad = true;
                gameStatus.SetHintType(1);
            }
            else{
                Debug.Log("Using Keyboard");
                usingGamepad = false;
                gameStatus.SetHintType(0);
            }
        }
    }

    public int GetHintType(){
        if(usingGamepad == true){
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// r.x sets the inner radius and r.y the outer radius.
    /// </summary>
    public void SetPlayerLight(float i, Vector2 r){

        playerLight.intensity = i;
        playerLight.pointLightInnerRadius = r.x;
        playerLight.pointLightOuterRadius = r.y;

    }

    /// <summary>
    /// Duplicates are allowed. Remove drops only the first match.
    /// </summary>
    public void AddInteractableItem(InteractableObject obj){
        interactableObjects.Add(obj);
    }
    public void RemoveInteractableItem(InteractableObject obj){
        interactableObjects.Remove(obj);
    }

    public void LoseControl(bool t){
        // Clears held inputs so a running charge ends and Walk stops. Horizontal velocity is
        // zeroed and vertical velocity is kept.
        if(t){
            controlable = false;
            rawJump = false;
            rawGrab = false;
            rawUngrab = false;
            rawInputMovement = 0;
            rb.velocity = new Vector2(0,rb.velocity.y);
            Debug.Log("LOSING CONTROL");
        }
        else{
            controlable = true;
            Debug.Log("regaining control. we good now");
        }
   }

   public void SetDialogue(GameObject manager, string dialogueType){
        currentDialogueObject = manager;
        currentDialogueType = dialogueType;
   }
}
