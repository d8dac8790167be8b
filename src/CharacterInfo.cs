/*
 * Drives one character's HUD: each LateUpdate copies the linked Character's skill-cooldown and
 * health ratios into two fill gauges. A full skill gauge turns on the BlinkColorImage component
 * and plays the character's skill particle system. Any lower value restores the gauge colour,
 * turns the blink off and stops the particles. SetCharacter must be called before the gauges
 * follow anything.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CharacterInfo : MonoBehaviour
{
    public Image skillGauge;
    public Image healthGauge;

    [SerializeField]
    private Character myCharacter;

    [SerializeField]
    private BlinkColorImage bci;

    public void Awake()
    {
        // Until a character is linked, the skill gauge starts empty and the health gauge starts
        // full.
        if (skillGauge)
        {
            skillGauge.fillAmount = 0.0f;
        }

        if (healthGauge)
        {
            healthGauge.fillAmount = 1.0f;
        }

        bci.enabled = false;
    }

    public void SetCharacter(Character character)
    {
        myCharacter = character;
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the gauges show values that were already changed this
    /// frame.
    /// </summary>
    private void LateUpdate()
    {
        if (myCharacter)
        {
            if (skillGauge)
            {
                skillGauge.fillAmount = myCharacter.SkillCoolRatio();
                if (skillGauge.fillAmount >= 1.0f)
                {
                    if (!bci.enabled)
                    {
                        bci.enabled = true;
                    }

                    if (myCharacter.skillPS && !myCharacter.skillPS.isPlaying)
                    {
                        myCharacter.skillPS.Play();
                    }
                }
                else
                {
                    skillGauge.color = myColor.GetColor(70, 141, 176);
                    if (bci.enabled)
                    {
                        bci.enabled = false;
                    }

                    if (myCharacter.skillPS && myCharacter.skillPS.isPlaying)
                    {
                        myCharacter.skillPS.Stop();
                    }
                }
            }

            if (healthGauge)
            {
                healthGauge.fillAmount = myCharacter.HealthRatio();
            }
        }
    }
}
