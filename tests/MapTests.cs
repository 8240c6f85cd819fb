/*
 * Tests the Map grid: tiles sit in ListOfTiles at Width * row + col, off-map rows and columns
 * throw without changing the list, and a set on a taken place swaps that entry alone. The other
 * tests save and load through protobuf-net in memory, checking that every value returns, that the
 * stored bytes match a fixed sequence and that bytes the types don't declare are written back
 * unchanged. MakeMap builds the shared map, with values taken from each tile's flat index so a
 * tile read from the wrong place shows wrong values.
 */
using System;
using System.IO;
using Logic;
using ProtoBuf;
using Xunit;

namespace Logic.Tests
{
    public class MapTests
    {
        // Wider than long, so a swapped row and column lands on another tile or throws.
        private const int Width = 3;
        private const int Length = 2;

        /// <summary>
        /// Every value comes from i = Width * row + col, so no two tiles match; for row 1, col 2, i
        /// is 5, giving cannon cost 15 with 5 cores, barrak cost 25, drill cost 35, isEmpty false,
        /// ifExists true and UserID 3.
        /// </summary>
        private static Map MakeMap()
        {
            Map map = new Map(Width * Length) { WidthOfTheMap = Width, LengthOfTheMap = Length, TypeOfTheMap = 2, MaxPlayers = 4 };
            map.ListOfRespawns.Add(new Map.Respawn { X = 1, Y = 2 });
            // A negative Y checks that signed values survive the round trip.
            map.ListOfRespawns.Add(new Map.Respawn { X = 0, Y = -3 });
            for (int row = 0; row < Length; row++)
            {
                for (int col = 0; col < Width; col++)
                {
                    int i = Width * row + col;
                    Tile tile = new Tile
                    {
                        Cannon = new Cannon { CostOfTheCanon = 10 + i, CountCores = i },
                        Barrak = new Barrak { CostOfTheBarrak = 20 + i },
                        Drill = new Drill { CostOfTheFactory = 30 + i },
                        isEmpty = i % 2 == 0,
                        ifExists = i % 3 != 0,
                        LevelOfTheTile = i,
                        UserID = i - 2,
                        RowIndex = row,
                        ColumnIndex = col,
                    };
                    tile.ListOfUnits.Add(new Unit { UnitCost = 40 + i });
                    tile.ListOfMovedUnits.Add(new Unit { UnitCost = 50 + i });
                    map.SetTile(row, col, tile);
                }
            }
            return map;
        }

        /// <summary>
        /// ToArray copies the whole buffer whatever the stream position, so the bytes hold the full
        /// encoding.
        /// </summary>
        private static byte[] Save<T>(T value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.Serialize(stream, value);
                return stream.ToArray();
            }
        }

