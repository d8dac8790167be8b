/*
 * Fills an icon and two text labels from a single Setting call. Any reference left empty in the
 * inspector is looked up in Awake, before Setting runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoObject : MonoBehaviour {

    [SerializeField] Image iCon;
    [SerializeField] Text skillName;
    [SerializeField] Text content;

    void Awake()
    {
        if (iCon == null)
        {
            // GetComponentInChildren also checks this object, so an Image on the object itself is
            // found before any child Image.
            iCon = GetComponentInChildren<Image>();
        }

        if (skillName == null)
        {
            // Looks only among direct children named exactly "Name"; the same applies to "Content"
            // below.
            skillName = transform.FindChild("Name").GetComponent<Text>();
        }

        if (content == null)
        {
            content = transform.FindChild("Content").GetComponent<Text>();
        }
    }

    public void Setting(Sprite sprite, string skillName, string content)
    {
        // Unity's bool conversion is false for null or destroyed references, so each part with no
        // target is skipped.
        if (iCon)
        {
            iCon.sprite = sprite;
        }

        if (this.skillName)
        {
            this.skillName.text = skillName;
        }

        if (this.content)
        {
            this.content.text = content;
        }
    }

	
}
