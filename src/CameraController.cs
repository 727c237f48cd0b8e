/*
 * Moves an orthographic camera sideways across a row of districts. Update handles keyboard,
 * scroll-wheel, screen-edge, drag-with-inertia and target-following input, and LateUpdate then
 * clamps the result to map bounds and snaps it to a pixel grid. Scripted moves are DOTween tweens
 * that share one ID, so starting a drag can kill them. BlockInteraction and AllowInteraction gate
 * the input handling, and a monopoly block is cleared only by a monopoly AllowInteraction. Awake
 * has to run before the bounds or district lookups, because it reads the city settings and sizes
 * both bounds.
 */
using System;
using DG.Tweening;
using Torretix.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraController : SingletonMonoBehaviour<CameraController>
{
    /// <summary>
    /// Invoked in Update whenever localPosition differs from lastPosition, so it also catches moves
    /// made by tweens, follow mode and LateUpdate since the last recorded position.
    /// </summary>
    public Action OnCameraMovement;
    /// <summary>
    /// The length of mouseDeltas, which is used as a ring buffer indexed modulo this value.
    /// </summary>
    private const int framesToColletDelta = 3;
    
    [SerializeField] private Vector3 cameraBasementOffset;
    [SerializeField] private float movementTime = 1;
    [SerializeField] private float qeMovementTime = 0.3f;
    [SerializeField] bool screenBordersControl;
    [SerializeField] bool mouseScrollControll;
    [SerializeField] float mouseScrollSpeed;
    [SerializeField] Vector3 panningPlaneNormal = Vector3.forward;
    [SerializeField] private GameObject cityView;
    [SerializeField] private Bounds cityMapBounds;
    /// <summary>
    /// Awake overwrites its extents with a quarter of the screen size in world units, while its
    /// centre keeps the serialized value.
    /// </summary>
    [SerializeField] private Bounds screenBounds;
    
    [SerializeField] bool keyboardControl = true;
    [SerializeField] bool keyboardQEControl = true;
    [SerializeField] bool draggingControl = true;
    [SerializeField] float keyboardSensitivity = .08f;
    [SerializeField] float screenBordersSensitivity = 4;
    [SerializeField] float screenBordersSize = 20;
    
    [SerializeField] float pixelsPerUnit = 100;
    [SerializeField] float zoomFactor = 2;

    /// <summary>
    /// Holds this frame's keyboard, scroll or edge movement. A later enabled source overwrites an
    /// earlier one, and the result is added to the position in Update.
    /// </summary>
    Vector3 translation;
    /// <summary>
    /// startPosition supplies the fixed y and z for scripted moves and is the origin for the
    /// clamping delta. lastPosition is the position recorded at the end of the last completed
    /// Update.
    /// </summary>
    Vector3 startPosition, lastPosition;
    Plane panningPlane;
    Vector3 mouseDownPos;
    bool drag;
    Vector3 inertiaMove = Vector3.zero;


    float endFrameX;
    float endFrameTime;
    /// <summary>
    /// Signed horizontal speed in world units per frame. It is set from the summed mouse deltas on
    /// release and decays geometrically on idle frames.
    /// </summary>
    float inertia;

    float dragTime;
    float dragLength;

    float inertiaInitialSpeed;
    [SerializeField] bool cameraInertion;
    
    /// <summary>
    /// Grid resolution for SubPixelMovementCompensation: x is snapped to multiples of one over this
    /// value.
    /// </summary>
    [SerializeField] float _pixelLockedPPU = 1;
    /// <summary>
    /// Inertia at or below this magnitude is no longer applied.
    /// </summary>
    [SerializeField] float inertiaCut = .01f;
    [SerializeField] float inertiaFalloff;
    [SerializeField] float inertiaCompenstion;

    [SerializeField] private Camera fogFxCamera;
    [SerializeField] private BasementFogFX fogFX;

    [SerializeField] private float followSpeed = 2f;
    
    int maxDistrictIndex;
    CitySettings citySettings;
    bool blockInteraction, monopolyBlock;
    bool followMode;
    Transform followTarget;
    /// <summary>
    /// Write index into the mouseDeltas ring buffer. Being static, it is shared by every instance.
    /// </summary>
    static int currFrame;
    float[] mouseDeltas = new float[framesToColletDelta];
    float delay;

    protected override void Awake()
    {
        base.Awake();
        panningPlane = new Plane(panningPlaneNormal, Vector3.zero);
        startPosition = lastPosition = transform.localPosition;
        // With a 1920x1080 screen and 100 pixels per unit the extents become 4.8 by 2.7 units.
        screenBounds.extents = new Vector3(Screen.width / pixelsPerUnit / 4, Screen.height / pixelsPerUnit / 4, 0);
        citySettings = Settings.GetSettings<CitySettings>();
        // Highest valid district index, used for clamping district lookups and for sizing the map
        // bounds.
        maxDistrictIndex = citySettings.maxDistrictCount - 1;
        // because only corner is meaningful, we don't need to divide y by two,
        // Camera starts from center of a map,
        // so x is divided by 2, and moved to the left for half of a district width.
        SetCityMapBounds(maxDistrictIndex);
    }
    
    /// <summary>
    /// Applies the new zoom to the cameras immediately.
    /// </summary>
    public void SetZoomFactor(float newZoomFactor)
    {
        zoomFactor = newZoomFactor;
        UpdateCameraView();
    }

    public void UpdateCameraView() { UpdateCameraView(Screen.width, Screen.height); }
    public void UpdateCameraView(int screenWidth, int screenHeight)
    {
        if (Camera.main != null)
        {
            // Orthographic size is half the visible height in world units: 1080 px at 100 PPU and
            // zoom 2 gives 2.7, while the fog camera ignores zoom and gets 5.4.
            Camera.main.orthographicSize = screenHeight / 2f / pixelsPerUnit / zoomFactor;
            fogFxCamera.orthographicSize = screenHeight / pixelsPerUnit / 2;
            fogFX.Init(screenWidth, screenHeight);
        }
    }
    

    /// <summary>
    /// Keeps the starting y and z, so only the horizontal position changes.
    /// </summary>
    public void SetCameraPosition(float x)
    {
        transform.localPosition = new Vector3(x, startPosition.y, startPosition.z);
    }

    /// <summary>
    /// An ordinary call sets only blockInteraction. A monopoly call also sets monopolyBlock, which
    /// an ordinary AllowInteraction leaves set.
    /// </summary>
    public void BlockInteraction(bool monopoly = false)
    {
        blockInteraction = true;
        if (monopoly) monopolyBlock = true;
    }

    /// <summary>
    /// Clears any stored fling so the camera does not coast once input resumes.
    /// </summary>
    public void AllowInteraction(bool monopoly = false)
    {
        FlushInertia();
        blockInteraction = false;
        if (monopoly) monopolyBlock = false;
    }

    /// <summary>
    /// Width covers steps district gaps plus the screen half-width scaled by followSpeed, centred
    /// half the district span left of the origin. Distance 10, 4 steps, extent 4.8 and followSpeed
    /// 2 give size 49.6 and centre x -20.
    /// </summary>
    void SetCityMapBounds(int steps)
    {
        cityMapBounds.size = new Vector3((citySettings.distanceBetweenDistricts * steps + screenBounds.extents.x * followSpeed), Screen.height / pixelsPerUnit / 2, 0);
        cityMapBounds.center = new Vector3(-(citySettings.distanceBetweenDistricts / 2 * steps), 0, 0);
    }

    public int GetCurrentlyViewedDistrictID()
    {
        // The maxDistrictIndex factors cancel, so this rounds x / distanceBetweenDistricts. With
        // distance 10, x = 23 gives 2.3, which rounds to district 2.
        float amount = transform.position.x / ((citySettings.distanceBetweenDistricts * maxDistrictIndex));
        int district = Mathf.RoundToInt(amount * maxDistrictIndex);
        // Positions left of district 0 or past the last district resolve to 0 or maxDistrictIndex.
        district = Mathf.Clamp(district, 0, maxDistrictIndex);
        return district;
    }

    public void BreakInertia()
    {
        inertia = 0;
    }

    public void MoveToDistrict(int districtID, TweenCallback onComplete = default, bool tempBlockInteraction = false)
    {
        MoveToDistrict(districtID, movementTime,onComplete, tempBlockInteraction);
    }

    public void MoveToDistrict(int districtID, float customMoveTime, TweenCallback onComplete = default, bool tempBlockInteraction = false)
    {
        // Zeroing inertia stops idle-frame coasting from adding to the tweened x.
        inertia = 0;
        MoveToPosition(City.GetDistrictView(districtID).transform.position, customMoveTime, onComplete, tempBlockInteraction);
    }

    public void MoveToPosition(Vector3 pos, TweenCallback onComplete = default, bool tempBlockInteraction = false)
    {
        MoveToPosition(pos, movementTime,onComplete, tempBlockInteraction);
    }

    public void MoveToPosition(Vector3 pos, float customMoveTime, TweenCallback onComplete = default,
        bool tempBlockInteraction = false)
    {
        if (tempBlockInteraction) BlockInteraction();

        // The tween starts from the world position. Its setter copies only x, pins z to
        // startPosition.z and keeps the current y, so scripted moves stay horizontal. The ID "7"
        // lets a drag start kill the tween.
        DOTween.To(() => transform.position, (x) =>
        {
            var tempVec = transform.position;
            tempVec.x = x.x;
            tempVec.z = startPosition.z;
            transform.position = tempVec;
        }, pos, customMoveTime).SetId("7").OnComplete(() =>
        {
            onComplete?.Invoke();
            if (tempBlockInteraction) AllowInteraction();
        });
    }

    public void StartFollow(Transform followObject)
    {
        followTarget = followObject;
        followMode = true;
    }

    public void StopFollow(Transform followObject)
    {
        // Only the current target can end follow mode. Input handlers pass followTarget itself, so
        // manual input always ends it.
        if (followTarget == followObject)
        {
            followMode = false;
            followTarget = null;
        }
    }

    public void ResetPosition()
    {
        transform.localPosition = startPosition;
    }

    public void GoToLastPosition()
    {
        transform.localPosition = lastPosition;
    }

    void OnEnable()
    {
        // Paired with the unsubscribe in OnDisable so a disabled camera ignores city generation.
        City.OnCityGenerationComplete += MoveToMainDistrict;
    }

    void OnDisable()
    {
        City.OnCityGenerationComplete -= MoveToMainDistrict;
    }

    void MoveToMainDistrict()
    {
        // Jumps without a tween to the main district's x.
        SetCameraPosition(City.GetDistrictView(City.GetMainDistrictIndex()).transform.position.x);
    }

    private void Update()
    {
        // The whole frame is skipped during a scene transition, including the lastPosition update.
        if (SceneFadeInOut.Instance.IsInSceneTransition())
        {
            return;
        }

        if (followMode)
        {
            var target = transform.localPosition;
            target.x = followTarget.position.x;
            // Closes a Time.deltaTime * 2 fraction of the x gap each frame, about 3.3% at 60 fps,
            // so the camera approaches the target gradually.
            transform.localPosition = Vector3.Lerp(transform.localPosition, target, Time.deltaTime * 2);
        }
        if (lastPosition != transform.localPosition)
        {
            OnCameraMovement?.Invoke();
        }

        // Blocked frames return here, before input and before lastPosition is recorded.
        if (blockInteraction || monopolyBlock) return;
        if (keyboardControl)
        {
            translation = new Vector2(Input.GetAxis("Horizontal") * keyboardSensitivity,
                Input.GetAxis("Vertical") * keyboardSensitivity);
            if (Vector2.SqrMagnitude(translation) > 0)
            {
                // Any manual movement ends follow mode.
                StopFollow(followTarget);
            }
        }

        if (keyboardQEControl)
        {
            // Steps one district from the nearest one using the shorter qeMovementTime, and
            // ignores a step past either end.
            if (Input.GetButtonDown("Left district"))
            {
                var currentDistrictView = GetCurrentlyViewedDistrictID();
                if (currentDistrictView - 1 >= 0)
                    MoveToDistrict(currentDistrictView - 1, qeMovementTime);
            }

            if (Input.GetButtonDown("Right district"))
            {
                var currentDistrictView = GetCurrentlyViewedDistrictID();
                if (currentDistrictView + 1 <= maxDistrictIndex)
                    MoveToDistrict(currentDistrictView + 1, qeMovementTime);
            }
        }

        // The scroll wheel does not pan while a UI window is open.
        if (mouseScrollControll && !UIManager.Instance.IsAnyWindowOpen())
        {
            float scrollSpeed = Input.GetAxis ("Mouse ScrollWheel");
            translation = new Vector2(mouseScrollSpeed * scrollSpeed,
                0);
            if (Vector2.SqrMagnitude(translation) > 0)
            {
                StopFollow(followTarget);
            }
        }

        // Each matching edge overwrites translation, so in a screen corner the vertical push wins.
        if (screenBordersControl)
        {
            if (Input.mousePosition.x < screenBordersSize)
            {
                translation = Vector3.right * -screenBordersSensitivity * Time.deltaTime;
            }

            if (Input.mousePosition.x >= Screen.width - screenBordersSize)
            {
                translation = Vector3.right * screenBordersSensitivity * Time.deltaTime;
            }

            if (Input.mousePosition.y < screenBordersSize)
            {
                translation = Vector3.up * -screenBordersSensitivity * Time.deltaTime;
            }

            if (Input.mousePosition.y > Screen.height - screenBordersSize)
            {
                translation = Vector3.up * screenBordersSensitivity * Time.deltaTime;
            }

            if (Vector2.SqrMagnitude(translation) > 0)
            {
                StopFollow(followTarget);
            }
        }

        transform.localPosition += translation;

        if (draggingControl && !blockInteraction && !TimeManager.IsTimeFrozen())
        {
            float enter;
            // Dragging keeps the map point under the cursor fixed. The press stores the
            // panning-plane hit, and each held frame moves the camera by the difference between
            // that point and the current hit.
            Ray rayToPanningPlace = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            if (Input.GetMouseButtonDown(0))
            {
                StopFollow(followTarget);
                // A press over UI still ends follow mode but starts no drag and leaves any tween
                // running.
                if(UIInputFilter.IsPointerOverUI())return;
                inertia = 0;
                panningPlane.Raycast(rayToPanningPlace, out enter);
                mouseDownPos = rayToPanningPlace.GetPoint(enter);

                drag = true;

                DOTween.Kill("7");
            }
            else if (Input.GetMouseButton(0))
            {
                if (drag)
                {
                    panningPlane.Raycast(rayToPanningPlace, out enter);
                    var to = rayToPanningPlace.GetPoint(enter);
                    transform.localPosition += (mouseDownPos - to);
                    
                    // Stores the raw Mouse X axis value at the ring index, overwriting the oldest
                    // of the three entries.
                    mouseDeltas[(currFrame++) % framesToColletDelta] = Input.GetAxis("Mouse X");
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                drag = false;
                
                var isOverUI = UIInputFilter.IsPointerOverUI();
                
                if(isOverUI == false)
                {
                    inertia = 0;
                    // Inertia is the sum of the buffered Mouse X values times inertiaCompenstion:
                    // deltas 1, 2 and 3 with a compensation of 0.1 give 0.6.
                    for (int i = 0; i < framesToColletDelta; i++)
                    {
                        inertia += mouseDeltas[i];
                    }

                    inertia = inertia * inertiaCompenstion;
                }else
                {
                    inertia = 0;
                }

            }
            else
            {
                // While following, idle frames return early, so inertia is neither applied nor
                // decayed.
                if (followMode) return;
                drag = false;
                if (cameraInertion && Mathf.Abs(inertia) > inertiaCut)
                {
                    // Decays before applying. With inertia 0.6 and falloff 0.1 the moves are 0.54,
                    // 0.486 and so on until the magnitude reaches inertiaCut. Subtracting matches
                    // drag direction, since dragging right moves the camera left.
                    inertia -= inertia * inertiaFalloff;
                    inertiaMove.x = inertia;
                    transform.localPosition -= inertiaMove;
                }
            }
        }

        lastPosition = transform.localPosition;
    }

    void FlushInertia()
    {
        inertia = 0;
    }

    void LateUpdate()
    {
        if (!blockInteraction)
        {
            // Clamping is skipped while blocked, so a temporarily blocking tween is not held
            // inside the map bounds.
            var offset = CalculateOffset(transform.localPosition - startPosition);
            transform.localPosition += (Vector3) offset;
        }

        SubPixelMovementCompensation();
        // Runs after snapping, so the navigation bar receives the pixel-locked x.
        NavigationBar.Instance.UpdateSelectorPos(transform.position.x);
    }

    /// <summary>
    /// Shifts the map bounds by the camera's offset from its start and returns the correction that
    /// keeps the screen bounds inside them. With map x from -44.8 to 4.8 and screen x ±4.8, a delta
    /// of 50 moves map min to 5.2 and gives offset -10. Any negative delta is pushed back to 0.
    /// With those sizes map and screen are both 5.4 units tall, so vertical movement is cancelled.
    /// </summary>
    Vector2 CalculateOffset(Vector2 delta)
    {
        var offset = Vector2.zero;

        Vector2 map_min = cityMapBounds.min;
        Vector2 map_max = cityMapBounds.max;
        map_min.x += delta.x;
        map_max.x += delta.x;

        if (map_min.x > screenBounds.min.x)
        {
            offset.x = screenBounds.min.x - map_min.x;
        }
        else if (map_max.x < screenBounds.max.x)
        {
            offset.x = screenBounds.max.x - map_max.x;
        }

        map_min.y += delta.y;
        map_max.y += delta.y;
        if (map_max.y < screenBounds.max.y)
        {
            offset.y = screenBounds.max.y - map_max.y;
        }
        else if (map_min.y > screenBounds.min.y)
        {
            offset.y = screenBounds.min.y - map_min.y;
        }

        return offset;
    }

    void SubPixelMovementCompensation()
    {
        var tempPos = transform.position;
        // Rounds world x to the nearest 1/_pixelLockedPPU: with 100, x 3.14159 becomes 3.14, and y
        // and z are unchanged.
        var xComp = Mathf.Round(_pixelLockedPPU * transform.position.x);
        transform.position = new Vector3(xComp / _pixelLockedPPU, tempPos.y, tempPos.z);
    }
}
