// The skill buttons' panel (UIManager.skillUIGroup, GameManager.skillUIGroup), shown in skill mode; needs buttons: one CharacterSkillButton (a Button wired to its Fire, with myTopImage and myBottomImage) per hero slot, buttons2: the same for a second skill.
using System.Collections.Generic;
using UnityEngine;

public class SkillUIGroup : MonoBehaviour
{
    public CharacterSkillButton[] buttons;
    public CharacterSkillButton[] buttons2;

    // Binds each slot's button to the hero in that slot; a tap reserves the skill and ends skill mode, which fires it.
    public void Reset()
    {
        List<Character> list = GameManager.Instance.characterBarGroup.characterList;
        for (int i = 0; i < buttons.Length; i++)
        {
            Character cha = i < list.Count ? list[i] : null;
            Bind(buttons[i], cha, 1);
            Bind(buttons2[i], cha != null && cha.skillAmount == SKILLAMOUNT.TWO ? cha : null, 2);
        }
    }

    void Bind(CharacterSkillButton button, Character cha, int amount)
    {
        if (cha != null)
        {
            button.SetCharacter(cha, amount);
            button.skillFire = () =>
            {
                GameManager.Instance.myReserveSkill = amount == 1 ? (System.Action)cha.Skill : cha.Skill2;
                UIManager.Instance.TouchManagerTouchUp();
            };
        }
        button.gameObject.SetActive(cha != null && cha.SkillCoolRatio() >= 1f);
    }
}
