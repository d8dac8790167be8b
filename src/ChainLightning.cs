/*
 * Shows a short-lived lightning segment: each enable puts it on the particle sorting layer and
 * turns it off 0.3 seconds later, while SetLine places its ends.
 */
using UnityEngine;

public class ChainLightning : MonoBehaviour
{
    [SerializeField] private LineRenderer lineRenderer;

    private void Awake()
    {
        if(lineRenderer == null)
        {
            lineRenderer = GetComponent<LineRenderer>();
        }
    }

    private void OnEnable()
    {
        if (lineRenderer)
            lineRenderer.sortingLayerID = SortingLayer.NameToID("particle");

        Invoke("InActive", 0.3f);
    }

    void InActive()
    {
        gameObject.SetActive(false);
    }

    public void SetLine(Vector3 toPos, Vector3 fromPos)
    {
        if (lineRenderer)
        {
            // The line runs from fromPos to toPos, the reverse of the parameter order. Both points
            // get z = -5, so the callers' z values are ignored.
            Vector3[] posArr = new Vector3[2] { fromPos, toPos };
            posArr[0].z = -5f;
            posArr[1].z = -5f;

            lineRenderer.SetPositions(posArr);
        }
    }
}
