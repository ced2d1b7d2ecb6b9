namespace PrinoVex
{
    /// <summary>
    /// NSFReader's unqualified Marshal.ReleaseComObject calls bind here. A COM object is released
    /// as before; any other object, such as a Notes stand-in's, is left alone, since Mono's
    /// ReleaseComObject throws for it.
    /// </summary>
    internal static class Marshal
    {
        internal static int ReleaseComObject(object o)
        {
            return System.Runtime.InteropServices.Marshal.IsComObject(o) ? System.Runtime.InteropServices.Marshal.ReleaseComObject(o) : 0;
        }
    }
}
