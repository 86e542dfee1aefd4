namespace PublicUntility
{
    /// <summary>
    /// Settings that the calling program stores and the engine wrappers read.
    /// </summary>
    public class ParamLists
    {
        /// <summary>
        /// Volume sent to a render just after it starts.
        /// </summary>
        public static int Volume = 100;
    }
}
