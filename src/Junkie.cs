/*
 * Drives an addicted customer through a small state machine. It waits outdoors, queues at the
 * basement entrance once its dose interval runs out, walks to a free, staffed sell room and
 * returns to Idle after buying. Every change goes through SetState, which runs OnExitState before
 * OnEnterState, so queue slots and dealer reservations are released on the way out. Past the wait
 * limit it rolls once for aggression and then attacks the basement through OffenderAI; otherwise
 * it takes injury in batches and overdoses if a batch would push health below zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Junkie : MonoBehaviour, IQueueble, ISelectable, ITouchable {

	private enum JunkieState {
		Idle,
		Queued,
		ReachingDealer,
		Agressive,
		Dead
	} 

	private Fighter fighter;
	private Character character;
	private Character2dAnimator animator;
	private GameObject selection;
	/// <summary>
	/// Set by the queue through QueuePosChanged; 0 is the front, the only place from which a dealer
	/// is searched.
	/// </summary>
	private int queuePos;
	/// <summary>
	/// Time since the last purchase, reset by Buy; once past maxTimeBetweenDoses the craving logic
	/// starts.
	/// </summary>
	private float timePassedSinceLastTry;
	private float timeWaited;
	/// <summary>
	/// True once the single aggression roll for this craving has happened; Buy resets it.
	/// </summary>
	private bool checkedAgression;
	private float injuryWaitTime;
	private float injury;
	private JunkieData data;
	private JunkieState state;
	private GameObject badMood;
	private SellRoom targetDealer;
	private BasementQueue queue;

	public JunkieData GetJunkieData() {
		return data;
	}

	public float GetWaitTime() {
		return timePassedSinceLastTry;
	}
	
	private void Awake() {
		character = GetComponent<Character>();
		fighter = GetComponent<Fighter>();
		animator = GetComponent<Character2dAnimator>();
		
		badMood = DecorBuilder.Instance.PlaceView("charMood", gameObject);
		badMood.SetActive(false);
		
		selection = DecorBuilder.Instance.PlaceView("charSelection", gameObject);
		selection.SetActive(false);
		
		fighter.SetFraction(DistrictAuthority.Neutral);
		fighter.SetEnemyFraction(DistrictAuthority.Player);

		character.OnCharacterSetupDone += Setup;
	}

	private void Setup(District d, CharacterData charData) {
		// Unsubscribes at once so that a later setup event cannot overwrite data.
		character.OnCharacterSetupDone -= Setup;
		data = charData as JunkieData;
		character.IsOutdoor = true;
	}

	private void SetState(JunkieState newState, float delay) {
		// The delayed change runs in a coroutine, so it is lost if the object is disabled before
		// the delay ends.
		StartCoroutine(ChangeStateCoroutine(newState, delay));
	}
	
	private void SetState(JunkieState newState) {
		OnExitState(state);
		state = newState;
		OnEnterState(state);
	}

	private IEnumerator ChangeStateCoroutine(JunkieState newState, float delay) {
		yield return new WaitForSeconds(delay);
		SetState(newState);
	}

	private void OnEnterState(JunkieState enterState) {
		switch (enterState) {
			case JunkieState.Idle:
				character.isFixedToPoint = false;
				if (!character.IsOutdoor) {
					character.GoToBasementEntrance();
				}
				break;
			case JunkieState.Queued:
				character.isFixedToPoint = true;
				queue = data.district.junkieQueue;
				queue.Enqueue(this);
				break;
			case JunkieState.ReachingDealer:
				character.isFixedToPoint = true;
				break;
			case JunkieState.Agressive:
				character.isFixedToPoint = true;
				animator.isAngry = true;
				if (character.IsOutdoor) {
					character.GoToBasementEntrance(AttackBasement);
				} else {
					AttackBasement();
				}

				break;
			case JunkieState.Dead:
				animator.isOverdosed = true;
				fighter.Kill();
				// The police are called only for deaths in player districts, and SendCopCar may
				// still ignore the call during its cooldown.
				if (data.district.authority == DistrictAuthority.Player) {
					InspectionManager.Instance.SendCopCar(data.district);
				}
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}
	}

	private void OnExitState(JunkieState exitState) {
		switch (exitState) {
			case JunkieState.Queued:
				queue.Dequeue(this);
				break;
			case JunkieState.ReachingDealer:
				character.TargetReachedEvent -= OnTargetDealerReached;
				// Clears the reservation only if the room still points at this junkie, so a room
				// claimed by another junkie keeps its claim.
				if (targetDealer.junkie == this) {
					targetDealer.junkie = null;
				}
				targetDealer = null;
				break;
			case JunkieState.Agressive:
				animator.isAngry = false;
				break;
		}
	}

	private void Update() {
		if (!TimeManager.IsTimeFrozen()) {
			timePassedSinceLastTry += TimeManager.deltaTime;
			// Nothing happens until the dose interval has passed, and timeWaited only counts from
			// then. With maxTimeBetweenDoses 30 and maxWaitTime 10, the aggression roll comes
			// about 40 s of unfrozen time after the last dose.
			if (timePassedSinceLastTry > data.maxTimeBetweenDoses) {
				switch (state) {
					case JunkieState.Idle:
						if (character.IsOutdoor) {
							SetState(JunkieState.Queued);
						}
						break;
					case JunkieState.Queued:
						// Only the front junkie without a reservation searches, and it searches
						// again each frame until a room is free.
						if (queuePos == 0 && targetDealer == null) {
							FindDealer();
						}
						break;
				}

				timeWaited += TimeManager.deltaTime;
				// Aggressive junkies skip this branch, so they are neither rolled again nor
				// injured.
				if (timeWaited > data.maxWaitTime && state != JunkieState.Agressive) {
					if (!checkedAgression) {
						badMood.SetActive(true);
						CheckAgression();
					} else {
						injuryWaitTime += Time.deltaTime;
						injury += data.injurySpeed * TimeManager.deltaTime;
						// Damage builds up continuously but is applied in batches every 2 s of
						// frame time; if health minus the batch is negative the junkie dies
						// instead of being hit.
						if (injuryWaitTime > 2f) {
							injuryWaitTime = 0f;
							if (fighter.Health - injury < 0) {
								SetState(JunkieState.Dead);
							} else {
								fighter.Hit(injury);
							}

							injury = 0f;
						}
					}
				}
			}
		}
	}

	public void OnDequeue() {
	}

	public void QueuePosChanged(int pos) {
		queuePos = pos;
		// Each place further back stands 0.2 units further left, after a 0.4 gap from the first
		// basement cell, so position 2 is 0.8 units left of it.
		character.TryMoveTo(data.district.basement.GetFirstCell().CharacterPosition() - Vector3.right * 0.2f * pos - Vector3.right * 0.4f);
	}
	
	private void FindDealer() {
		List<SellRoom> availableSellRooms = new List<SellRoom>();
		foreach (var sellRoom in data.district.basement.GetRooms<SellRoom>()) {
			if (sellRoom.GetRoom().HasAssignedWorkers() && sellRoom.junkie == null) {
				availableSellRooms.Add(sellRoom);
			}
		}

		if (availableSellRooms.Count > 0) {
			// SetState runs first so that leaving Queued releases the queue slot; the room is
			// reserved straight after, so no other junkie picks it.
			SetState(JunkieState.ReachingDealer);
			targetDealer = availableSellRooms.Random();
			targetDealer.junkie = this;

			character.GoToBasementEntrance(ReachTargetDealer);
		}
	}

	private void ReachTargetDealer(CharacterData d = null) {
		if (targetDealer != null) {
			character.TryMoveTo(targetDealer.SellSpot());
			// Subscribed after TryMoveTo and removed again on arrival or when leaving
			// ReachingDealer.
			character.TargetReachedEvent += OnTargetDealerReached;
		}
	}

	private void OnTargetDealerReached() {
		character.TargetReachedEvent -= OnTargetDealerReached;
		if (targetDealer != null) {
			targetDealer.OnJunkieReachedRoom();
		}
	}
	
	public void Buy() {
		animator.Trigger("Sell");
		fighter.Heal(1);
		timePassedSinceLastTry = 0;
		timeWaited = 0;
		checkedAgression = false;
		badMood.SetActive(false);
		// Idle follows after 1 s and sends the junkie back to the entrance if it is inside.
		SetState(JunkieState.Idle, 1f);
	}

	public void EnqueueToFront(CharacterData d = null) {
		// Assigns the state directly without the enter and exit handlers, so no queue or dealer
		// cleanup runs here.
		state = JunkieState.Queued;
		character.isFixedToPoint = true;
		queue = data.district.junkieQueue;
		queue.EnqueueFront(this);
	}

	public void OnDealerLeavesRoom() {
		// Drops every arrival handler before putting the junkie back at the front of the queue, so
		// it keeps its turn.
		character.ClearTargetReachedInvocationList();
		if (targetDealer.junkie == this) {
			targetDealer.junkie = null;
		}
		targetDealer = null;
		if (character.IsOutdoor) {
			EnqueueToFront();
		} else {
			character.GoToBasementEntrance(EnqueueToFront);
		}
	}

	private void CheckAgression() {
		if (UnityEngine.Random.Range(0f, 1f) < data.agressionChance) {
			SetState(JunkieState.Agressive);
			NotificationManager.AddInteractiveNotification(new TimerInteractiveNotification("junkie", "angry_junkie_notification".Localize(), 0.1f, NotificationStyle.Warning, () => {
				CameraController.Instance.MoveToDistrict(data.district.cityIndex);
			}));
		}

		checkedAgression = true;
	}

	private void AttackBasement(CharacterData d = null) {
		// Joins the side opposing whoever holds the district (police if the player holds it,
		// otherwise the player) and targets the holder.
		fighter.SetFraction(data.district.authority == DistrictAuthority.Player ? DistrictAuthority.Police : DistrictAuthority.Player);
		fighter.SetEnemyFraction(data.district.authority);

		gameObject.AddComponent<OffenderAI>().leaveOnEmptyBasement = true;
	}

	public void ProcessTouch() {
		if (SelectionManager.GetCurrentSelection() != this) {
			SelectionManager.ResetCurrentSelection();
			SelectionManager.RegisterSelection(this);
		} else {
			SelectionManager.ResetCurrentSelection();
		}
	}

	public bool TryRespond(ITouchable touchable) {
		return false;
	}

	public void OnDeselect() {
		if (selection) {
			selection.SetActive(false);
		}
	}

	public void OnSelect() {
		selection.SetActive(true);
	}
}
