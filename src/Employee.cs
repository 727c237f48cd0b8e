/*
 * Drives a player-side basement worker by reacting to state-machine transitions and arrival
 * events, draining stamina each frame and carrying items between its own storage and storage
 * rooms. Every move goes through MoveAuto, RoomMove or PosMove, which set targetRoom and ask
 * Character to walk; OnTargetReached then either takes up the room or falls back. Three room links
 * are kept in step with the rooms: assignment (the standing post), pre-assignment (a reservation
 * held while auto-walking) and presence (the room currently occupied). AIControlled separates
 * automatic moves from player orders and decides what an arrival does. OnEnable relies on the
 * components that Awake fetches.
 */
using UnityEngine;

[RequireComponent(typeof(Character))]
public class Employee : MonoBehaviour, ISelectable, ITouchable {
	GameObject selectionObject;
	Fighter fighter;
	Character character;
	CharacterStateMachine stateMachine;
	Character2dAnimator animator;
	StorageModel storage;
	StorageView storageView;
	SlicedProgressBar fatigueBar;
	/// <summary>
	/// True after MoveAuto or GoToLastAssignment, false after a player order or ResetState. On
	/// arrival, an automatic move only drops the reservation, while a player move creates an
	/// assignment.
	/// </summary>
	bool AIControlled;
	bool isLeavingBasement;
	bool isClearingStorage;
	/// <summary>
	/// Arms a retry of a failed storage trip every 2 seconds of level time. nextTimeToCheck starts
	/// at 0, so the first retry runs on the next unfrozen frame.
	/// </summary>
	bool checkLocalStorageDelayed;
	float nextTimeToCheck;
	/// <summary>
	/// Grows by TimeManager.deltaTime while time runs and is zeroed by player orders and by a
	/// failed rest search. CheckFatigueLevel sends the worker to rest only once this reaches
	/// storedActionTime.
	/// </summary>
	float timePassedSinceLastAction;
	Room targetRoom;
	Room currentAssignmentRoom, currentPresenceRoom, currentPreAssignmentRoom;
	/// <summary>
	/// The world point the player tapped. It is used when a player-ordered room refuses the worker
	/// on arrival, and as the fallback position when SetAssignment gets a non-assignable room.
	/// </summary>
	Vector3 currentAssignedPosition, unsuccessfulRoomReachPoint;
	GameObject badMood;
	bool hadBadMood;
	/// <summary>
	/// Set when a fight ends so the next entry into Idle can send the worker back to its post.
	/// </summary>
	bool checkIdle;



	void Awake() {
		character = GetComponent<Character>();
		fighter = GetComponent<Fighter>();
		animator = GetComponent<Character2dAnimator>();
		stateMachine = GetComponent<CharacterStateMachine>();
		//Saving initial pos as currentAssignedPos
		currentAssignedPosition = transform.position;
		//Mood
		badMood = DecorBuilder.Instance.PlaceView("charMood", gameObject);
		badMood.SetActive(false);
		//Fatigue bar
		fatigueBar = DecorBuilder.Instance.PlaceView("progressBar", gameObject).GetComponentInChildren<SlicedProgressBar>();
		fatigueBar.Setup(new Vector2(12, 3), Color.cyan);
		fatigueBar.transform.localPosition = Vector3.up * 0.28f;
		// The fatigue bar stays hidden until healing, relaxing or low stamina shows it.
		DisableFatigueBar();
		//Setup selection gameobject
		selectionObject = DecorBuilder.Instance.PlaceView("charSelection", gameObject);
		selectionObject.SetActive(false);
		//Setup fraction
		fighter.SetFraction(DistrictAuthority.Player);
		fighter.SetEnemyFraction(DistrictAuthority.Police);
	}

	void OnEnable() {
		character.TargetReachedEvent += OnTargetReached;
		stateMachine.OnEnterState += OnEnterState;
		stateMachine.OnExitState += OnExitState;
	}

	void OnDisable() {
		character.TargetReachedEvent -= OnTargetReached;
		stateMachine.OnEnterState -= OnEnterState;
		stateMachine.OnExitState -= OnExitState;
		
		// A disabled worker must not remain the current selection.
		if (SelectionManager.GetCurrentSelection() == this) {
			SelectionManager.ResetCurrentSelection();
		}
	}
	
	void OnDeath() {
		EmployeeManager.RemoveEmployee(GetEmployeeData());
	}

