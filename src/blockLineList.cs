using System.Collections.Generic;

// One stage map: its rows, and how many slots at each edge the monster keeps away from.
[System.Serializable]
public class blockLineList
{
    public List<BlockLine> BlockLineList;
    public int leftBlockLimitNum;
    public int rightBlockLimitNum;
    public int topBlockLimitNum;
    public int bottomBlockLimitNum;
}
