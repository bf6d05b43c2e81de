/*
 * Pooled map tile: Init tags it, records its grid cell, names it like "pre[row,coll]" and picks
 * its sprite, and Reset reactivates a 2x2 group of blocks.
 */
using UnityEngine;

public class Block : GamePool<Block>{

    public int Id;
    public int Row;
    public int Coll;

    public Block()
    {

    }

    public void Init(int id, int row, int coll, string pre)
    {
        tag = pre;
        Id = id;
        Row = row;
        Coll = coll;

        name = pre + "[" + row + "," + coll + "]";

        // id is 1-based: id 1 uses ImgsBlock[0].
        GetComponent<SpriteRenderer>().sprite = ManagerController.Instance.ImgsBlock[id - 1];
    }

    public void Reset()
    {
        // Row+1 and Coll+1 must lie inside Blocks, so this suits the block holding the lowest
        // indices of its group.
        ManagerController.Instance.Blocks[Row, Coll].gameObject.SetActive(true);
        ManagerController.Instance.Blocks[Row, Coll+1].gameObject.SetActive(true);
        ManagerController.Instance.Blocks[Row+1, Coll+1].gameObject.SetActive(true);
        ManagerController.Instance.Blocks[Row+1, Coll].gameObject.SetActive(true);
    }
}
