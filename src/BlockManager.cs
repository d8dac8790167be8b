/*
 * Builds and tracks the block board for a stage. Spawn lays out one entry of blockStageList as a
 * grid starting at startPosX and startPosY. It takes each block from the object pool by type,
 * records it in spawnBlockList and in the nowBlockTypeList grid, and writes its cell back into the
 * Block so the block can clear that cell when destroyed. Other code finds free cells through
 * CheckTileIsHave, GetPositionTile and GetPositionRandomTile, and clears the board with
 * AllBlockDestroy or AllInActiveBlock. Awake must run before any of these, because it sets the
 * singleton, the column spacing and the grid size.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockManager : MonoBehaviour {
    private static BlockManager sInstance;

    /// <summary>
    /// Indexed [row, column] to mirror the current layout; NONE marks an empty or destroyed cell.
    /// </summary>
    BlockType[,] nowBlockTypeList;

    /// <summary>
    /// Exclusive upper bound for the layout index SpawnRandom draws after the early stages.
    /// </summary>
    public int randomRangeMax = 30;
    public float startPosY = 3f;
    public float startPosX = -2f;
    public float endPosX = 2f;
    public int horizontalCount = 8;
    public float height = 0.8f;

    /// <summary>
    /// Index of the last layout passed to Spawn; it stays -1 until one is spawned.
    /// </summary>
    public int blockNum = -1;
    /// <summary>
    /// Layout previewed by OnDrawGizmos in the editor.
    /// </summary>
    public int showStageNum;
    public int randomRangeMin;
    public List<blockLineList> blockStageList;
    public List<GameObject> spawnBlockList;

    public static BlockManager Instance
    {
        get { return sInstance; }
        private set { }
    }

    public int BlockMapCount
    {
        get { return blockStageList.Count; }
        private set { }
    }

    public float WIDTH { get; private set; }

    public blockLineList nowBlock { get; private set; }

    void Awake() {
        sInstance = this;
        spawnBlockList = new List<GameObject>();
        // Column spacing that puts the first and last of horizontalCount columns at startPosX and
        // endPosX; with the defaults, |-2 - 2| / 7 ≈ 0.571.
        WIDTH = Mathf.Abs(startPosX - endPosX) / (horizontalCount - 1);

        // Sized from the first layout's row count and its first row's slot count; Spawn writes
        // into it by the row and column of whichever layout it places.
        nowBlockTypeList = new BlockType[blockStageList[0].BlockLineList.Count, blockStageList[0].BlockLineList[0].Slotlist.Count];
    }

    public void SpawnRandom() {
        int rnd = 0;
        // Through stage 6 the layout comes only from this fixed set of indices; later stages draw
        // from randomRangeMin up to randomRangeMax - 1.
        if (StageManager.Instance.STAGENUMBER <= 6) {
            int[] arr = { 0, 1, 2, 3, 4, 5, 9, 10, 13, 14 };
            rnd = Random.Range(0, arr.Length);
            rnd = arr[rnd];
        } else {
            rnd = Random.Range(randomRangeMin, randomRangeMax);
        }

        Spawn(rnd);
    }

    /// <summary>
    /// An index past the end of blockStageList spawns nothing and leaves blockNum and nowBlock
    /// unchanged.
    /// </summary>
    public void Spawn(int num = 0) {
        if (num >= blockStageList.Count)
            return;

        blockNum = num;

        List<BlockLine> list = blockStageList[num].BlockLineList;
        nowBlock = blockStageList[num];

        for (int y = 0; y < list.Count; y++) {
            for (int x = 0; x < list[y].Slotlist.Count; x++) {
                // Rows step down by height * 0.8, so with height 0.8 each row sits 0.64 below the
                // one before; row 0 is at startPosY.
                Vector3 spawnPos = new Vector3(startPosX + x * WIDTH, startPosY - y * height * 0.8f, 0f);

                BlockType type = list[y].Slotlist[x];
                SpawnBlock(type, spawnPos, out GameObject newObj);

                if (newObj != null) {
                    SpriteRenderer rdr = newObj.GetComponentInChildren<SpriteRenderer>();
                    if (rdr) {
                        // Lower rows get higher sorting orders, so they draw over the rows above
                        // them.
                        rdr.sortingOrder = y;
                    }

                    // The cell is recorded only when a pooled object was actually obtained.
                    nowBlockTypeList[y, x] = type;
                    Block bl = newObj.GetComponent<Block>();
                    if (bl) {
                        // Handing the cell back lets Block.DestroyBlock clear exactly this cell
                        // later.
                        bl.posY = y;
                        bl.posX = x;
                        bl.myBlockType = type;
                    }
                }
            }
        }
    }

    /// <summary>
    /// DestroyBlock(true) removes the block from spawnBlockList through RemoveSpawnList, so the
    /// index steps back to visit the element that shifted into slot i.
    /// </summary>
    public void AllBlockDestroy() {
        for (int i = 0; i < spawnBlockList.Count; i++) {
            Block blockItem = spawnBlockList[i].GetComponent<Block>();
            if (blockItem != null) {
                blockItem.DestroyBlock(true);
                i--;
            }
        }
    }

    /// <summary>
    /// Deactivates blocks without DestroyBlock, so no particles, sounds or grid updates happen; the
    /// list is then emptied in one step.
    /// </summary>
    public void AllInActiveBlock() {
        for (int i = 0; i < spawnBlockList.Count; i++) {
            spawnBlockList[i].SetActive(false);
        }
        spawnBlockList.Clear();
    }

    public void RemoveSpawnList(GameObject obj) {
        if (spawnBlockList.Contains(obj)) {
            spawnBlockList.Remove(obj);
        }
    }

    /// <summary>
    /// The parameters come in (x, y) order while storage is [y, x]; out-of-range cells are ignored.
    /// </summary>
    public void DisableBlockType(int x, int y) {
        if (nowBlockTypeList != null) {
            if (y >= 0 && x >= 0 && y < nowBlockTypeList.GetLength(0) && x < nowBlockTypeList.GetLength(1)) {
                nowBlockTypeList[y, x] = BlockType.NONE;
            }
        }
    }

    public void EnableBlockType(int x, int y, BlockType type) {
        if (nowBlockTypeList != null) {
            if (y >= 0 && x >= 0 && y < nowBlockTypeList.GetLength(0) && x < nowBlockTypeList.GetLength(1)) {
                nowBlockTypeList[y, x] = type;
            }
        }
    }

    /// <summary>
    /// Uses the same formula as Spawn, so the point matches where a block in that cell would be
    /// placed.
    /// </summary>
    public Vector3 GetPositionTile(int x, int y) {
        return new Vector3(startPosX + x * WIDTH, startPosY - y * height * 0.8f, 0f);
    }

    /// <summary>
    /// Before a grid exists, every cell reports as occupied.
    /// </summary>
    public bool CheckTileIsHave(int x, int y) {
        if (nowBlockTypeList != null) {
            if (nowBlockTypeList[y, x] == BlockType.NONE)
                return false;
            else
                return true;
        }
        else {
            return true;
        }
    }

    /// <summary>
    /// Keeps drawing random cells until one is free; x spans horizontalCount columns and y spans
    /// the first layout's rows.
    /// </summary>
    public Vector3 GetPositionRandomTile() {
        while (true) {
            int x = Random.Range(0, horizontalCount);
            int y = Random.Range(0, blockStageList[0].BlockLineList.Count);

            if (!CheckTileIsHave(x, y)) {
                return GetPositionTile(x, y);
            }
        }
    }

    /// <summary>
    /// Picks the pool by type and sets the hit limit the Block uses: 1, 3 or 5 for counted blocks
    /// and -1 for invincible and teleport ones. The object is added to spawnBlockList only if the
    /// pool returned it and it is not already listed.
    /// </summary>
    private void SpawnBlock(BlockType type, Vector3 spawnPos, out GameObject newObj) {
        newObj = null;
        switch (type) {
            case BlockType.NONE:
                break;
            case BlockType.BOMB:
                if (ObjectPoolManager.TryGetNextObject("Block_Bomb", spawnPos, Quaternion.identity, out newObj) && !this.spawnBlockList.Contains(newObj)) {
                    this.spawnBlockList.Add(newObj);
                }
                break;
            case BlockType.NORMAL:
                if (ObjectPoolManager.TryGetNextObject("Block", spawnPos, Quaternion.identity, out newObj) && !this.spawnBlockList.Contains(newObj)) {
                    this.spawnBlockList.Add(newObj);

                    Block bl = newObj.GetComponent<Block>();
                    bl.maxCollisionCount = 1;
                }
                break;
            case BlockType.COUNT3:
                if (ObjectPoolManager.TryGetNextObject("Block", spawnPos, Quaternion.identity, out newObj) && !this.spawnBlockList.Contains(newObj)) {
                    this.spawnBlockList.Add(newObj);

                    Block bl = newObj.GetComponent<Block>();
                    bl.maxCollisionCount = 3;
                }
                break;
            case BlockType.COUNT5:
                if (ObjectPoolManager.TryGetNextObject("Block", spawnPos, Quaternion.identity, out newObj) && !this.spawnBlockList.Contains(newObj)) {
                    this.spawnBlockList.Add(newObj);

                    Block bl = newObj.GetComponent<Block>();
                    bl.maxCollisionCount = 5;
                }
                break;
            case BlockType.GOLD:
                if (ObjectPoolManager.TryGetNextObject("Block_Gold", spawnPos, Quaternion.identity, out newObj) && !this.spawnBlockList.Contains(newObj)) {
                    this.spawnBlockList.Add(newObj);
                }
                break;
            case BlockType.INVINCIBLE:
                if (ObjectPoolManager.TryGetNextObject("Block_Invincible", spawnPos, Quaternion.identity, out newObj) && !this.spawnBlockList.Contains(newObj)) {
                    this.spawnBlockList.Add(newObj);

                    Block bl = newObj.GetComponent<Block>();
                    // Invincible blocks also set isInvincible, so DestroyBlock ignores them unless
                    // it is called with ignoreInvincible.
                    bl.maxCollisionCount = -1;
                    bl.isInvincible = true;
                }
                break;
            case BlockType.LAUNCHER:
                if (ObjectPoolManager.TryGetNextObject("Block_Launcher", spawnPos, Quaternion.identity, out newObj) && !this.spawnBlockList.Contains(newObj)) {
                    this.spawnBlockList.Add(newObj);
                }
                break;
            case BlockType.RADIALFIRE:
                if (ObjectPoolManager.TryGetNextObject("Block_RadialFire", spawnPos, Quaternion.identity, out newObj) && !this.spawnBlockList.Contains(newObj)) {
                    this.spawnBlockList.Add(newObj);
                }
                break;
            case BlockType.TELEPORT:
                if (ObjectPoolManager.TryGetNextObject("Block_Teleport", spawnPos, Quaternion.identity, out newObj) && !this.spawnBlockList.Contains(newObj)) {
                    this.spawnBlockList.Add(newObj);

                    Block bl = newObj.GetComponent<Block>();
                    bl.maxCollisionCount = -1;
                }
                break;
            case BlockType.RANDOM:
                while (true) {
                    // Casts a random value from 0 to 10 to BlockType and retries whenever RANDOM
                    // itself comes up, then recurses with the drawn type.
                    BlockType rndType = (BlockType)Random.Range(0, 11);
                    if (rndType != BlockType.RANDOM) {
                        SpawnBlock(rndType, spawnPos, out newObj);
                        break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Editor preview of the showStageNum layout: empty cells are drawn as blue wire boxes and
    /// filled cells as icons named after their type, each raised by half a tile height.
    /// </summary>
    private void OnDrawGizmos() {
        if(blockStageList.Count  > 0 && showStageNum < blockStageList.Count) {
            List<BlockLine> list = blockStageList[showStageNum].BlockLineList;

            Gizmos.color = Color.cyan;

            Vector3 drawPos;
            // Computed here because Awake does not run in edit mode, so WIDTH is not yet set.
            float width = Mathf.Abs(startPosX - endPosX) / (horizontalCount - 1);

            for (int y = 0; y < list.Count; y++) {

                for (int x = 0; x < horizontalCount; x++) {
                    drawPos = new Vector3(startPosX + x * width, startPosY - y * height * 0.8f + (height * 0.5f), 0f);
                    Vector3 size = new Vector3(width - 0.02f, height - 0.02f, 0f);

                    switch (list[y].Slotlist[x]) {
                        case BlockType.NONE:
                            Gizmos.color = Color.blue;
                            Gizmos.DrawWireCube(drawPos, size);
                            break;
                        case BlockType.BOMB:
                            Gizmos.DrawIcon(drawPos, "block_snow_bomb");
                            break;
                        case BlockType.NORMAL:
                            Gizmos.DrawIcon(drawPos, "block_snow_normal");
                            break;
                        case BlockType.COUNT3:
                            Gizmos.DrawIcon(drawPos, "block_snow_count3");
                            break;
                        case BlockType.COUNT5:
                            Gizmos.DrawIcon(drawPos, "block_snow_count5");
                            break;
                        case BlockType.INVINCIBLE:
                            Gizmos.DrawIcon(drawPos, "block_snow_infinity");
                            break;
                        case BlockType.RANDOM:
                            Gizmos.DrawIcon(drawPos, "block_snow_random");
                            break;

                        case BlockType.GOLD:
                            Gizmos.DrawIcon(drawPos, "block_gold");
                            break;
                        case BlockType.LAUNCHER:
                            Gizmos.DrawIcon(drawPos, "block_snow_launcher");
                            break;
                        case BlockType.TELEPORT:
                            Gizmos.DrawIcon(drawPos, "block_snow_tele");
                            break;
                        case BlockType.RADIALFIRE:
                            Gizmos.DrawIcon(drawPos, "block_snow_radialfire");
                            break;
                    }
                }
            }
        }
           
    }
}