	void OnDestroy() {
		// Releases all three room links so the rooms drop this worker. A disabled component has
		// already been handled elsewhere, for example by LeaveBasement.
		if (enabled) {
			ResetPreAssignment();
			ResetAssignment();
			ResetPresence();
		}
	}

	void Update() {
		if (!TimeManager.IsTimeFrozen()) {
			timePassedSinceLastAction = timePassedSinceLastAction + TimeManager.deltaTime;
			UpdateState(stateMachine.GetCurrentState());
			if (checkLocalStorageDelayed) {
				CheckLocalStorageDelayedUpdate();
			}
			// Calling GetStorage here also builds the storage lazily on the first frame.
			animator.isCarrying = this.GetStorage().GetTotalCount() > 0;
			CheckBadMood();
		}
	}


	// EVENTS ::::::::::
	void OnTargetReached() {
		// targetRoom is only non-null after RoomMove. Arriving at a plain point makes that point
		// the new fallback position.
		if (targetRoom != null) {
			var tRoom = targetRoom;
			// The field is cleared before acting because GoToLastAssignment can start a new
			// RoomMove that sets targetRoom again, and clearing it afterwards would wipe that new
			// target.
			targetRoom = null;
			//[<] Gets accepted by the of Room
			if (!tRoom.IsBuilding() && tRoom.HasSpace(this)) {
				if (AIControlled)
					ResetPreAssignment(); //Remove pre assignment
				else
					SetAssignment(tRoom); //Make assignment, if user ordered it
				//Make presence
				SetPresence(tRoom);
			} else {
				// If the room is still building or full, an automatic move returns to the post and
				// a player move walks to the tapped point instead.
				if (AIControlled)
					GoToLastAssignment();
				else
					PosMove(unsuccessfulRoomReachPoint);
			}
		} else {
			currentAssignedPosition = transform.position;
			targetRoom = null;
		}
	}



	// OVERRIDES ::::::::::
	void OnEnterState(CharacterState state) {
		switch (stateMachine.GetCurrentState()) {
			case CharacterState.Dead:
				OnDeath();
				break;
			case CharacterState.Idle:
				// CheckFatigueLevel returns true when the worker is not tired enough to rest.
				// Otherwise it has already sent the worker toward a rest room.
				if (checkIdle) {
					checkIdle = false;
					if (CheckFatigueLevel()) {
						GoToLastAssignment();
					}
				}
				break;
			case CharacterState.Fighting:
				// Carried items, the reservation and the presence are dropped, but the assignment
				// is kept so the worker can return to its post afterwards.
				GetStorage().Clean();
				ResetPreAssignment();
				ResetPresence();
				if(SelectionManager.GetCurrentSelection() == this) {
					SelectionManager.ResetCurrentSelection();
				}
				break;
			case CharacterState.Working:
				animator.SetFlipX(true);
				if (currentAssignmentRoom != null && currentAssignmentRoom.GetRoomData() is ProductionRoomData) {
					animator.isWorking = true;
				}
				break;
			case CharacterState.Healing:
				animator.SetFlipX(true);
				GetStorage().Clean();
				animator.isHealing = true;
				fighter.EnableHealthBar();
				EnableFatigueBar();
				break;
			case CharacterState.Relaxing:
				animator.SetFlipX(true);
				GetStorage().Clean();
				animator.isResting = true;
				fighter.EnableHealthBar();
				EnableFatigueBar();
				break;
			case CharacterState.Training:
				animator.SetFlipX(true);
				GetStorage().Clean();
				animator.isTraining = true;
				break;
			case CharacterState.Storing:
				// The storage room is read from the presence before ResetPresence clears it.
				StorageRoom sRoom = null;
				if (currentPresenceRoom != null) {
					if (currentPresenceRoom.GetComponent<StorageRoom>() != null) {
						sRoom = currentPresenceRoom.GetComponent<StorageRoom>();
					}
				}
				ResetPresence();

				if (sRoom != null) {
					// True when the trip came from TryClearStorage (drop-off) and false when it
					// came from TryFullfillStorage (pick-up).
					if(isClearingStorage) {
						bool success = true;
						StoragableType type;
						// Enum values 1 through 4 are the item types. Each type is moved
						// all-or-nothing: if the room can't take the full count of a type, that
						// type stays carried and success becomes false.
						for(var i = 0; i < 4; i++) {
							type = (StoragableType)(i + 1);
							var itemCount = GetStorage().GetCount(type);
							if(itemCount > 0) {
								if(sRoom.CanStoreItem(type, itemCount)) {
									sRoom.TryAddItem(type, itemCount);
									GetStorage().RemoveItem(type, itemCount);
								} else {
									success = false;
								}
							}
						}
						if(success) {
							if(CheckFatigueLevel()) {
								GoToLastAssignment();
							}
						} else {
							// Not everything fit, so the worker looks for another drop room. If
							// none is found, the 2-second retry is armed.
							checkLocalStorageDelayed = !TryClearStorage();
						}
					} else {
						var storageData = sRoom.GetStorageData();
						if (storageData.storage.GetTotalCount() > 0) {
							//Add
							while (GetStorage().GetFreeSpace() > 0 && storageData.storage.GetTotalCount() > 0) {
								StoragableType type;
								for (var i = 0; i < 4; i++) {
									type = (StoragableType)(i + 1);
									var freeSpace = GetStorage().GetAvailableStorageFor(type);
									var itemCount = storageData.storage.GetCount(type);
									var transferAmount = Mathf.Min(freeSpace, itemCount);
									storageData.storage.RemoveItem(type, transferAmount);
									GetStorage().AddItem(type, transferAmount);
								}
							}
							GoToLastAssignment();
						} else {
							// An empty room means another pick-up room is searched for, and the
							// retry is armed if none exists.
							checkLocalStorageDelayed = !TryFullfillStorage();
						}
					}
				}
				break;
		}
	}

