/*
 * Defines protobuf-net message types for a game map and the buildings and units placed on its
 * tiles. A Map holds its tiles in one flat list in row-major order, and GetTile and SetTile turn a
 * (row, col) pair into an index into that list using WidthOfTheMap as the row length. Each Tile
 * can reference a Cannon, a Barrak and a Drill, and keeps two lists of Units. Every class
 * implements IExtensible, so fields it does not know are kept through a read and written back on
 * the next write.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Logic
{
    /// <summary>
    /// A building record holding only its cost. It is serialized as protobuf message "Barrak",
    /// field 1.
    /// </summary>
    [ProtoContract(Name = @"Barrak")]
    [Serializable]
    public class Barrak : IExtensible
    {
        private int _CostOfTheBarrak;
        /// <summary>
        /// Because IsRequired is true, protobuf-net writes this field even when it is 0.
        /// TwosComplement encodes the int as a plain varint, so a negative cost takes ten bytes on
        /// the wire.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"CostOfTheBarrak", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CostOfTheBarrak
        {
            get { return _CostOfTheBarrak; }
            set { _CostOfTheBarrak = value; }
        }
        /// <summary>
        /// Holds fields read from data that this class does not declare, so they survive a
        /// read-then-write round trip. Extensible.GetExtensionObject creates the holder only when
        /// createIfMissing is true.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Field numbers are counted separately in each message, so Cannon's 1 and 2 do not clash with
    /// Barrak's 1. Changing a number stops data written earlier from being read into the right
    /// property.
    /// </summary>
    [ProtoContract(Name = @"Cannon")]
    [Serializable]
    public class Cannon : IExtensible
    {
        private int _CostOfTheCanon;
        [ProtoMember(1, IsRequired = true, Name = @"CostOfTheCanon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CostOfTheCanon
        {
            get { return _CostOfTheCanon; }
            set { _CostOfTheCanon = value; }
        }
        private int _CountCores;
        [ProtoMember(2, IsRequired = true, Name = @"CountCores", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CountCores
        {
            get { return _CountCores; }
            set { _CountCores = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Has the same shape as Barrak: one required int at field 1.
    /// </summary>
    [ProtoContract(Name = @"Drill")]
    [Serializable]
    public class Drill : IExtensible
    {
        private int _CostOfTheFactory;
        [ProtoMember(1, IsRequired = true, Name = @"CostOfTheFactory", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CostOfTheFactory
        {
            get { return _CostOfTheFactory; }
            set { _CostOfTheFactory = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Tile (r, c) sits at index WidthOfTheMap * r + c in ListOfTiles, so a full map has
    /// WidthOfTheMap * LengthOfTheMap entries.
    /// </summary>
    [ProtoContract(Name = @"Map")]
    [Serializable]
    public class Map : IExtensible
    {
        /// <summary>
        /// The property has no setter, so protobuf-net adds deserialized tiles to this existing
        /// list. Reading into a map that already has tiles appends to them rather than replacing
        /// them.
        /// </summary>
        private readonly List<Tile> _ListOfTiles = new List<Tile>();
        [ProtoMember(1, Name = @"ListOfTiles", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<Tile> ListOfTiles { get { return _ListOfTiles; } }

        private readonly List<Map.Respawn> _ListOfRespawns = new List<Map.Respawn>();
        [ProtoMember(2, Name = @"ListOfRespawns", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<Map.Respawn> ListOfRespawns { get { return _ListOfRespawns; } }

        private int _WidthOfTheMap;
        /// <summary>
        /// Serves as the row stride in the index formula and as the exclusive upper bound for col.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"WidthOfTheMap", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int WidthOfTheMap
        {
            get { return _WidthOfTheMap; }
            set { _WidthOfTheMap = value; }
        }
        private int _LengthOfTheMap;
        /// <summary>
        /// Serves as the exclusive upper bound for row in GetTile and SetTile.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"LengthOfTheMap", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int LengthOfTheMap
        {
            get { return _LengthOfTheMap; }
            set { _LengthOfTheMap = value; }
        }
        private int _TypeOfTheMap;
        /// <summary>
        /// This field and MaxPlayers are only stored and serialized here. Nothing in this class
        /// reads them.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"TypeOfTheMap", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int TypeOfTheMap
        {
            get { return _TypeOfTheMap; }
            set { _TypeOfTheMap = value; }
        }
        private int _MaxPlayers;
        [ProtoMember(6, IsRequired = true, Name = @"MaxPlayers", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int MaxPlayers
        {
            get { return _MaxPlayers; }
            set { _MaxPlayers = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// countOfTiles sets only the list's capacity, and Count stays 0. Tiles therefore still
        /// have to be added through SetTile in row-major order, or through ListOfTiles.
        /// </summary>
        public Map(int countOfTiles)
        {
            this._ListOfTiles = new List<Tile>(countOfTiles);
        }

        /// <summary>
        /// Creates an empty map with width and length 0. Every GetTile or SetTile call then throws
        /// until the dimensions are set.
        /// </summary>
        public Map() 
        { }


        /// <summary>
        /// For example, with WidthOfTheMap = 4, row 2, col 1 reads index 4 * 2 + 1 = 9. If the list
        /// has fewer entries than that index, the list indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public Tile GetTile(int row, int col)
        {
            // The col < WidthOfTheMap test matters because an overlarge col would otherwise wrap
            // into the next row. With width 4, (1, 4) would give index 8, which is the tile at (2,
            // 0).
            if (col >= 0 && col < this.WidthOfTheMap && row < this.LengthOfTheMap)
                return this.ListOfTiles[this.WidthOfTheMap * row + col];

            // Niewłaściwa współrzędna
            throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// A tile already at the index is replaced, and one at the list's end is added. An index past
        /// the current count makes the list throw ArgumentOutOfRangeException, so on an empty map
        /// tiles must be placed in row-major order, (0,0), (0,1) and so on.
        /// </summary>
        public void SetTile(int row, int col, Tile tile)
        {
            if (col >= 0 && col < this.WidthOfTheMap && row < this.LengthOfTheMap)
            {
                // This uses the same row-major formula as GetTile, so a tile set at (row, col) is
                // read back from the same slot.
                int index = this.WidthOfTheMap * row + col;
                // When index equals Count, Insert acts as an append. A lower index replaces the
                // stored tile in place, so the list never grows past the highest index filled.
                if (index < this.ListOfTiles.Count)
                    this.ListOfTiles[index] = tile;
                else
                    this.ListOfTiles.Insert(index, tile);
            }
            else
                // Niewłaściwa współrzędna
                throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// A pair of int coordinates, nested inside Map and serialized under the name "Respawn".
        /// Nothing in Map checks them against the map's width or length.
        /// </summary>
        [ProtoContract(Name = @"Respawn")]
        [Serializable]
        public class Respawn : IExtensible
        {
            private int _X;
            [ProtoMember(1, IsRequired = true, Name = @"X", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int X
            {
                get { return _X; }
                set { _X = value; }
            }
            private int _Y;
            [ProtoMember(2, IsRequired = true, Name = @"Y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int Y
            {
                get { return _Y; }
                set { _Y = value; }
            }
            private ProtoBuf.IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
                => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// One map cell. The building references start as null on a new Tile, and each one is set
    /// independently.
    /// </summary>
    [ProtoContract(Name = @"Tile")]
    [Serializable]
    public class Tile : IExtensible
    {
        private Cannon _Cannon;
        [ProtoMember(1, IsRequired = true, Name = @"Cannon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Cannon Cannon
        {
            get { return _Cannon; }
            set { _Cannon = value; }
        }
        private Barrak _Barrak;
        [ProtoMember(2, IsRequired = true, Name = @"Barrak", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Barrak Barrak
        {
            get { return _Barrak; }
            set { _Barrak = value; }
        }
        private Drill _Drill;
        [ProtoMember(3, IsRequired = true, Name = @"Drill", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Drill Drill
        {
            get { return _Drill; }
            set { _Drill = value; }
        }
        private bool _isEmpty;
        /// <summary>
        /// This flag and ifExists are plain stored values. Nothing in Tile derives them from
        /// Cannon, Barrak, Drill or the unit lists.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"isEmpty", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool isEmpty
        {
            get { return _isEmpty; }
            set { _isEmpty = value; }
        }

        /// <summary>
        /// Like Map's list, it is get-only, so deserialization appends to the list the constructor
        /// created.
        /// </summary>
        private readonly List<Unit> _ListOfUnits = new List<Unit>();
        [ProtoMember(5, Name = @"ListOfUnits", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<Unit> ListOfUnits { get { return _ListOfUnits; } }

        private int _LevelOfTheTile;
        [ProtoMember(6, IsRequired = true, Name = @"LevelOfTheTile", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int LevelOfTheTile
        {
            get { return _LevelOfTheTile; }
            set { _LevelOfTheTile = value; }
        }
        private int _UserID;
        /// <summary>
        /// Stored and serialized as a plain int. It is not checked against any player count in this
        /// code.
        /// </summary>
        [ProtoMember(7, IsRequired = true, Name = @"UserID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }
        private bool _ifExists;
        [ProtoMember(8, IsRequired = true, Name = @"ifExists", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool ifExists
        {
            get { return _ifExists; }
            set { _ifExists = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// GetTile and SetTile never set these, so the caller keeps them matching the tile's place
        /// in ListOfTiles.
        /// </summary>
        private int _RowIndex;
        /// <summary>
        /// Fields 9 and 10 come after the extension member in the source, but protobuf-net orders
        /// members by their numbers, not their position.
        /// </summary>
        [ProtoMember(9, IsRequired = true, Name = @"RowIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int RowIndex
        {
            get { return _RowIndex; }
            set { _RowIndex = value; }
        }
        private int _ColumnIndex;
        [ProtoMember(10, IsRequired = true, Name = @"ColumnIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ColumnIndex
        {
            get { return _ColumnIndex; }
            set { _ColumnIndex = value; }
        }
        /// <summary>
        /// A second, separate unit list under field 11. Nothing in Tile moves units between it and
        /// ListOfUnits.
        /// </summary>
        private readonly List<Unit> _ListOfMovedUnits = new List<Unit>();
        [ProtoMember(11, Name = @"ListOfMovedUnits", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<Unit> ListOfMovedUnits { get { return _ListOfMovedUnits; } }
    }

    /// <summary>
    /// A unit record holding only its cost, kept in a Tile's unit lists.
    /// </summary>
    [ProtoContract(Name = @"Unit")]
    [Serializable]
    public class Unit : IExtensible
    {
        private int _UnitCost;
        /// <summary>
        /// Required like the other int fields, so 0 is still written on serialization.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"UnitCost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UnitCost
        {
            get { return _UnitCost; }
            set { _UnitCost = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
