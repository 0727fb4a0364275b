/*
 * Holds at most one waiting tile. JumpTile places the tile 0.1 units toward negative z from this
 * cell, and PickTile hands it over and empties the slot, returning null when nothing is held.
 */
using UnityEngine;

public class TileQueueManager : MonoBehaviour
{
    private Vector3 itsTilePosition;

    private GameTileController itsTile;

    private void Awake()
    {
        itsTilePosition = transform.position + new Vector3(0f, 0f, -0.1f);
    }

    private void Start()
    {
        GetComponent<SpriteRenderer>().sprite = GameSpriteProvider.GetCell();
    }

    public void JumpTile(GameTileController theTile)
    {
        itsTile = theTile;
        itsTile.JumpTo(itsTilePosition);
    }

    public GameTileController PickTile()
    {
        GameTileController theTile = itsTile;
        itsTile = null;
        return theTile;
    }
}
