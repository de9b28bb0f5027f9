/*
 * Builds a wheel maze for the level editor: spinning disks laid out on a hex grid read from a text
 * template chosen by pattern and size, plus walls, floors, bouncy triangles and corner pieces
 * around them. Generate drives the build: a full build tears down and rescans everything, a
 * partial build respawns only the disks, and other hints only refresh speed, rigid bodies and
 * rotators. Menu callbacks and Read go through UpdateWheelMaze, which erases grouped walls when
 * the shape changed, regenerates and re-registers build cost. Pieces are tracked in _itemsList,
 * and disks also in _diskItemsList with a matching +1 or -1 in _directions that sets each
 * rotator's spin.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.LevelEditor.Serialization;
using LevelEditor;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;
    public class WheelMazeEditor : CompoundObjectBase, IParameterPreviewResponder
    {
        /// <summary>
        /// Editable settings of the maze. CreateParameters and the Update methods write them,
        /// Generate reads them, and Write and Read move them to and from the schema.
        /// </summary>
        public class Parameters
        {
            public WMPattern Pattern = WMPattern.Hexagon;
            public WMSize Size = WMSize.Small;
            public WMDirection Direction = WMDirection.Clockwise;
            public WMSpeed Speed = WMSpeed.Slow;
            public bool Padding = false;
            public bool WheelSpeedChanges = false;
            /// <summary>
            /// Read falls back to 0, not to these defaults, when the schema holds no value for
            /// either speed.
            /// </summary>
            public int StartSpeed = 10;
            public int EndSpeed = 10;
            public WMDiskType DiskType = WMDiskType.Wheel;

            /// <summary>
            /// Field-by-field copy that Generate uses to snapshot Params into _backup, so
            /// TestForWallErasure can tell whether pattern, size or padding changed since the last
            /// build. A new field has to be added here as well, or the snapshot will not include
            /// it.
            /// </summary>
            public void CopyFrom(Parameters src)
            {
                Pattern = src.Pattern;
                Size = src.Size;
                Direction = src.Direction;
                Speed = src.Speed;
                Padding = src.Padding;
                WheelSpeedChanges = src.WheelSpeedChanges;
                StartSpeed = src.StartSpeed;
                EndSpeed = src.EndSpeed;
                DiskType = src.DiskType;
            }

            /// <summary>
            /// Enums are stored by name through ToString, so renaming an enum member changes what
            /// is saved and what Read can parse back.
            /// </summary>
            public void Write(UGCObjectDataSchema schema)
            {
                schema.Pattern = Pattern.ToString();
                schema.Size = Size.ToString();
                schema.Direction = Direction.ToString();
                schema.Speed = Speed.ToString();
                schema.Padding = Padding;
                schema.WheelSpeedChange = WheelSpeedChanges;
                schema.StartSpeed = StartSpeed;
                schema.EndSpeed = EndSpeed;
                schema.DiskType = DiskType.ToString();
            }
            public void Read(UGCObjectDataSchema schema)
            {
                // A non-empty Shape value takes precedence over Pattern. Write fills only Pattern,
                // so this class reads Shape but never writes it.
                Pattern = !string.IsNullOrEmpty(schema.Shape) ? EnumHelpers.GetEnumFromString<WMPattern>(schema.Shape) : EnumHelpers.GetEnumFromString<WMPattern>(schema.Pattern);
                Size = EnumHelpers.GetEnumFromString<WMSize>(schema.Size);
                Direction = EnumHelpers.GetEnumFromString<WMDirection>(schema.Direction);
                Speed = EnumHelpers.GetEnumFromString<WMSpeed>(schema.Speed);
                // Absent nullable values become false or 0, so StartSpeed and EndSpeed load as 0
                // rather than the field default of 10.
                Padding = schema.Padding ?? false;
                WheelSpeedChanges = schema.WheelSpeedChange ?? false;
                StartSpeed = schema.StartSpeed ?? 0;
                EndSpeed = schema.EndSpeed ?? 0;
                // An empty or absent DiskType leaves the current value untouched instead of
                // resetting it, so an object loaded without this field keeps the disk type it
                // already had (Wheel on a fresh instance).
                if (!string.IsNullOrEmpty(schema.DiskType))
                {
                    DiskType = EnumHelpers.GetEnumFromString<WMDiskType>(schema.DiskType);
                }
            }
        }

        //this does not hold logical text positions, rather they represent the ascii layout in the code above...a char is a 3.5 disk long on this viisual layout
        private struct TextCoord
        {
            /// <summary>
            /// Column, taken from the second digit of a two-digit token; for example "34" gives x =
            /// 4.
            /// </summary>
            public int x;
            /// <summary>
            /// Row, taken from the first digit; "34" gives z = 3. DiskCoordinateFromTextCoordinate
            /// shifts odd rows half a disk to the left.
            /// </summary>
            public int z;
        }

        /// <summary>
        /// Applied per disk in SpawnDisk. Clockwise gives +1 and Counterclockwise gives -1.
        /// Alternate follows the parity of _itemsList.Count, and Random draws from _fgRandom.
        /// </summary>
        public enum WMDirection
        {
            Clockwise,
            Counterclockwise,
            Alternate,
            Random

        }
        /// <summary>
        /// GetRotationsSpeed maps these values to rotation speeds: Slow 0.5, Medium 1, Fast 1.5.
        /// </summary>
        public enum WMSpeed
        {
            Slow,
            Medium,
            Fast
        }
        /// <summary>
        /// Cast to int to index SpinDisco_Forward and SpinDisco_Reverse in SpawnDisk, so the order
        /// of these values must match the order of those arrays.
        /// </summary>
        public enum WMDiskType
        {
            Wheel,
            Beam,
            DoubleBeam
        }
        /// <summary>
        /// Offset applied to 45-degree edge pieces. Spawn45 shifts along x by this amount, and
        /// SpawnEndCap moves along the right axis of the spawned piece's first child.
        /// </summary>
        private const float DiskPadding = 5.2f;
        public Parameters Params = new Parameters();
        /// <summary>
        /// Snapshot of Params taken at the end of every Generate. TestForWallErasure compares
        /// Params against it.
        /// </summary>
        private Parameters _backup = new Parameters();
        /// <summary>
        /// Holds one +1 or -1 per spawned disk, in the same order as _diskItemsList.
        /// ApplyDiskParameters reads it to invert rotators, and both teardown paths clear it
        /// together with the disk list.
        /// </summary>
        private List<float> _directions = new List<float>();
        private const string ShapeKey = "Shape";
        private const string SizeKey = "Size";
        private const string DirectionKey = "Direction";
        private const string SpeedKey = "Speed";
        private const string PaddingKey = "Padding";
        private const string WheelSpeedChangeKey = "WheelSpeedChange";
        private const string StartSpeedKey = "StartSpeed";
        private const string EndSpeedKey = "EndSpeed";
        private const string DiskTypeKey = "DiskType";
        private const string PatternKey = "Pattern";

        /// <summary>
        /// Rotation speed from GetRotationsSpeed, refreshed in Generate, SetWheelSpeeds and
        /// EndActiveObject.
        /// </summary>
        private float _runtimeSpeed = 0;
        /// <summary>
        /// Active rotators gathered from disk items in ProcessMazeTemplate. Teardown removes the
        /// entries that test as null.
        /// </summary>
        private readonly List<LevelEditorCommonRotator> _rotators = new List<LevelEditorCommonRotator>();
        [SerializeField] private LevelEditorCostOverrideWheelMaze _costOverride = null;
        [SerializeField]
        private WheelMazeScriptableObject _wheelMazeDefinition = null;
        /// <summary>
        /// Placeable object this maze belongs to. It is assigned to each rotator and receives the
        /// active objects and rigid bodies after a build.
        /// </summary>
        [SerializeField]
        private LevelEditorPlaceableObject _lepo = null;
        /// <summary>
        /// Every piece spawned through SpawnSubObject, plus LowerVee instances. Full teardown
        /// destroys all of them; partial teardown destroys only the disks among them.
        /// </summary>
        private List<LevelEditorWheelMazeObject> _itemsList = new List<LevelEditorWheelMazeObject>();
        /// <summary>
        /// Disk pieces only, a subset of _itemsList. Used for centring on partial builds, gathering
        /// rotators, collecting rigid bodies and applying the disk configuration.
        /// </summary>
        private List<LevelEditorWheelMazeObject> _diskItemsList = new List<LevelEditorWheelMazeObject>();

        /// CONST
        const string _full =
            " 00  01__02__03__04__05__06\r\n" +
            "     10__11__12__13__14__15__16\r\n" +
            "       20__21__22__23__24__25__26\r\n" +
            "     30__31__32__33__34__35__36\r\n" +
            "       40__41__42__43__44__45__46\r\n" +
            "     50__51__52__53__54__55__56\r\n" +
            "       60__61__62__63__64__65__66"
        ;

        /// <summary>
        /// Each template is read as one string. Every two-digit pair is a disk cell, row then
        /// column. Each other symbol is a piece placed from the disk pairs at fixed distances
        /// around it. Spaces and line breaks only advance the scan, so a line's indent moves
        /// nothing, but the gap between a symbol and its disks matters: in "12  X-  14", the 'X'
        /// reads 12 four characters back and 14 four ahead.
        /// </summary>
        const string _hexagonLarge =
            "./01vv02vv03vv04\\.\r\n" +
            "         /11__12__13__14__15\\\r\n" +
            "       /20__21__22__23__24__25\\\r\n" +
            "     *30__31__32__33__34__35__36*\r\n" +
            "       \\40__41__42__43__44__45/\r\n" +
            "         \\51__52__53__54__55/\r\n" +
            "          .\\61^^62^^63^^64/. "
        ;

        const string _hexagonMedium =
            "./12vv13vv14\\.\r\n" +
            "         /21__22__23__24\\\r\n" +
            "       *31__32__33__34__35*\r\n" +
            "         \\41__42__43__44/\r\n" +
            "          .\\52^^53^^54/. "
        ;

        const string _hexagonSmall =
            " ./22vv23\\.\r\n" +
            "          *32__33__34*\r\n" +
            "           .\\42^^43/. "
        ;

        const string _hourglassLarge =
            " -01vv02vv03vv04vv05- \r\n" +
            "             \\12__13__14__15/\r\n" +
            "               \\22__23__24/\r\n" +
            "                 >33__34<\r\n" +
            "               /42__43__44\\\r\n" +
            "             /52__53__54__55\\\r\n" +
            "           -61^^62^^63^^64^^65-"
        ;

        const string _hourglassMedium =
            " -12vv13vv14vv15-\r\n" +
            "         \\22__23__24/\r\n" +
            "           >33__34<\r\n" +
            "         /42__43__44\\\r\n" +
            "       -52^^53^^54^^55-"
        ;

        const string _hourglassSmall =
            " -22vv23vv24-\r\n" +
            "         >33__34<\r\n" +
            "       -42^^43^^44-"
        ;

        const string _triangleLarge =
            " -00vv01vv02vv03vv04vv05vv06-\r\n" +
            "             \\11__12__13__14__15__16/\r\n" +
            "               \\21__22__23__24__25/\r\n" +
            "                 \\32__33__34__35/\r\n" +
            "                   \\42__43__44/\r\n" +
            "                     \\53__54/\r\n" +
            "     +63               \\63/ "
        ;

        const string _triangleMedium =
            " -12vv13vv14vv15vv16-\r\n" +
            "         \\22__23__24__25/\r\n" +
            "           \\33__34__35/\r\n" +
            "             \\43__44/\r\n" +
            "     +54       \\54/ "
        ;

        const string _triangleSmall =
            " -22vv23vv24-\r\n" +
            "             \\33__34/\r\n" +
            "         +43   \\43/ "
        ;

        const string _rhomboidLarge =
            " ./13vv14\\.\r\n" +
            "          /22__23__24\\\r\n" +
            "        /32__33__34__35\\\r\n" +
            "      -41^^42^^43^^44^^45-"
        ;

        const string _rhomboidMedium =
            " ./22vv23\\.\r\n" +
            "          /32__33__34\\\r\n" +
            "        -41^^42^^43^^44-"
        ;

        const string _rhomboidSmall =
            " ./33vv34\\.\r\n" +
            "          -42^^43^^44-"
        ;

        const string _doubleChevronLarge =
            "  ./01vv02v-03vv04\\.\r\n" +
            "           /11__12  X-  14__15\\\r\n" +
            "         /20__21/        \\24__25\\\r\n" +
            "       *30__31<            >35__36*\r\n" +
            "         \\40__41\\        /44__45/\r\n" +
            "           \\51__52  X+  54__55/\r\n" +
            "            .\\61^^62^-63^^64/. "
        ;

        const string _doubleChevronMedium =
            " ./01vv02vv03\\.\r\n" +
            "          /11__12_-13__14\\\r\n" +
            "        /20__21  X-  23__24\\\r\n" +
            "      *30__31<        >34__35*\r\n" +
            "        \\40__41  X+  43__44/\r\n" +
            "          \\51__52_+53__54/\r\n" +
            "           .\\61^^62^^63/. "
        ;

        const string _doubleChevronSmall =
            "   ./12vv13v-14vv15\\. \r\n" +
            "            /21__22  X-  24__25\\\r\n" +
            "          *31__32<        >35__36*\r\n" +
            "            \\41__42  X+  44__45/\r\n" +
            "             .\\52^^53^-54^^55/. "
        ;

        const string _chevronLeftLarge =
            " -01vv02vv03vv04\\. \r\n" +
            "            \\12__13__14__15\\ \r\n" +
            "             \\22__23__24__25\\\r\n" +
            "              >33__34__35__36*\r\n" +
            "             /42__43__44__45/\r\n" +
            "            /52__53__54__55/ \r\n" +
            "           -61^^62^^63^^64/. "
        ;

        const string _chevronLeftMedium =
            " -02vv03vv04\\. \r\n" +
            "            \\13__14__15\\ \r\n" +
            "             \\23__24__25\\\r\n" +
            "              >34__35__36*\r\n" +
            "             /43__44__45/\r\n" +
            "            /53__54__55/ \r\n" +
            "           -62^^63^^64/. "
        ;

        const string _chevronLeftSmall =
            " -02vv03\\. \r\n" +
            "            \\13__14\\ \r\n" +
            "             \\23__24\\\r\n" +
            "              >34__35*\r\n" +
            "             /43__44/\r\n" +
            "            /53__54/ \r\n" +
            "           -62^^63/. "
        ;

        const string _chevronRightLarge =
            " ./02vv03vv04vv05-\r\n" +
            "          /12__13__14__15/ \r\n" +
            "        /21__22__23__24/ \r\n" +
            "      *31__32__33__34<\r\n" +
            "        \\41__42__43__44\\ \r\n" +
            "          \\52__53__54__55\\ \r\n" +
            "           .\\62^^63^^64^^65-"
        ;

        const string _chevronRightMedium =
            "    ./02vv03vv04-\r\n" +
            "             /12__13__14/ \r\n" +
            "           /21__22__23/ \r\n" +
            "         *31__32__33<\r\n" +
            "           \\41__42__43\\ \r\n" +
            "             \\52__53__54\\ \r\n" +
            "              .\\62^^63^^64-"
        ;

        const string _chevronRightSmall =
            "        ./03vv04-\r\n" +
            "                 /13__14/\r\n" +
            "               /22__23/\r\n" +
            "             *32__33<\r\n" +
            "               \\42__43\\\r\n" +
            "                 \\53__54\\\r\n" +
            "                  .\\63^^64-"
        ;

        const string _chevronLarge =
            " -01vv02vv03\\.\r\n" +
            "            \\12__13__14\\\r\n" +
            "             >22__23__24*\r\n" +
            "            /32__33__34/\r\n" +
            "           -41^^42^^43/."
        ;

        const string _chevronMedium =
            " -01vv02\\.\r\n" +
            "            \\12__13\\\r\n" +
            "             >22__23*\r\n" +
            "            /32__33/\r\n" +
            "           -41^^42/."
        ;

        const string _chevronSmall =
            " -01vv02\\.\r\n" +
            "            >12__13*\r\n" +
            "           -21^^22/."
        ;

        const string _diamondLarge =
            " +03     /03\\\r\n" +
            "                 /13__14\\\r\n" +
            "               /22__23__24\\\r\n" +
            "             *32__33__34__35*\r\n" +
            "               \\42__43__44/\r\n" +
            "                 \\53__54/\r\n" +
            "       +63         \\63/ "
        ;

        const string _diamondMedium =
            " +13   /13\\\r\n" +
            "               /22__23\\\r\n" +
            "             *32__33__34*\r\n" +
            "               \\42__43/\r\n" +
            "       +53       \\53/ "
        ;

        const string _diamondSmall =
            " +23   /23\\\r\n" +
            "               *33__34*\r\n" +
            "       +43       \\43/ "
        ;

        /// <summary>
        /// Each array is ordered Small, Medium, Large, matching the indices
        /// PatternAndSizeToPositions reads. A pattern not in this table falls back to the small
        /// triangle.
        /// </summary>
        private static Dictionary<WMPattern, string[]> PatternLookup = new Dictionary<WMPattern, string[]>()
        {
            { WMPattern.Hexagon, new string[3]{ _hexagonSmall, _hexagonMedium, _hexagonLarge } },
            { WMPattern.Hourglass, new string[3]{ _hourglassSmall, _hourglassMedium, _hourglassLarge } },
            { WMPattern.Triangle, new string[3]{ _triangleSmall, _triangleMedium, _triangleLarge } },
            { WMPattern.Rhomboid, new string[3]{ _rhomboidSmall, _rhomboidMedium, _rhomboidLarge } },
            { WMPattern.Chevron, new string[3]{ _chevronSmall, _chevronMedium, _chevronLarge } },
            { WMPattern.Diamond, new string[3]{ _diamondSmall, _diamondMedium, _diamondLarge } },
        };

        public enum WMWallPiece
        {
            NoWall1,
            NoWall2,
            NoWall3,
            NoWall4,
            Wall1,
            Wall2,
            Wall3,
            Wall4,
            Wall5,
            Wall6,
            Wall7
        }

        const float Sin60 = 0.866025f; //sin 60 degrees
        /// <summary>
        /// Symbol roles as dispatched by ProcessPattern in a full build: '_' is a floor between two
        /// disks; 'v' and '^' are outer end walls; '/' and '\' are slanted edge walls; '.' is an
        /// end cap; '*' is an outer 45-degree corner; '&lt;' and '&gt;' are inner pads; '-' and '+'
        /// are corner walls spawned only with padding; 'X' is the 120-degree piece.
        /// </summary>
        const char TokenSpawnFloor = '_';
        const char TokenSpawnTopSpike = '+';
        const char TokenSpawnEndSpike = '-';
        const char TokenSpawnEndWallBottom = 'v';
        const char TokenSpawnEndWallTop = '^';
        const char TokenSpawnDiagonalWallRight = '/';
        const char TokenSpawnDiagonalWallLeft = '\\';
        const char TokenSpawnEndCap = '.';
        const char TokenSpawnLowerVee = 'X';
        const char TokenSpawn45 = '*';
        const char TokenSpawnRightPad = '<';
        const char TokenSpawnLeftPad = '>';


        /// <summary>
        /// Transmitters linked to the old rotators. Generate resets this list, then teardown fills
        /// it from the first non-null rotator so FinaliseObject can relink the rebuilt object.
        /// </summary>
        private IReadOnlyList<LevelEditorTransmitter> _toRelinkTo = new List<LevelEditorTransmitter>()
        {
        };

        /// <summary>
        /// Parent of every spawned piece; all spawn positions are local to it.
        /// </summary>
        public GameObject _spawnObjectParent;
        /// <summary>
        /// Used only for the Random direction. In the level editor, Generate replaces it with a
        /// generator seeded from GetHashCode; otherwise it comes from SetRandomValue.
        /// </summary>
        private FGRandom _fgRandom;

        /// <summary>
        /// Runs this object's preview, then each rotator's, so the disks spin while a speed or
        /// direction is being chosen.
        /// </summary>
        public void PreviewParameters()
        {
            Preview();

            foreach (var tee in _rotators)
            {
                if (tee.IsNotNull())
                {
                    tee.Preview();
                }
            }
        }

        /// <summary>
        /// Rotator previews are ended before the base preview.
        /// </summary>
        public override void EndPreview()
        {
            foreach (var tee in _rotators)
            {
                if (tee.IsNotNull())
                {
                    tee.EndPreview();
                }
            }
            base.EndPreview();
        }

        /// <summary>
        /// Picks the template for a pattern and size. For example, Hexagon and Medium give index 1,
        /// which is _hexagonMedium. Any unmatched pattern or size returns _triangleSmall.
        /// </summary>
        private static string PatternAndSizeToPositions(WMPattern p, WMSize size)
        {
            if (PatternLookup.TryGetValue(p, out var sizes))
            {
                switch (size)
                {
                    case WMSize.Small:
                        return sizes[0];
                    case WMSize.Medium:
                        return sizes[1];
                    case WMSize.Large:
                        return sizes[2];
                }
            }

            return _triangleSmall;
        }

        /// <summary>
        /// Builds the whole maze as soon as the component wakes, using whatever Params hold at that
        /// point. Read later rebuilds it from saved data.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            Generate(GenerateHint.Full);
        }

        /// <summary>
        /// Converts a grid cell to a local hex-layout position. Columns are one disk diameter
        /// apart, odd rows shift half a diameter left, and rows are diameter times sin 60 apart.
        /// Both axes subtract 3.5 cells. With a diameter of 10, cell 33 gives x = 30 - 5 - 35 = -10
        /// and z = (3 - 3.5) * 8.66 = -4.33.
        /// </summary>
        private Vector3 DiskCoordinateFromTextCoordinate(TextCoord coord)
        {
            float hex_height = _wheelMazeDefinition.DiskDiameter * Sin60;
            /**
            * This formula was derived from the observation of the flow of the characters in the
            * source files i.e. each character is a half-a-unit long
            */
            float widthCoord = (coord.x * _wheelMazeDefinition.DiskDiameter) - (coord.z & 1) * (_wheelMazeDefinition.DiskDiameter / 2.0f) - 3.5f * _wheelMazeDefinition.DiskDiameter;
            // Row 0 of the template text lands at the lowest z, so the first text line is the -z
            // edge of the maze.
            float depthCoord = (coord.z * hex_height) - 3.5f * hex_height;
            return new Vector3(widthCoord, 0, depthCoord);
        }

        /// <summary>
        /// Reads the characters at i and i+1 as row and column digits. It does not check that they
        /// are digits; callers rely on the template layout or test Char.IsDigit first. Out-of-range
        /// indices assert and return cell 00.
        /// </summary>
        private TextCoord CoordFromText(string txt, int i)
        {
            if (i < txt.Length && (i + 1) < txt.Length)
            {
                var first = (txt[i] - '0');
                var second = (txt[i + 1] - '0');
                return new TextCoord()
                {
                    x = second,
                    z = first
                };
            }
            MIVAREX.Utility.GDbg.assert(false, "Coord indices are not in bounds.", this);
            return new TextCoord();
        } 
         
        /// <summary>
        /// Spawns one disk for the digit pair at tokenIndex and adds its position to centroid for
        /// later centring. It records the direction in _directions and the disk in _diskItemsList,
        /// then returns the index after the pair.
        /// </summary>
        private int SpawnDisk(string tokens, int tokenIndex, ref Vector3 centroid, ref bool success)
        {
            TextCoord coord = CoordFromText(tokens, tokenIndex);//scan left to right, odd rows are offset for a hex layout
            /**
            * The different disco colours are performed via the duplicate assets as in either
            * 'clockwise' and 'counter clockwise' spin models, this is a lot or more performant
            * than performing a runtime swap of colours, so this functionality remains in the
            * editor.
            */
            int epock = 1;
            switch (Params.Direction)//maybe it would be simpler if the authored discs had no direction but the wheel executed the popy,  this would mean no wasted meshes
            {
                case WMDirection.Clockwise:
                    epock = 1;
                    break;
                case WMDirection.Counterclockwise:
                    epock = -1;
                    break;
                case WMDirection.Alternate:
                    // Uses the parity of _itemsList.Count at this moment. That list also holds
                    // walls and floors already spawned, so the sign follows the total number of
                    // pieces spawned before this disk, not just the disk count.
                    epock = (_itemsList.Count & 1) == 0 ? 1 : -1;
                    break;
                case WMDirection.Random:
                    // A draw of Range(-10, 10) that is 0 or more picks +1; otherwise -1.
                    epock = (_fgRandom.Range(-10, 10) >= 0) ? 1 : -1;
                    break;
            }

            Vector3 diskpos = DiskCoordinateFromTextCoordinate(coord);
            centroid += diskpos;
            // A +1 direction uses the forward prefab and -1 the reverse one, indexed by disk type.
            // The spawn goes through the override, so the disk also lands in _itemsList.
            GameObject obj = SpawnSubObject(epock > 0 ? _wheelMazeDefinition.SpinDisco_Forward[(int)Params.DiskType].Prefab : _wheelMazeDefinition.SpinDisco_Reverse[(int)Params.DiskType].Prefab,
                _spawnObjectParent.transform,
                diskpos,
                -1,
                Quaternion.Euler(0f, 0f, 0f),
                Vector3.zero,
                ref success);
            if (obj.IsNotNull())
            {
                _diskItemsList.Add(obj.GetComponent<LevelEditorWheelMazeObject>());
                obj.transform.localRotation = Quaternion.Euler(0f, 0.0f, 0.0f);//flip so they face towards the spin center
                _directions.Add(epock);
            }

            // Skips both digits so the column digit is not read as the start of another token.
            return tokenIndex + 2; //done 
        }

        /// <summary>
        /// Used in partial builds for '+'. If two digits follow, as in "+63", they are skipped so
        /// the disk a top spike refers to is not spawned a second time. Otherwise only the '+' is
        /// consumed. The referenced disk is spawned where its pair appears elsewhere in the
        /// template.
        /// </summary>
        private int SkipDisk(string tokens, int tokenIndex)
        {
            if (Char.IsDigit(tokens[tokenIndex + 1]) && Char.IsDigit(tokens[tokenIndex + 2]))
                return tokenIndex + 3;
            else
                return tokenIndex + 1;
        }

        /// <summary>
        /// Places a straight edge wall on a slanted side of a disk, using the disk just before the
        /// symbol if there is one, else the disk just after. The position moves half a diameter
        /// sideways and a third of a row height forward or back. The rotation is one of four
        /// 60-degree orientations, chosen by the symbol and by which neighbour was used.
        /// </summary>
        private int SpawnDiagonalWall(string tokens, int tokenIndex, bool left, ref bool success)
        {
            Vector3 pos = Vector3.zero;
            Quaternion rot = Quaternion.identity;
            float len = (_wheelMazeDefinition.DiskDiameter * Sin60) / 3.0f; //diagonals are 1/3 of the hex length
            float halfDim = _wheelMazeDefinition.DiskDiameter / 2.0f;

            if (left)
            {
                if (tokenIndex >= 2 && Char.IsDigit(tokens[tokenIndex - 1]))
                {
                    pos = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex - 2));
                    pos.x += halfDim;
                    pos.z += len;
                    rot = Quaternion.Euler(0, -60, 0);
                }
                else if (Char.IsDigit(tokens[tokenIndex + 1]))
                {
                    pos = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex + 1));
                    pos.x -= halfDim;
                    pos.z -= len;
                    rot = Quaternion.Euler(0, 120, 0);
                }
            }
            else
            {
                if (tokenIndex >= 2 && Char.IsDigit(tokens[tokenIndex - 1]))
                {
                    pos = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex - 2));
                    pos.x += halfDim;
                    pos.z -= len;
                    rot = Quaternion.Euler(0, 240, 0);
                }
                else if (Char.IsDigit(tokens[tokenIndex + 1]))
                {
                    pos = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex + 1));
                    pos.x -= halfDim;
                    pos.z += len;
                    rot = Quaternion.Euler(0, 60, 0);
                }
            }

            // Padding selects the walled variant of the straight edge. A big bouncy triangle is
            // then placed at the same spot, turned a further -90 degrees and pushed back along the
            // wall's first child's forward axis by BounceOffset.
            var wall = SpawnSubObject(Params.Padding ? _wheelMazeDefinition.EdgeStraightWall : _wheelMazeDefinition.EdgeStraight,  _spawnObjectParent.transform, pos, 0, rot, Vector3.zero, ref success);
            if (wall.IsNotNull())
            {
                SpawnSubObject(_wheelMazeDefinition.BouncyTriangleBig, _spawnObjectParent.transform, pos, 0, rot*Quaternion.Euler(0f, -90f, 0f), wall.transform.GetChild(0).transform.forward.FastMultiply(-_wheelMazeDefinition.BounceOffset), ref success);
            }

            return tokenIndex + 1;//done
        }

        /// <summary>
        /// '&gt;' stands before a disk pair, as in "&gt;33", so the disk is read at tokenIndex + 1.
        /// The inner 45-degree piece is placed half a diameter plus 2 units to its left.
        /// </summary>
        private int SpawnLeftPad(string tokens, int tokenIndex, ref bool success)
        {
            Vector3 pos = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex + 1));

            pos.x -= (_wheelMazeDefinition.DiskDiameter / 2.0f) + 2.0f; //separate fo the edge
            _ =  SpawnSubObject(Params.Padding ? _wheelMazeDefinition.Edge45InternalWall : _wheelMazeDefinition.Edge45Internal, _spawnObjectParent.transform, pos, 0, Quaternion.identity, Vector3.zero, ref success);
   
            return tokenIndex + 1;//done
        }

        /// <summary>
        /// '&lt;' follows a disk pair, as in "34&lt;", so the disk is read two characters back. The
        /// piece is placed half a diameter plus 2 units to its right, turned 180 degrees.
        /// </summary>
        private int SpawnRightPad(string tokens, int tokenIndex, ref bool success)
        {
            Vector3 pos = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex - 2));

            pos.x += (_wheelMazeDefinition.DiskDiameter / 2.0f) + 2.0f; //separate fo the edge
            _ = SpawnSubObject(Params.Padding ? _wheelMazeDefinition.Edge45InternalWall : _wheelMazeDefinition.Edge45Internal, _spawnObjectParent.transform, pos, 0, Quaternion.Euler(0f, 180.0f, 0f), Vector3.zero, ref success);

            return tokenIndex + 1;//done
        }

        /// <summary>
        /// Characters that can follow '_' for SpawnFloor to act: a second '_', '-' which drops the
        /// upper floor half, or '+' which drops the lower half.
        /// </summary>
        private bool IsValidFloorSymbol(char symbol)
        {
            return symbol == TokenSpawnFloor || symbol == TokenSpawnEndSpike || symbol == TokenSpawnTopSpike;
        }

        /// <summary>
        /// Characters that can follow 'v' or '^' for SpawnVerticalEndWall to act: another end-wall
        /// symbol or '-'.
        /// </summary>
        private bool IsValidEndFloorSymbol(char symbol)
        {
            return symbol == TokenSpawnEndWallBottom || symbol == TokenSpawnEndWallTop || symbol == TokenSpawnEndSpike;
        }

        /// <summary>
        /// Handles a '_' pair between two disks. In "11__12", the first '_' reads 11 two characters
        /// back and 12 two ahead, places floor pieces with bouncy triangles a third of a row height
        /// above and below their midpoint, and returns past the second symbol. A lone '_' not
        /// followed by a floor symbol is stepped over.
        /// </summary>
        private int SpawnFloor(string tokens, int tokenIndex, ref bool success) 
        {
            var floorSymbol = tokens[tokenIndex+1];
            /**
             * The '_' symbol will be replaced by a '+' or '-' at the ends of the rows- these are placed
             * on the opposite side to such a symbol so that the floor pieces are synchronised with the
             * wall pieces.
             */
            if (!IsValidFloorSymbol(floorSymbol))
            {
                return tokenIndex + 1;
            }
            Vector3 disc0 = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex - 2));
            Vector3 disc1 = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex + 2));

            Vector3 midPoint = disc0.FastAdd(disc1).FastMultiply(0.5f);

            // With a diameter of 10 this is 8.66 / 3, about 2.89. Diagonal walls and end walls use
            // the same third-of-a-row offset.
            var floorOffset = _wheelMazeDefinition.DiskDiameter * Sin60 / 3.0f; //this is a hex so the radius must be converted to height

            if (floorSymbol != TokenSpawnEndSpike)
            {
                Vector3 upPos = midPoint.FastAdd(Vector3.forward.FastMultiply(floorOffset));
                SpawnSubObject(_wheelMazeDefinition.FloorCentre, _spawnObjectParent.transform, upPos, 0, Quaternion.Euler(0f, 0f, 0f),Vector3.zero, ref success);
                SpawnSubObject(_wheelMazeDefinition.BouncyTriangle, _spawnObjectParent.transform, upPos, 0, Quaternion.Euler(0f, -30, 0f), Vector3.zero, ref success);
            }

            if (floorSymbol != TokenSpawnTopSpike)
            {
                Vector3 downPos = midPoint.FastSubtract(Vector3.forward.FastMultiply(floorOffset));
                SpawnSubObject(_wheelMazeDefinition.FloorCentre, _spawnObjectParent.transform, downPos, 0, Quaternion.Euler(0f, 180f, 0f), Vector3.zero, ref success);
                SpawnSubObject(_wheelMazeDefinition.BouncyTriangle, _spawnObjectParent.transform, downPos, 0, Quaternion.Euler(0f, 150, 0f), Vector3.zero, ref success);
            }

            return tokenIndex + 2;//done
        }

        /// <summary>
        /// '*' marks an outer corner at a row end. Before a disk, as in "*30", the piece goes
        /// DiskPadding to its left, turned 180 degrees. After a disk, as in "36*", it goes
        /// DiskPadding to its right, unturned. If the definition leaves this prefab empty, nothing
        /// is spawned.
        /// </summary>
        private int Spawn45(string tokens, int tokenIndex, ref bool success)
        {
            Vector3 pos = Vector3.zero;
            float rot = 0f;

            if (Char.IsDigit(tokens[tokenIndex+1])) //RHS
            {
                pos = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex + 1));
                pos.x -= DiskPadding;
                rot = 180.0f;
            }
            else if (tokenIndex >= 2 && Char.IsDigit(tokens[tokenIndex - 1])) //LHS
            {
                pos = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex - 2));
                pos.x += DiskPadding;
                rot = 0f;
            }
            else //weird case
                return  tokenIndex + 1;

            var wall =  Params.Padding ? _wheelMazeDefinition.Edge45ExternalWall : _wheelMazeDefinition.Edge45External;
            if (wall.IsNotNull()) //optional wall
            {
                _ = SpawnSubObject(wall , _spawnObjectParent.transform, pos, 0, Quaternion.Euler(0f, rot, 0f), Vector3.zero, ref success);
            
            }

            return tokenIndex + 1;//done
        }

        /// <summary>
        /// Every spawn routed through here is recorded in _itemsList, so teardown can destroy it
        /// and Generate can collect its colliders, renderers and active objects.
        /// </summary>
        protected override GameObject SpawnSubObject(GameObject obj, Transform parentObj, Vector3 localPos, int childToRotate, Quaternion rot, Vector3 additionalForwardOffset, ref bool success)
        {
            GameObject result = base.SpawnSubObject(obj, parentObj, localPos, childToRotate, rot, additionalForwardOffset, ref success);
            _itemsList.Add(result.GetComponent<LevelEditorWheelMazeObject>());
            return result;
        }

        /// <summary>
        /// Handles 'vv' on the first row and '^^' on the last, as in "01vv02". Like SpawnFloor, it
        /// reads disks two back and two ahead. It puts a floor with a bouncy triangle on the inner
        /// side and a straight edge wall with a big bouncy triangle on the outer side. 'v' puts the
        /// wall at -z and '^' at +z, matching row 0 lying at the lowest z.
        /// </summary>
        private int SpawnVerticalEndWall(string tokens, int tokenIndex, ref bool success) //important char
        {
            if (!IsValidEndFloorSymbol(tokens[tokenIndex + 1]))
            {
                return tokenIndex + 1;
            }
            var disc0 = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex - 2));
            var disc1 = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex + 2));

            var midPoint = disc0.FastAdd(disc1).FastMultiply(0.5f);

            var floorOffset = _wheelMazeDefinition.DiskDiameter * Sin60 / 3.0f;//this is a hex so the radius must be converted to height

            if (tokens[tokenIndex] == TokenSpawnEndWallBottom)//inverted
            {
                // A '-' after the symbol drops the inner floor but keeps the wall.
                if (tokens[tokenIndex + 1] != TokenSpawnEndSpike)
                {
                    Vector3 upPos = midPoint.FastAdd(Vector3.forward.FastMultiply(floorOffset));
                    SpawnSubObject(_wheelMazeDefinition.FloorCentre, _spawnObjectParent.transform, upPos, 0, Quaternion.Euler(0f, 0f, 0f), Vector3.zero, ref success);
                    SpawnSubObject(_wheelMazeDefinition.BouncyTriangle, _spawnObjectParent.transform, upPos, 0, Quaternion.Euler(0f, -30, 0f), Vector3.zero, ref success);
                }
                SpawnSubObject(Params.Padding ? _wheelMazeDefinition.EdgeStraightWall : _wheelMazeDefinition.EdgeStraight, _spawnObjectParent.transform, midPoint.FastSubtract(Vector3.forward.FastMultiply(floorOffset)), 0, Quaternion.Euler(0f, 0.0f, 0f), Vector3.zero, ref success);
                // The big triangle sits BounceOffset further out than the wall.
                SpawnSubObject(_wheelMazeDefinition.BouncyTriangleBig, _spawnObjectParent.transform, midPoint.FastSubtract(Vector3.forward.FastMultiply(floorOffset + _wheelMazeDefinition.BounceOffset)), 0, Quaternion.Euler(0, -90, 0), Vector3.zero, ref success);
            }
            else
            {
                if (tokens[tokenIndex + 1] != TokenSpawnEndSpike)
                {
                    Vector3 downPos = midPoint.FastSubtract(Vector3.forward.FastMultiply(floorOffset));
                    SpawnSubObject(_wheelMazeDefinition.FloorCentre, _spawnObjectParent.transform, downPos, 0, Quaternion.Euler(0f, 180f, 0f), Vector3.zero, ref success); 
                    SpawnSubObject(_wheelMazeDefinition.BouncyTriangle, _spawnObjectParent.transform, downPos, 0, Quaternion.Euler(0f, 150, 0f), Vector3.zero, ref success);
                }
                SpawnSubObject(Params.Padding ? _wheelMazeDefinition.EdgeStraightWall : _wheelMazeDefinition.EdgeStraight, _spawnObjectParent.transform, midPoint.FastAdd(Vector3.forward.FastMultiply(floorOffset)), 0, Quaternion.Euler(0f, 180f, 0f), Vector3.zero, ref success);
                SpawnSubObject(_wheelMazeDefinition.BouncyTriangleBig, _spawnObjectParent.transform, midPoint.FastAdd(Vector3.forward.FastMultiply(floorOffset + _wheelMazeDefinition.BounceOffset)), 0, Quaternion.Euler(0, 90, 0), Vector3.zero, ref success);
            }

            return tokenIndex + 2;//done
        }

        /// <summary>
        /// '.' caps a corner next to a diagonal wall, as in "04\." or "./01". The disk is found
        /// three characters back or two ahead through the diagonal, and the rotation comes from one
        /// of four cases. The 45-degree external piece is then pushed DiskPadding along its first
        /// child's right axis. With no such neighbour, only the '.' is consumed.
        /// </summary>
        int SpawnEndCap(string tokens, int tokenIndex, ref bool success)
        {
            Vector3 pos = Vector3.zero;
            float rot = 0f;

            if (tokenIndex >= 2 && tokens[tokenIndex - 1] == TokenSpawnDiagonalWallLeft && Char.IsDigit(tokens[tokenIndex-2]))
            {
                pos = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex - 3));
                rot = 60f;
            } else if (tokenIndex >= 2 && tokens[tokenIndex - 1] == TokenSpawnDiagonalWallRight && Char.IsDigit(tokens[tokenIndex - 2]))
            {
                pos = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex - 3));
                rot = -60f;
            } else if (tokenIndex < tokens.Length - 2 && tokens[tokenIndex + 1] == TokenSpawnDiagonalWallLeft && Char.IsDigit(tokens[tokenIndex + 2]))
            {
                pos = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex + 2));
                rot = 240f;
            } else if (tokenIndex < tokens.Length - 2 && tokens[tokenIndex + 1] == TokenSpawnDiagonalWallRight && Char.IsDigit(tokens[tokenIndex + 2]))
            {
                pos = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex + 2));
                rot = -240f;
            } else {
                return tokenIndex + 1;//pad
            }

            var wall = Params.Padding ? _wheelMazeDefinition.Edge45ExternalWall : _wheelMazeDefinition.Edge45External;
            if (wall.IsNotNull())
            {
                var wall45 = SpawnSubObject(wall, _spawnObjectParent.transform, pos, 0, Quaternion.Euler(0f, rot, 0f), Vector3.zero, ref success);
                if(wall45.IsNotNull() && wall45.transform.childCount>0)
                    wall45.transform.position = wall45.transform.position.FastAdd(wall45.transform.GetChild(0).transform.right.FastMultiply(DiskPadding));
            }

            return tokenIndex + 1;//done
        }

        /// <summary>
        /// Places a corner wall for '-' only when Padding is on. After a disk, the rotation is -120
        /// on the first disk row and -180 on later rows. Before a disk, it is 0 until any disk has
        /// spawned and 60 afterwards. In the large hourglass, "-01" gets 0, "05-" gets -120, "-61"
        /// gets 60 and "65-" gets -180.
        /// </summary>
        int SpawnEndSpike(string tokens, int tokenIndex, int topRow, ref bool success) //important char
        {
            if (!Params.Padding)
                return tokenIndex + 1;

            Vector3 pos = Vector3.zero;
            float rot = 0f;

            if (tokenIndex >= 2&& Char.IsDigit(tokens[tokenIndex - 1]))
            {
                pos = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex - 2));
                rot = -120f;
                // Row digit of the preceding pair, compared with topRow, the row of the first disk
                // spawned.
                var rowOfThisToken = (tokens[tokenIndex-2]-48);
                if (topRow != -1 && rowOfThisToken!=topRow)
                {
                    rot = -180f;
                }
            }
            else if (Char.IsDigit(tokens[tokenIndex+1]))
            {
                pos = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex + 1));
                rot = 0f;
                if (topRow != -1)
                {
                    rot = 60f;
                }
            }
            else
            {
                return tokenIndex + 1;//pad
            }

            var wall = _wheelMazeDefinition.EdgeCornerWall;
            SpawnSubObject(wall, _spawnObjectParent.transform, pos, 0, Quaternion.Euler(0f, rot, 0f), Vector3.zero, ref success);

            return tokenIndex + 1;//done
        }

        /// <summary>
        /// '+' is followed by the pair of a disk placed elsewhere in the template, so three
        /// characters are consumed and no disk is spawned here. With padding, a corner wall is set
        /// on that disk. It is rotated -60 when no disk has spawned yet, as with "+03" opening the
        /// large diamond, and 120 afterwards, as with "+63" on its last line.
        /// </summary>
        int SpawnTopSpike(string tokens, int tokenIndex, int topRow, ref bool success) //important char
        {
            if (!Params.Padding)
                return tokenIndex + 3;

            Vector3 pos = Vector3.zero;
            float rot = 0f;

            if (topRow != -1)
            {
                pos = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex + 1));
                rot = 120f;
             }
             else{
                
                pos = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex + 1));
                rot = -60f;
            }


            var wall = _wheelMazeDefinition.EdgeCornerWall;
            SpawnSubObject(wall, _spawnObjectParent.transform, pos, 0, Quaternion.Euler(0f, rot, 0f), Vector3.zero, ref success);

            return tokenIndex + 3;//done
        }

        /// <summary>
        /// 'X' followed by '+' or '-' places a 120-degree piece midway between the disks four
        /// characters back and four ahead, as in "12  X-  14". '+' sets the inner child's rotation
        /// to 0 and '-' sets it to 180. The piece is instantiated directly rather than through
        /// SpawnSubObject, so it is added to _itemsList by hand, and a null result clears success.
        /// </summary>
        int SpawnLowerVee(string tokens, int tokenIndex, ref bool success)
        {
            float rot = 0f;

            if (tokens[tokenIndex + 1] == TokenSpawnTopSpike)
            {
                rot = 0f;
                
            }else if (tokens[tokenIndex + 1] == TokenSpawnEndSpike)
            {
                rot = 180f;
            }
            else
            {
                return tokenIndex;
            }
        
               var disc0 = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex - 4));
                var disc1 = DiskCoordinateFromTextCoordinate(CoordFromText(tokens, tokenIndex + 4));

                var midPoint = disc0.FastAdd(disc1).FastMultiply(0.5f);

            GameObject obj = Params.Padding ? _wheelMazeDefinition.Edge120Wall : _wheelMazeDefinition.Edge120Internal;
            obj = UnityEngine.Object.Instantiate(obj);
            if (obj.IsNotNull())
            {
                obj.transform.parent = _spawnObjectParent.transform;

                if (obj.transform.childCount > 0)
                {
                    obj.transform.GetChild(0).localRotation = Quaternion.Euler(0f, rot, 0f);
                }

                // Pushed along the piece's forward axis by Edge120Offset from the midpoint.
                obj.transform.localPosition = midPoint.FastAdd(obj.transform.forward.FastMultiply(_wheelMazeDefinition.Edge120Offset));
                _itemsList.Add(obj.GetComponent<LevelEditorWheelMazeObject>());
            }
            else
            {
                success = false;
            }

            return tokenIndex + 2;//done
        }


        /// <summary>
        /// Rebuilds according to hint. Full destroys all pieces and rescans the whole template;
        /// Partial destroys and respawns only the disks; any other hint spawns nothing. Every hint
        /// then refreshes rigid bodies, runtime speed, rotator positions, the cost responder and
        /// the _backup snapshot. Returns false when a spawn failed, which also ends the template
        /// scan early.
        /// </summary>
        public override bool Generate(GenerateHint hint)
        {
            bool success = true;
			if(Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
			{
				if(LevelEditorRandomManager.Instance != null)
				{
					// A fresh generator per build, seeded from this instance's hash code, feeds
					// the Random direction in SpawnDisk.
					_fgRandom = LevelEditorRandomManager.Instance.CreateNewFGRandom((uint)GetHashCode());
				}
				else
				{
					GDbg.DebugLogError("LevelEditorRandomManager is null, this shouldn't happen");
				}
			}
            // Reset before teardown, because teardown stores the old rotators' transmitter links
            // here for FinaliseObject further down.
            _toRelinkTo = new List<LevelEditorTransmitter>();

            if (hint == GenerateHint.Partial || hint == GenerateHint.Full)
            {
                if (hint == GenerateHint.Full)//remove base platforms for integrated mesh
                {
                    TearDownGeneratedObjects();
                    _group = null;//probably not necessary
                    // In a full build, the group of the parent placeable is read again after
                    // teardown.
                    if (_placeableObject.ParentObject.IsNotNull())
                    {
                        _group = _placeableObject.ParentObject.ObjectGroup;
                    }
                }
                else if (hint == GenerateHint.Partial)//don't remove base platforms, and remove items we don't pool
                {
                    TearDownDisks();
                }

                ProcessMazeTemplate(hint);

                /**
                 * Rebuild these data structures since some items have been removed
                 */

                _colliderArr.Clear();
                _rendererArr.Clear();
                _activeObjectArr.Clear();
                // This object stays first in the active-object array, followed by each piece's own
                // active objects.
                _activeObjectArr.Add(this);
                for (int i = 0, c = _itemsList.Count; i < c; i++)
                {
                    var toSpin = _itemsList[i];
                    for (int j = 0, jn = toSpin.Colliders.Count; j < jn; j++)
                    {
                        var bsc = toSpin.Colliders[j];
                        _colliderArr.AddRange(bsc.OwnColliders);
                    }
                    _rendererArr.AddRange(toSpin.Renderers);
                    _activeObjectArr.AddRange(toSpin.ActiveObjects);
                }

                // Runs after the arrays are rebuilt, because it hands _activeObjectArr to _lepo
                // and matches rotators against it.
                ApplyDiskParameters();
                FinaliseObject(gameObject, _toRelinkTo);
            }
            // Rigid bodies come only from disks and are gathered for every hint, including soft
            // updates that spawn nothing.
            _rigidBodyArr.Clear();
            for (int i = 0; i < _diskItemsList.Count; i++)
            {
                _rigidBodyArr.AddRange(_diskItemsList[i].RigidBodies);
            }

            _lepo.FindRigidBodyStateAndDisableLODControllers(_rigidBodyArr);
            
            _runtimeSpeed = GetRotationsSpeed();

            for (int i = 0, c = _rotators.Count; i < c; i++)
            {
                LevelEditorCommonRotator rotator = _rotators[i];
                if (rotator.IsNotNull())
                {
                    // Rotators are put back at their parent's origin after each build.
                    rotator.transform.localPosition = Vector3.zero;
                }
            }

            NotifyResponders();
            // Taken last so the snapshot matches what was just built. This is why UpdateWheelMaze
            // calls TestForWallErasure before Generate.
            _backup.CopyFrom(Params);
            return success;
        }

        /// <summary>
        /// Spawns the template, then moves the pieces so the average disk position becomes the
        /// local origin, raised by VerticalOffset. It then applies the disk type's configuration
        /// and collects the disks' active rotators.
        /// </summary>
        private bool ProcessMazeTemplate(GenerateHint hint)
        {
            bool success = ProcessPattern(out int recordedDiskCount, out var disksCentroid, hint);

            if (recordedDiskCount > 0)
            {
                disksCentroid = disksCentroid.FastDivide(recordedDiskCount);
            }

            // This y is subtracted from each piece below, so lowering it raises the pieces. With
            // disks at y 0 and VerticalOffset 1, they end at y 1. Disks at x -10 and 0 give a
            // centroid x of -5, so they move to -5 and 5.
            disksCentroid.y -= _wheelMazeDefinition.VerticalOffset;//center these slightly on the base

            // A full build shifts every piece. A partial build shifts only the new disks, because
            // the walls and floors kept from the last full build were already shifted, and with
            // pattern and size unchanged the centroid is the same.
            if (hint == GenerateHint.Full)
            {
                /**
                 * Mass shift whole collection around world center.
                 */
                for (int i = 0, c = _itemsList.Count; i < c; i++)
                {
                    LevelEditorWheelMazeObject bite = _itemsList[i];
                    if (bite.IsNull())
                        continue;

                    Vector3 pos = bite.transform.localPosition;
                    bite.transform.localPosition = pos.FastSubtract(disksCentroid);
                }
            }
            else
            {
                /**
                 * Mass shift whole collection around world center.
                 */
                for (int i = 0, c = _diskItemsList.Count; i < c; i++)
                {
                    LevelEditorWheelMazeObject bite = _diskItemsList[i];
                    Vector3 pos = bite.transform.localPosition;
                    bite.transform.localPosition = pos.FastSubtract(disksCentroid);
                }
            }

            var discs = _wheelMazeDefinition.SpinDisco_Forward;//forward and back have the same config names etc
            foreach (var tIt in discs)
            {
                // Only the first entry matching the disk type is used, and an empty config name
                // leaves the disks as spawned.
                if (tIt.DiskType == Params.DiskType)
                {
                    if (!string.IsNullOrEmpty(tIt.ConfigName))
                    {
                        ConfigureDisks(tIt);
                    }

                    break;
                }
            }

            /**
             * Gather up the rotator assets
             */
            for (int i = 0, n = _diskItemsList.Count; i < n; i++)
            {
                LevelEditorWheelMazeObject item = _diskItemsList[i];
                if (item.IsNotNull())
                {
                    for (int j = 0, kn = item.Rotators.Count; j < kn; j++)
                    {
                        var rotator = item.Rotators[j];
                        if (rotator.IsNotNull())
                        {
                            // Each rotator is tied to this maze's placeable object. Only rotators
                            // whose GameObject is active are kept for speed, direction and preview
                            // control.
                            rotator._placeableObject = _lepo;
                            rotator.SkipObstacleConversion = true;
                            if (rotator.gameObject.activeSelf)
                            {
                                _rotators.Add(rotator);
                            }
                        }
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Hands the rebuilt active objects to _lepo, sets their start state, then gives each
        /// rotator that is also an active object the spin sense of its disk from _directions.
        /// </summary>
        private void ApplyDiskParameters()
        {
            if (_lepo.IsNotNull())
            {
                _lepo.CacheActiveObjects(_activeObjectArr);

                for (int i = 0; i < _lepo.AllActiveObjects.Length; i++)
                {
                    // Every cached active object gets this object's startsActive value.
                    _lepo.AllActiveObjects[i].SetStartActive(startsActive, false);
                }

                int discIndex = 0;

                for (int i = 0, n = _rotators.Count; i < n; i++)
                {
                    LevelEditorCommonRotator rotator = _rotators[i];
                    if (rotator.IsNotNull() && _activeObjectArr.Contains(rotator))
                    {
                        // discIndex advances only for matched rotators, so the k-th matched
                        // rotator takes the k-th disk direction. This lines up while each disk
                        // yields one active rotator, in spawn order.
                        rotator.SetInvertedRotation(_directions[discIndex] < 0);
                        discIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the named configuration to every disk that has a configuration component; other
        /// disks are skipped.
        /// </summary>
        private void ConfigureDisks(WheelMazeScriptableObject.Discos disco)
        {
            for (int i = 0, n = _diskItemsList.Count; i < n; i++)
            {
                LevelEditorWheelMazeObject item = _diskItemsList[i];
                if (item.IsNull() || item.Config.IsNull())
                    continue;
                
                item.Config.SetConfiguration(disco.ConfigName);
            }
        }

        /// <summary>
        /// Walks the template one token at a time; each spawner returns the index to resume from.
        /// Digits reached by the scan spawn disks. Other symbols spawn pieces only in a full build;
        /// a partial build just steps past them, skipping the pair after '+'. topRow records the
        /// first disk's row and steers spike rotations.
        /// </summary>
        private bool ProcessPattern(out int diskCount, out Vector3 diskCentroid, GenerateHint hint)
        {
            bool success=true;
            int topRow = -1;
            string positions = PatternAndSizeToPositions(Params.Pattern, Params.Size);

            diskCentroid=Vector3.zero;
            diskCount=0;

            for (int i = 0, x = 0; i < positions.Length; i = x)
            {
                if (Char.IsDigit(positions[i]))
                {
                    // Set once, from the first disk in template order, before any later spike
                    // reads it.
                    if(topRow == -1)
                        topRow = positions[i] - '0';
                    x = SpawnDisk(positions, i, ref diskCentroid, ref success);
                    diskCount++;
                }else if (hint == GenerateHint.Partial) //we do not want to spawn any of this geo when we are doing discs-only updates
                {
                    // In a partial build, '+' is the one symbol that needs care, because the pair
                    // after it is not a disk of its own.
                    if (positions[i] == '+')
                    {
                        x = SkipDisk(positions, i);
                    }
                    else
                    {
                        x = i + 1;
                    }
                }
                else if (hint == GenerateHint.Full)
                {
                    if (positions[i] == TokenSpawnLeftPad)
                    {
                        x = SpawnLeftPad(positions, i, ref success);
                    }
                    else if (positions[i] == TokenSpawnRightPad)
                    {
                        x = SpawnRightPad(positions, i, ref success);
                    }
                    else if (positions[i] == TokenSpawnDiagonalWallLeft)
                    {
                        x = SpawnDiagonalWall(positions, i, true, ref success);
                    }
                    else if (positions[i] == TokenSpawnDiagonalWallRight)
                    {
                        x = SpawnDiagonalWall(positions, i, false, ref success);
                    }
                    else if (positions[i] == TokenSpawnFloor)
                    {
                        x = SpawnFloor(positions, i, ref success);
                    }
                    else if (positions[i] == TokenSpawn45)
                    {
                        x = Spawn45(positions, i, ref success);
                    }
                    else if (positions[i] == TokenSpawnEndWallBottom || positions[i] == TokenSpawnEndWallTop)
                    {
                        x = SpawnVerticalEndWall(positions, i, ref success);
                    }
                    else if (positions[i] == TokenSpawnEndCap)
                    {
                        x = SpawnEndCap(positions, i, ref success);
                    }
                    else if (positions[i] == TokenSpawnEndSpike)
                    {
                        x = SpawnEndSpike(positions, i, topRow, ref success);
                    }
                    else if (positions[i] == TokenSpawnTopSpike)
                    {
                        x = SpawnTopSpike(positions, i, topRow, ref success);
                    }
                    else if (positions[i] == TokenSpawnLowerVee)
                    {
                        x = SpawnLowerVee(positions, i, ref success);
                    }
                    else
                    {
                        x = i + 1;
                    }
                }
                else
                {
                    x = i + 1;
                }

                // A failed spawn ends the scan, leaving whatever was already spawned in place.
                if (!success)
                {
                    break;
                }
            }

            return success;
        }

        /// <summary>
        /// Keeps the cost override in step with the current size and pattern after every Generate.
        /// </summary>
        private void NotifyResponders()
        {
            if (_costOverride.IsNotNull())
            {
                _costOverride.SetSize(Params.Size);
                _costOverride.SetPattern(Params.Pattern);
            }
        }

        /// <summary>
        /// When this maze is in a group and its padding, pattern or size differs from the last
        /// build, every wall item in that group is removed and the maze is detached from its
        /// parent. Changes to direction, speed and disk type keep the walls.
        /// </summary>
        private void TestForWallErasure()
        {
            if (_lepo.ParentObject.IsNull()) return;
            if (_backup.Padding != Params.Padding || _backup.Pattern != Params.Pattern ||
                _backup.Size != Params.Size)
            {
                var group = _lepo.ParentObject.GetAllObjectsInGroup();
                List<LevelEditorPlaceableObject> toRemove = new List<LevelEditorPlaceableObject>();
                foreach (var id in group)
                {
                    if (LevelEditorWallController.IsWallItem(id))
                        toRemove.Add(id);
                }
                
                foreach (var id in toRemove)
                    LevelEditorWallController.RemoveWallItem(id, true, false, false);

                // Detaching ends the grouping, so later calls return at the first check.
                _lepo.ParentObject = null;
            }
        }

        /// <summary>
        /// Turns off the hover outline on the placeable object. Skipped when there are no outline
        /// renderers or no outline manager; called before disks are destroyed.
        /// </summary>
        private void HideOutline()
        {
            if (_lepo.IsNotNull() && _lepo.OutlineRenderers.Length > 0)
            {
                LevelEditorOutlineManager outlineManager = LevelEditorOutlineManager.Instance;
                if (outlineManager.IsNotNull())
                {
                    outlineManager.EnableOutline(false, LevelEditorOutlineManager.Instance.ColorHover, _lepo.gameObject, _lepo.OutlineRenderers);
                }
            }
        }

        /// <summary>
        /// Removes the rotators from the active-object array and keeps the first non-null rotator's
        /// linked transmitters in _toRelinkTo for Generate to relink. Then destroys every spawned
        /// piece and empties the piece, disk and direction lists.
        /// </summary>
        public override void TearDownGeneratedObjects()
        {
            bool gotTransmitters = true;
            for (int i = 0, n = _rotators.Count; i < n; i++)
            {
                LevelEditorCommonRotator comp = _rotators[i];
                _activeObjectArr.Remove(comp);
                if (gotTransmitters && comp.IsNotNull())
                {
                    _toRelinkTo = comp.LinkedTransmitters;
                    gotTransmitters = false;
                }
            }
            
            for (int i = 0, n = _itemsList.Count; i < n; i++)
                _itemsList[i].gameObject.SafeDestroy();
            _itemsList.Clear();
            _diskItemsList.Clear();
            _directions.Clear();
            _rotators.RemoveAll(r => r.IsNull());
            base.TearDownGeneratedObjects();
        }

        /// <summary>
        /// Partial counterpart of TearDownGeneratedObjects. It hides the outline and keeps
        /// transmitter links the same way, but destroys only disk pieces. It also removes them from
        /// _itemsList, so the walls and floors stay tracked for the next partial build.
        /// </summary>
        private void TearDownDisks()
        {
            HideOutline();
            bool gotTransmitters = true;
            for (int i = 0, n = _rotators.Count; i < n; i++)
            {
                LevelEditorCommonRotator comp = _rotators[i];
                if (gotTransmitters && comp.IsNotNull())
                {
                    _toRelinkTo = comp.LinkedTransmitters;
                    gotTransmitters = false;
                }
                _activeObjectArr.Remove(comp);
            }

            for (int i = 0, n = _diskItemsList.Count; i < n; i++)
            {
                var toRemove = _diskItemsList[i];
                if (toRemove.IsNull())
                    continue;
                if (_itemsList.Contains(toRemove))
                {
                    _itemsList.Remove(toRemove);
                }

                toRemove.gameObject.SafeDestroy();

            }
            _diskItemsList.Clear();
            _directions.Clear();
            _rotators.RemoveAll(r => r.IsNull());
        }

        /// <summary>
        /// Speed that SetWheelSpeeds passes to each rotator; an unmatched value gives 1.
        /// </summary>
        private float GetRotationsSpeed()
        {
            switch (Params.Speed)
            {
                case WMSpeed.Fast:
                return 1.5f;
                case WMSpeed.Medium:
                return 1f;
                case WMSpeed.Slow:
                return 0.5f;
            }
            return 1f;
        }

        /// <summary>
        /// Forwards the active state to each rotator, then pushes the current speed to all of them.
        /// </summary>
        public override void StartActiveObject(bool newState)
        {
            base.StartActiveObject(newState);

            for(int i = 0, c = _rotators.Count; i < c; i++)
            {
                LevelEditorCommonRotator rotator = _rotators[i];
                if (rotator.IsNotNull())
                {
                    rotator.StartActiveObject(newState);
                }
            }

            SetWheelSpeeds();
        }

        /// <summary>
        /// Sets every rotator in _rotators to the speed that matches Params.Speed.
        /// </summary>
        private void SetWheelSpeeds()
        {
            _runtimeSpeed = GetRotationsSpeed();
            for (int i = 0, c = _rotators.Count; i < c; i++)
            {
                _rotators[i].SetRotationSpeed(_runtimeSpeed);
            }
        }

        public override void EndActiveObject()
        {
            base.EndActiveObject();
            _runtimeSpeed = GetRotationsSpeed();
        }

        /// <summary>
        /// Supplies the generator used for Random directions; Generate replaces it while in the
        /// level editor.
        /// </summary>
        public void SetRandomValue(FGRandom fgRandom)
        {
            _fgRandom = fgRandom;
        }

        /// <summary>
        /// Base fields first, then the maze parameters, into the same schema.
        /// </summary>
        public override void Write(UGCObjectDataSchema schema)
        {
            base.Write(schema);
            Params.Write(schema);
        }

        /// <summary>
        /// Loading removes group walls if the loaded shape differs from the last build, then
        /// rebuilds everything from the loaded parameters.
        /// </summary>
        public override void Read(UGCObjectDataSchema schema)
        {
            base.Read(schema);
            Params.Read(schema);
            TestForWallErasure();
            UpdateWheelMaze(GenerateHint.Full);
        }

        /// <summary>
        /// Localisation keys shown in the parameter menu, one per value; an unlisted value gives an
        /// empty string. The size, direction, speed and disk type helpers below follow the same
        /// scheme.
        /// </summary>
        private string GetPatternStringID(WMPattern param)
        {
            switch (param)
            {
                case WMPattern.Hexagon: return "wle_param_45";
                case WMPattern.Hourglass: return "wle_param_46";
                case WMPattern.Triangle: return "wle_param_47";
                case WMPattern.Rhomboid: return "wle_param_48";
                case WMPattern.Chevron: return "wle_param_49";
                case WMPattern.Diamond: return "wle_param_50";
            }
            return string.Empty;
        }

        private string GetSizeStringID(WMSize param)
        {
            switch (param)
            {
                case WMSize.Small: return "wle_param_04";
                case WMSize.Medium: return "wle_param_06";
                case WMSize.Large: return "wle_param_06";
            }
            return string.Empty;
        }

        private string GetDirectionStringID(WMDirection param)
        {
            switch (param)
            {
                case WMDirection.Clockwise: return "wle_param_20";
                case WMDirection.Counterclockwise: return "wle_param_21";
                case WMDirection.Alternate: return "wle_param_58";
                case WMDirection.Random: return "wle_param_08";
            }
            return string.Empty;
        }

        private string GetSpeedStringID(WMSpeed param)
        {
            switch (param)
            {
                case WMSpeed.Slow: return "wle_param_10";
                case WMSpeed.Medium: return "wle_param_13";
                case WMSpeed.Fast: return "wle_param_11";
            }
            return string.Empty;
        }

        private string GetDiskTypeStringID(WMDiskType param)
        {
            switch (param)
            {
                case WMDiskType.Wheel: return "wle_param_53";
                case WMDiskType.Beam: return "wle_param_54";
                case WMDiskType.DoubleBeam: return "wle_param_55";
            }
            return string.Empty;
        }
        /// <summary>
        /// Case-insensitive lookup from a disk type name to its menu key; an unknown name is
        /// returned unchanged.
        /// </summary>
        public static string GetDiskTypeStringID(string text)
        {
            switch (text.ToLower())
            {
                case "beam": return "wle_param_54";
                case "doublebeam": return "wle_param_55";
                case "wheel": return "wle_param_53";
            }
            return text;
        }

        /// <summary>
        /// Builds menu entries for shape, optional padding, size, direction, speed and disk type.
        /// Each entry starts at the current value's index in Enum.GetValues order, and each
        /// callback casts the chosen index back to the enum, so enum values must run 0, 1, 2 in
        /// declaration order. Shape and size rebuild in full, direction and disk type rebuild only
        /// disks, and speed does a soft update.
        /// </summary>
        public LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameters()
        {
            List<LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry> entries = new List<LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry>(6);

            var patterns = (WMPattern[])Enum.GetValues(typeof(WMPattern));
            var shapes = new string[patterns.Length];

            int shapeIndex = 0;

            for (int i = 0; i < patterns.Length; i++)
            {
                shapes[i] = GetPatternStringID(patterns[i]);
                if (Params.Pattern == patterns[i])
                    shapeIndex = i;
            }

            entries.Add(ParameterUtils.CreateStringEntry("wle_shape", shapeIndex, shapes, ParameterWrapMode.Wrap,
                index =>
                {
                    Params.Pattern = (WMPattern) index;
                    UpdateWheelMaze(GenerateHint.Full);
                }, null, _costOverride.OverridePatternCost()));

            // The padding toggle is added only while padding is on.
            if (Params.Padding)
            {
                entries.Add(ParameterUtils.CreateBoolEntry("wle_param_51", Params.Padding,
                    ParameterWrapMode.Wrap, value =>
                {
                    Params.Padding = value;
                    UpdateWheelMaze(GenerateHint.Full);
                }));
            }

            var sizes = (WMSize[]) Enum.GetValues(typeof(WMSize));
            var sizeIndex = 0;
            // The last WMSize value is left out of the size list unless the current size is Large.
            var extraSize = Params.Size == WMSize.Large;
            var numberOfSizes = sizes.Length - (extraSize ? 0 : 1);
            var sizeStrings = new string[numberOfSizes];
            
            for (int i = 0; i < numberOfSizes; i++)
            {
                if (Params.Size == sizes[i])
                    sizeIndex = i;
                sizeStrings[i] = GetSizeStringID(sizes[i]);
            }

            entries.Add(ParameterUtils.CreateStringEntry("wle_size", sizeIndex, sizeStrings, ParameterWrapMode.Wrap,
                index =>
                {
                    UpdateWheelMazeSize(index);
                }, null, _costOverride.OverrideSizeCost()));

            var directions = (WMDirection[])Enum.GetValues(typeof(WMDirection));
            var directionStrings = new string[directions.Length];
            
            int directionIndex = 0;

            for (int i = 0; i < directions.Length; i++)
            {
                directionStrings[i] = GetDirectionStringID(directions[i]);
                if (Params.Direction == directions[i])
                    directionIndex = i;
            }

            entries.Add(ParameterUtils.CreateStringEntry("wle_param_28", directionIndex, directionStrings, ParameterWrapMode.Wrap,
                index =>
                {
                    // Direction only affects disks, so a partial build is enough, followed by a
                    // fresh preview of the new spin.
                    Params.Direction = (WMDirection)index;
                    UpdateWheelMaze(GenerateHint.Partial);
                    PreviewParameters();
                }, PreviewParameters));

            var speeds = (WMSpeed[])Enum.GetValues(typeof(WMSpeed));
            var speedStrings = new string[speeds.Length];
            int speedIndex = 0;

            for (int i = 0; i < speeds.Length; i++)
            {
                speedStrings[i] = GetSpeedStringID(speeds[i]);
                if (Params.Speed == speeds[i])
                    speedIndex = i;
            }
            
            var speedSelect = new ParameterSelected(PreviewParameters);
            
            entries.Add(ParameterUtils.CreateStringEntry("wle_param_44", speedIndex, speedStrings, ParameterWrapMode.Wrap,
                index =>
                {
                    // The running preview is stopped before the soft update and restarted after
                    // it, so the rotators pick up the new speed.
                    EndPreview();
                    
                    Params.Speed = (WMSpeed)index;
                    UpdateWheelMaze(GenerateHint.Soft);
                    PreviewParameters();
                }, speedSelect));

            // Names come from the enum, then LocaliseParameters overwrites them in place with menu
            // keys by index.
            var diskNames = EnumHelpers.GetStringsAndIndexOfValue<WMDiskType>(Params.DiskType, out var activeIndex);
            LocaliseParameters(diskNames);
            entries.Add(ParameterUtils.CreateStringEntry("wle_disk", activeIndex, diskNames, ParameterWrapMode.Wrap,
                index =>
                {
                    Params.DiskType = (WMDiskType)index;
                        UpdateWheelMaze(GenerateHint.Partial);
                }));

            return entries.ToArray();
        }

        /// <summary>
        /// Reapplies the speed and tells each rotator that its previewed value changed.
        /// </summary>
        private void NotifyPreviewChanged()
        {
            SetWheelSpeeds();
            for (int i = 0, c = _rotators.Count; i < c; i++)
            {
                LevelEditorCommonRotator rotator = _rotators[i];
                if (rotator.IsNotNull())
                {
                    rotator.PreviewValueChanged();
                }
            }
        }

        /// <summary>
        /// Replaces each name with the key for the disk type at the same index, so the array order
        /// must match the enum values.
        /// </summary>
        private void LocaliseParameters(string[] diskNames)
        {
            for (int i = 0; i < diskNames.Length; i++)
            {
                var type = (WMDiskType) i;
                diskNames[i] = GetDiskTypeStringID(type);
            }
        }

        /// <summary>
        /// Each Update method sets one parameter and rebuilds with the lightest hint that covers
        /// it: Full for pattern, size and padding, Partial for direction, Soft for speed.
        /// </summary>
        public void UpdateWheelMazePattern(int index)
        {
            Params.Pattern = (WMPattern)index;
            UpdateWheelMaze(GenerateHint.Full);
        }

        public void UpdateWheelMazeSize(int index)
        {
            Params.Size = (WMSize)index;
            UpdateWheelMaze(GenerateHint.Full);
        }

        public void UpdateWheelMazeSpeed(int index)
        {
            Params.Speed = (WMSpeed)index;
            UpdateWheelMaze(GenerateHint.Soft);
        }

        public void UpdateWheelMazeDirection(int index)
        {
            Params.Direction = (WMDirection)index;
            UpdateWheelMaze(GenerateHint.Partial);
        }

        public void UpdateWheelPadding(bool value)
        {
            Params.Padding = value;
            UpdateWheelMaze(GenerateHint.Full);
        }

        /// <summary>
        /// Stores the speed-change settings, then does a soft update that respawns nothing.
        /// </summary>
        public void UpdateWheelSpeed(bool change, int start, int end)
        {
            Params.WheelSpeedChanges = change;
            Params.StartSpeed = start;
            Params.EndSpeed = end;
            UpdateWheelMaze(GenerateHint.Soft);
        }

        /// <summary>
        /// Common path for parameter changes. It resets layers and erases group walls if the shape
        /// changed, which must happen before Generate refreshes _backup. After the rebuild, the
        /// editor is told of the updated selection unless the update was soft. Build cost is
        /// unregistered and registered again to match the new state, and default layers and editor
        /// selection are refreshed last.
        /// </summary>
        public void UpdateWheelMaze(GenerateHint hint)
        {
            _lepo.ResetLayerForThisAndChildren();
            TestForWallErasure();
            Generate(hint);

            var manager = LevelEditorManager.Instance;
            if (manager.IsNotNull())
            {
                if (hint != GenerateHint.Soft)
                {
                    manager.OnSelectedObjectUpdated(true, null);
                }

                manager.CostManager.UnregisterBuildCost(_placeableObject);
                manager.CostManager.RegisterBuildCost(_placeableObject);
            }

            _lepo.FindDefaultLayers();

            if (Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
            {
                _lepo.OnSelectInGameEditor();
            }
        }
    }