        private static T Load<T>(byte[] bytes)
        {
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                return Serializer.Deserialize<T>(stream);
            }
        }

        [Fact]
        public void TilesSetInRowOrderAreFoundAtWidthTimesRowPlusCol()
        {
            // The constructor argument does not add tiles; the list stays empty until SetTile
            // fills it.
            Assert.Empty(new Map(Width * Length).ListOfTiles);

            Map map = MakeMap();

            Assert.Equal(Width * Length, map.ListOfTiles.Count);
            for (int row = 0; row < Length; row++)
            {
                for (int col = 0; col < Width; col++)
                {
                    Tile tile = map.GetTile(row, col);
                    // Assert.Same checks identity, not equal values; (1, 0), for one, must be
                    // entry 3.
                    Assert.Same(map.ListOfTiles[Width * row + col], tile);
                    Assert.Equal(row, tile.RowIndex);
                    Assert.Equal(col, tile.ColumnIndex);
                }
            }
        }

        [Fact]
        public void RowOrColumnOffTheMapThrowsIndexOutOfRange()
        {
            Map map = MakeMap();

            Assert.Throws<IndexOutOfRangeException>(() => map.GetTile(Length, 0));
            // (0, Width) and (1, -1) map to flat indexes 3 and 2, both inside the six-entry list,
            // so these throws show the column is checked on its own, not only the flat index.
            Assert.Throws<IndexOutOfRangeException>(() => map.GetTile(0, Width));
            Assert.Throws<IndexOutOfRangeException>(() => map.GetTile(1, -1));
            Assert.Throws<IndexOutOfRangeException>(() => map.SetTile(Length, 0, new Tile()));
            Assert.Throws<IndexOutOfRangeException>(() => map.SetTile(0, Width, new Tile()));
            Assert.Throws<IndexOutOfRangeException>(() => map.SetTile(1, -1, new Tile()));
            // The count stays six, so a failed SetTile adds nothing.
            Assert.Equal(Width * Length, map.ListOfTiles.Count);
        }

        [Fact]
        public void SetTileOnATakenPlaceReplacesThatTileAlone()
        {
            Map map = MakeMap();
            Tile next = map.GetTile(0, 2);
            Tile last = map.GetTile(Length - 1, Width - 1);
            Tile replacement = new Tile();

            // (0, 1) already holds a tile; its neighbor at (0, 2) and the last tile must keep
            // their places, so nothing is inserted or shifted.
            map.SetTile(0, 1, replacement);

            Assert.Same(replacement, map.GetTile(0, 1));
            Assert.Same(next, map.GetTile(0, 2));
            Assert.Same(last, map.GetTile(Length - 1, Width - 1));
            Assert.Equal(Width * Length, map.ListOfTiles.Count);
        }

        [Fact]
        public void SavedMapLoadsBackWithEveryValue()
        {
            Map map = MakeMap();

            Map back = Load<Map>(Save(map));

            Assert.Equal(Width, back.WidthOfTheMap);
            Assert.Equal(Length, back.LengthOfTheMap);
            Assert.Equal(2, back.TypeOfTheMap);
            Assert.Equal(4, back.MaxPlayers);
            Assert.Equal(2, back.ListOfRespawns.Count);
            Assert.Equal(1, back.ListOfRespawns[0].X);
            Assert.Equal(2, back.ListOfRespawns[0].Y);
            Assert.Equal(0, back.ListOfRespawns[1].X);
            Assert.Equal(-3, back.ListOfRespawns[1].Y);
            Assert.Equal(map.ListOfTiles.Count, back.ListOfTiles.Count);
            for (int row = 0; row < Length; row++)
            {
                for (int col = 0; col < Width; col++)
                {
                    Tile expected = map.GetTile(row, col);
                    Tile actual = back.GetTile(row, col);
                    Assert.Equal(expected.Cannon.CostOfTheCanon, actual.Cannon.CostOfTheCanon);
                    Assert.Equal(expected.Cannon.CountCores, actual.Cannon.CountCores);
                    Assert.Equal(expected.Barrak.CostOfTheBarrak, actual.Barrak.CostOfTheBarrak);
                    Assert.Equal(expected.Drill.CostOfTheFactory, actual.Drill.CostOfTheFactory);
                    Assert.Equal(expected.isEmpty, actual.isEmpty);
                    Assert.Equal(expected.ifExists, actual.ifExists);
                    Assert.Equal(expected.LevelOfTheTile, actual.LevelOfTheTile);
                    Assert.Equal(expected.UserID, actual.UserID);
                    Assert.Equal(row, actual.RowIndex);
                    Assert.Equal(col, actual.ColumnIndex);
                    // Assert.Single also fails if loading leaves more than one unit in a list.
                    Assert.Equal(expected.ListOfUnits[0].UnitCost, Assert.Single(actual.ListOfUnits).UnitCost);
                    Assert.Equal(expected.ListOfMovedUnits[0].UnitCost, Assert.Single(actual.ListOfMovedUnits).UnitCost);
                }
            }
        }

        [Fact]
        public void FieldNumbersAreTheStoredFormatAndRequiredZeroIsWritten()
        {
            // CountCores is zero on purpose: the expected bytes include an entry for it, so a zero
            // must be written, not skipped, and the fixed bytes pin the field numbers.
            byte[] bytes = Save(new Cannon { CostOfTheCanon = 7, CountCores = 0 });

            Assert.Equal(new byte[] { 0x08, 0x07, 0x10, 0x00 }, bytes);
        }

        [Fact]
        public void UnknownFieldIsWrittenBackByteForByte()
        {
            // A one-by-one map with a single tile keeps the known encoding short.
            Map map = new Map { WidthOfTheMap = 1, LengthOfTheMap = 1 };
            map.SetTile(0, 0, new Tile { Cannon = new Cannon { CostOfTheCanon = 5 } });
            byte[] known = Save(map);
            byte[] withUnknown = new byte[known.Length + 5];
            known.CopyTo(withUnknown, 0);
            // The test treats these appended bytes as a field that Map does not declare.
            new byte[] { 0x3A, 0x03, 0x61, 0x62, 0x63 }.CopyTo(withUnknown, known.Length);

            byte[] writtenBack = Save(Load<Map>(withUnknown));

            // Equality of the whole array requires loading to keep the unknown field and saving to
            // emit it again at the end, after the known ones.
            Assert.Equal(withUnknown, writtenBack);
        }
    }
}
