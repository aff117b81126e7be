/*
 * Turns touch input into game actions and slides the camera holder between rooms. In the main
 * room, a touch that begins becomes a "Tap" message carrying a world position, and moving touches
 * drag a pickup cursor along the floor layer. Room changes from flicks, Move or MoveToRoom
 * messages set GameManager.currentRoom first, animate the holder by multiples of snapSize in
 * MoveCoroutine, and then call OnRoomChangeComplete. The static isMoving flag blocks a new move
 * until the current one lands. It also projects the UI coin and gem targets into the world and
 * keeps an accelerometer calibration.
 */
using UnityEngine;
using System.Collections;
using System;
using TouchScript.Gestures;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using GalvoLor;

public class RoomCameraController : EMonoBehaviour, IInputController {
    /// <summary>
    /// Keys and names used in sent and received messages.
    /// </summary>
    private const string RCC_TARGETID = "targetID";
    private const string RCC_ENABLED = "enabled";
    private const string RCC_POOLPROPS = "PoolProps";
    private const string MSG_TAP = "Tap";
    private const string MSG_POSITION = "position";
    /// <summary>
    /// Static, so shared by every instance; true while MoveCoroutine runs.
    /// </summary>
    public static bool isMoving { get; private set; }
    public float snapSize;
    public float speed = 1f;
    public ParticleSystem tapParticle;
    public ParticleSystem tapParticleCritical;
    public PickupCursor cursor;
    public Camera UICamera;

    //camera stuff
    public Transform tiltHolder;
    public Transform coinTarget;
    public Transform gemTarget;
    public Transform holder;
    public EventSystem eventSystem;
    public GraphicRaycaster graphicRaycaster;


    private RaycastHit hit;

    private bool canFlick;

    /// <summary>
    /// Where the holder last came to rest; each move is computed from this value rather than from
    /// the holder's live position.
    /// </summary>
    private Vector3 currentPosition;
    private int panelOffsetFactor;
    private GameManager gameManager;
    private FlickGesture flickGesture;

    Transform cursorTransform;

    Vector3 smoothAcceleration;
    Matrix4x4 calibrationMatrix;
    float offset;
    void Awake ()
    {
        RegisterEvents(this);
        gameManager = GameManager.Instance;
        this.currentPosition = holder.position;
        this.flickGesture = GetComponent<FlickGesture>();

        offset = transform.position.y;
    }

    void Start()
    {
        UIUpgradeController.Instance.HideUpgradePanel(GameManager.Instance.currentRoom == (int)Room.Main);
        cursorTransform = cursor.transform;
        smoothAcceleration = new Vector3();
        // Calling with init true makes the first filtered value equal the raw reading.
        smoothAcceleration = lowPassFilter(Input.acceleration, ref smoothAcceleration,0.50f, true);

        CalibrateAccelerometer();
    }



    /// <summary>
    /// Touch handlers are attached while the component is enabled and detached in OnDisable; both
    /// steps are skipped when no TouchManager exists.
    /// </summary>
    void OnEnable () {
        if (TouchScript.TouchManager.Instance != null) {
            TouchScript.TouchManager.Instance.TouchesBegan += touchBeganHandler;
            TouchScript.TouchManager.Instance.TouchesMoved += touchMovedHandler;
            TouchScript.TouchManager.Instance.TouchesEnded += touchEndedHandler;

        }

    }

    void OnDisable () {

        if (TouchScript.TouchManager.Instance != null)  {
            TouchScript.TouchManager.Instance.TouchesBegan -= touchBeganHandler;
            TouchScript.TouchManager.Instance.TouchesMoved -= touchMovedHandler;
            TouchScript.TouchManager.Instance.TouchesEnded -= touchEndedHandler;
        }
    }

    /// <summary>
    /// Left doubles currentRoom with a shift while it is below Wardrobe and slides the holder right
    /// by snapSize; Right halves it while it is above Capsule and slides left. For a room value of
    /// 2, Left gives 4. Input is ignored while a move runs or swiping is locked.
    /// </summary>
    public void Move(int dir)
    {
        if(!RoomCameraController.isMoving && !this.gameManager.isRoomSwipeLocked)
        {
            switch((Direction)dir)
            {
                case Direction.Left:
					if(this.gameManager.currentRoom < (int)Room.Wardrobe)
					{
						gameManager.currentRoom <<= 1;
						StartCoroutine(MoveCoroutine(this.currentPosition + Vector3.right * this.snapSize, null));
					}
                    break;
                        
                case Direction.Right:
					if(this.gameManager.currentRoom > (int)Room.Capsule)
					{
						gameManager.currentRoom >>= 1;
						StartCoroutine(MoveCoroutine(this.currentPosition - Vector3.right * this.snapSize, null));	
					}
                    break;
                default:
                    break;
            }
        }
    }
        
