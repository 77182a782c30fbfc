namespace BRITEZA.RENRILIN.AddIns {
    /// <summary>
    /// Defines where the container will place the text vertically.
    /// </summary>
    public enum VerticleTextPosition {
        /// <summary>
        /// Text will be aligned on the top of the container.
        /// </summary>
        Top,
        /// <summary>
        /// Text will be aligned on the center or the container.
        /// </summary>
        Center,
        /// <summary>
        /// Text will be aligned on the botom of the container.
        /// </summary>
        Botom
    }
}
