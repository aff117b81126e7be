/*
 * Shows the title and content stored at the same index, so the index must be valid for both
 * arrays.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInroView : MonoBehaviour {

    public Text txtTitle;
    public Text txtContent;

    public string[] title;
    public string[] content;

    public void SetTitleContent(int index)
    {
        txtTitle.text = title[index];
        txtContent.text = content[index];
    }
}
