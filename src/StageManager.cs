/*
 * Holds the current stage number and counts spawned monsters. SpawnAddList registers each object
 * once and raises the count, SpawnCountDown lowers it and calls GameManager's StageClear once it
 * reaches zero or below, and Reset clears both the count and the list.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class StageManager : MonoBehaviour {
    List<GameObject> spawnMonsterList = new List<GameObject>();

    private static StageManager sInstnace;
    private int spawnCount;

    public static StageManager Instance
    {
        get { return sInstnace; }
        private set { }
    }

    public int STAGENUMBER { get; private set; }

    private void Awake() {
        sInstnace = this;
        STAGENUMBER = 0;
        spawnCount = 0;
    }

    public void SetStageNumber(int stageNumber) {
        STAGENUMBER = stageNumber;
    }

    public void SpawnAddList(GameObject obj) {
        if (!spawnMonsterList.Contains(obj)) {
            spawnMonsterList.Add(obj);
            spawnCount++;
        }
    }


    public void SpawnCountDown() {
        spawnCount--;
        if(spawnCount <= 0) {
            GameManager.Instance.StageClear();
        }
    }

    public void Reset() {
        spawnCount = 0;
        spawnMonsterList.Clear();
    }

    public void SpawnRemoveList(GameObject obj) {
        if (spawnMonsterList.Contains(obj)) {
            spawnMonsterList.Remove(obj);
            // Only an object that is still in the list advances STAGENUMBER.
            STAGENUMBER++;
        }
    }
}
