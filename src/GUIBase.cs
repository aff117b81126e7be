/*
 * A base MonoBehaviour for IMGUI screens whose helpers lay out widgets with GUILayout at a shared
 * minimum height and a maximum width taken from the screen. Subclasses call them from OnGUI.
 */
using UnityEngine;

public class GUIBase : MonoBehaviour
{
	public GUIStyle textStyle = new GUIStyle();
	protected Vector2 scrollPosition = Vector2.zero;
	protected int buttonHeight = 60;
	/// <summary>
	/// Leaves a 30-pixel margin at the right edge.
	/// </summary>
	protected int mainWindowWidth { get { return Screen.width - 30; } }
	protected int mainWindowFullWidth { get { return Screen.width; } }

	/// <summary>
	/// Subclasses that override this must call the base so that textStyle gets its settings.
	/// </summary>
	protected virtual void Awake()
	{
		// Specific rules for the debug console
		textStyle.alignment = TextAnchor.UpperLeft;
		textStyle.wordWrap = true;
		textStyle.padding = new RectOffset(10, 10, 10, 10);
		textStyle.stretchHeight = true;
		textStyle.stretchWidth = false;
	}

    protected void BoxLabel(string label)
    {
        GUILayout.Box(label, GUILayout.MinHeight(buttonHeight), GUILayout.MaxWidth(mainWindowWidth));
    }

	protected bool Button(string label)
	{
		return GUILayout.Button(label, GUILayout.MinHeight(buttonHeight), GUILayout.MaxWidth(mainWindowWidth));
	}

	// Label and text field pair for input labels
	protected void LabelAndTextField(string label, ref string text)
	{
		GUILayout.BeginHorizontal();
		GUILayout.Label(label, GUILayout.MaxWidth(150));
		// TextField returns the edited string each frame, so writing it back through ref is how
		// edits persist.
		text = GUILayout.TextField(text);
		GUILayout.EndHorizontal();
	}

	protected bool IsHorizontalLayout()
	{
		// Only LandscapeLeft counts; LandscapeRight returns false.
		return Screen.orientation == ScreenOrientation.LandscapeLeft;
	}

	protected int TextWindowHeight
	{
		get
		{
			// Landscape uses the full screen height; otherwise the height is a fixed 85 pixels.
			return IsHorizontalLayout() ? Screen.height : 85;
		}
	}
}