	void UpdateState(CharacterState state) {
		switch (state) {
			case CharacterState.Idle:
				var employeeData = GetEmployeeData();
				// Stamina drops by deltaTime × fatigueSpeed, clamped to 0..1. For example, with
				// 0.01 × 0.5 it drops by 0.005.
				employeeData.stamina = Mathf.Clamp01(employeeData.stamina - TimeManager.deltaTime * GetEmployeeData().fatigueSpeed);
				// A worker on its way out is not sent to rest.
				if (!isLeavingBasement) {
					CheckFatigueLevel();
				}
				break;
			case CharacterState.Walking:
				employeeData = GetEmployeeData();
				employeeData.stamina = Mathf.Clamp01(employeeData.stamina - TimeManager.deltaTime * GetEmployeeData().fatigueSpeed);
				break;
			case CharacterState.Fighting:
				employeeData = GetEmployeeData();
				employeeData.stamina = Mathf.Clamp01(employeeData.stamina - TimeManager.deltaTime * GetEmployeeData().fatigueSpeed);
				break;
			case CharacterState.Dead:
				break;
			case CharacterState.Working:
				employeeData = GetEmployeeData();
				// Working and Training drain at the assigned room's staminaConsumption when there
				// is one, and at fatigueSpeed otherwise.
				employeeData.stamina = Mathf.Clamp01(employeeData.stamina - TimeManager.deltaTime * 
					(currentAssignmentRoom != null ? currentAssignmentRoom.GetRoomData().staminaConsumption : GetEmployeeData().fatigueSpeed));
				break;
			case CharacterState.Healing:
				// Healing, Relaxing and Storing don't drain stamina. Rest is what refills it.
				break;
			case CharacterState.Relaxing:
				break;
			case CharacterState.Storing:
				break;
			case CharacterState.Training:
				employeeData = GetEmployeeData();
				employeeData.stamina = Mathf.Clamp01(employeeData.stamina - TimeManager.deltaTime *
					(currentAssignmentRoom != null ? currentAssignmentRoom.GetRoomData().staminaConsumption : GetEmployeeData().fatigueSpeed));
				break;
		}
		// The bar follows stamina every frame, even while hidden.
		fatigueBar.SetProgress(GetEmployeeData().stamina);
	}

	void OnExitState(CharacterState state) {
		switch(state) {
			case CharacterState.Relaxing:
				animator.isResting = false;
				fighter.DisableHealthBar();
				DisableFatigueBar();
				break;
			case CharacterState.Healing:
				animator.isHealing = false;
				fighter.DisableHealthBar();
				DisableFatigueBar();
				break;
			case CharacterState.Fighting:
				// Leaving a fight with health above zero counts as a kill, which earns "kill"
				// experience and a statistic.
				if(fighter.Health > 0) {
					//Guard gets a kill
					GainExperience("kill");
					StatisticsTracker.TrackEvent(BasementEventType.CopInjury, 1);
				}
				checkIdle = true;
				break;
			case CharacterState.Working:
				animator.isWorking = false;
				break;
			case CharacterState.Training:
				animator.isTraining = false;
				break;
		}
	}
	
