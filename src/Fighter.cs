/*
 * Runs melee combat between two characters. Touching triggers pair a free fighter with one of its
 * enemy faction, and SetupFight links both sides, enters Fighting and shows the health bar. While
 * Fighting, Update kicks once the cooldown passes, and each kick starts the opponent's HitRoutine,
 * which lowers health and either plays a reaction or makes the fighter fall. A fall or Kill
 * releases both sides, marks this one Dead and removes it 3 s later.
 */
using DG.Tweening;
using UnityEngine;


[RequireComponent(typeof(Character))]
public class Fighter : MonoBehaviour {
    [SerializeField]
    private Collider fightCollider;
    [SerializeField]
    private GameObject damageFX;
    [SerializeField]
    private Transform damageFXTransform;

    private Character character;
    private CharacterData data;
    private Character2dAnimator animator;
    private CharacterStateMachine stateMachine;
    private SlicedProgressBar healthBar;
    /// <summary>
    /// The value is stored as given, so health can go below 0. The bar shows current health divided
    /// by maximum.
    /// </summary>
    public float Health {
        get { return data.currentHealth; }
        set {
            data.currentHealth = value;
            healthBar.SetProgress(data.currentHealth / data.health.currentValue);
        }
    }

    private Fighter opponent;
    private DistrictAuthority fraction;
    private DistrictAuthority enemyFraction;
    /// <summary>
    /// Kick times are in Time.timeSinceLevelLoad seconds. isKicking and isHitted each last the 0.6
    /// s of their coroutine and block both kicking and being hit.
    /// </summary>
    private float nextKickAttemptTime;
    private bool isKicking;
    private bool isHitted;

    public Collider GetFightCollider() {
        return fightCollider;
    }

    private void Awake() {
        healthBar = DecorBuilder.Instance.PlaceView("progressBar", gameObject).GetComponentInChildren<SlicedProgressBar>();
        healthBar.Setup(new Vector2(12, 3), Color.green);
        healthBar.transform.localPosition = Vector3.up * 0.26f;
        DisableHealthBar();
        character = GetComponent<Character>();
        stateMachine = GetComponent<CharacterStateMachine>();
        animator = GetComponent<Character2dAnimator>();
        character.OnCharacterSetupDone += Setup;
    }
    /// <summary>
    /// Unsubscribes itself, so only the first Character.Setup sets data here.
    /// </summary>
    private void Setup(District d, CharacterData charData) {
        character.OnCharacterSetupDone -= Setup;
        data = charData;
        healthBar.SetProgress(data.currentHealth / data.health.currentValue);
    }

    private void Update() {
        if (TimeManager.IsTimeFrozen()) {
            return;
        }

        FighterUpdate();
    }

    private void OnTriggerEnter(Collider other) {
        // Only an unpaired, non-neutral fighter engages, and only a living, unpaired target of the
        // configured enemy faction.
        if (fightCollider.isTrigger && fightCollider.enabled && GetFraction() != DistrictAuthority.Neutral && opponent == null) {
            Fighter otherFighter = other.GetComponent<Fighter>();
            if (otherFighter != null) {
                if (otherFighter.opponent == null && otherFighter.Health > 0 && otherFighter.GetFraction() != DistrictAuthority.Neutral && otherFighter.GetFraction() == enemyFraction) {
                    SetupFight(otherFighter);
                }
            }
        }
    }

    public bool HasOpponent() {
        return opponent != null;
    }

    /// <summary>
    /// Only fills an empty slot; an existing opponent is kept.
    /// </summary>
    public void SetOpponent(Fighter op) {
        if (opponent == null) {
            opponent = op;
        }
    }

    public DistrictAuthority GetFraction() {
        return fraction;
    }

    public void SetFraction(DistrictAuthority newFraction) {
        fraction = newFraction;
    }
    public void SetEnemyFraction(DistrictAuthority newFraction) {
        enemyFraction = newFraction;
    }