    [Listen]
    private void MoveToRoom(Message m)
    {
        this.MoveToRoom((int)m.Get(RCC_TARGETID));
    }

    [Listen]
    private void MoveToUI(Message m)
    {
        // Switches the logical room without moving the camera, so completion is signalled at once.
        this.gameManager.currentRoom = (int)m.Get(RCC_TARGETID);
        GameManager.Instance.OnRoomChangeComplete();
    }

    private void MoveToRoom(int targetid, bool withLerp = true)
    {
        if(isMoving)
        {
            return;
        }
        if(!this.gameManager.isRoomSwipeLocked)
        {
            // Derive direction to move
            int dir = UMath.Log2(this.gameManager.currentRoom) - UMath.Log2(targetid);

            // dir is the difference in bit positions: going from room value 2 (log 1) to 8 (log 3)
            // gives -2, so the holder moves +2 snapSize, the same as two Left steps. Because
            // currentRoom is set before the slide, OnExit and OnEnter run at its start and suspend
            // and resume run at its end.
            this.gameManager.currentRoom = targetid;
            StartCoroutine(MoveCoroutine(this.currentPosition - Vector3.right * (this.snapSize * dir),null, withLerp));
        }
    }
        

    /// <summary>
    /// Each frame lerps from the holder's current position toward the target by a growing factor r,
    /// which eases out and lands once r reaches 1. Distance is compared in 2D against 0.025 squared
    /// (about 0.16 units), and z is restored because Vector2.Lerp drops it. Without withLerp the
    /// loop exits at once and the holder snaps to the target.
    /// </summary>
    private IEnumerator MoveCoroutine(Vector3 position, Action callback, bool withLerp=true)
    {
        RoomCameraController.isMoving = true;
        float r = 0;
		AudioManager.Play("Swipe", "SFX_Battle", false, 0.0f, true );
        while(Vector2.SqrMagnitude(this.holder.position - position) > 0.025f)
        {
            if(!withLerp)
            {
                break;
            }
            Vector3 pos = Vector2.Lerp(this.holder.position, position, r);
            pos.z = this.holder.position.z;
            this.holder.position = pos;
            r += Time.deltaTime * this.speed;
            yield return new WaitForEndOfFrame();
        }
        // Snapping to the exact target keeps small lerp remainders from building up across moves.
        this.holder.position = position;
        this.currentPosition = position;
        RoomCameraController.isMoving = false;
        if(callback != null)
            callback();
        
        GameManager.Instance.OnRoomChangeComplete();
    }

    [Listen]
    private void ToggleFlick(Message m)
    {
        this.canFlick = false;
    }

    /// <summary>
    /// A flick with positive x moves Right, negative x moves Left, and zero does nothing; canFlick
    /// must be set.
    /// </summary>
    private void flickedHandler(object sender, EventArgs e)
    {
        if(this.canFlick)
        {
            Vector2 dir = this.flickGesture.ScreenFlickVector;
            if(dir.x > 0)
            {
                this.Move((int)Direction.Right);
            }
            else if(dir.x < 0)
            {
                this.Move((int)Direction.Left);
            }
        }
    }

    private void touchBeganHandler (object sender, TouchScript.TouchEventArgs e)
    {
        // Taps count only in the main room while enableTap is set; without multi-tap only the
        // first touch is used.
        if(gameManager.currentRoom == (int)Room.Main && gameManager.enableTap)
        {
            cursor.isActive = true;

			if( !gameManager.enableMultiTap ) {
				_ProcessTouch(e.Touches[0].Position);
			} else {
				for(int i = 0; i < e.Touches.Count; i++){
					_ProcessTouch(e.Touches[i].Position);
				}
			}
        }
    }
        
    private void touchMovedHandler (object sender, TouchScript.TouchEventArgs e)
    {

		// Cursor tracking runs in every room.
		if( !gameManager.enableMultiTap ) {
			PickupItems(e.Touches[0].Position);
		} else {
			for(int i = 0; i < e.Touches.Count; i++){
				PickupItems(e.Touches[i].Position);
			}
		}
    }
        


