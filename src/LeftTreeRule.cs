/*
 * Dungeon Architect selector rule for tree props. A socket is accepted only if none of its four
 * neighbour cells is an X, T or corner road marker, and its -x and -z neighbours lie inside the
 * cell grid.
 */
using UnityEngine;
using DungeonArchitect;
using DungeonArchitect.Builders.SimpleCity;

public class LeftTreeRule : SelectorRule
{
    public override bool CanSelect(PropSocket socket, Matrix4x4 propTransform, DungeonModel model, System.Random random)
    {
        var cells = (model as SimpleCityDungeonModel).Cells;

     
        // Neighbours on all four sides are checked for crossings before any bounds test.
        if (isCrossRoad(socket.gridPosition.x, socket.gridPosition.z - 1, cells)||
          isCrossRoad(socket.gridPosition.x, socket.gridPosition.z + 1, cells) ||
          isCrossRoad(socket.gridPosition.x - 1, socket.gridPosition.z, cells) ||
          isCrossRoad(socket.gridPosition.x + 1, socket.gridPosition.z, cells)
            )
        {
            return false;
        }

        if (!cellExists(socket.gridPosition.x - 1, socket.gridPosition.z, cells))
        {

            return false;

        }
        if (!cellExists(socket.gridPosition.x, socket.gridPosition.z-1, cells))
        {

            return false;

        }

        return true;

    }

    /// <summary>
    /// Computes the same cell's marker up to three times. The rotation output is ignored.
    /// </summary>
    bool isCrossRoad(int x, int z, SimpleCityCell[,] cells)
    {
        float rotation;
        return (RoadBeautifier.GetRoadMarkerName(x, z, cells, out rotation) == SimpleCityDungeonConstants.Road_X ||
            RoadBeautifier.GetRoadMarkerName(x, z, cells, out rotation) == SimpleCityDungeonConstants.Road_T ||
           RoadBeautifier.GetRoadMarkerName(x, z, cells, out rotation) == SimpleCityDungeonConstants.Road_Corner);
    }

    /// <summary>
    /// Tests only the grid bounds, not what the cell holds.
    /// </summary>
    bool cellExists(int x, int z, SimpleCityCell[,] cells)
    {
        int width = cells.GetLength(0);
        int height = cells.GetLength(1);
        if (x < 0 || z < 0 || x >= width || z >= height)
        {
            return false;
        }

        return true;

    }




}
