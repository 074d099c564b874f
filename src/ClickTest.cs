/*
 * On click, places a copy of gameObjectTile at the centre of the tilemap cell under the mouse, at
 * most once per cell. Occupied cells are tracked in mapGameObject, keyed by the cell coordinate's
 * text form.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class ClickTest : MonoBehaviour
{
    public GameObject gameObjectTile;
    public Tilemap tilemap;
    public TileBase tileBase;
    public Dictionary<string, GameObject> mapGameObject = new Dictionary<string, GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Start");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClicks()
    {
        Vector3Int pos = tilemap.WorldToCell(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        if (HasTile(pos))
        {
            return;
        }
        Vector3 v3 = tilemap.GetCellCenterWorld(pos);
        GameObject tile = Instantiate(gameObjectTile);
        tile.transform.SetParent(tilemap.transform);
        tile.transform.position = v3;
        // The key is Vector3Int.ToString, for example "(2, -1, 0)". HasTile must build its keys
        // the same way, and because occupied cells return early, Add never sees a duplicate key.
        mapGameObject.Add(pos.ToString(), tile);
    }

    public bool HasTile(Vector3Int v3i)
    {
        return mapGameObject.ContainsKey(v3i.ToString());
    }
}
