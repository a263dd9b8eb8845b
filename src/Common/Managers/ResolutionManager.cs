namespace Common.Managers
{
    public static class ResolutionManager
    {
        /// <summary>
        /// The screen width the UI is laid out for.
        /// </summary>
        public const int defaultResolutionWidth = 720;
    }
}