	void CheckLocalStorageDelayedUpdate() {
		// The retry uses Unity's level time rather than TimeManager.deltaTime.
		if(Time.timeSinceLevelLoad > nextTimeToCheck) {
			//Try again
			if(isClearingStorage) {
				if(TryClearStorage()) {//If succeded
					checkLocalStorageDelayed = false;
				} else {
					nextTimeToCheck = Time.timeSinceLevelLoad + 2f;
				}
			} else {
				if(TryFullfillStorage()) {//If succeded
					checkLocalStorageDelayed = false;
				} else {
					nextTimeToCheck = Time.timeSinceLevelLoad + 2f;
				}
			}
		}
	}

	public void EnableFatigueBar () {
		fatigueBar.gameObject.SetActive(true);
	}

	public void DisableFatigueBar () {
		fatigueBar.gameObject.SetActive(false);
	}

	public StorageView GetStorageView() {
		return storageView;
	}

	public bool IsLeavingBasement () {
		return isLeavingBasement;
	}

	public bool IsBusy () {
		// The worker is busy while leaving, or while it has an assignment or target room and is
		// not idle.
		return ((HasAssignment() || targetRoom!=null) && stateMachine.GetCurrentState() != CharacterState.Idle) || isLeavingBasement;
	}

	public void GainExperience (string expType) {
		GetEmployeeData().GainExp(expType, transform.position);
	}

	/// <summary>
	/// Links the worker to the room and places it on its space without walking.
	/// </summary>
	public void InitializeToRoom (Room room) {
		SetAssignment(room);
		SetPresence(room);
		transform.position = room.GetSpace(this).CharacterPosition();
	}

	public void InitializeToCell (Cell cell) {
		// The randomized cell position also becomes the fallback position.
		transform.position = cell.CharacterPositionXRandomized();
		currentAssignedPosition = transform.position;
	}

	public bool TryClearStorage () {
		if(GetStorage().GetTotalCount() > 0) {
			//Check if chunks exist in storages
			var type = StoragableType.Empty;
			// Picks the lowest-numbered carried type. Only that type and its count decide which
			// drop room is searched for.
			for(var i = 0; i < 4; i++) {
				type = (StoragableType)(i + 1);
				if(GetStorage().GetCount(type) > 0) {
					break;
				}
			}
			// Returns false when nothing is carried or no room can take that count.
			var sRoom = character.GetCurrentDistrict().basement.FindNearestDropStorageRoom(this, type, GetStorage().GetCount(type));
			if(sRoom) {
				isClearingStorage = true;
				MoveAuto(sRoom);
				return true;
			}
		}
		return false;
	}

	public bool TryFullfillStorage () {
		// A pick-up is only started when the worker carries nothing.
		if (GetStorage().GetTotalCount() == 0) {
			var room = character.GetCurrentDistrict().basement.FindNearestPickUpStorageRoom(this);
			if(room) {
				isClearingStorage = false;
				character.isFixedToPoint = true;
				MoveAuto(room);
				return true;
			}
		}
		return false;
	}

	public StorageModel GetStorage () {
		// Storage is built lazily because it needs the employee data and the animator's view.
		if (storage == null) {
			SetupStorage();
		}
		return storage;
	}

	public void GoToNearestRoom<T> () where T : Component {
		Room room = character.GetCurrentDistrict().basement.GetClosestRoomOfType<T>(character.GetCurrentCell(), this);
		if (room != null) {
			MoveAuto(room);
		} else {
			// When no room exists, resetting the action timer delays the next rest search by
			// storedActionTime.
			GoToLastAssignment();
			timePassedSinceLastAction = 0;
		}
	}

	public bool AssignToNearestRoom<T> () where T : Component {
		Room room = character.GetCurrentDistrict().basement.GetClosestRoomOfType<T>(character.GetCurrentCell(), this);
		if (room != null) {
			SetAssignment(room);
			GoToLastAssignment();
			return true;
		}
		return false;
	}



	// TOUCH CONTROLS ::::::::::
	public void ProcessTouch() {
		if (SelectionManager.GetCurrentSelection() != this) {
			// Selection toggles on repeated taps. Workers that are leaving or have an OffenderAI
			// can't be selected.
			if (!isLeavingBasement && GetComponent<OffenderAI>() == null) {
				SelectionManager.ResetCurrentSelection();
				SelectionManager.RegisterSelection(this);
			}
		} else {
			SelectionManager.ResetCurrentSelection();
		}
	}

