namespace BRITEZA.RENRILIN.AddIns.Common
{
    // 第一版的文件引用这个命名空间（using），这里只让它存在。
    internal static class NamespaceMarker
    {
    }
}
