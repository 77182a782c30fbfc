namespace BRITEZA.RENRILIN.Entity.Interface
{
    /// <summary>
    /// ZLib压缩库接口
    /// </summary>
    /// <param name="buf">压缩解压缩时使用的字节数组</param>
    /// <returns>处理后的字节数组</returns>
    public delegate byte[] ZLibDelegate(byte[] buf);
}