	public void TryPaySalary () {
		if (Profile.Instance.TryProcessTransaction(-GetEmployeeData().salary, true)) {
			NotificationManager.ShowNotification("- " + GetEmployeeData().salary, transform.position + Vector3.up * 0.35f, Color.yellow, false);
		}
	}

	public bool TryRespond (ITouchable touchable) {
		bool result = false;

		var target = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		var cell = touchable as Cell;
		// A tap on a non-ground cell in the worker's own district drops the assignment and walks
		// there.
		if (cell != null && !(cell is GroundCell) && cell.district == GetEmployeeData().district) {
			ResetAssignment();
			AIControlled = false;
			PosMove(target);

			result = true;
		}

		var room = touchable as Room;
		if (room != null && room.district == GetEmployeeData().district) {
			//Exception for heal and rest rooms. Employee could step back and forth to get health/rest
			bool exception = false;
			// A production or sell worker sent to heal or rest keeps its assignment and moves
			// automatically, so it can later return to its post through GoToLastAssignment.
			if(room.GetRoomData() is HealRoomData || room.GetRoomData() is RestRoomData) {
				if(currentAssignmentRoom != null) {
					if(currentAssignmentRoom.GetRoomData() is ProductionRoomData || currentAssignmentRoom.GetRoomData() is SellRoomData) {
						//Room is not to be reset completely, just AI controled auto state
						MoveAuto(room);
						exception = true;
					}
				}
			}
			if(!exception) {
				ResetAssignment();
				AIControlled = false;
				// An assignable room with space is walked to, with the tap point saved for a
				// refusal. Otherwise the worker walks to the tap point itself.
				if (room.GetRoomData().isAssignable && room.HasSpace(this)) {
					unsuccessfulRoomReachPoint = target;
					RoomMove(room);
				} else {
					PosMove(target);
				}
			}
			result = true;
		}
		// Any tap response ends the selection, whether or not the tap was accepted.
		if (SelectionManager.GetCurrentSelection() == this) {
			SelectionManager.ResetCurrentSelection();
		}

		if (result) {
			timePassedSinceLastAction = 0;
			AudioController.Play("Confirmation");
		}
		return result;
	}



	// SELECTION ::::::::::
	public void OnDeselect() {
		// Unity's null checks skip this once the objects have been destroyed.
		if (selectionObject && fighter) {
			selectionObject.SetActive(false);
			fighter.DisableHealthBar();
		}
	}

	public void OnSelect() {
		if (selectionObject && fighter) {
			selectionObject.SetActive(true);
			fighter.EnableHealthBar();
		}
	}



	// PUBLIC METHODS :::::::::: (bool props or methods above)
	public void SetEmployeeState(CharacterState state) {
		stateMachine.SetState(state);
	}

	public EmployeeData GetEmployeeData() {
		return character.GetData() as EmployeeData;
	}

	public bool HasFullStamina () {
		return GetEmployeeData().stamina >= 1f;
	}

	public bool IsLowStamina () {
		// This 0.2 threshold drives the mood icon and is separate from the lowStaminaLevel
		// setting.
		return GetEmployeeData().stamina < 0.2f;
	}

	public void Rest (float restProgress) {
		var employeeData = GetEmployeeData();
		employeeData.stamina = Mathf.Clamp01(employeeData.stamina + restProgress);
	}

	/// <summary>
	/// Hysteresis: the icon appears below 0.2 and hides only above 0.5. For example, stamina that
	/// recovers from 0.1 to 0.3 keeps it shown.
	/// </summary>
	void CheckBadMood () {
		if (IsLowStamina()) {
			hadBadMood = true;
			badMood.SetActive(true);
			if (IsLowStamina())	{
				EnableFatigueBar();
			}
		}
		if(hadBadMood && GetEmployeeData().stamina > 0.5f) {
			hadBadMood = false;
			badMood.SetActive(false);
		}
	}
	/// <summary>
	/// Returns false only when it sends the worker to rest. That needs stamina at or below
	/// lowStaminaLevel and storedActionTime elapsed.
	/// </summary>
	public bool CheckFatigueLevel () {
		if (GetEmployeeData().stamina <= Settings.GetSettings<CharacterSettings>().lowStaminaLevel && timePassedSinceLastAction >= Settings.GetSettings<CharacterSettings>().storedActionTime) {
			GoToNearestRoom<RestRoom>();
			return false;
		}
		return true;
	}
	
