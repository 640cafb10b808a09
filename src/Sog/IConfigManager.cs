namespace Sog
{
    /// <summary>
    /// Base of every config-table manager. GameConfigMgr hands each manager its file's text through
    /// Init; a manager set to read keys only keeps the text and reads a full row on first request.
    /// </summary>
    public abstract class IConfigManager
    {
        protected int m_ErrorCount = 0;
        protected bool m_readKeyOnly = false;

        public abstract bool Init(string fileName, string fileContent);

        public void SetReadKeyOnlyInit(bool readKeyOnly)
        {
            m_readKeyOnly = readKeyOnly;
        }

        public bool IsReadKeyOnly()
        {
            return m_readKeyOnly;
        }

        public int GetErrorCount()
        {
            return m_ErrorCount;
        }
    }
}
