/*
 * Runs a game clock on top of Unity's frame time. Process, which must be called each frame, sets
 * actualDeltaTime and eases timeScale toward a fast-forward cap or back to 1; smoothDeltaTime
 * multiplies the two. The same call counts down the delayed messages queued by Invoke, so they
 * speed up with fast-forward and stop while paused. All state is static and shared by every
 * caller.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalTime {
	
	/// <summary>
	/// One queued delayed message: counter holds the seconds of scaled time left before method is
	/// sent to gameObject.
	/// </summary>
	private class Invocation {
		public GameObject gameObject;
		public string method;
		public float counter;
		public bool wakeUp;
	}
	
	private static float actualDeltaTime = 0;
	
	private static List<Invocation> invocations = new List<Invocation>();
	private static float timeScale = 1f;
	private static bool ffwd = false;
	private const float FFWD_SCALE = 4;
	private static bool paused = false;
	
	public static void Process() {
		// While paused the delta is zeroed and the countdowns are skipped, so nothing queued fires
		// until unpaused.
		if (paused) {
			actualDeltaTime = 0;
			return;
		}
		actualDeltaTime = Time.smoothDeltaTime;
		if (ffwd) {
			// Scale climbs by 10 per second up to a cap: 4 normally, 12 when the player is out of
			// danger with no friendly capital ship within 200 units, and 3 when in danger or with
			// no MainGame.
			timeScale += Time.smoothDeltaTime * 10;
			var scale = FFWD_SCALE;
			if (MainGame.Instance != null && !MainGame.Instance.IsPlayerInDanger()) {
				bool capital = false;
				var playerPosition = MainGame.Instance.Player.CenterPosition;
				foreach (var friend in MainGame.Instance.FriendlyShips)
				{
					if (friend.IsCapitalShip() && Vector3.Distance(friend.CenterPosition, playerPosition) < 200f) {
						capital = true;
						break;
					}
				}
				if (!capital) scale *= 3;
			} else {
				scale *= 0.75f;
			}
			if (timeScale > scale) {
				timeScale = scale;
			}
		} else {
			// Leaving fast-forward drops the scale by 30 per second, so from 12 it returns to 1 in
			// about 0.37 s.
			timeScale -= Time.smoothDeltaTime * 30;
			if (timeScale < 1f) {
				timeScale = 1f;
			}
		}
		for (int i = 0; i < invocations.Count; i++) {
			var invocation = invocations[i];
			// Entries whose object was destroyed are dropped without sending.
			if (invocation.gameObject == null) {
				invocations.RemoveAt(i);
				i--;
			} else {
				invocation.counter -= smoothDeltaTime;
				if (invocation.counter <= 0) {
					if (invocation.wakeUp) {
						invocation.gameObject.SetActiveRecursively(true);
					} 
					// The receiver may call Invoke or CancelInvoke inside SendMessage, changing
					// the list; the entry is removed by reference and the position is recounted
					// from the entries already passed that still remain.
					var earlier = invocations.GetRange(0, i);
					invocation.gameObject.SendMessage(invocation.method, SendMessageOptions.DontRequireReceiver);
					invocations.Remove(invocation);
					i = -1;
					foreach (var passed in earlier) {
						if (invocations.Contains(passed)) {
							i++;
						}
					}
				}
			}
		}
	}
	
	public static float smoothDeltaTime {
		get {
			return actualDeltaTime * timeScale * (DebugUtils.QuarterSpeed ? 0.25f : 1f);
		}
	}
	
	public static float TimeScale {
		get {
			return timeScale * (DebugUtils.QuarterSpeed ? 0.25f : 1f);
		}
	}
	
	public static bool FFWD {
		get {
			return ffwd;
		}
		set {
			ffwd = value;
		}
	}
	
	public static bool Paused {
		get {
			return paused;
		}
		set {
			paused = value;
		}
	}
	
	public static void Invoke(GameObject go, string method, float time, bool wakeUpObject = false) {
		var invocation = new Invocation();
		invocation.gameObject = go;
		invocation.method = method;
		invocation.counter = time;
		invocation.wakeUp = wakeUpObject;
		invocations.Add(invocation);
	}
	
	public static void CancelInvoke(GameObject go) {
		for (int i = 0; i < invocations.Count; i++) {
			if (invocations[i].gameObject == go) {
				invocations.RemoveAt(i);
				i--;
			}
		}
	}
	
	public static void CancelInvoke(GameObject go, string method) {
		for (int i = 0; i < invocations.Count; i++) {
			if (invocations[i].gameObject == go && invocations[i].method == method) {
				invocations.RemoveAt(i);
				i--;
			}
		}
	}
	
	public static void CancelAllInvocations() {
		// Replaces the list rather than clearing it; a loop in Process that is sending a message
		// then goes on from the start of the new list.
		invocations = new List<Invocation>();	
	}
}
