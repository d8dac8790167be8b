/*
 * Plays an enemy's entrance each time it is enabled. The enemy is held stopped, moved to (0, 6, 0)
 * and has its renderers hidden for one frame. It then either drops from above its spawn point with
 * a squash and stretch, or grows from zero scale. isEnemyStop is cleared only when the last tween
 * completes, so movement and skills begin after the entrance.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class EnemySpawn : MonoBehaviour {

    [SerializeField]
    public float spawnDealy = 0.6f;
    [SerializeField]
    public SPAWNTYPE spawnType;

    Enemy enemy;
    [HideInInspector]
    public Transform transform;
    public List<SkinnedMeshRenderer> eyeList;
    void Awake()
    {
        enemy = GetComponent<Enemy>();
        transform = GetComponent<Transform>();
    }

    void OnEnable()
    {
        enemy.isEnemyStop = true;
        StartCoroutine(SpawnCoroutine());
    }

    IEnumerator SpawnCoroutine()
    {
        // Keeps the placed position before the temporary move, so it can serve as the drop target
        // or be restored.
        Vector3 spawnPos = transform.position;

        transform.position = new Vector3(0f, 6f, 0f);

        if (eyeList != null)
        {
            foreach (SkinnedMeshRenderer s in eyeList)
            {
                s.enabled = false;
            }
        }

        SkinnedMeshRenderer skinRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
        // Only a body renderer whose parent is named Model is hidden; the first skinned renderer
        // found under any other parent stays visible.
        if (skinRenderer && skinRenderer.transform.parent != null && skinRenderer.transform.parent.name == "Model")
        {
            skinRenderer.enabled = false;
        }

        // 한프레임 끊어서 가자
        yield return null;
        
        skinRenderer = GetComponentInChildren<SkinnedMeshRenderer>();

        if (eyeList != null)
        {
            foreach (SkinnedMeshRenderer s in eyeList)
            {
                s.enabled = true;
            }
        }

        switch (spawnType)
        {
            case SPAWNTYPE.DropDown:
                // Example: a spawn point of (1, 2, 0) starts the drop at (1, 6, 0) with scale 0.8
                // by 1.3. The enemy falls for 0.5 s, squashes to 1.2 by 0.7, then settles at scale
                // 1.
                transform.position = spawnPos + new Vector3(0f, 4f, 0f);
                if (skinRenderer && skinRenderer.transform.parent != null && skinRenderer.transform.parent.name == "Model")
                {
                    skinRenderer.enabled = true;
                }
                transform.localScale = new Vector3(0.8f, 1.3f, 1f);

                transform.DOMove(spawnPos, 0.5f)
                    .SetEase(Ease.InCubic)
                    .SetDelay(spawnDealy)
                    .OnComplete(() =>
                    {
                        transform.DOScale(new Vector3(1.2f, 0.7f, 1f), 0.2f)
                            .SetEase(Ease.OutBack)
                            .OnComplete(() =>
                            {
                                transform.DOScale(1f, 0.2f)
                                    .SetEase(Ease.OutBack)
                                    .OnComplete(() => enemy.isEnemyStop = false);
                            });
                    });
                break;
            case SPAWNTYPE.SizeUp:
                transform.position = spawnPos;
                if (skinRenderer && skinRenderer.transform.parent != null && skinRenderer.transform.parent.name == "Model")
                {
                    skinRenderer.enabled = true;
                }
                transform.localScale = new Vector3(0f, 0f, 0f);

                transform.DOScale(1f, 0.5f)
                    .SetEase(Ease.OutBack)
                    .SetDelay(spawnDealy)
                    .OnComplete(() => enemy.isEnemyStop = false);
                break;
        }
    }
}
