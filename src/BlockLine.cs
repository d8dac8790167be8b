using System.Collections.Generic;

// One row of a stage map: a brick kind per slot.
[System.Serializable]
public class BlockLine
{
    public List<BlockType> Slotlist;
}
