namespace PrinoVex
{
    /// <summary>
    /// The look-up of the strings NSFReader hides: item names, separators and messages. Their table
    /// is not part of this source, so each key gives a placeholder that names it, such as
    /// "&lt;string 24802&gt;", the same for every call with that key.
    /// </summary>
    public static class EncodedStrings
    {
        public static string Get(int key)
        {
            return "<string " + key + ">";
        }
    }
}

namespace PrinoVex.ArchiveReader
{
    public static class StringTable
    {
        public static string Get(int key)
        {
            return EncodedStrings.Get(key);
        }
    }
}

namespace LotusConverter.LicESA
{
    public static class CmD6QmcsgiPn76lhP6
    {
        public static class LSH1IvEDia2sKbWgPr
        {
            public static string ySdEOnZ47(int key)
            {
                return PrinoVex.EncodedStrings.Get(key);
            }
        }
    }
}