    /// <summary>
    /// The opponent's SetupFight is called back with this fighter, and the null guard ends that
    /// recursion after one round. The defender may kick at once; the other side waits half its
    /// hitCooldown, e.g. 0.6 s for a cooldown of 1.2.
    /// </summary>
    public void SetupFight(Fighter opponentFighter) {
        if (opponent == null) {
            OffenderAI offenderAI = GetComponent<OffenderAI>();
            if (offenderAI) {
                offenderAI.enabled = false;
            }
            opponent = opponentFighter;
            animator.SetFlipX(opponent.transform.position.x > transform.position.x);
            animator.isMoving = false;
            animator.isFighting = true;
            // With its trigger off, this fighter detects no one else while paired.
            fightCollider.enabled = false;
            stateMachine.SetState(CharacterState.Fighting);
            healthBar.gameObject.SetActive(true);
            opponent.SetupFight(this);
            if (data.district.fightingManager.IsDefender(this)) {
                nextKickAttemptTime = Time.timeSinceLevelLoad;
            } else {
                nextKickAttemptTime = Time.timeSinceLevelLoad + data.hitCooldown * 0.5f;
            }
        }
    }

    /// <summary>
    /// Skipped while this fighter kicks or reacts to a hit, or once the opponent's health is 0 or
    /// less.
    /// </summary>
    public void Kick() {
        if (opponent.Health > 0 && isKicking == false && isHitted == false) {
            StartCoroutine(KickRoutine());
        }
    }

    private System.Collections.IEnumerator KickRoutine() {
        isKicking = true;
        if (opponent != null) {
            // Damage lands at the start of the kick, before the 0.6 s wait. The opponent drops it
            // if it is mid-kick or mid-reaction itself.
            opponent.Hit(new HitInfo(data.damage.currentValue, HitType.Kick, this));
        }
        animator.Trigger("Kick");
        yield return new WaitForSeconds(0.6f);
        isKicking = false;
    }

    /// <summary>
    /// Hits arriving during this fighter's own kick or reaction are dropped, not queued.
    /// </summary>
    public void Hit(HitInfo hit) {
        if (Health > 0 && isKicking == false && isHitted == false)
            StartCoroutine(HitRoutine(hit));
    }

    /// <summary>
    /// A fighter killed in a fight releases its opponent and leaves the fight, as a fall does; a
    /// dead one is not killed again.
    /// </summary>
    public void Kill() {
        if (stateMachine.GetCurrentState() == CharacterState.Dead) {
            return;
        }
        if (opponent != null) {
            opponent.StopFighting();
            StopFighting();
            // Deregistration happens only while the district's fighting manager reports an active
            // fight.
            if (data.district.fightingManager.IsFighting()) {
                data.district.fightingManager.DeregisterFighter(this);
            }
        }
        stateMachine.SetState(CharacterState.Dead);
        StartCoroutine(RemoveSelfCoroutine());
    }

    // Direct hit
    public void Hit(float hit) {
        if (Health > 0)
        {
            Health -= hit;
            NotificationManager.ShowNotification("-" + HelperClass.Round(hit, 1), transform.position + Vector3.up * 0.2f, Color.red, false);
        }
        if (Health <= 0 && stateMachine.GetCurrentState() != CharacterState.Dead) {
            // The body slides 0.1 to the right over 0.3 s, whatever side any opponent was on.
            var mySequence = DOTween.Sequence().SetAutoKill();
            var dir = Vector3.right * 0.1f;
            var ftransform = animator.GetView().transform;
            mySequence.Append(DOTween.To(() => { return ftransform.localPosition; }, x => { ftransform.localPosition = x; }, dir, 0.3f));
            AudioController.Play("Drop body", transform);
            animator.isDead = true;
            Kill();
        }
    }

