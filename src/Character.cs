/*
 * Moves one character along waypoint paths, horizontally outdoors or through basement cells via
 * the district's pathfinding, and makes it wander while idle. TryMoveTo builds a path, SetPath
 * enters Walking, and each unfrozen Update lets MoveUpdate step toward the current waypoint, with
 * a vertical gap crossed by the LadderMove teleport. Arrival returns the state to Idle and raises
 * TargetReachedEvent, which GoToBasementEntrance uses to swap inside and outside. Setup must run
 * before any movement, because every path query reads the district from the stored data.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Character : MonoBehaviour {
    /// <summary>
    /// Outdoor idle targets fall within plus or minus 3 units of the district view's x.
    /// </summary>
    private const float idleOutdoorWalkDist = 3;
    private Transform cachedTransform;
    private System.Action<CharacterData> doorReachedCallback;

    public event System.Action TargetReachedEvent;
    public event System.Action TargetPreReachedEvent;
    public event System.Action<District, CharacterData> OnCharacterSetupDone;

    public bool IsOutdoor {
        get { return isOutdoor; }
        // Outdoors means local y 0 and collider z 1, indoors local y 0.02 and collider z -1, with
        // the sorting layer switched to match; it is reapplied even when the value does not
        // change.
        set {
            isOutdoor = value;
            animator.SetOutdoorSorting(isOutdoor);
            if (isOutdoor) {
                transform.localPosition = new Vector3(transform.localPosition.x,
                                        0,
                                        0);
                GetComponent<BoxCollider>().center = new Vector3(GetComponent<BoxCollider>().center.x,
                                                                GetComponent<BoxCollider>().center.y, 1);
            } else {
                transform.localPosition = new Vector3(transform.localPosition.x,
                                        0.02f,
                                        0);
                GetComponent<BoxCollider>().center = new Vector3(GetComponent<BoxCollider>().center.x,
                                                                GetComponent<BoxCollider>().center.y, -1);
            }
        }
    }

    private CharacterData data;
    private Character2dAnimator animator;
    private CharacterStateMachine stateMachine;
    private List<Vector3> currentPath;
    private int currentWaypointId;
    private Vector3 target;
    /// <summary>
    /// idleWaitProgress starts above idleWaitTime, so the first idle Update already picks a wander
    /// target.
    /// </summary>
    private float idleWaitTime = 0.1f;
    private float idleWaitProgress = 1;

    /// <summary>
    /// Removes every subscriber, including handlers added by other components; OnDisable relies on
    /// this.
    /// </summary>
    public void ClearTargetReachedInvocationList() {
        if (TargetReachedEvent != null) {
            foreach (System.Action del in TargetReachedEvent.GetInvocationList()) {
                TargetReachedEvent -= del;
            }
        }
    }

    private void Awake() {
        cachedTransform = transform;
        animator = GetComponent<Character2dAnimator>();
        stateMachine = GetComponent<CharacterStateMachine>();
    }

    private void OnDisable() {
        ClearTargetReachedInvocationList();
    }

    private void Update() {
        if (TimeManager.IsTimeFrozen()) {
            return;
        }

        MoveUpdate();
    }

    /// <summary>
    /// The callback is stored in a single field, so a second call before arrival replaces the first
    /// callback. With no path to the entrance nothing changes.
    /// </summary>
    public void GoToBasementEntrance(System.Action<CharacterData> callback = null) {
        // Outdoors the target is flattened to y 0, and the outdoor branch of TryMoveTo reads only
        // its x.
        Vector3 destTarget = data.district.basement.GetEntranceCell().CharacterPosition();
        if (IsOutdoor) {
            destTarget.y = 0;
        }
        if (!TryMoveTo(destTarget)) {
            return;
        }
        doorReachedCallback = callback;
        // Subscribing after TryMoveTo is fine because arrival is only detected in a later Update;
        // a second call before arrival keeps one subscription.
        this.TargetReachedEvent -= OnEntranceReached;
        this.TargetReachedEvent += OnEntranceReached;
    }

    private void OnEntranceReached() {
        this.TargetReachedEvent -= OnEntranceReached;
        // The flag is toggled, so the same call leads in from outside or out from inside.
        IsOutdoor = !IsOutdoor;
        animator.isMoving = false;
        data.district.basement.GetEntranceCell().ToggleDoor();
        if (doorReachedCallback != null) {
            doorReachedCallback(GetData());
        }
    }

    /// <summary>
    /// Stores the data, reparents under the district view, applies the skin, lets the data add its
    /// components and registers with the district before telling listeners such as Fighter.
    /// </summary>
    public void Setup(District dist, CharacterData d) {
        data = d;
        data.district = dist;
        transform.parent = City.GetDistrictView(data.district).transform;
        animator.Setup();
        data.SetupComponents(gameObject);
        data.district.characterManager.AddCharacter(this);
        if (OnCharacterSetupDone != null) {
            OnCharacterSetupDone(dist, d);
        }
    }

    public CharacterData GetData() {
        return this.data;
    }

    public Cell GetCurrentCell() {
        return data.district.basement.FindCellByPosition(cachedTransform.position);
    }

    public District GetCurrentDistrict() {
        return data.district;
    }

    /// <summary>
    /// Outdoors the path is always the current position then (pos.x, 0, 0), and true is returned
    /// without checks. Indoors the first point becomes the current position and the last keeps its
    /// cell's y but takes pos.x. False means no cell or no path, and the old path stays. The idle
    /// timer resets either way.
    /// </summary>
    public bool TryMoveTo(Vector3 pos) {
        idleWaitProgress = 0;
        if (isOutdoor) {
            SetPath(new List<Vector3> { transform.position, Vector3.right * pos.x });
            return true;
        } else {
            Cell destCell = data.district.basement.FindCellByPosition(pos);
            if (destCell != null) {
                List<Vector3> path = GetPathTo(destCell);
                if (path != null && path.Count > 0) {
                    // set target to current cell position
                    path[0] = cachedTransform.position;
                    path[path.Count - 1] = new Vector3(pos.x, path[path.Count - 1].y, 0);
                    SetPath(path);
                    return true;
                }
            } else {
                Debug.LogWarning("no path here", gameObject);
            }
        }

        return false;
    }

    public List<Vector3> GetPathTo(Cell targetCell) {
        Cell startCell = data.district.basement.FindCellByPosition(cachedTransform.position);
        return data.district.basement.GetPath(startCell, targetCell);
    }

    /// <summary>
    /// The path needs at least one point. In TryMoveTo's paths the first point is the current
    /// position, so it counts as reached on the next step.
    /// </summary>
    public void SetPath(List<Vector3> path) {
        currentPath = path;
        currentWaypointId = 0;
        target = currentPath[currentWaypointId];
        stateMachine.SetState(CharacterState.Walking);
    }

    /// <summary>
    /// While true, MoveUpdate does no walking at all.
    /// </summary>
    private bool isAppearingFXPlaying;

    /// <summary>
    /// Fades the character and any carried item sprites out over 0.3 s with the collider off, jumps
    /// to the target, then fades back in over 0.3 s before turning the collider on again.
    /// </summary>
    private System.Collections.IEnumerator LadderMove() {
        isAppearingFXPlaying = true;
        animator.isMoving = false;
        EffectsManager.Disappear(animator.GetView(), 0.3f);
        Employee employee = GetComponent<Employee>();
        if (employee && employee.GetStorage().GetTotalCount() > 0) {
            foreach (SpriteRenderer carriedItem in employee.GetStorageView().GetSpriteViews()) {
                EffectsManager.Disappear(carriedItem, 0.3f);
            }

        }
        GetComponent<Collider>().enabled = false;
        AudioController.Play("Enter", transform);
        yield return new WaitForSeconds(0.3f);
        // The waypoint index is not advanced here. The next Update finds the target within reach
        // and advances it as usual.
        cachedTransform.position = target;
        EffectsManager.Appear(animator.GetView(), 0.3f);
        if (employee && employee.GetStorage().GetTotalCount() > 0) {
            foreach (SpriteRenderer carriedItem in employee.GetStorageView().GetSpriteViews()) {
                EffectsManager.Appear(carriedItem, 0.3f);
            }
        }

        yield return new WaitForSeconds(0.3f);
        GetComponent<Collider>().enabled = true;
        isAppearingFXPlaying = false;
    }

    /// <summary>
    /// x is stepped first at data.speed per second until within one frame's step. Only then is y
    /// compared: a match snaps to the waypoint, a gap starts LadderMove. For example, at speed 2
    /// and 0.02 s per frame a target 0.03 away is within the 0.04 step and counts as reached.
    /// </summary>
    private void MoveUpdate() {
        if (stateMachine.GetCurrentState() == CharacterState.Walking && isAppearingFXPlaying == false) {
            if (Mathf.Abs(target.x - cachedTransform.position.x) < data.speed * Time.deltaTime) {
                if (Mathf.Abs(target.y - cachedTransform.position.y) < data.speed * Time.deltaTime) {
                    cachedTransform.position = target;
                    currentWaypointId++;

                    // Handlers of TargetReachedEvent run with the state already back to Idle.
                    if (currentWaypointId == currentPath.Count) {
                        cachedTransform.position = target;
                        stateMachine.ResetCurrentState();
                        animator.isMoving = false;
                        if (TargetReachedEvent != null) {
                            TargetReachedEvent();
                        }
                    } else {
                        // TargetPreReachedEvent fires when the last leg begins, one waypoint
                        // before arrival.
                        if (currentWaypointId == currentPath.Count - 1) {
                            if (TargetPreReachedEvent != null) {
                                TargetPreReachedEvent();
                            }
                        }
                        cachedTransform.position = target;
                        target = currentPath[currentWaypointId];
                    }
                } else {
                    if (isAppearingFXPlaying == false) {
                        StartCoroutine(LadderMove());
                    }
                }
            } else {
                if (target.x > cachedTransform.position.x) {
                    cachedTransform.position += Vector3.right * data.speed * Time.deltaTime;
                    animator.SetFlipX(true);
                    animator.isMoving = true;
                } else {
                    cachedTransform.position -= Vector3.right * data.speed * Time.deltaTime;
                    animator.SetFlipX(false);
                    animator.isMoving = true;
                }
            }
        } else if (stateMachine.GetCurrentState() == CharacterState.Idle && isFixedToPoint == false) {
            // After each random wait of 0.05 to 0.5 s, a target is chosen: outdoors near the
            // district's x, indoors at a random x in a random walkable neighbour, or in the
            // current cell if no neighbour is walkable.
            if (idleWaitProgress > idleWaitTime) {
                idleWaitProgress = 0;
                idleWaitTime = Random.Range(0.05f, 0.5f);
                if (isOutdoor) {
                    var wanderTarget = Vector3.right * (City.GetDistrictView(data.district).transform.position.x + Random.Range(-idleOutdoorWalkDist, idleOutdoorWalkDist));
                    TryMoveTo(wanderTarget);
                } else {
                    List<Cell> neighbours = new List<Cell>();
                    Cell currCell = GetCurrentCell();
                    // Outside any cell nothing is chosen, and the timer, already reset, waits a
                    // full interval again.
                    if (currCell != null) {
                        foreach (Cell c in currCell.neighbours) {
                            if (c is WalkableCell) {
                                neighbours.Add(c);
                            }
                        }
                        TryMoveTo(neighbours.Count > 0 ? neighbours[Random.Range(0, neighbours.Count)].CharacterPositionXRandomized() : currCell.CharacterPositionXRandomized());
                    }
                }
            } else {
                idleWaitProgress += TimeManager.deltaTime;
            }
        }
    }

    /// <summary>
    /// When true, an idle character stays where it is instead of wandering.
    /// </summary>
    public bool isFixedToPoint;

    private bool isOutdoor;
}
