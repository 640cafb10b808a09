using System;
using System.Collections.Generic;
using System.Globalization;

namespace Sog
{
    /// <summary>
    /// One table's text: the first line names the columns, each later line is one row, cells
    /// separated by tabs. Blank lines are skipped. CurrentLine is the 1-based line of the current
    /// row, which SetCurrentLine reads again later.
    /// </summary>
    public class TabTextFile
    {
        string m_fileName;
        string[] m_lines;
        Dictionary<string, int> m_columns = new Dictionary<string, int>();
        string[] m_cells;

        public int CurrentLine { get; private set; }

        public TabTextFile(string fileName, string content)
        {
            m_fileName = fileName;
            m_lines = (content ?? string.Empty).Replace("\r", string.Empty).Split('\n');
            string[] names = m_lines[0].Split('\t');
            for (int i = 0; i < names.Length; i++)
            {
                if (!m_columns.ContainsKey(names[i].Trim())) { m_columns.Add(names[i].Trim(), i); }
            }
            CurrentLine = 1;
        }

        public bool Next()
        {
            while (CurrentLine < m_lines.Length)
            {
                CurrentLine++;
                if (m_lines[CurrentLine - 1].Trim().Length > 0)
                {
                    m_cells = m_lines[CurrentLine - 1].Split('\t');
                    return true;
                }
            }
            m_cells = null;
            return false;
        }

        public void SetCurrentLine(int line)
        {
            CurrentLine = line;
            m_cells = m_lines[line - 1].Split('\t');
        }

        /// <summary>
        /// A missing column or an empty cell gives default(T); a cell that is not a T throws.
        /// </summary>
        public T Get<T>(string column)
        {
            int idx;
            if (m_cells == null || !m_columns.TryGetValue(column, out idx) || idx >= m_cells.Length)
            {
                return default(T);
            }
            string cell = m_cells[idx].Trim();
            if (typeof(T) == typeof(string)) { return (T)(object)cell; }
            if (cell.Length == 0) { return default(T); }
            try
            {
                return (T)Convert.ChangeType(cell, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                throw new FormatException(string.Format("{0} line {1} column {2}: '{3}' is not {4}", m_fileName, CurrentLine, column, cell, typeof(T).Name), e);
            }
        }
    }
}
