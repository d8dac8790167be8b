// The heroes' dock at the bottom of the game UI (UIManager.dockTrans, GameManager.dockCharacter); needs slots: one CharacterInfo (skill and health gauges, its BlinkColorImage) per hero slot.
using System.Collections.Generic;
using UnityEngine;

public class DockCharacter : MonoBehaviour
{
    public CharacterInfo[] slots;

    // Shows a slot per hero on the bar, in the bar's order.
    public void Reset()
    {
        List<Character> list = GameManager.Instance.characterBarGroup.characterList;
        for (int i = 0; i < slots.Length; i++)
        {
            if (i < list.Count)
                slots[i].SetCharacter(list[i]);
            slots[i].gameObject.SetActive(i < list.Count);
        }
    }
}
