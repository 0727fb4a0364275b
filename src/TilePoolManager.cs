/*
 * Pools up to 110 tiles cloned from the child GameTile000, which also installs the shared tile
 * sprites and the return callback. GetTile hands out the first free tile and clones a new one when
 * none is free. It returns null once all 110 are busy. A tile becomes free again when its Standby
 * calls TileReturned.
 */
using System;
using UnityEngine;

public class TilePoolManager : MonoBehaviour
{
    private Transform itsTransform;
    private GameObject itsBaseTile;
    private Vector3 itsBasePosition;

    private readonly Vector3 itsUnitOffset = new Vector3(0.125f, 0f, 0f);

    private int itsTileCount;

    private GameTileController[] itsTile = new GameTileController[110];
    private bool[] itsBusyFlag = new bool[110];

    private void Awake()
    {
        itsTransform = transform;
    }

    private void Start()
    {
        itsBaseTile = itsTransform.Find("GameTile000").gameObject;
        itsBasePosition = itsBaseTile.transform.position;
         
        itsTile[0] = itsBaseTile.GetComponent<GameTileController>();
        itsTile[0].SetupStatics(TileReturned);
        itsTile[0].SetId(0);
        // Tile 0 gets type 10 here but stays free until GetTile hands it out.
        itsTile[0].SetType(10);
        itsTileCount = 1;

        Array.Fill<bool>(itsBusyFlag, false);
    }

    public GameTileController GetTile(int theType)
    {
        GameTileController theTile = null;
        int i;
        for (i = 0; i < itsTileCount; i++)
        {
            if (!itsBusyFlag[i])
            {
                theTile = itsTile[i];
                itsBusyFlag[i] = true;
                break;
            }
        }

        if((theTile == null) && (itsTileCount < 110))
        {
            GameObject newObject = Instantiate(itsBaseTile, itsBasePosition, Quaternion.identity, itsTransform);
            newObject.name = "GameTile" + itsTileCount.ToString("D3");
            // Each clone's slot lies 0.125 units further along its local x axis per id, so tile 5
            // sits 0.625 units from the base; SetId then records that slot as its standby
            // position.
            newObject.transform.Translate(itsUnitOffset * itsTileCount);

            itsTile[itsTileCount] = newObject.GetComponent<GameTileController>();
            itsTile[itsTileCount].SetId(itsTileCount);
            theTile = itsTile[itsTileCount];
            itsBusyFlag[itsTileCount] = true;
            itsTileCount += 1;
        }

        theTile?.SetType(theType);

        return theTile;
    }

    private void TileReturned(int theTileId)
    {
        itsBusyFlag[theTileId] = false;
    }
}
