/*
 * Keeps a list of "Enemy"-tagged objects inside this trigger zone and turns the current hero
 * toward the nearest one it can reach. OnTriggerEnter2D and OnTriggerExit2D keep _enemy up to
 * date. Update picks a target through FindTarget, caches that target's position for Postarget,
 * and, unless _isUsingSkill is set, locks joystick rotation and calls RotatePlayerBySeekZone.
 * Whenever there is no target or no enemy left, the lock is released. The two tutorial coroutines
 * wait 0.2 s, then show a button and freeze time if enemies are present.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SeekZoneController : MonoBehaviour {
	public List<GameObject> _enemy = new List<GameObject>();
	public GameObject targetEnemy;
	private float timeOut;
	private float TimeOutFindEnemy = 0.7f;
	private Vector3 _postarget;
	private bool isUsingSkill = false;
	private int tutorialAttackFirstTime = 0;
	private LayerMask layerBlockingSight;

	public bool _isUsingSkill {
		get => isUsingSkill;
		set => isUsingSkill = value;
	}

	void Awake () {
		// Bitmask of three layers; a raycast that hits any of them blocks that enemy from being
		// chosen.
		layerBlockingSight.value = 1 << LayerMask.NameToLayer ("Waters") |
			1 << LayerMask.NameToLayer ("Abyss") |
			1 << LayerMask.NameToLayer ("Stone");
	}

	void Start () {
		gameObject.layer = 12;
	}

	public void Update () {
		timeOut += Time.deltaTime;
		// An active target is only re-evaluated every TimeOutFindEnemy seconds, but a lost target
		// is replaced at once while the list is non-empty.
		if (targetEnemy != null && targetEnemy.activeSelf) {
			if (timeOut >= TimeOutFindEnemy) {
				FindTarget ();
			}
			if (targetEnemy != null) {
				_postarget = targetEnemy.transform.position;
				// While _isUsingSkill is true, neither the joystick lock nor the hero's facing is
				// changed here.
				if (!isUsingSkill) {
					GamePlayController.Instance.CurrentHero.lockRotateByJoystick = true;
					GamePlayController.Instance.CurrentHero.RotatePlayerBySeekZone ();
				}
			} else {
				GamePlayController.Instance.CurrentHero.lockRotateByJoystick = false;
			}
		} else if (_enemy.Count > 0) {
			FindTarget ();
		}
		else {
			GamePlayController.Instance.CurrentHero.lockRotateByJoystick = false;
		}
		// Releases the lock even after the branches above, so an empty zone never leaves the hero
		// stuck facing a target.
		if (_enemy.Count == 0) {
			if (GamePlayController.Instance.CurrentHero.lockRotateByJoystick) {
				GamePlayController.Instance.CurrentHero.lockRotateByJoystick = false;
			}
		}
	}

	void FindTarget () {
		// Resetting the timer puts the next rescan 0.7 s later.
		timeOut = 0;
		float nearestSqrMagnitude = Mathf.Infinity;
		for (int i = 0; i < _enemy.Count; i++) {
			if (_enemy[i] != null && _enemy[i].activeSelf) {
				// The distance is measured from the hero, but the blocking ray is cast from the
				// zone's own position.
				Vector3 dir = _enemy[i].transform.position - GamePlayController.Instance.CurrentHero.gameObject.transform.position;
				RaycastHit2D[] hits = Physics2D.RaycastAll (gameObject.transform.position, dir, dir.magnitude, layerBlockingSight);
				if (hits.Length > 0) {
					continue;
				}
				float sqrMagnitude = dir.sqrMagnitude;
				if (sqrMagnitude < nearestSqrMagnitude) {
					nearestSqrMagnitude = sqrMagnitude;
					targetEnemy = _enemy[i];
				}
			} else {
				// Stepping i back stops the next element, which shifts into slot i, from being
				// skipped, e.g. removing index 2 of 5 moves the old index 3 to 2.
				_enemy.RemoveAt (i);
				i--;
			}
		}
		// Every enemy was blocked or pruned, so no target is kept.
		if (nearestSqrMagnitude == Mathf.Infinity) {
			targetEnemy = null;
		}
	}

	void OnTriggerExit2D (Collider2D target) {
		if (target.tag == "Enemy") {
			if (_enemy.Contains (target.gameObject)) {
				// Clearing the target first lets the next Update choose a new one from the
				// remaining list.
				if (targetEnemy == target.gameObject) {
					targetEnemy = null;
				}
				_enemy.Remove (target.gameObject);
			}
		}
	}

	void OnTriggerEnter2D (Collider2D target) {
		if (target.tag == "Enemy") {
			if (!_enemy.Contains (target.gameObject)) {
				_enemy.Add (target.gameObject);
			}
		}
	}

	/// <summary>
	/// Returns the last cached position, which stays stale after the target is lost.
	/// </summary>
	public Vector3 Postarget () {
		return _postarget;
	}

	IEnumerator TryToAttack () {
		// Holds int.MaxValue during the wait, which is counted in scaled time, then ends at 1 if
		// enemies are present or back at 0 if not.
		tutorialAttackFirstTime = int.MaxValue;
		yield return new WaitForSeconds (0.2f);
		if (_enemy.Count != 0) {
			UIGamePlayController.Instance.ShowBtnAtack (); ;
			UIGamePlayController.Instance.ShowHandOnBtnAttack ();
			// Pauses scaled time, and nothing in this class restores it.
			Time.timeScale = 0f;
			tutorialAttackFirstTime = 1;
		} else {
			tutorialAttackFirstTime = 0;
		}
	}

	IEnumerator TryToUseSkill () {
		// Ends at 2 if enemies are present, or at 1 if not.
		tutorialAttackFirstTime = int.MaxValue;
		yield return new WaitForSeconds (0.2f);
		if (_enemy.Count != 0) {
			UIGamePlayController.Instance.ShowBtnSkill (); ;
			UIGamePlayController.Instance.ShowHandOnBtnSkill ();
			Time.timeScale = 0f;
			tutorialAttackFirstTime = 2;
		} else {
			tutorialAttackFirstTime = 1;
		}
	}
}
