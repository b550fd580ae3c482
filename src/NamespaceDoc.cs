namespace Shell.NET.SameFiles
{
    /// <summary>
    /// Summary description for NamespaceDoc.
    /// </summary>
    class NamespaceDoc
    {
        /// <summary>
        /// The class holds no state, and constructing it does nothing.
        /// </summary>
        public NamespaceDoc()
        {
        }
    }
}
