// Stand-in for the Dungeon Architect city generator asset (DungeonArchitect and its simple city
// builder): the grid model and the rule hook that its prop placement calls.
using UnityEngine;

namespace DungeonArchitect
{
    public struct IntVector
    {
        public int x, y, z;

        public IntVector(int x, int y, int z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public class PropSocket
    {
        public IntVector gridPosition;
    }

    /// <summary>The generator asks CanSelect before it places a prop at a socket.</summary>
    public abstract class SelectorRule : ScriptableObject
    {
        public abstract bool CanSelect(PropSocket socket, Matrix4x4 propTransform, DungeonModel model, System.Random random);
    }

    public class DungeonModel : MonoBehaviour
    {
    }

    public class DungeonSceneProviderData : MonoBehaviour
    {
    }
}

namespace DungeonArchitect.Builders.SimpleCity
{
    public enum SimpleCityCellType { Road, House }

    public class SimpleCityCell
    {
        public SimpleCityCellType CellType;
    }

    public class SimpleCityDungeonModel : DungeonModel
    {
        public SimpleCityCell[,] Cells;
    }

    public static class SimpleCityDungeonConstants
    {
        public const string Road = "Road";
        public const string Road_X = "RoadX";
        public const string Road_T = "RoadT";
        public const string Road_Corner = "RoadCorner";
    }

    public static class RoadBeautifier
    {
        /// <summary>
        /// Names a road cell by its road neighbours: four a crossing, three a T, two at a right angle a
        /// corner, else a plain road; empty for a cell that is no road or lies outside the grid.
        /// </summary>
        public static string GetRoadMarkerName(int x, int z, SimpleCityCell[,] cells, out float angle)
        {
            angle = 0;
            if (!IsRoad(x, z, cells))
                return string.Empty;
            bool left = IsRoad(x - 1, z, cells), right = IsRoad(x + 1, z, cells);
            bool down = IsRoad(x, z - 1, cells), up = IsRoad(x, z + 1, cells);
            int count = (left ? 1 : 0) + (right ? 1 : 0) + (down ? 1 : 0) + (up ? 1 : 0);
            if (count == 4)
                return SimpleCityDungeonConstants.Road_X;
            if (count == 3)
                return SimpleCityDungeonConstants.Road_T;
            if (count == 2 && left != right)
                return SimpleCityDungeonConstants.Road_Corner;
            return SimpleCityDungeonConstants.Road;
        }

        static bool IsRoad(int x, int z, SimpleCityCell[,] cells)
        {
            return x >= 0 && z >= 0 && x < cells.GetLength(0) && z < cells.GetLength(1) && cells[x, z].CellType == SimpleCityCellType.Road;
        }
    }
}
