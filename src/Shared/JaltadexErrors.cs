namespace LorriRel.Shared
{
    /// <summary>
    /// Enums for Jaltadex drive CEXXX errors
    /// </summary>
    public enum JaltadexErrors
    {
        /// <summary>
        /// Members take ordinal values in declaration order, not the numbers in their names.
        /// Inserting one shifts the values of all that follow.
        /// </summary>
        None,
        CE000,
        CE001,
        CE002,
        CE003,
        CE004,
        CE007,
        CE008,
        CE009,
        CE100,
        CE102,
        CE108,
        CE203,
        CE204,
        CE205,
        CE206,
        CE209,
        CE210
    }       
}
