/*
 * Shows a match outcome from an integer code: 1 is a win, 0 a draw and a negative value a loss.
 * Sprite, animator and colours split on code > -1, so a draw gets the win sprite and green scheme.
 * Only the text and the prize object tell a win from a draw.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIResultView : MonoBehaviour
{
	private const string WIN = "YOU WIN!";
    private const string DRAW = "DRAW!";
    private const string LOSE = "YOU LOSE!";

	public Image imgResult;
	public Text txtResult;
	public Sprite sprWin;
	public Sprite sprLose;
	public RuntimeAnimatorController redController;
	public RuntimeAnimatorController greenController;
	public Animator animator;
	public Image imgFrame;
    public GameObject prizeGO;

	void Start()
	{
	}

	public void SetResult(int code)
	{
		SetImage(code);
		SetText(code);
		SetColor(code);
	}

	private void SetImage(int code)
	{
		imgResult.sprite = code > -1 ? sprWin : sprLose;
	}

	private void SetText(int code)
	{
		txtResult.text = code == 1 ? WIN : code == 0 ? DRAW : LOSE;
        prizeGO.SetActive(code == 1);
	}

	private void SetColor(int code)
	{
		animator.runtimeAnimatorController = code > -1 ? greenController : redController;
		// Colour components are written as 0–255 values divided by 255.
		txtResult.color = code > -1 ? new Color(51f / 255f, 237f / 255f, 181f / 255f, 1) : new Color(1, 66f / 255, 62f / 255f, 1);
		imgResult.color = code > -1 ? new Color(51f / 255f, 237f / 255f, 181f / 255f, 1) : new Color(1, 66f / 255, 62f / 255f, 1);
		imgFrame.color = code > -1 ? new Color(0.15f, 0.22f, 0.2f, 0.94f) : new Color(0.19f, 0.1f, 0.1f, 0.94f);
	}
}
