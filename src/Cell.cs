/*
 * One square of the grid, holding its coordinate, its highlight colour and any Entity placed under
 * it as a child.
 */
using UnityEngine;

public class Cell : MonoBehaviour {

    [SerializeField] Coord2 position;

    [SerializeField] Material emptyMaterial;
    private Renderer rendererComp;
    public int size = 1;

    public Coord2 Position
    {
        get
        {
            return position;
        }
        
        set
        {
            position = value;
            // Setting the coordinate also moves the cell to the matching world position of its
            // parent Grid, so a Grid must be an ancestor.
            transform.position = GetComponentInParent<Grid>().GetPositionOfCell(value);
        }
    }

    public Entity Entity
    {
        get
        {
            // Occupancy is found by searching this cell's children, which is where Entity.Position
            // parents entities.
            return GetComponentInChildren<Entity>();
        }
    }

    public bool IsEmpty
    {
        get
        {
            return Entity == null;
        }
    }

    public void Start()
    {
        transform.localScale = new Vector3(size,size,size);
        rendererComp = GetComponent<Renderer>();
        rendererComp.material = emptyMaterial; 
    }

    public void SetColor(Color color)
    {
        rendererComp.material.color = color;
    }

    public void ResetColor()
    {
        rendererComp.material = emptyMaterial;
    }
}
