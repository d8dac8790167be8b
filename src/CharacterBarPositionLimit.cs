/*
 * Keeps this object horizontally on screen. After waiting one frame, it checks every frame whether
 * its position falls left or right of the main camera's view, and if so moves only its x to that
 * screen edge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterBarPositionLimit : MonoBehaviour
{
    [HideInInspector] public Transform transform;

    private void Awake()
    {
        transform = GetComponent<Transform>();
    }

    IEnumerator Start()
    {
        yield return null;
        Camera mainCamera = Camera.main;

        while (true)
        {
            Vector2 screenPoint = mainCamera.WorldToScreenPoint(transform.position);
            Vector3 newLimitXPos = transform.position;

            // Example: with pixelWidth 1080, a screen x of -20 snaps x to the world x of pixel 0,
            // and 1100 snaps it to pixel 1080; y and z stay unchanged.
            if (screenPoint.x < 0)
            {
                newLimitXPos.x = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
            }
            else if (screenPoint.x > Camera.main.pixelWidth)
            {
                newLimitXPos.x = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, 0, 0)).x;
            }

            transform.position = newLimitXPos;
            yield return null;
        }
    }
}
