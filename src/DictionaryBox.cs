/*
 * Button that, when clicked, asks the character selection manager to open the information panel
 * for the mob at this box's index.
 */
using UnityEngine;
using UnityEngine.UI;

public class DictionaryBox : MonoBehaviour
{
    public int myIndex;

    private Button myButton;
    private void Awake()
    {
        myButton = GetComponent<Button>();

        myButton.onClick.AddListener(() =>
        {
            SetOnChrPanel();
        });
    }

    public void SetOnChrPanel()
    {
        CharacterSelectionManager.Instance.SetOnCharacterInformationPanel(myIndex);
    }
}
