namespace BRITEZA.RENRILIN.AddIns {
    /// <summary>
    /// Scroll Direction to scroll the text.
    /// 滚动方式
    /// </summary>
    public enum ScrollDirection {
        /// <summary>
        /// Text will scroll from right to left and keep repeating.
        /// </summary>
        RightToLeft,
        /// <summary>
        /// Text will scroll from left to right and keep repeting.
        /// </summary>
        LeftToRight,
        /// <summary>
        /// Text will scroll left and back right and keep repeading.
        /// </summary>
        Bouncing
    }
}
