/*
 * Indexes child Cell components by their coordinates into a 2D array at Awake, and highlights or
 * resets sets of cells. DisplayCells records each coloured cell so that the parameterless
 * HideCells can reset them. The list overload of HideCells resets only the given coordinates.
 */
using System.Collections.Generic;
using UnityEngine;

public class Grid : MonoBehaviour
{
    public List<Coord2> spawns;
    public Coord2 size;
    [HideInInspector]
    private List<Cell> highlightedCells;
    [HideInInspector]
    public Vector3 anchor = Vector3.zero;

    public Cell[,] cells { get; protected set; }

    private void Awake()
    {
        cells = new Cell[size.x, size.y];
        highlightedCells = new List<Cell>();

        Cell[] childCells = GetComponentsInChildren<Cell>();
        foreach (Cell cell in childCells)
        {
            // A cell whose coordinate lies outside size throws here, and when two cells share a
            // coordinate the later one stays in the array.
            cells[cell.Position.x, cell.Position.y] = cell;
        }
    }

    public Vector3 GetPositionOfCell(Coord2 coord)
    {
        return transform.position + coord.ToVector3();
    }

    public Cell GetCell(Coord2 coord)
    {
        // Out-of-range coordinates give null instead of throwing; for example, with size (5,5) the
        // coordinate (5,0) returns null.
        if (coord.x < 0 || coord.x >= cells.GetLength(0) || coord.y < 0 || coord.y >= cells.GetLength(1))
            return null;
        return cells[coord.x, coord.y];
    }

    public void HideCells(List<Coord2> cells)
    {
        foreach (Coord2 cell in cells)
        {
            this.cells[cell.x, cell.y].ResetColor();
        }
    }

    public void HideCells()
    {
        foreach (Cell cell in highlightedCells)
        {
            cell.ResetColor();
        }
    }

    public void DisplayCells(List<Coord2> cells, Color color)
    {
        foreach (Coord2 coord in cells)
        {
            Cell cell = this.cells[coord.x, coord.y];
            highlightedCells.Add(cell);
            cell.SetColor(color);
        }
    }
    public void DisplayCells(List<Coord2> cells)
    {
        DisplayCells(cells, Color.green);
    }
}