    private System.Collections.IEnumerator HitRoutine(HitInfo hit) {
        isHitted = true;
        Health -= hit.hitPoints;
        Instantiate(damageFX, damageFXTransform.position, animator.GetView().transform.rotation);
        NotificationManager.ShowNotification("-" + hit.hitPoints, transform.position + Vector3.up * 0.2f, Color.red, false);
        if (Health <= 0) {
            var mySequence = DOTween.Sequence().SetAutoKill();
            // The fall slides 0.1 away from the opponent, to the right if the opponent stands on
            // the left.
            var dir = opponent.transform.position.x < transform.position.x? Vector3.right * 0.1f:Vector3.left * 0.1f ;
            var ftransform = animator.GetView().transform;
            mySequence.Append(DOTween.To(() => { return ftransform.localPosition; }, x => { ftransform.localPosition = x; }, dir, 0.3f));
            Fall();
        } else {
            animator.Trigger("Hitted");

            // The reaction nudges the sprite 0.03 away from the opponent over 0.5 s, then back to
            // zero over 0.1 s.
            var mySequence = DOTween.Sequence().SetAutoKill();
            var dir = opponent.transform.position.x < transform.position.x? Vector3.right * 0.03f:Vector3.left * 0.03f ;
            var ftransform = animator.GetView().transform;
            mySequence.Append(DOTween.To(() => { return ftransform.localPosition; }, x => { ftransform.localPosition = x; }, dir, 0.5f));
            mySequence.Append(DOTween.To(() => { return ftransform.localPosition; }, x => { ftransform.localPosition = x; }, Vector3.zero, 0.1f));
            AudioController.Play("Hit", transform);
        }
        yield return new WaitForSeconds(0.6f);
        isHitted = false;
    }

    public void Heal(float hp) {
        // Only a fighter below maximum is healed, so one heal can overshoot: 9 of 10 plus 5 gives
        // 14.
        if (HasFullHealth() == false) {
            Health += hp;
        }
    }

    public void HealImmediate() {
        Health = data.health.currentValue;
    }

    public bool HasFullHealth() {
        return Health >= data.health.currentValue;
    }

    /// <summary>
    /// Both sides stop while this fighter's health is already 0 or below, so its StopFighting
    /// leaves the collider off and the state alone. The opponent gets Idle and its AI back before
    /// this one is set Dead.
    /// </summary>
    private void Fall() {
        AudioController.Play("Drop body", transform);
        opponent.StopFighting();
        StopFighting();
        animator.isDead = true;
        
        stateMachine.SetState(CharacterState.Dead);
        if (character.GetData().district.fightingManager.IsFighting()) {
            character.GetCurrentDistrict().fightingManager.DeregisterFighter(this);
        }
        StartCoroutine(RemoveSelfCoroutine());
    }

    private System.Collections.IEnumerator RemoveSelfCoroutine() {
        // Removal from the district's character manager comes 3 s after death.
        yield return new WaitForSeconds(3f);
        data.district.characterManager.RemoveCharacter(data);
        yield return null;
    }

    public void EnableHealthBar() {
        healthBar.gameObject.SetActive(true);
    }
    
    public void DisableHealthBar() {
        healthBar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Always unpairs and hides the bar. A living fighter also gets its trigger, Idle state and any
    /// OffenderAI back.
    /// </summary>
    public void StopFighting() {
        animator.isFighting = false;
        opponent = null;
        DisableHealthBar();
        if (Health > 0) {
            fightCollider.enabled = true;
            stateMachine.ResetCurrentState();
            OffenderAI offenderAI = GetComponent<OffenderAI>();
            if (offenderAI) {
                offenderAI.enabled = true;
            }
        }
    }

    private void FighterUpdate() {
        if (stateMachine.GetCurrentState() == CharacterState.Fighting) {
            if (Health >= 0) {
                if (Time.timeSinceLevelLoad > nextKickAttemptTime && isKicking == false && isHitted == false) {
                    // The cooldown restarts at every attempt, even when Kick then skips, so a
                    // skipped attempt costs a full hitCooldown.
                    nextKickAttemptTime = Time.timeSinceLevelLoad + data.hitCooldown;
                    Kick();
                }
            }
        }
    }
}
