/*
 * On each left mouse release, maps the pointer to a world point at z = 0, then to a cell of the
 * nearest grid from the parent upward.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class ClickableTile : MonoBehaviour
{
    void Update()
    {
        if (Input.GetMouseButtonUp(0)) {
            Vector3 co = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            co.z = 0;

            GridLayout gridLayout = transform.parent.GetComponentInParent<GridLayout>();

            Vector3Int coTile = gridLayout.WorldToCell(co);
        }        
    }
}