	public void LeaveBasement (System.Action<CharacterData> callback) {
		ResetPreAssignment();
		ResetAssignment();
		ResetPresence();
		isLeavingBasement = true;
		fighter.GetFightCollider().isTrigger = false;
		fighter.GetFightCollider().enabled = false;
		// Removes every arrival subscriber, this component's OnTargetReached included, so reaching
		// the entrance doesn't trigger room logic.
		character.ClearTargetReachedInvocationList();
		character.GoToBasementEntrance(callback);
	}

	public void ResetState() {
		GetStorage().Clean();
		ResetAssignment();
		AIControlled = false;
	}

	//EVENTS ::::::::::::::
	public void OnAssignmentCleared() {
		// Called by the room while currentAssignmentRoom is still set. The fallback point is
		// placed 0.18 below the room before the link is dropped.
		currentAssignedPosition = currentAssignmentRoom.transform.position - Vector3.up * 0.18f;
		currentAssignmentRoom = null;
	}

	public void OnPreAssignmentCleared() {
		currentPreAssignmentRoom = null;
		GoToLastAssignment();
	}

	public void OnPresenceCleared() {
		currentPresenceRoom = null;
		stateMachine.ResetCurrentState();
		GoToLastAssignment();
	}

	//ASSIGNMENT AND MOVEMENT ::::::::::
	public bool HasAssignment () {
		return currentAssignmentRoom != null;
	}

	public Room GetCurrentAssignment () {
		return currentAssignmentRoom;
	}

	public void ResetAssignment () {
		if (currentAssignmentRoom != null) {
			currentAssignmentRoom.ClearEmployeeAssignment(this);
			currentAssignmentRoom = null;
		}
	}

	public void SetAssignment (Room room) {
		// A non-assignable room creates no link. The last tapped point becomes the fallback
		// instead.
		if (room.GetRoomData().isAssignable) {
			currentAssignmentRoom = room;
			currentAssignmentRoom.SetEmployeeAssignment(this);
		} else {
			currentAssignedPosition = unsuccessfulRoomReachPoint;
		}
	}

	void ResetPresence() {
		if (currentPresenceRoom != null) {
			currentPresenceRoom.ClearEmployeePresence(this);
			currentPresenceRoom = null;
			// Leaving a room during a fight doesn't end the fighting state.
			if (stateMachine.GetCurrentState() != CharacterState.Fighting) {
				stateMachine.ResetCurrentState();
			}
		}
	}

	void SetPresence (Room room) {
		currentPresenceRoom = room;
		currentPresenceRoom.SetEmployeePresence(this);
	}

	void ResetPreAssignment() {
		if (currentPreAssignmentRoom != null) {
			currentPreAssignmentRoom.ClearEmployeePreAssignment(this);
			currentPreAssignmentRoom = null;
		}
	}

	void SetPreAssignment (Room room) {
		// Only one reservation is held at a time.
		ResetPreAssignment();
		currentPreAssignmentRoom = room;
		currentPreAssignmentRoom.PreAssignEmployee(this);
	}

	public void MoveAuto(Room room) {
		// The flag is set first so that RoomMove keeps the reservation just made.
		AIControlled = true;
		SetPreAssignment(room);
		RoomMove(room);
	}

	public void GoToLastAssignment() {
		if (currentAssignmentRoom != null) {
			MoveAuto(currentAssignmentRoom);
		} else {
			AIControlled = true;
			PosMove(currentAssignedPosition);
		}
	}

	void RoomMove (Room room) {
		ResetPresence();
		// Player-ordered room moves drop any reservation.
		if (!AIControlled) {
			ResetPreAssignment();
		}
		targetRoom = room;
		//just in case
		if (room.HasSpace(this)) {
			character.TryMoveTo(room.GetSpace(this).transform.position);
		}
	}

	void PosMove (Vector3 pos) {
		ResetPresence();
		ResetPreAssignment();
		targetRoom = null;
		character.TryMoveTo(pos);
	}

	//SETUP
	void SetupStorage () {
		storage = new StorageModel();
		storage.Setup(GetEmployeeData().storageViewConfig.storageSettings);
		storageView = new StorageView();
		storageView.Setup(GetEmployeeData().storageViewConfig, storage, animator.GetView().gameObject);
	}
}
