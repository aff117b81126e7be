/*
 * Drives facial-expression triggers on the attached Animator. Keyboard keys in Update and optional
 * on-screen buttons in OnGUI both call the Play methods. Each method builds its trigger name from
 * a fixed prefix plus the lowercased enum name. Tab toggles two animator layers on and off. The
 * animator is fetched in Start, so the Play methods need Start to have run.
 */
using UnityEngine;

public class AnimationController : EMonoBehaviour {

	private const string mouth = "mouth - ";
	private const string eyes = "eye - ";
	private const string loop = "loop";

	public bool showGUI;

	private Animator animator;

	/// <summary>
	/// Starts false, so the first Tab press takes the else branch and sets layers 3 and 4 to weight
	/// 0.
	/// </summary>
	private bool fight;

	void Start() {
		animator = GetComponent<Animator>();
	}

	void Update() {
		// The else-if chain handles at most one key per frame, checked in this order.
		if (Input.GetKeyDown (KeyCode.A)) {
			PlayAnimation(ExpressionType.SMILE);
		}
		else if (Input.GetKeyDown (KeyCode.S)) {
			PlayEyeAnimation(ExpressionType.BLINK);
		}
		else if (Input.GetKeyDown (KeyCode.D)) {
			PlayAnimation(ExpressionType.CRAVE);
		}
		else if (Input.GetKeyDown (KeyCode.F)) {
			PlayAnimation(ExpressionType.SUSPICIOUS);
		}
		else if (Input.GetKeyDown (KeyCode.G)) {
			PlayAnimation(ExpressionType.COOL);
		}
		else if (Input.GetKeyDown (KeyCode.H)) {
			PlayAnimation(ExpressionType.EVIL);
		}
		else if (Input.GetKeyDown (KeyCode.J)) {
			PlayAnimation(ExpressionType.AMAZE);
		}
		else if (Input.GetKeyDown (KeyCode.K)) {
			PlayAnimation(ExpressionType.SURPRISE);
		}
		else if (Input.GetKeyDown (KeyCode.Z)) {
			PlayAnimation(ExpressionType.FEELSRIGHT);
		}
		else if (Input.GetKeyDown (KeyCode.X)) {
			PlayAnimation(ExpressionType.SHOUT);
		}
		else if (Input.GetKeyDown (KeyCode.C)) {
			PlayAnimation(ExpressionType.HAPPY);
		}
		else if (Input.GetKeyDown (KeyCode.V)) {
			PlayAnimation(ExpressionType.DELICIOUS);
		}
		else if (Input.GetKeyDown (KeyCode.Tab)) {
			// When switching the layers on, each side bool is drawn independently: Random.Range(0,
			// 2) returns 0 or 1, so each one is true half the time.
			if (fight) {
				animator.SetLayerWeight (3, 1);
				animator.SetLayerWeight (4, 1);
				animator.SetBool ("face - right", Random.Range (0, 2) == 1);
				animator.SetBool ("wholebody - right", Random.Range (0, 2) == 1);
				fight = false;
			}
			else {
				animator.SetLayerWeight (3, 0);
				animator.SetLayerWeight (4, 0);
				fight = true;
			}
		}
	}

	/// <summary>
	/// Trigger names follow "mouth - " plus the lowercased enum name, so ExpressionType.SMILE fires
	/// "mouth - smile"; the controller must have parameters with these exact names.
	/// </summary>
	public void PlayMouthAnimation(ExpressionType type) {
		string anim = type.ToString ().ToLower ();
		animator.SetTrigger (mouth + anim);
	}

	public void PlayEyeAnimation(ExpressionType type) {
		string anim = type.ToString ().ToLower ();
		animator.SetTrigger (eyes + anim);
	}

	/// <summary>
	/// Fires the matching mouth and eye triggers together, for example "mouth - evil" and "eye -
	/// evil".
	/// </summary>
	public void PlayAnimation(ExpressionType type) {
		string anim = type.ToString ().ToLower ();
		animator.SetTrigger (mouth + anim);
		animator.SetTrigger (eyes + anim);
	}

	/// <summary>
	/// Sets the integer parameter "loop" to the index.
	/// </summary>
	public void PlayAnimationInt(int index) {
		animator.SetInteger (loop, index);
		animator.SetInteger (loop, index);
	}

	/// <summary>
	/// With showGUI on, the else-if chain stops checking the later buttons once one reports a
	/// click, so only one expression plays per click.
	/// </summary>
	void OnGUI() {
		if (showGUI) {
			if (GUI.Button (new Rect (10, 10, 100, 30), "Smile")) {
				PlayAnimation(ExpressionType.SMILE);
			}
			else if (GUI.Button (new Rect (120, 10, 100, 30), "Blink")) {
				PlayEyeAnimation(ExpressionType.BLINK);
			}
			else if (GUI.Button (new Rect (230, 10, 100, 30), "Crave")) {
				PlayAnimation(ExpressionType.CRAVE);
			}
			else if (GUI.Button (new Rect (340, 10, 100, 30), "Suspicious")) {
				PlayAnimation(ExpressionType.SUSPICIOUS);
			}
			else if (GUI.Button (new Rect (10, 60, 100, 30), "Cool")) {
				PlayAnimation(ExpressionType.COOL);
			}
			else if (GUI.Button (new Rect (120, 60, 100, 30), "Evil")) {
				PlayAnimation(ExpressionType.EVIL);
			}
			else if (GUI.Button (new Rect (230, 60, 100, 30), "Amaze")) {
				PlayAnimation(ExpressionType.AMAZE);
			}
			else if (GUI.Button (new Rect (340, 60, 100, 30), "Surprise")) {
				PlayAnimation(ExpressionType.SURPRISE);
			}
			else if (GUI.Button (new Rect (10, 110, 100, 30), "Right")) {
				PlayAnimation(ExpressionType.FEELSRIGHT);
			}
			else if (GUI.Button (new Rect (120, 110, 100, 30), "Shout")) {
				PlayAnimation(ExpressionType.SHOUT);
			}
			else if (GUI.Button (new Rect (230, 110, 100, 30), "Happy")) {
				PlayAnimation(ExpressionType.HAPPY);
			}
			else if (GUI.Button (new Rect (340, 110, 100, 30), "Delicious")) {
				PlayAnimation(ExpressionType.DELICIOUS);
			}
		}
	}

	#region SFX
	public void SFXAmaze() {

	}

	public void SFXCool() {

	}

	public void SFXCrave() {

	}

	public void SFXDelicious() {

	}

	public void SFXEvil() {

	}

	public void SFXHappy() {

	}

	public void SFXShout() {

	}

	public void SFXSurprised() {

	}

	public void SFXSuspicious() {

	}

	public void SFXBlink() {

	}
	#endregion
}
