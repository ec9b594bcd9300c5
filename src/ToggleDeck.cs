/*
 * Selects one deck toggle by its index in m_toggles, restoring the saved deckNumber on Start;
 * currentSelection returns the group's first active toggle, or null if none.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ToggleDeck : MonoBehaviour
{
    private ToggleGroup toggleGroupInstance;
    public List<Toggle> m_toggles;
    public Toggle currentSelection
    {
        get { return toggleGroupInstance.ActiveToggles().FirstOrDefault(); }
    }

    void Start()
    {
        toggleGroupInstance = GetComponent<ToggleGroup>();
        int deckNumber = PlayerPrefs.GetInt("deckNumber");
        SelectToggle(deckNumber);
    }

    public void SelectToggle(int id)
    {
        m_toggles[id].isOn = true;
    }
}
