// The stage maps of BlockManager.blockStageList: five rows of eight slots each, a character a slot, in the order of
// BlockType (. empty, b bomb, n normal, 3 and 5 hits, g gold, i invincible, l launcher, r radial fire, t teleport,
// ? random). The top middle stays empty for the monster; maps 0-5, 9, 10, 13 and 14 are the early stages' draw.
using System.Collections.Generic;

public static class StageMaps
{
    const string Kinds = ".bn35gilrt?";

    static readonly string[] Maps =
    {
        "nn....nn n3....3n nnn..nnn .g.nn.b. ........",
        "3n....n3 nn....nn .nnbbnn. nn....nn ........",
        "nn....nn g3....3g nnn33nnn ........ ..n..n..",
        "n.....n. nn....nn 3nnbnn3n .n.gg.n. ........",
        ".n....n. n3....3n nn.rr.nn 3..nn..3 ........",
        "nn....nn bn....nb nnn..nnn n.3gg3.n ........",
        "55....55 n5....5n ii.nn.ii n..55..n ........",
        "ll....ll nn....nn t.3nn3.t nn.ii.nn ........",
        "35....53 nl....ln 5nittin5 n......n ........",
        "nn....nn nn....nn ?n?nn?n? n.g..g.n ........",
        "n3....3n 3n....n3 nbn..nbn .r.nn.r. ........",
        "5i....i5 tn....nt n5.ll.5n ir....ri ........",
        "l5....5l 55....55 nt?ii?tn 5.b..b.5 ........",
        "nn....nn gn....ng n3n33n3n ........ .nn..nn.",
        "3g....g3 nn....nn nrnbbnrn n..??..n ........",
    };

    public static List<blockLineList> Load()
    {
        List<blockLineList> stages = new List<blockLineList>();
        foreach (string map in Maps)
        {
            blockLineList stage = new blockLineList { BlockLineList = new List<BlockLine>(), leftBlockLimitNum = 2, rightBlockLimitNum = 2, bottomBlockLimitNum = 5 };
            foreach (string row in map.Split(' '))
            {
                BlockLine line = new BlockLine { Slotlist = new List<BlockType>() };
                foreach (char c in row) line.Slotlist.Add((BlockType)Kinds.IndexOf(c));
                stage.BlockLineList.Add(line);
            }
            stages.Add(stage);
        }
        return stages;
    }
}