    /// <summary>
    /// Builds a ray from two screen-to-world points at different depths under the touch and casts
    /// it up to 1000 units against the "floor" layer only; on a hit the pickup cursor moves to the
    /// hit point.
    /// </summary>
    void PickupItems(Vector2 pos)
    {


        Vector3 p1 = camera.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0));
        Vector3 p2 = camera.ScreenToWorldPoint(new Vector3(pos.x, pos.y,-transform.position.z + 50));   // you can use any z>0
        Debug.DrawLine(p1, (p2-p1)*1000, Color.red);
        Physics.Raycast(p1, (p2 - p1), out hit, 1000, 1 <<LayerMask.NameToLayer("floor"));
        if (hit.transform)
        {
            cursorTransform.position = hit.point;
        }
    }

    private void touchEndedHandler (object sender, TouchScript.TouchEventArgs e)
    {
        cursor.isActive = false;
    }

    [Listen]
    private void ProcessTouch(Message m)
    {
        _ProcessTouch();
    }

    /// <summary>
    /// Sends a Tap with no position; a ProcessTouch message leads here.
    /// </summary>
    private void _ProcessTouch()
    {
        
        this.messenger.Send(MSG_TAP);
    }

    private void _ProcessTouch(Vector3 pos)
    {

        // A tap during the "tap anywhere" tutorial step advances the tutorial to the food step.
        if(gameManager.isTutorial && TutorialManager.Instance.GetCurrentState == TutorialState.TAPANYWHERE)
        {
            TutorialManager.Instance.ChangeTutorialState(TutorialState.TAPTOFINISHFOOD);
        }
        PickupItems(pos);
        // Check pos False if it hits a pannel
        if(!IsPointerOverUIObject(pos))
        {
            // Screen z is the distance from the camera; the negated camera z lands on world z = 0
            // when the camera looks along +z.
            Vector3 tp = camera.ScreenToWorldPoint(new Vector3(pos.x, pos.y,-transform.position.z));

            this.messenger.Send(MSG_TAP, MSG_POSITION, tp);
        }
    }

    public Vector3 GetCoinTargetPoint()
    {
        return GetTargetPoint(coinTarget);
    }

    public Vector3 GetGemTargetPoint()
    {
        return GetTargetPoint(gemTarget);
    }


    /// <summary>
    /// Casts a line from the UI camera through the target, shifted by the tilt holder's local
    /// offset, extends it 100 times and returns where it crosses z = 0. With p.z = -10 and p2.z =
    /// 90, t = 10/100 = 0.1 and the result has z = 0; Vector3.Lerp clamps t to 0..1.
    /// </summary>
    public Vector3 GetTargetPoint(Transform target)
    {
        Vector3 p = UICamera.transform.position;
        Vector3 p1 = target.position + tiltHolder.localPosition;

        Vector3 p2 = (p + (p1 - p) * 100);
        float t = (-p.z) / (p2.z - p.z);

        Debug.DrawRay(p, (p1 - p) * 100, Color.yellow);

        return Vector3.Lerp(p, p2, t );
    }

    private void Update()
    {
    }


    /// <summary>
    /// Any graphic the raycaster hits at that screen point counts as UI, so taps there are not sent
    /// to the world.
    /// </summary>
    private bool IsPointerOverUIObject(Vector2 screenPosition)
    {
        Vector2 p = UICamera.ScreenToWorldPoint(screenPosition);

        PointerEventData ped = new PointerEventData(EventSystem.current);
        ped.position = screenPosition;
        List<RaycastResult> raycastResults = new List<RaycastResult>();
        graphicRaycaster.Raycast(ped, raycastResults);

        return raycastResults.Count > 0;

    }


    /// <summary>
    /// Exponential smoothing per axis: out = target*factor + buffer*(1-factor), and the buffer
    /// keeps out for the next call. With factor 0.5, target 1 and buffer 0, out is 0.5.
    /// </summary>
    private Vector3 lowPassFilter(Vector3 targetValue, ref Vector3 intermediateValueBuf, float factor, bool init)
    {
        if (init)
                intermediateValueBuf = targetValue;
            Vector3 filteredValue;
            filteredValue.x = targetValue.x * factor + intermediateValueBuf.x * (1.0f - factor);
            filteredValue.y = targetValue.y * factor + intermediateValueBuf.y * (1.0f - factor);
            filteredValue.z = targetValue.z * factor + intermediateValueBuf.z * (1.0f - factor);
            intermediateValueBuf = filteredValue;
            return filteredValue;
    }

    /// <summary>
    /// Stores the inverse of the rotation that takes (0,0,-1) to the current reading, so
    /// GetAcceleration maps the pose held at Start back to (0,0,-1).
    /// </summary>
    private void CalibrateAccelerometer()
    {
        Vector3 accelerationSnapshot = Input.acceleration;
        Quaternion rotateQuaternion = Quaternion.FromToRotation(new Vector3(0.0f, 0.0f, -1.0f), accelerationSnapshot);
        Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, rotateQuaternion, Vector3.one);
        calibrationMatrix = matrix.inverse;
    }

    private Vector3 GetAcceleration(Vector3 acceleration){
        return calibrationMatrix.MultiplyVector(acceleration);
    }
}
