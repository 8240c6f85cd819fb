/*
 * Builds a three-by-two map with one respawn point and a tile at each place, gives two tiles an
 * owner and buildings or units, writes the map to map.bin with protobuf-net and reads it back into
 * a new object. The edits after the fill act on the stored tile objects themselves, so they reach
 * the file with no further calls, and the printout of every loaded tile shows whether each value
 * made the round trip.
 */
using System;
using System.IO;
using Logic;
using ProtoBuf;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            // Three tiles wide and two long; tiles go in row order, as SetTile needs.
            Map map = new Map(6) { WidthOfTheMap = 3, LengthOfTheMap = 2, TypeOfTheMap = 1, MaxPlayers = 2 };
            map.ListOfRespawns.Add(new Map.Respawn { X = 0, Y = 1 });
            for (int row = 0; row < map.LengthOfTheMap; row++)
            {
                for (int col = 0; col < map.WidthOfTheMap; col++)
                {
                    // Level is row plus one, so row 0 holds level 1 tiles and row 1 level 2; every
                    // tile starts empty with UserID -1 until edited below.
                    map.SetTile(row, col, new Tile { RowIndex = row, ColumnIndex = col, LevelOfTheTile = row + 1, ifExists = true, isEmpty = true, UserID = -1 });
                }
            }
            // GetTile hands back the stored object, so these changes reach the map that is saved;
            // (0, 1) is the middle tile of the first row.
            Tile home = map.GetTile(0, 1);
            home.isEmpty = false;
            home.UserID = 7;
            home.Cannon = new Cannon { CostOfTheCanon = 50, CountCores = 3 };
            home.Barrak = new Barrak { CostOfTheBarrak = 120 };
            home.ListOfUnits.Add(new Unit { UnitCost = 15 });
            home.ListOfMovedUnits.Add(new Unit { UnitCost = 25 });
            Tile mine = map.GetTile(1, 2);
            mine.isEmpty = false;
            mine.UserID = 7;
            mine.Drill = new Drill { CostOfTheFactory = 80 };

            // File.Create overwrites any earlier map.bin in the working directory; the using block
            // closes it before it is reopened for reading.
            using (FileStream file = File.Create("map.bin"))
            {
                Serializer.Serialize(file, map);
            }
            Map loaded;
            using (FileStream file = File.OpenRead("map.bin"))
            {
                loaded = Serializer.Deserialize<Map>(file);
            }

            Console.WriteLine($"Map {loaded.WidthOfTheMap} x {loaded.LengthOfTheMap}, type {loaded.TypeOfTheMap}, {loaded.MaxPlayers} players, respawn at ({loaded.ListOfRespawns[0].X}, {loaded.ListOfRespawns[0].Y})");
            for (int row = 0; row < loaded.LengthOfTheMap; row++)
            {
                for (int col = 0; col < loaded.WidthOfTheMap; col++)
                {
                    Tile tile = loaded.GetTile(row, col);
                    // Only tiles (0, 1) and (1, 2) got buildings, so each part is printed only
                    // when it is not null, and a unit cost only when its list has an entry.
                    Console.WriteLine($"({row}, {col}) at ({tile.RowIndex}, {tile.ColumnIndex}): level {tile.LevelOfTheTile}, user {tile.UserID}, empty {tile.isEmpty}, exists {tile.ifExists}"
                        + (tile.Cannon == null ? "" : $", cannon cost {tile.Cannon.CostOfTheCanon} cores {tile.Cannon.CountCores}")
                        + (tile.Barrak == null ? "" : $", barrak cost {tile.Barrak.CostOfTheBarrak}")
                        + (tile.Drill == null ? "" : $", drill cost {tile.Drill.CostOfTheFactory}")
                        + $", units {tile.ListOfUnits.Count}" + (tile.ListOfUnits.Count == 0 ? "" : $" (first cost {tile.ListOfUnits[0].UnitCost})")
                        + $", moved {tile.ListOfMovedUnits.Count}" + (tile.ListOfMovedUnits.Count == 0 ? "" : $" (first cost {tile.ListOfMovedUnits[0].UnitCost})"));
                }
            }
        }
    }
}
