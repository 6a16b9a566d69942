/*
 * Exposes the last-awakened instance through a static field so other components can open the
 * character information panel for a mob chosen by index, or close it.
 */
using UnityEngine;

public class CharacterSelectionManager : MonoBehaviour
{
    public static CharacterSelectionManager Instance;

    public CharacterInformationPanel chrInfoPanel;

    private void Awake()
    {
        Instance = this;
    }

    public void SetOnCharacterInformationPanel(int index)
    {

        Monster mob = MixManager.Instance.ReturnCorrectMob(index);

        chrInfoPanel.DoActive(mob);    
    }

    public void SetOffCharacterInformationPanel()
    {
        chrInfoPanel.DoDeactive();
    }
}
