/*
 * Plays DOTween colour effects on sprites and spawns a dust effect. InstantiateDustFX reaches the
 * scene object through Instance, which Awake sets, and spawns nothing when no dust prefab is
 * assigned.
 */
using UnityEngine;
using DG.Tweening;

public class EffectsManager : MonoBehaviour {

    [SerializeField] private GameObject dustFX;

	public static EffectsManager Instance;

	// Use this for initialization
	void Awake () {
		Instance = this; 
		DOTween.Init ();
	}


	public static void InstantiateDustFX(Vector3 position) {
		if (Instance.dustFX) {
            Instantiate (Instance.dustFX, position, Quaternion.identity);
        }
	}

	public static void Highlight (SpriteRenderer sprite) {
		Sequence sequence = DOTween.Sequence ();
		sequence.SetAutoKill (true);
		// Flashes to full white over 0.2 s, then settles at half grey, 0.4 s in all.
		sequence.Append (DOTween.To(()=> sprite.color, x=> sprite.color = x, new Color(1, 1, 1, 1), 0.2f));
		sequence.Append (DOTween.To(()=> sprite.color, x=> sprite.color = x, new Color(0.5f, 0.5f, 0.5f, 1), 0.2f));
	}

	public static void Appear (SpriteRenderer sprite, float time = 0.3f) {
		Sequence sequence = DOTween.Sequence ();
		sequence.SetAutoKill (true);
		// Setting transparent white first makes the fade start at alpha 0 whatever the sprite's
		// earlier colour; Disappear mirrors this from opaque white.
		sprite.color = new Color(1, 1, 1, 0);
		sequence.Append (DOTween.To(()=> sprite.color, x=> sprite.color = x, new Color(1, 1, 1, 1), time));
	}

	public static void Disappear (SpriteRenderer sprite, float time = 0.3f) {
		Sequence sequence = DOTween.Sequence ();
		sequence.SetAutoKill (true);
		sprite.color = new Color(1, 1, 1, 1);
		sequence.Append (DOTween.To(()=> sprite.color, x=> sprite.color = x, new Color(1, 1, 1, 0), time));
	}
}
