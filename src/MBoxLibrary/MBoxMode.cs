namespace MBoxLibrary
{
    /// <summary>
    /// How MBoxWriter opens its file: Create replaces it, Append writes after what is there.
    /// </summary>
    public enum MBoxMode
    {
        Create,
        Append
    }
}
