// Grid map file format (".grid"), plain UTF-8 text, lines split by \n (a \r before it is ignored):
//
//   SOGGRID 1
//   <width> <height> <cellSize> <originX> <originZ>
//   <row 0>
//   <row 1>
//   ...
//   <row height-1>
//
// - Line 1 is the magic word and the format version, 1.
// - Line 2: width and height are the number of cells along x and along z (both at least 1);
//   cellSize, originX and originZ are integers in thousandths of a world unit (the unit of posX,
//   posZ and the config tables), cellSize at least 1. (originX, originZ) is the corner of cell
//   (0, 0); cell (cx, cz) covers x in [originX + cx * cellSize, originX + (cx + 1) * cellSize)
//   and the same along z.
// - Then exactly height row lines. Row line k holds the cells cz = k, character j being cell
//   cx = j, so the first row is the one at the lowest z. Each row is width characters: '.' is a
//   walkable cell, '#' a blocked one.
// - Anything after the last row must be blank.
//
// Example, 4 by 3 cells of 1 world unit from (-2, 0), with cell (1, 1) blocked:
//
//   SOGGRID 1
//   4 3 1000 -2000 0
//   ....
//   .#..
//   ....

using System;
using System.Globalization;
using System.Text;

namespace Sog
{
    /// <summary>Reads a GridMap from the grid file format described at the top of this file.</summary>
    public static class GridBuilder
    {
        public const string Magic = "SOGGRID";
        public const int Version = 1;

        /// <summary>
        /// Builds the map of the given file bytes for game. Malformed data throws FormatException
        /// naming the line at fault.
        /// </summary>
        public static GridMap ReadFromData(GameApp game, byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                throw new FormatException("GridBuilder.ReadFromData: no grid data");
            }
            string text = Encoding.UTF8.GetString(data);
            if (text.Length > 0 && text[0] == '\uFEFF')
            {
                text = text.Substring(1);
            }
            string[] lines = text.Replace("\r", string.Empty).Split('\n');

            string[] head = SplitFields(lines, 0);
            int version;
            if (head.Length != 2 || head[0] != Magic || !int.TryParse(head[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out version) || version != Version)
            {
                throw new FormatException("GridBuilder.ReadFromData line 1: expected '" + Magic + " " + Version + "'");
            }

            string[] size = SplitFields(lines, 1);
            int[] numbers = new int[5];
            if (size.Length != numbers.Length)
            {
                throw new FormatException("GridBuilder.ReadFromData line 2: expected width height cellSize originX originZ");
            }
            for (int i = 0; i < numbers.Length; i++)
            {
                if (!int.TryParse(size[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out numbers[i]))
                {
                    throw new FormatException("GridBuilder.ReadFromData line 2: '" + size[i] + "' is not an integer");
                }
            }
            int width = numbers[0];
            int height = numbers[1];
            int cellSize = numbers[2];
            if (width < 1 || height < 1 || cellSize < 1)
            {
                throw new FormatException("GridBuilder.ReadFromData line 2: width, height and cellSize must be at least 1");
            }
            if (lines.Length < 2 + height)
            {
                throw new FormatException("GridBuilder.ReadFromData: " + height + " rows expected, " + (lines.Length - 2) + " found");
            }

            bool[] walkable = new bool[(long)width * height];
            for (int cz = 0; cz < height; cz++)
            {
                string row = lines[2 + cz];
                if (row.Length != width)
                {
                    throw new FormatException("GridBuilder.ReadFromData line " + (3 + cz) + ": " + width + " cells expected, " + row.Length + " found");
                }
                for (int cx = 0; cx < width; cx++)
                {
                    char c = row[cx];
                    if (c == '.')
                    {
                        walkable[cz * width + cx] = true;
                    }
                    else if (c != '#')
                    {
                        throw new FormatException("GridBuilder.ReadFromData line " + (3 + cz) + ": cell '" + c + "' is neither '.' nor '#'");
                    }
                }
            }
            for (int i = 2 + height; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length > 0)
                {
                    throw new FormatException("GridBuilder.ReadFromData line " + (i + 1) + ": text after the last row");
                }
            }

            GridMap map = new GridMap(width, height,
                (Fixed64)cellSize / Fixed64.kOneThousand,
                (Fixed64)numbers[3] / Fixed64.kOneThousand,
                (Fixed64)numbers[4] / Fixed64.kOneThousand,
                walkable);
            TraceLog.Debug("GridBuilder.ReadFromData frame {0} map {1}x{2} cell {3} origin {4} {5}",
                game == null ? 0 : game.GetLogicFrame(), width, height, map.CellSize, map.OriginX, map.OriginZ);
            return map;
        }

        private static string[] SplitFields(string[] lines, int index)
        {
            if (index >= lines.Length)
            {
                return new string[0];
            }
            return lines[index].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
